// Stand-in for the NGUI widgets the scripts use (UILabel, UISprite, UI2DSprite): they keep their
// value and print each change as one line of the screen.
using UnityEngine;

public class UILabel : MonoBehaviour
{
	string value = "";

	public string text
	{
		get { return value; }
		set { if (this.value != value) Engine.show("label " + gameObject.name + " = " + value); this.value = value; }
	}
}

public class UISprite : MonoBehaviour
{
	string value = "";

	public string spriteName
	{
		get { return value; }
		set { if (this.value != value) Engine.show("sprite " + gameObject.name + " = " + value); this.value = value; }
	}
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D = new Sprite();
}
