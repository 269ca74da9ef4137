/// <summary>
/// Push 72: a friend invites the player to a table.
/// </summary>
public interface publicsyninvitefriendListner
{
	void donepublicsyninvitefriend(byte idmoi, int syninvite, int simpleid, long money, string name, long level, long vip);

	void exceptionsyninvitefriend(string mess);
}
