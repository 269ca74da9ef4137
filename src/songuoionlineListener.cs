/// <summary>
/// Answer 57: the players online per tour have been stored in the player.
/// </summary>
public interface songuoionlineListener
{
	void donesonguoionline();
}
