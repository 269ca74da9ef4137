// The plug-in's short example: a Session to the server stand-in (127.0.0.1, port 1919 or the
// first argument), message 57 sent by UDP with an ack id, and ShareNetWork's handling of received
// frames run until the answer has cleared that id from session.lack.
using System;
using System.Threading;
using UnityPluginForWindowsPhone;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) ShareNetWork.port = int.Parse(args[0]);
		ShareNetWork.player = new player();
		Session session = ShareNetWork.session = new Session(ShareNetWork.defIP, ShareNetWork.port);
		session.ConnectTCP(false);
		session.ConnectUDP();
		for (int i = 0; i < 100 && !(ShareNetWork.isConnect && session.UDPSocket.Connected); i++) Thread.Sleep(20);

		Message m = new Message(57);
		myIO.writeByte(0, m);
		session.sendMessageUDP(m, 1);
		Console.WriteLine("sent 57 by udp with id " + m.ID + "; waiting for its ack: " + session.lack.Count);
		for (int i = 0; i < 100 && session.lack.Count > 0; i++)
		{
			Thread.Sleep(20);
			ShareNetWork.xulymessage();
		}
		Console.WriteLine("players online per tour: " + string.Join(" ", ShareNetWork.player._tournumberplayer));
		Console.WriteLine("waiting for ack: " + session.lack.Count);
		session.setnullTCP();
	}
}
