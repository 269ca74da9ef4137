// Stand-in for the game's server, not the server itself: TCP and UDP on 127.0.0.1 with frames as
// Session writes them, and the two web services the scripts post to. It prints each frame it
// gets and answers 57, 71 and 99 from its options and its connections; a line on its input
// "push CMD b:1 i:7 l:5000 s:"some text"" sends that frame to every client.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using LitJson;
using UnityPluginForWindowsPhone;

namespace GameServer
{
	public class Server
	{
		public int port;
		public long jewel;
		public TextWriter output = Console.Out;
		int http;
		JsonData friends;
		TcpListener tcp;
		UdpClient udp;
		List<NetworkStream> clients = new List<NetworkStream>();

		public Server(int port, int http, long jewel, string friendsFile)
		{
			this.port = port;
			this.http = http;
			this.jewel = jewel;
			friends = friendsFile == null ? new JsonData() : JsonMapper.ToObject(File.ReadAllText(friendsFile));
		}

		/// <summary>Port 0 takes a free port; UDP and readPort then use the same number.</summary>
		public void Start()
		{
			tcp = new TcpListener(IPAddress.Loopback, port);
			tcp.Start();
			port = ((IPEndPoint)tcp.LocalEndpoint).Port;
			udp = new UdpClient(new IPEndPoint(IPAddress.Loopback, port));
			HttpListener web = new HttpListener();
			web.Prefixes.Add("http://127.0.0.1:" + http + "/");
			web.Start();
			run(delegate { while (true) serve(tcp.AcceptTcpClient().GetStream()); });
			run(delegate { while (true) datagram(); });
			run(delegate { while (true) answer(web.GetContext()); });
			say("listening on 127.0.0.1: tcp and udp " + port + ", http " + http);
		}

		static void run(ThreadStart loop)
		{
			new Thread(loop) { IsBackground = true }.Start();
		}

		void say(string line)
		{
			lock (output) output.WriteLine(line);
		}

		void serve(NetworkStream client)
		{
			lock (clients)
			{
				clients.Add(client);
				say("tcp client connected, " + clients.Count + " now");
			}
			run(delegate
			{
				MemoryStream received = new MemoryStream();
				byte[] chunk = new byte[8192];
				try
				{
					for (int n; (n = client.Read(chunk, 0, chunk.Length)) > 0; )
					{
						received.Write(chunk, 0, n);
						List<Message> frames = new List<Message>();
						byte[] data = received.ToArray();
						int used = ShareNetWork.catmessage(data, frames, false);
						received = new MemoryStream();
						received.Write(data, used, data.Length - used);
						foreach (Message m in frames)
						{
							Message reply = handle(m, "tcp");
							if (reply != null) send(client, frame(reply, m.ID));
						}
					}
				}
				catch (IOException)
				{
				}
				lock (clients) clients.Remove(client);
			});
		}

		void datagram()
		{
			IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
			byte[] data = udp.Receive(ref from);
			List<Message> frames = new List<Message>();
			ShareNetWork.catmessage(data, frames, true);
			foreach (Message m in frames)
			{
				Message reply = handle(m, "udp");
				if (reply == null) continue;
				byte[] answer = frame(reply, m.ID);
				udp.Send(answer, answer.Length, from);
			}
		}

		Message handle(Message m, string transport)
		{
			byte[] payload = m.getBuffer().getData();
			say(transport + " cmd " + m.getCmd() + " id " + m.ID + " payload " + BitConverter.ToString(payload));
			Message reply = new Message(m.getCmd());
			switch (m.getCmd())
			{
				case 57:
					int online;
					lock (clients) online = clients.Count;
					for (int i = 0; i < 5; i++) myIO.writeInt(online, reply);
					return reply;
				case 71:
					int spins = myIO.readInt(m);
					lock (this)
					{
						if (jewel >= spins)
						{
							jewel -= spins;
							myIO.writeByte(1, reply);
							myIO.writeInt(spins, reply);
							writeString("Spins bought: " + spins + "; jewels left: " + jewel + ".", reply);
						}
						else
						{
							myIO.writeByte(0, reply);
							writeString("Not enough jewels: " + spins + " spins cost " + spins + " jewels, you have " + jewel + ".", reply);
						}
					}
					return reply;
				case 99:
					return reply;
			}
			return null;
		}

		/// <summary>Compressed, with flag 1, when that makes the payload smaller.</summary>
		static byte[] frame(Message m, int id)
		{
			byte[] payload = m.getBuffer().getData();
			byte[] packed = QuickLZ.compress(payload, 3);
			byte flag = (byte)(packed.Length < payload.Length ? 1 : 0);
			if (flag == 1) payload = packed;
			MemoryStream frame = new MemoryStream();
			frame.WriteByte(m.getCmd());
			frame.WriteByte(flag);
			frame.Write(myIO.int2Bytes(id), 0, 4);
			frame.Write(myIO.int2Bytes(payload.Length), 0, 4);
			frame.Write(payload, 0, payload.Length);
			return frame.ToArray();
		}

		void send(NetworkStream client, byte[] data)
		{
			try
			{
				lock (client) client.Write(data, 0, data.Length);
			}
			catch (IOException)
			{
			}
		}

		static void writeString(string text, Message m)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			myIO.writeByte((byte)(bytes.Length >> 8), m);
			myIO.writeByte((byte)bytes.Length, m);
			foreach (byte b in bytes) myIO.writeByte(b, m);
		}

		/// <summary>"push CMD b:1 i:7 l:5000 s:"some text"": that frame to every TCP client.</summary>
		public void push(string line)
		{
			string[] words = line.Split(new[] { ' ' }, 3);
			Message m = new Message(byte.Parse(words[1]));
			foreach (Match field in Regex.Matches(words.Length > 2 ? words[2] : "", "([bils]):(\"([^\"]*)\"|\\S+)"))
			{
				string value = field.Groups[3].Success ? field.Groups[3].Value : field.Groups[2].Value;
				switch (field.Groups[1].Value)
				{
					case "b": myIO.writeByte(byte.Parse(value), m); break;
					case "i": myIO.writeInt(int.Parse(value), m); break;
					case "l": myIO.writeLong(long.Parse(value), m); break;
					case "s": writeString(value, m); break;
				}
			}
			byte[] data = frame(m, -1);
			NetworkStream[] all;
			lock (clients) all = clients.ToArray();
			foreach (NetworkStream client in all) send(client, data);
			say("pushed " + words[1] + " to " + all.Length + " clients");
		}

		void answer(HttpListenerContext context)
		{
			string form = new StreamReader(context.Request.InputStream).ReadToEnd();
			Dictionary<string, string> fields = new Dictionary<string, string>();
			foreach (string pair in form.Split('&'))
			{
				string[] kv = pair.Split(new[] { '=' }, 2);
				if (kv.Length == 2) fields[Uri.UnescapeDataString(kv[0])] = Uri.UnescapeDataString(kv[1].Replace('+', ' '));
			}
			string path = context.Request.Url.AbsolutePath, nick, type, text = null;
			say("http " + path + " " + form);
			if (path == "/WSMobile/webresources/generic/GetListFriendsOldVer" && fields.TryGetValue("nick", out nick))
			{
				text = friends.IsObject && friends.ContainsKey(nick) ? friends[nick].ToJson() : "[]";
			}
			else if (path == "/CollectionServices/CoThuPro" && fields.TryGetValue("type", out type) && type == "readPort")
			{
				text = "127.0.0.1:" + port;
			}
			byte[] body = Encoding.UTF8.GetBytes(text ?? "");
			context.Response.StatusCode = text == null ? 404 : 200;
			// A kept-alive connection that the client reuses while it closes can lose a request.
			context.Response.KeepAlive = false;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}

		public static void Main(string[] args)
		{
			Dictionary<string, string> options = new Dictionary<string, string>();
			for (int i = 0; i + 1 < args.Length; i += 2) options[args[i]] = args[i + 1];
			string value;
			Server server = new Server(options.TryGetValue("--port", out value) ? int.Parse(value) : 1919,
				options.TryGetValue("--http", out value) ? int.Parse(value) : 8080,
				options.TryGetValue("--jewel", out value) ? long.Parse(value) : 0,
				options.TryGetValue("--friends", out value) ? value : null);
			server.Start();
			for (string line; (line = Console.ReadLine()) != null; )
			{
				if (line.StartsWith("push ")) server.push(line);
			}
			// With its input closed (started in the background), it serves until it is stopped.
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
