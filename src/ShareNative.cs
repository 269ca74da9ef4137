using System;
using UnityEngine;

/// <summary>
/// What the native side shares: the Facebook picture and session, tweets, and the saved table.
/// </summary>
public class ShareNative
{
	public static Texture2D textFb2;
	public static Face face;

	public static void ShareTwitter(string text, string url, string description, string language)
	{
		Application.OpenURL("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(text + " " + description)
			+ "&url=" + Uri.EscapeDataString(url) + "&lang=" + language);
	}

	public static void SaveInformationToPref(int simpleplayId, int tableId, int idtournament, bool simple)
	{
		PlayerPrefs.SetInt("simpleplayId", simpleplayId);
		PlayerPrefs.SetInt("tableId", tableId);
		PlayerPrefs.SetInt("idtournament", idtournament);
		PlayerPrefs.SetInt("simple", simple ? 1 : 0);
	}
}
