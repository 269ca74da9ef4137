/*
 * Tests the network plugin over real loopback sockets and the World harness. A TCP session's
 * frames are read byte for byte from a raw socket, and answers sent back to it reach listeners.
 * Unacknowledged UDP messages are tracked in lack, and chunked input is cut back into frames.
 * BufferData and Message byte handling are also covered. The class is itself a
 * songuoionlineListener, so the answer to command 57 sets answered, which the test polls through
 * World.until.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using UnityPluginForWindowsPhone;
using Xunit;

public class PluginTests : songuoionlineListener
{
	bool answered;

	void songuoionlineListener.donesonguoionline()
	{
		answered = true;
	}

	/// <summary>
	/// Lays a frame out as cmd, flag, four-byte id, four-byte payload length, then payload. For
	/// example, frame(57, 0, -2, 1) is 2 + 4 + 4 + 1 = 11 bytes, which is why the first check reads
	/// 11.
	/// </summary>
	static byte[] frame(byte cmd, byte flag, int id, params byte[] payload)
	{
		List<byte> all = new List<byte> { cmd, flag };
		all.AddRange(myIO.int2Bytes(id));
		all.AddRange(myIO.int2Bytes(payload.Length));
		all.AddRange(payload);
		return all.ToArray();
	}

	static byte[] read(Socket socket, int count)
	{
		byte[] data = new byte[count];
		// Receive can return fewer bytes than asked, so it loops until count bytes have arrived.
		for (int n = 0; n < count; ) n += socket.Receive(data, n, count - n, SocketFlags.None);
		return data;
	}

	[Fact]
	public void TcpMessageLeavesAsOneFrameAndTheAnswerReachesItsListener()
	{
		World.menu();
		// Port 0 lets the system pick a free port, which the session then reads back from
		// LocalEndpoint.
		TcpListener peer = new TcpListener(IPAddress.Loopback, 0);
		peer.Start();
		Session session = new Session("127.0.0.1", ((IPEndPoint)peer.LocalEndpoint).Port);
		session.ConnectTCP(false);
		Socket server = peer.AcceptSocket();
		server.ReceiveTimeout = 5000;
		// Sending before isConnect is set would race the connection setup.
		World.until(() => ShareNetWork.isConnect);

		Message m = new Message(57);
		myIO.writeByte(1, m);
		// The listener is registered before the answer is sent at the check below, so the reply
		// has somewhere to go.
		session.itsMessenger.setSoNguoiOnline(this);
		session.sendMessageTCP(m);
		Assert.Equal(frame(57, 0, -2, 1), read(server, 11));

		// A payload that compression makes smaller goes compressed, with flag 1.
		Message big = new Message(78);
		for (int i = 0; i < 200; i++) myIO.writeByte(7, big);
		session.sendMessageTCP(big);
		byte[] head = read(server, 10);
		// The id -2 appears big-endian as FF FF FF FE, which confirms the byte order frame()
		// relies on.
		Assert.Equal(new byte[] { 78, 1, 0xFF, 0xFF, 0xFF, 0xFE }, new ArraySegment<byte>(head, 0, 6));
		// head[9] is the low byte of the big-endian length, so this read assumes the compressed
		// payload is under 256 bytes.
		byte[] packed = read(server, head[9]);
		Assert.Equal(big.getBuffer().getData(), QuickLZ.decompress(packed));

		// The payload is the five big-endian ints 1 to 5 that the listener check expects in
		// _tournumberplayer.
		server.Send(frame(57, 0, -2, 0, 0, 0, 1, 0, 0, 0, 2, 0, 0, 0, 3, 0, 0, 0, 4, 0, 0, 0, 5));
		World.until(() => answered);
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, ShareNetWork.player._tournumberplayer);

		// The server closing the connection makes the session connect again.
		server.Close();
		// Pending turns true once the session has opened a new connection to the listener.
		World.until(() => peer.Pending());
		session.setnullTCP();
		peer.Stop();
	}

	[Fact]
	public void UdpMessageIsTrackedInLackUntilTheServerAcknowledgesItAlsoAfterARefresh()
	{
		World.menu();
		Session session = ShareNetWork.session;
		session.ConnectUDP();
		Message m = new Message(57);
		myIO.writeByte(0, m);
		session.sendMessageUDP(m, 1);
		// The message is keyed by its ID in lack as soon as it is sent, before any acknowledgment.
		Assert.True(session.lack.ContainsKey(m.ID));
		World.until(() => session.lack.Count == 0);
		Assert.Contains("udp cmd 57 id " + m.ID, World.got());
		session.RefreshCloseUDP();
		session.RefreshConnectUDP();
		// Resending the same message after the refresh must again be acknowledged and removed from
		// lack.
		session.sendMessageUDP(m, 1);
		World.until(() => session.lack.Count == 0);
	}

	[Fact]
	public void FramesAreCutOutOfTheJoinedChunks()
	{
		World.menu();
		// This frame is 10 header bytes plus 4 payload bytes (0, 2, 'h', 'i'). The 12-byte first
		// chunk stops 2 bytes into the payload.
		byte[] text = frame(101, 0, -1, 0, 2, (byte)'h', (byte)'i');
		byte[] maintenance = frame(102, 0, -1, 1);
		// A frame split over two chunks arrives whole, once its rest has come.
		ShareNetWork.session.initmessage(text, 12);
		World.frames(0.1f);
		Assert.False(MessagePublic.iscallmessage);
		// The rest is 14 - 12 = 2 bytes of text plus the 11-byte maintenance frame, 13 bytes in
		// all.
		byte[] rest = new byte[text.Length - 12 + maintenance.Length];
		Buffer.BlockCopy(text, 12, rest, 0, text.Length - 12);
		Buffer.BlockCopy(maintenance, 0, rest, text.Length - 12, maintenance.Length);
		// The rest and a second frame in one chunk: both are handled.
		ShareNetWork.session.initmessage(rest, rest.Length);
		ShareNetWork.xulymessage();
		Assert.Equal("hi", MessagePublic.tvmessage);
		Assert.Equal(1, ShareNetWork.baotri);
		// Null means no partial bytes are left waiting after both frames were handled.
		Assert.Null(ShareNetWork.vByteMessage);
		ShareNetWork.baotri = 0;
	}

	[Fact]
	public void BufferDataGrowsToWhatIsAskedAndKeepsBothParities()
	{
		// A new BufferData has no room, so a write without ensureAvail fails.
		Assert.Throws<IndexOutOfRangeException>(() => new BufferData().writeByte(1));
		BufferData data = new BufferData();
		data.ensureAvail(2);
		data.writeByte(0x0F);
		data.writeByte(0x03);
		Assert.Equal(2, data.getCapacity());
		// 0x0F XOR 0x03 = 0x0C.
		Assert.Equal(0x0C, data.getPatityBit());
		data.setPosition(0);
		data.readByte();
		// Only the first byte has been read, so the read parity is just 0x0F.
		Assert.Equal(0x0F, data.getReadPatityBit());
		data.ensureAvail(3);
		Assert.Equal(4, data.getCapacity());
		// Growing keeps the written bytes and zero-fills the new space.
		Assert.Equal(new byte[] { 0x0F, 0x03, 0, 0 }, data.getData());
	}

	[Fact]
	public void SetIDAckKeepsTheIdBigEndian()
	{
		Message m = new Message(1);
		m.setIDAck(258);
		// 258 is 0x0102, stored big-endian in four bytes.
		Assert.Equal(new byte[] { 0, 0, 1, 2 }, m.getIDAack());
		m.setIDAck(-1);
		// -1 in two's complement is all bits set.
		Assert.Equal(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }, m.getIDAack());
	}
}
