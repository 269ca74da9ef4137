/*
 * Shows a sliding message banner and, from the first frame and then about every five seconds,
 * sends a TCP message of type 105 carrying the byte 1. Other code requests a banner through the
 * static fields, and Update consumes that request on the next frame. Start registers this object
 * as the invite listener. The invite callback only stores the invite and sets a flag, and Update
 * later acts on that flag by loading the "Game" scene.
 */
using UnityEngine;
using System.Collections;
using UnityPluginForWindowsPhone;

public class MessagePublic : MonoBehaviour ,publicsyninvitefriendListner {



	public GameObject sFrameMessage;
	public GameObject stvMessage;
	public GameObject sPivotOnMessage;
	public GameObject sPivotOffMessage;
	/// <summary>
	/// To show a banner, set tvmessage and then set this to true; the next Update clears it.
	/// </summary>
	public static bool iscallmessage;
	public static string tvmessage;
	
	private bool iscallsyninvitefriend;

	private float lasttimetcpsyn;

	void Start()
	{
		// A value of -1 means nothing has been sent yet, so the first Update sends at once.
		lasttimetcpsyn=-1;
		iscallsyninvitefriend=false;
		ShareNetWork.session.itsMessenger.setPublicInviteFriend(this);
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


		// For example, a send at Time.time 10.0 blocks further sends until the first frame after
		// 15.0.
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
			// Stopping first restarts the five-second hold when a new message arrives while one is
			// still on screen.
			StopCoroutine("CallMessage");
			StartCoroutine("CallMessage");
		}
		else if(iscallsyninvitefriend)
		{
			iscallsyninvitefriend=false;
			ShareNetWork.iGameOver = 12;
			AutoFade.LoadLevel("Game",0.5F, 0.2F,Color.clear);
		}


				
	}




	#region publicsyninvitefriendListner implementation

	public void donepublicsyninvitefriend (byte idmoi,int syninvite, int simpleid, long money, string name, long level, long vip)
	{
		if(ShareNetWork.isclickfindtour)
			
		{
			return;
		}
		
		if(idmoi==1 && ShareNetWork.iskhongdongbomoichoibanbenua)
		{
			
			return;
		}
		// Only records the invite here; the scene change happens later in Update.
		ShareNetWork.player.syninvite = new SynFriendInvite(syninvite, simpleid, money, name, level, vip);
		iscallsyninvitefriend = true;
	}

	public void exceptionsyninvitefriend (string mess)
	{

	}

	#endregion



}
