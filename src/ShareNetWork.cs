using System;
using System.Collections.Generic;
using UnityEngine;
using UnityPluginForWindowsPhone;

/// <summary>
/// The network state all scenes share, on one object kept across scenes: the session to the
/// server, the received chunks, and the flags the scripts set and read. Each frame it reconnects
/// after setnullTCP and hands the received frames to the session's Messenger.
/// </summary>
public class ShareNetWork : MonoBehaviour
{
	public static readonly object _lockertcp = new object();
	public static readonly object _lockerudp = new object();
	public static readonly object _lockerrevicemessage = new object();
	public static readonly object _lockerrevicemessageudp = new object();

	public static List<Dulieutho> dulieuthotcpqueue = new List<Dulieutho>();
	public static List<Dulieutho> dulieuthoqueue = new List<Dulieutho>();
	// TCP bytes received and not yet cut into frames: the start of a frame whose rest has not come.
	public static byte[] vByteMessage;

	public static Session session;
	public static player player;

	// Session parses it, so it is a literal IP address.
	public static string defIP = "127.0.0.1";
	public static int port = PlayerPrefs.GetInt("_port", 1919);
	public static bool isConnect;
	public static bool disconnect;
	public static bool disconnectudp;
	public static string dstr3;
	public static int baotri;

	// Entry fee of the five tours, in gold or else in jewels.
	public static long[] moneytour = new long[] { 1000, 5000, 10000, 50000, 100000 };
	public static long[] jeweltour = new long[] { 10, 50, 100, 500, 1000 };
	// VIP points from which the tiers 1 to 5 start.
	private static long[] vipmuc = new long[] { 100, 500, 2000, 10000, 50000 };

	public static bool isLogin;
	public static bool isshowdialogpublic;
	public static bool isshowdialognotification;
	public static string iscontentdialognotification;
	public static string linkdialognotification;
	public static bool isshowlandauquangcao = true;
	public static string oldthongtin;
	public static string oldkhuyenmai;
	public static bool send110, send111, send112, send113, send115;
	public static int bonusspin;
	public static bool isloadfriend;
	public static int iCallShop;
	public static int iGameOver;
	public static int icurrscene;
	public static int iApps;
	public static int addxp;
	public static int vuachoidon;
	public static bool iscallfreegold;
	public static bool iscalldrawiconpublicinvite;
	public static bool ischuyentumenuvaofriend;
	public static bool isclickfindtour;
	public static bool iskhongdongbomoichoibanbenua;
	public static int clickxinchoivodichgiaidau;
	public static int sizewaittour;
	public static int sizeplayerwait;
	public static bool isdonefind;
	public static bool isdonefindplayer;
	public static bool iscothemoidau;
	public static int stagetournament;
	public static int steptournament;
	public static bool dangdautranfinaltour;
	public static bool gameovertour;
	public static bool matchinvite;
	public static bool isdangogameovertattay;
	public static bool isplaywithvirtual;
	public static bool guigoitin5roi;
	public static int startgamenum;
	public static bool islencaproikia;
	public static bool iskhonglencapdau;
	public static bool ischoilairoi;
	public static bool isstartgame;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
		session = new Session(defIP, port);
	}

	void Start()
	{
		session.ConnectTCP(false);
	}

	void Update()
	{
		// setnullTCP leaves the session without a socket: connect again, to the address doWWW may
		// have changed.
		if (disconnect && session.TCPSocket == null)
		{
			session = new Session(defIP, port);
			session.ConnectTCP(true);
		}
		xulymessage();
	}

	/// <summary>
	/// Joins the TCP chunks received, cuts them into frames, and hands each frame, then each UDP
	/// datagram, to the Messenger; a UDP frame with an id of 0 or more acknowledges that id.
	/// </summary>
	public static void xulymessage()
	{
		List<Message> nhan = new List<Message>();
		lock (_lockerrevicemessage)
		{
			foreach (Dulieutho d in dulieuthotcpqueue)
			{
				byte[] noi = new byte[(vByteMessage == null ? 0 : vByteMessage.Length) + d.data.Length];
				if (vByteMessage != null)
				{
					Buffer.BlockCopy(vByteMessage, 0, noi, 0, vByteMessage.Length);
				}
				Buffer.BlockCopy(d.data, 0, noi, noi.Length - d.data.Length, d.data.Length);
				vByteMessage = noi;
			}
			dulieuthotcpqueue.Clear();
			if (vByteMessage != null)
			{
				int used = catmessage(vByteMessage, nhan, false);
				byte[] conlai = new byte[vByteMessage.Length - used];
				Buffer.BlockCopy(vByteMessage, used, conlai, 0, conlai.Length);
				vByteMessage = conlai.Length > 0 ? conlai : null;
			}
		}
		lock (_lockerrevicemessageudp)
		{
			foreach (Dulieutho d in dulieuthoqueue)
			{
				catmessage(d.data, nhan, true);
			}
			dulieuthoqueue.Clear();
		}
		foreach (Message m in nhan)
		{
			if (m.isudp && m.ID >= 0)
			{
				session.lack.Remove(m.ID);
			}
			session.itsMessenger.onMessage(m);
		}
	}

	/// <summary>
	/// Cuts the whole frames at the front of data into ra and returns the bytes they took; a frame
	/// whose rest has not come is left. A UDP datagram holds one frame. Flag 1 marks a compressed
	/// payload.
	/// </summary>
	public static int catmessage(byte[] data, List<Message> ra, bool udp)
	{
		Message doc = new Message(0, data, 0);
		int used = 0;
		while (data.Length - used >= 10)
		{
			byte cmd = myIO.readByte(doc);
			byte flag = myIO.readByte(doc);
			int id = myIO.readInt(doc);
			int length = myIO.readInt(doc);
			if (data.Length - used - 10 < length)
			{
				break;
			}
			byte[] payload = doc.getBuffer().readBytes(length);
			Message m = new Message(cmd, flag == 1 ? QuickLZ.decompress(payload) : payload, id, length);
			m.isudp = udp;
			ra.Add(m);
			used = doc.getBuffer().getPosition();
			if (udp)
			{
				break;
			}
		}
		return used;
	}

	/// <summary>
	/// Drops the start of a frame kept from the old connection and the chunks still queued.
	/// </summary>
	public static void resetpck()
	{
		lock (_lockerrevicemessage)
		{
			vByteMessage = null;
			dulieuthotcpqueue.Clear();
		}
		lock (_lockerrevicemessageudp)
		{
			dulieuthoqueue.Clear();
		}
	}

	/// <summary>
	/// The VIP tier, 0 to 5, that picks the star sprite.
	/// </summary>
	public static int getVip(long vip)
	{
		int tier = 0;
		while (tier < vipmuc.Length && vip >= vipmuc[tier])
		{
			tier++;
		}
		return tier;
	}

	/// <summary>
	/// A name short enough for the profile: the whole name up to 13 characters, else its first
	/// word, cut to 12 characters when that is longer than 13.
	/// </summary>
	public static string thugonten(string name)
	{
		if (name.Length <= 13)
		{
			return name;
		}
		string first = name.Split(' ')[0];
		return first.Length <= 13 ? first : first.Substring(0, 12);
	}
}
