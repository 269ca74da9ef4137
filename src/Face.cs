using UnityEngine;
using Facebook;

/// <summary>
/// A post on the player's Facebook wall: CallFBInit starts the SDK, then posts.
/// </summary>
public class Face
{
	private string title;
	private string text;
	private string picture;

	public Face(MonoBehaviour owner, string title, string text, string picture)
	{
		this.title = title;
		this.text = text;
		this.picture = picture;
	}

	public void CallFBInit()
	{
		FB.Init(delegate { CallFBFeed(title, text, picture); });
	}

	public void CallFBFeed(string title, string text, string picture)
	{
		FB.Feed(title, text, picture);
	}
}
