/// <summary>
/// One friend of the player's list, from the friend web service.
/// </summary>
public class friends
{
	public int userid;
	public string nick;
	public string name;
	public long xp;
	public long achievement;
	public int iLogin;
	public long vip;

	public friends(int userid, string nick, string name, long xp, long achievement, int iLogin, long vip)
	{
		this.userid = userid;
		this.nick = nick;
		this.name = name;
		this.xp = xp;
		this.achievement = achievement;
		this.iLogin = iLogin;
		this.vip = vip;
	}
}
