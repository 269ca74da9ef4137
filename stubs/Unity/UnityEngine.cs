// Stand-in for the Unity engine (UnityEngine), not the engine itself: the members these scripts
// call, with Unity's life cycle (Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, found by
// name), coroutines and scene loading. Engine.Frame runs one frame; each change the screen would
// show is printed as one line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// What the host (the start, the tests) drives: the scenes it registers, the objects alive now,
	/// one frame a call, and where the screen's lines go.
	/// </summary>
	public static class Engine
	{
		public static TextWriter output = Console.Out;
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		static float fixedTime;

		public static void show(string line)
		{
			if (!loading) output.WriteLine(line);
		}

		public static void Frame(float step)
		{
			Time.time += step;
			foreach (MonoBehaviour b in running(false))
			{
				b.started = true;
				b.call("Start");
			}
			while (fixedTime + 0.02f <= Time.time)
			{
				fixedTime += 0.02f;
				Time.deltaTime = 0.02f;
				foreach (MonoBehaviour b in running(true)) b.call("FixedUpdate");
			}
			Time.deltaTime = step;
			foreach (MonoBehaviour b in running(true)) b.call("Update");
			foreach (MonoBehaviour b in running(true)) b.resume();
			Input.keys.Clear();
		}

		// Behaviours on active objects, checked again as each is reached, since a call can end the scene.
		static IEnumerable<MonoBehaviour> running(bool started)
		{
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && o.alive && o.activeSelf && b.awoken && b.started == started) yield return b;
				}
		}

		internal static string text(float f)
		{
			return f.ToString("0.##", CultureInfo.InvariantCulture);
		}
	}

	public class GameObject
	{
		public string name;
		internal bool alive = true, kept;
		internal List<Component> components = new List<Component>();
		bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return active; } }

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.show("active " + name + " = " + value);
			if (Engine.loading) return;
			foreach (Component c in components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null) continue;
				if (value)
				{
					if (alive) b.enable();
				}
				else if (b.awoken)
				{
					b.routines.Clear();
					b.call("OnDisable");
				}
			}
		}

		/// <summary>Adds the component when the object has none: it stands in for the scene's setup.</summary>
		public T GetComponent<T>() where T : Component
		{
			// Unity's GetComponent returns null when the object has no component of that type.
			// Here a missing one is created through AddComponent, so callers never get null.
			foreach (Component c in components)
				if (c is T) return (T)c;
			return AddComponent<T>();
		}

		/// <summary>The component of that type name, or null.</summary>
		public Component GetComponent(string type)
		{
			return components.Find(c => c.GetType().Name == type);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && active && !Engine.loading) b.enable();
			return c;
		}
	}

	public class Component
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform { get { return gameObject.transform; } }
	}

	public class Transform : Component
	{
		Vector3 place, scale = new Vector3(1, 1, 1), angles;

		public Vector3 position
		{
			get { return place; }
			set { if (!place.Equals(value)) Engine.show("position " + gameObject.name + " = " + value); place = value; }
		}

		public Vector3 localScale
		{
			get { return scale; }
			set { if (!scale.Equals(value)) Engine.show("scale " + gameObject.name + " = " + value); scale = value; }
		}

		/// <summary>Each angle reads back in [0, 360), as in Unity.</summary>
		public Vector3 localEulerAngles
		{
			get { return angles; }
			set { angles = new Vector3(wrap(value.x), wrap(value.y), wrap(value.z)); }
		}

		internal void moveTo(Vector3 value)
		{
			place = value;
		}

		static float wrap(float angle)
		{
			angle %= 360f;
			return angle < 0 ? angle + 360f : angle;
		}
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;
		internal List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		public static void DontDestroyOnLoad(GameObject target)
		{
			target.kept = true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return start(routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return start((IEnumerator)method(methodName).Invoke(this, null), methodName);
		}

		public void StopCoroutine(string methodName)
		{
			routines.RemoveAll(r => r.name == methodName);
		}

		Coroutine start(IEnumerator routine, string name)
		{
			Coroutine c = new Coroutine { routine = routine, name = name };
			routines.Add(c);
			c.step(this);
			return c;
		}

		internal void enable()
		{
			if (!awoken)
			{
				awoken = true;
				call("Awake");
			}
			call("OnEnable");
		}

		internal void resume()
		{
			foreach (Coroutine c in routines.ToArray())
				if (routines.Contains(c) && c.ready()) c.step(this);
		}

		internal MethodInfo method(string name)
		{
			string key = GetType().FullName + "." + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				m = GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				methods[key] = m;
			}
			return m;
		}

		internal void call(string name)
		{
			MethodInfo m = method(name);
			if (m == null) return;
			try
			{
				m.Invoke(this, null);
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal string name;
		object wait;
		float until;

		internal bool ready()
		{
			WWW www = wait as WWW;
			return www != null ? www.isDone : Time.time >= until;
		}

		internal void step(MonoBehaviour owner)
		{
			if (!routine.MoveNext())
			{
				owner.routines.Remove(this);
				return;
			}
			wait = routine.Current;
			WaitForSeconds w = wait as WaitForSeconds;
			until = w != null ? Time.time + w.seconds : 0;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		/// <summary>The host's key press: GetKeyDown sees it during the next frame.</summary>
		public static void PressKey(KeyCode key)
		{
			keys.Add(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keys.Contains(key);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			object v;
			return values.TryGetValue(key, out v) ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Engine.show("url " + url);
		}

		/// <summary>
		/// Ends the scene (OnDisable, objects dropped) but for objects kept with DontDestroyOnLoad,
		/// then builds the new one; Awake and OnEnable run once it is built, as in Unity.
		/// </summary>
		public static void LoadLevel(string name)
		{
			// The scene is swapped within this call, so the caller's next lines already run
			// without the old objects. Unity's LoadLevel finishes the load only on a later frame.
			List<GameObject> ending = Engine.objects.FindAll(o => !o.kept);
			foreach (GameObject o in ending) o.alive = false;
			Engine.objects.RemoveAll(o => !o.kept);
			foreach (GameObject o in ending)
				if (o.activeSelf)
					foreach (Component c in o.components.ToArray())
					{
						MonoBehaviour b = c as MonoBehaviour;
						if (b != null && b.awoken)
						{
							b.routines.Clear();
							b.call("OnDisable");
						}
					}
			Action build;
			// An unregistered name has already ended the old scene above. Unity instead reports an
			// error for a scene it cannot load and keeps the current one.
			if (!Engine.scenes.TryGetValue(name, out build))
			{
				Engine.show("scene " + name + " (not in these files: left empty)");
				return;
			}
			Engine.show("scene " + name);
			Engine.loading = true;
			try
			{
				build();
			}
			finally
			{
				Engine.loading = false;
			}
			foreach (GameObject o in Engine.objects.ToArray())
				foreach (Component c in o.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b != null && !b.awoken && o.activeSelf && o.alive) b.enable();
				}
		}
	}

	public static class Mathf
	{
		public static float Sqrt(float f)
		{
			return (float)Math.Sqrt(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		/// <summary>From min up to, not including, max.</summary>
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public override string ToString()
		{
			return "(" + Engine.text(x) + ", " + Engine.text(y) + ", " + Engine.text(z) + ")";
		}
	}

	public struct Color
	{
		public static Color clear = new Color();
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}
	}

	public enum TextureFormat { DXT1 }

	/// <summary>A blank texture: no image is drawn.</summary>
	public class Texture2D
	{
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
		}
	}

	/// <summary>A blank placeholder for the art.</summary>
	public class Sprite
	{
		public Rect rect = new Rect(0, 0, 145, 145);

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { rect = rect };
		}
	}

	public class BoxCollider : Component
	{
		public bool enabled = true;
	}

	/// <summary>Draws nothing.</summary>
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}
}
