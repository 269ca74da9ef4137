// Stand-in for the Google Analytics plug-in: each screen or event is printed, nothing is sent.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title)
	{
		Engine.show("analytics screen " + title);
	}

	public void LogEvent(string category, string action, string label, long value)
	{
		Engine.show("analytics event " + category + " / " + action + " / " + label + " / " + value);
	}
}
