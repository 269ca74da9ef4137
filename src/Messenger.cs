/*
 * Turns each frame that ShareNetWork.xulymessage cuts from the socket data into its effect, chosen
 * by the frame's command byte. Replies to requests go to the listener set through the setters, if
 * one is set. Pushes are written into static fields of ShareNetWork, the player and the two
 * message banners, which the scenes poll. The listeners are static fields, so every Messenger
 * shares them. resetvalue clears three of them, and the bonus and invite listeners stay set.
 */
using System.Collections.Generic;
using UnityPluginForWindowsPhone;

/// <summary>
/// Hands each frame from the server to the game: a reply to the listener that asked for it, a push
/// to the shared state the scenes read. The listeners are static, so the new Session made by a
/// reconnect keeps them.
/// </summary>
public class Messenger
{
	private static songuoionlineListener songuoionlinelistener;
	private static logoutListener logoutlistener;
	private static buyspinListener buyspinlistener;
	private static bonusnumspinListener bonusnumspinlistener;
	private static publicsyninvitefriendListner publicsyninvitefriendlistener;

	public void setSoNguoiOnline(songuoionlineListener listener)
	{
		songuoionlinelistener = listener;
	}

	public void setLogoutListner(logoutListener listener)
	{
		logoutlistener = listener;
	}

	public void setBuySpinListener(buyspinListener listener)
	{
		buyspinlistener = listener;
	}

	public void setBonusSpinListener(bonusnumspinListener listener)
	{
		bonusnumspinlistener = listener;
	}

	public void setPublicInviteFriend(publicsyninvitefriendListner listener)
	{
		publicsyninvitefriendlistener = listener;
	}

	/// <summary>
	/// Drops the listeners of requests (online count, logout, buying spins), so that a late reply
	/// reaches no screen that has gone.
	/// </summary>
	public static void resetvalue()
	{
		songuoionlinelistener = null;
		logoutlistener = null;
		buyspinlistener = null;
	}

	public void onMessage(Message m)
	{
		// Payload fields are read in the order the server wrote them. A command with no case here
		// is dropped and nothing is read from it.
		switch (m.getCmd())
		{
			case 57:
				// Reads one int for each slot of _tournumberplayer, five with the array that
				// player creates. The counts are stored even when no listener is set.
				for (int i = 0; i < ShareNetWork.player._tournumberplayer.Length; i++)
				{
					ShareNetWork.player._tournumberplayer[i] = myIO.readInt(m);
				}
				if (songuoionlinelistener != null)
				{
					songuoionlinelistener.donesonguoionline();
				}
				break;
			case 70:
				int numspin = myIO.readInt(m);
				// With no listener, the spins wait in ShareNetWork.bonusspin. A later push also
				// with no listener overwrites the value rather than adding to it, so pushes of 3
				// and then 5 leave 5.
				if (bonusnumspinlistener != null)
				{
					bonusnumspinlistener.donebonusnumspin(numspin);
				}
				else
				{
					ShareNetWork.bonusspin = numspin;
				}
				break;
			case 71:
				// A reply that arrives after resetvalue has cleared the listener is discarded
				// unread.
				if (buyspinlistener == null)
				{
					break;
				}
				// Status 1 is followed by the spin count and a message string. Any other status is
				// followed by a message string only.
				if (myIO.readByte(m) == 1)
				{
					int spin = myIO.readInt(m);
					buyspinlistener.donebuyspin(spin, myIO.readString(m));
				}
				else
				{
					buyspinlistener.exceptionbuyspin(myIO.readString(m));
				}
				break;
			case 72:
				if (publicsyninvitefriendlistener == null)
				{
					break;
				}
				// On status 1 the values come off the buffer in wire order: idmoi, syninvite,
				// simpleid, money, name, level, then a seventh long, read in the call itself and
				// passed as vip.
				if (myIO.readByte(m) == 1)
				{
					byte idmoi = myIO.readByte(m);
					int syninvite = myIO.readInt(m);
					int simpleid = myIO.readInt(m);
					long money = myIO.readLong(m);
					string name = myIO.readString(m);
					long level = myIO.readLong(m);
					publicsyninvitefriendlistener.donepublicsyninvitefriend(idmoi, syninvite, simpleid, money, name, level, myIO.readLong(m));
				}
				else
				{
					publicsyninvitefriendlistener.exceptionsyninvitefriend(myIO.readString(m));
				}
				break;
			case 99:
				if (logoutlistener != null)
				{
					logoutlistener.donelogout();
				}
				break;
			case 100:
				ShareNetWork.iscontentdialognotification = myIO.readString(m);
				ShareNetWork.linkdialognotification = myIO.readString(m);
				ShareNetWork.isshowdialognotification = true;
				break;
			case 101:
				MessagePublic.tvmessage = MessagePublicScroll.tvmessage = myIO.readString(m);
				MessagePublic.iscallmessage = MessagePublicScroll.iscallmessage = true;
				break;
			case 102:
				ShareNetWork.baotri = myIO.readByte(m);
				break;
			case 110:
				List<thongtin> vThongtin = new List<thongtin>();
				// A list prefixed by its count: an int n, then n entries. An n of 0 or less gives
				// an empty list, which still replaces the old one and still raises send110.
				for (int n = myIO.readInt(m); n > 0; n--)
				{
					vThongtin.Add(new thongtin(myIO.readInt(m)));
				}
				ShareNetWork.player.vThongtin = vThongtin;
				ShareNetWork.send110 = true;
				break;
			case 111:
				// Each entry is an int id followed by a string naming its banner.
				List<khuyenmai> vKhuyenMai = new List<khuyenmai>();
				for (int n = myIO.readInt(m); n > 0; n--)
				{
					int id = myIO.readInt(m);
					vKhuyenMai.Add(new khuyenmai(id, myIO.readString(m)));
				}
				ShareNetWork.player.vKhuyenMai = vKhuyenMai;
				ShareNetWork.send111 = true;
				break;
			case 112:
				List<thuong> vThuong = new List<thuong>();
				for (int n = myIO.readInt(m); n > 0; n--)
				{
					vThuong.Add(new thuong(myIO.readInt(m)));
				}
				ShareNetWork.player.vThuong = vThuong;
				ShareNetWork.send112 = true;
				break;
			// Nothing is read from frames 113 and 115; only their flag is raised.
			case 113:
				ShareNetWork.send113 = true;
				break;
			case 115:
				ShareNetWork.send115 = true;
				break;
		}
	}
}
