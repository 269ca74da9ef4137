using System.Collections.Generic;

/// <summary>
/// The signed-in player, as the scripts read and change it.
/// </summary>
public class player
{
	public int userid;
	public string nick = "";
	public string name = "";
	public int ilogin;
	public long moneys;
	public long jewel;
	public int numspin;
	public long vip;
	public long moneyearn;
	public long moneymax;
	public Record record = new Record();
	public long MaxXp;
	public long MaxOldXp;

	public int[] _tournumberplayer = new int[5];
	public int tourId;
	public Table table;
	public int tableidpref;
	public int touridpref;
	public int idtournamentpref;
	public bool simplepref;
	public int simpleplayId;
	public bool iswaitvaolai;
	public int numvaolai;

	public List<friends> vFriends;
	public SynFriendInvite syninvite;
	public List<thongtin> vThongtin;
	public List<khuyenmai> vKhuyenMai;
	public List<thuong> vThuong;

	/// <summary>
	/// 1000 xp a level, from level 1; MaxOldXp and MaxXp become the level's bounds for the XP bar.
	/// </summary>
	public int getLevel()
	{
		long level = record.getXp() / 1000 + 1;
		MaxOldXp = (level - 1) * 1000;
		MaxXp = level * 1000;
		return (int)level;
	}
}

public class Record
{
	public long xp;

	public long getXp()
	{
		return xp;
	}
}

public class Table
{
	public int tableId = -1;
}

/// <summary>An announcement in the inbox.</summary>
public class thongtin
{
	public int id;

	public thongtin(int id)
	{
		this.id = id;
	}
}

/// <summary>A promotion in the inbox; image names its banner ("gold", "gaydanh").</summary>
public class khuyenmai
{
	public int id;
	public string image;

	public khuyenmai(int id, string image)
	{
		this.id = id;
		this.image = image;
	}
}

/// <summary>A reward in the inbox.</summary>
public class thuong
{
	public int id;

	public thuong(int id)
	{
		this.id = id;
	}
}
