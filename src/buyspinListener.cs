/// <summary>
/// Answer 71 to a purchase of lucky box spins.
/// </summary>
public interface buyspinListener
{
	void donebuyspin(int spin, string mess);

	void exceptionbuyspin(string mess);
}
