/// <summary>
/// A friend's invitation to a table, kept for the Game scene.
/// </summary>
public class SynFriendInvite
{
	public int syninvite;
	public int simpleid;
	public long money;
	public string name;
	public long level;
	public long vip;

	public SynFriendInvite(int syninvite, int simpleid, long money, string name, long level, long vip)
	{
		this.syninvite = syninvite;
		this.simpleid = simpleid;
		this.money = money;
		this.name = name;
		this.level = level;
		this.vip = vip;
	}
}
