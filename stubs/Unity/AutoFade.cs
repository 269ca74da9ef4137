// Stand-in for the AutoFade asset: no fade is drawn, the level is loaded at once.
using UnityEngine;

public class AutoFade
{
	public static void LoadLevel(string level, float fadeOutTime, float fadeInTime, Color color)
	{
		Application.LoadLevel(level);
	}
}
