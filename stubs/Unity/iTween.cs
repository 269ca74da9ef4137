// Stand-in for the iTween animation asset: a move or turn sets its end state at once, prints one
// line, then calls the "oncomplete" method on the "onCompleteTarget" object.
using System;
using System.Collections;
using UnityEngine;

public class iTween
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		target.transform.moveTo(position);
		Engine.show("move " + target.name + " -> " + position);
	}

	public static void RotateTo(GameObject target, Vector3 rotation, float time)
	{
		target.transform.localEulerAngles = rotation;
		Engine.show("turn " + target.name + " -> " + rotation);
	}

	public static void RotateTo(GameObject target, Hashtable args)
	{
		Vector3 now = target.transform.localEulerAngles;
		RotateTo(target, new Vector3(value(args, "x", now.x), value(args, "y", now.y), value(args, "z", now.z)), value(args, "time", 1));
		GameObject done = args["onCompleteTarget"] as GameObject;
		string method = args["oncomplete"] as string;
		// Without onCompleteTarget no callback runs here, whereas iTween calls oncomplete on the
		// animated object.
		if (done == null || method == null) return;
		foreach (Component c in done.components.ToArray())
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null && b.method(method) != null) b.method(method).Invoke(b, null);
		}
	}

	static float value(Hashtable args, string key, float otherwise)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
	}
}
