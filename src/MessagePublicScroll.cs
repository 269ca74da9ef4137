/*
 * Runs the same banner slide and the same five-second TCP sync as MessagePublic, but does not
 * listen for invites. Setting tvmessage and then iscallmessage makes the next Update show the
 * text.
 */
using UnityEngine;
using System.Collections;
using UnityPluginForWindowsPhone;

public class MessagePublicScroll : MonoBehaviour {

	public GameObject sFrameMessage;
	public GameObject stvMessage;
	public GameObject sPivotOnMessage;
	public GameObject sPivotOffMessage;
	public static bool iscallmessage;
	public static string tvmessage;

	private float lasttimetcpsyn;

	void Start()
	{
		// The value -1 forces a send on the first Update.
		lasttimetcpsyn=-1;
	}
	


	IEnumerator CallMessage()
	{
		iTween.MoveTo(sFrameMessage, new Vector3(sPivotOnMessage.transform.position.x,sPivotOnMessage.transform.position.y,
		                                         sPivotOnMessage.transform.position.z),1f);
		yield return new WaitForSeconds(5f);
		iTween.MoveTo(sFrameMessage, new Vector3(sPivotOffMessage.transform.position.x,sPivotOffMessage.transform.position.y,
		                                         sPivotOffMessage.transform.position.z),1f);
	}
	
	void Update () {
		// For example, a send at 20.0 means the next send happens after 25.0.
		if(lasttimetcpsyn<0|| Time.time-lasttimetcpsyn>5)
		{
			lasttimetcpsyn=Time.time;
			Message m=new Message(105);
			myIO.writeByte(1,m);
			ShareNetWork.session.sendMessageTCP(m);
		}
		if(iscallmessage)
		{
			iscallmessage=false;
			stvMessage.GetComponent<UILabel>().text=tvmessage;
			// Restarting lets a new message reset the hold before the banner slides out.
			StopCoroutine("CallMessage");
			StartCoroutine("CallMessage");
		}
	}
}
