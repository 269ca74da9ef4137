// The start: does Unity's part for the scripts. It registers the scenes of these files, each
// script's public fields filled with new objects named after the field, plus the links and the
// layout a scene holds; loads the player from player.json, loads Menu, then runs frames in real
// time and reads commands from its input: "click Type.Method", "key Escape", "wait SECONDS",
// "scene NAME". It ends at the end of its input.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using LitJson;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		registerScenes();
		ShareNetWork.player = loadPlayer(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "player.json"));
		Application.LoadLevel("Menu");
		ConcurrentQueue<string> lines = new ConcurrentQueue<string>();
		bool ended = false;
		new Thread(delegate()
		{
			for (string line; (line = Console.ReadLine()) != null; ) lines.Enqueue(line);
			ended = true;
		}) { IsBackground = true }.Start();
		Stopwatch clock = Stopwatch.StartNew();
		float last = 0, until = 0;
		while (true)
		{
			float now = (float)clock.Elapsed.TotalSeconds;
			Engine.Frame(now - last);
			last = now;
			string command;
			if (now >= until && lines.TryDequeue(out command)) until = now + run(command);
			else if (now >= until && ended && lines.IsEmpty) break;
			Thread.Sleep(20);
		}
	}

	public static player loadPlayer(string path)
	{
		return JsonMapper.ToObject<player>(File.ReadAllText(path));
	}

	public static void registerScenes()
	{
		Engine.scenes["Menu"] = buildMenu;
		Engine.scenes["Setting"] = buildSetting;
	}

	/// <summary>Carries out one command; returns the seconds to wait before the next.</summary>
	public static float run(string command)
	{
		Engine.output.WriteLine("> " + command);
		string[] words = command.Trim().Split(new[] { ' ' }, 2);
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "click": click(arg); break;
			case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); break;
			case "wait": return float.Parse(arg, CultureInfo.InvariantCulture);
			case "scene": Application.LoadLevel(arg); break;
			default: Engine.output.WriteLine("commands: click Type.Method, key Escape, wait SECONDS, scene NAME"); break;
		}
		return 0;
	}

	/// <summary>A button: the method of the script of that type on an active object.</summary>
	public static void click(string button)
	{
		string[] name = button.Split('.');
		foreach (GameObject o in Engine.objects.ToArray())
		{
			Component script = o.activeSelf ? o.GetComponent(name[0]) : null;
			if (script == null) continue;
			script.GetType().GetMethod(name[1]).Invoke(script, null);
			return;
		}
		Engine.output.WriteLine("no active " + name[0]);
	}

	static void buildMenu()
	{
		if (ShareNetWork.session == null)
		{
			new GameObject("ShareNetWork").AddComponent<ShareNetWork>();
		}
		MenuControl menu = new GameObject("MenuControl").AddComponent<MenuControl>();
		Luckybox luckybox = new GameObject("FrameLuckyBox").AddComponent<Luckybox>();
		SelectTour tour = new GameObject("FrameTour").AddComponent<SelectTour>();
		MessagePublic banner = new GameObject("MessagePublic").AddComponent<MessagePublic>();

		menu.FrameLuckyBox = luckybox.FrameLuckyBox = luckybox.gameObject;
		menu.FrameTour = tour.PanelTour = tour.gameObject;
		menu.ScrollTour = tour.ScrollTourView = new GameObject("ScrollTour");
		menu.ScrollMenu = luckybox.ScrollMenuView = tour.ScrollMenuView = new GameObject("ScrollMenu");
		menu.FrameMenu = luckybox.PanelMenu = tour.PanelMenu = new GameObject("FrameMenu");
		menu.LogoPublic = luckybox.LogoPublic = tour.TopLogo = new GameObject("LogoPublic");
		menu.PublicBottom = luckybox.PublicBottom = tour.BottomPublic = new GameObject("PublicBottom");
		menu.PublicTotalMoney = luckybox.PublicTotalMoney = new GameObject("PublicTotalMoney");
		fill(menu);
		fill(luckybox);
		fill(tour);
		fill(banner);

		GameObject[] pages = { menu.Simple, menu.Tour, menu.Luckybox, menu.Challenge, menu.Social };
		GameObject[] cards = { tour.sWorld, tour.sChina, tour.sIndia, tour.sGerMan, tour.sAmerica };
		for (int i = 0; i < 5; i++)
		{
			pages[i].transform.position = new Vector3(10 * i, 0, 0);
			cards[i].transform.position = new Vector3(10 * i, 0, 0);
		}
		foreach (GameObject o in new[] { luckybox.gameObject, tour.gameObject, menu.ScrollTour, menu.FrameSimple, menu.ScrollSimple,
			menu.FrameLoading, menu.sFrameDialogNotification, menu.sFrameDialogQuangCao, luckybox.sDialog, luckybox.DialogBuySpin,
			tour.sFrameReq, tour.sWorldInfo, tour.schinainfo, tour.sindiainfo, tour.sgermaninfo, tour.samericalinfo })
		{
			o.SetActive(false);
		}
	}

	static void buildSetting()
	{
		fill(new GameObject("PublicSetting").AddComponent<PublicSetting>());
		fill(new GameObject("MessagePublicScroll").AddComponent<MessagePublicScroll>());
	}

	/// <summary>What the scene gives each public field not linked yet: a new object named after it.</summary>
	static void fill(MonoBehaviour script)
	{
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
		{
			if (f.GetValue(script) != null) continue;
			if (f.FieldType == typeof(GameObject)) f.SetValue(script, new GameObject(f.Name));
			else if (f.FieldType == typeof(Sprite)) f.SetValue(script, new Sprite());
			else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(script, new GameObject(f.Name).AddComponent(f.FieldType));
			else if (f.FieldType == typeof(GameObject[]))
			{
				GameObject[] all = new GameObject[5];
				for (int i = 0; i < all.Length; i++) all[i] = new GameObject(f.Name + i);
				f.SetValue(script, all);
			}
		}
	}
}
