/// <summary>
/// Push 70: the server gives the player this many spins.
/// </summary>
public interface bonusnumspinListener
{
	void donebonusnumspin(int numspin);
}
