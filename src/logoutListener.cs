/// <summary>
/// Answer 99: the server has logged the player out.
/// </summary>
public interface logoutListener
{
	void donelogout();
}
