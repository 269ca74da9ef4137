using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The game as the start joins it, against the server stand-in on a free loopback port (HTTP on
/// 8080, the port the code's URLs name, reached through WWW_HOST).
/// </summary>
static class World
{
	public static Server server = new Server(0, 8080, 0, file("friends.json"));
	public static StringWriter screen;
	public static StringWriter received = new StringWriter();

	static World()
	{
		Environment.SetEnvironmentVariable("WWW_HOST", "127.0.0.1");
		server.output = received;
		server.Start();
		ShareNetWork.port = server.port;
		Program.registerScenes();
	}

	/// <summary>The player of player.json in a new Menu scene, on a new connection.</summary>
	public static MenuControl menu(Action<player> change = null)
	{
		ShareNetWork.player = Program.loadPlayer(file("player.json"));
		if (change != null) change(ShareNetWork.player);
		if (ShareNetWork.session != null) ShareNetWork.session.setnullTCP();
		int clients = connections();
		screen = new StringWriter();
		Engine.output = screen;
		Application.LoadLevel("Menu");
		until(() => ShareNetWork.isConnect && connections() > clients);
		return find<MenuControl>();
	}

	static string file(string name)
	{
		return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
	}

	public static T find<T>() where T : Component
	{
		GameObject o = Engine.objects.Find(g => g.GetComponent(typeof(T).Name) != null);
		return o == null ? null : (T)o.GetComponent(typeof(T).Name);
	}

	public static GameObject named(string name)
	{
		return Engine.objects.Find(g => g.name == name);
	}

	public static string label(string name)
	{
		return named(name).GetComponent<UILabel>().text;
	}

	/// <summary>Game time, without waiting for the network.</summary>
	public static void frames(float seconds, float step = 0.1f)
	{
		for (float t = 0; t < seconds; t += step) Engine.Frame(step);
	}

	/// <summary>Frames of 0.02 s until done, for at most 5 s of real time.</summary>
	public static void until(Func<bool> done)
	{
		Stopwatch clock = Stopwatch.StartNew();
		while (!done())
		{
			Assert.True(clock.ElapsedMilliseconds < 5000, "timed out");
			Engine.Frame(0.02f);
			Thread.Sleep(2);
		}
	}

	/// <summary>The frames the server has got so far, one line each.</summary>
	public static string got()
	{
		lock (received) return received.ToString();
	}

	static int connections()
	{
		return Regex.Matches(got(), "tcp client connected").Count;
	}

	public static void push(string line)
	{
		server.push("push " + line);
	}
}
