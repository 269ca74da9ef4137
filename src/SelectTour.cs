/*
 * Runs a tournament-selection screen with five cards that the camera pans between, and flips each
 * card with iTween to show an info face. Start fills the static card labels from LanguageScene.
 * OnEnable resets the shared ShareNetWork match state and fills the player header. Tapping a
 * card's front face checks funds, sets ShareNetWork.player.tourId (0 to 4) and loads the
 * "Tournament" scene. Tapping a card that shows its info face flips it back instead. The flip
 * steps are chained through iTween "oncomplete" callbacks, which are found by method name on this
 * gameObject, so those methods must keep their names. While ShareNetWork.baotri is non-zero, every
 * card tap only runs doWWW.
 */
using UnityEngine;
using System.Collections;
using UnityPluginForWindowsPhone;

public class SelectTour : MonoBehaviour {
	
	
	/// <summary>
	/// Card roots in index order World=0, China=1, India=2, GerMan=3, America=4. This order matches
	/// currView in the camera methods and the tourId/moneytour index used when entering a
	/// tournament.
	/// </summary>
	public GameObject sWorld;
	public GameObject sChina;
	public GameObject sIndia;
	public GameObject sGerMan;
	public GameObject sAmerica;
	
	public GameObject sWorldContent;
	public GameObject sWorldInfo;
	public GameObject BottomPublic;
	public GameObject TopLogo;
	public GameObject tvReqMoney;
	public GameObject ScrollTour;
	public GameObject sFrofile;
	public GameObject sFrameReq;
	public GameObject ViewCamera;
	public GameObject tvMoney;
	public GameObject tvJewel;
	public GameObject tvName;
	public GameObject tvLevel;
	public GameObject sBlue;
	public GameObject sAvatar;
	
	public GameObject ScrollTourView;
	public GameObject ScrollMenuView;
	public GameObject PanelMenu;
	public GameObject PanelTour;
	
	/// <summary>
	/// Filled by index from ShareNetWork.player._tournumberplayer in OnEnable, so it needs at least
	/// as many entries as that array.
	/// </summary>
	public GameObject[] NumPlayer;
	public UILabel prizevietnam, playeronlinevietnam, entryfeevietnam, tylegamevietnam, luatchoitomtatvietnam, luatchoilongvietnam;
	public UILabel prizechina, playeronlinechina, entryfeechina, tylegamechina, luatchoitomtatchina, luatchoilongchina;
	public UILabel prizeindia, playeronlineindia, entryfeeindia, tylegameindia, luatchoitomtatindia, luatchoilongindia;
	public UILabel prizegerman, playeronlinegerman, entryfeegerman, tylegamegerman, luatchoitomtatgerman, luatchoilonggerman;
	public UILabel prizeamerica, playeronlineamerica, entryfeeamerica, tylegameamerica, luatchoitomtatamerica, luatchoilongamerica;
	
	/// <summary>
	/// A card's flag is true while its front content is up, and then a tap enters the tournament.
	/// It turns false as soon as a flip to the info face starts. Only the matching completeWorldN
	/// callback sets it true again.
	/// </summary>
	private bool isworld=true;
	private bool ischina=true;
	private bool isindia=true;
	private bool isgerman=true, isamerican=true;
	/// <summary>
	/// True while the funds dialog sFrameReq is shown in place of ScrollTour and sFrofile. CallNo
	/// and OnDisable undo it.
	/// </summary>
	private bool isshowdialog=false;
	
	/// <summary>
	/// Index of the card nearest the camera. initcurrentView recomputes it from positions before
	/// each pan, so it never drifts from what is on screen.
	/// </summary>
	private int currView=0;
	
	public GoogleAnalyticsV3 sgoogleanalytics;
	public GameObject schinacontent;
	public GameObject schinainfo;
	public GameObject sindiacontent;
	public GameObject sindiainfo;
	public GameObject sgermancontent;
	public GameObject sgermaninfo;
	public GameObject samericalcontent;
	public GameObject samericalinfo;
	
	
	// Use this for initialization
	void Start () {
		// Runs once. It marks every card as front-facing and writes the per-card texts. The
		// header, money and XP values are written in OnEnable because they change between visits.
		isworld=true;
		ischina=true;
		isindia=true;
		isgerman=isamerican=true;
		
		prizevietnam.text=LanguageScene.prize;
		playeronlinevietnam.text=LanguageScene.playersonline;
		entryfeevietnam.text=LanguageScene.entryfee;
		tylegamevietnam.text=LanguageScene.typegame8ball;
		luatchoitomtatvietnam.text=LanguageScene.standard;
		luatchoilongvietnam.text=LanguageScene.vietnamtour;
		
		prizechina.text=LanguageScene.prize;
		playeronlinechina.text=LanguageScene.playersonline;
		entryfeechina.text=LanguageScene.entryfee;
		tylegamechina.text=LanguageScene.typegame8ball;
		luatchoitomtatchina.text=LanguageScene.callpocketon8ball;
		luatchoilongchina.text=LanguageScene.chinatour;
		
		prizeindia.text=LanguageScene.prize;
		playeronlineindia.text=LanguageScene.playersonline;
		entryfeeindia.text=LanguageScene.entryfee;
		tylegameindia.text=LanguageScene.typegame8ball;
		luatchoitomtatindia.text=LanguageScene.callpocketon8ball;
		luatchoilongindia.text=LanguageScene.chinatour;
		
		prizegerman.text=LanguageScene.prize;
		playeronlinegerman.text=LanguageScene.playersonline;
		entryfeegerman.text=LanguageScene.entryfee;
		tylegamegerman.text=LanguageScene.typegame8ball;
		luatchoitomtatgerman.text=LanguageScene.callpocketon8ballnoguiline;
		luatchoilonggerman.text=LanguageScene.germantour;
		
		prizeamerica.text=LanguageScene.prize;
		playeronlineamerica.text=LanguageScene.playersonline;
		entryfeeamerica.text=LanguageScene.entryfee;
		tylegameamerica.text=LanguageScene.typegame8ball;
		luatchoitomtatamerica.text=LanguageScene.callpocketnoguideline;
		luatchoilongamerica.text=LanguageScene.americatour;
		
		currView=0;
	}
	/// <summary>
	/// Runs each time the screen becomes active, unlike Start.
	/// </summary>
	void OnEnable() {
		ListAudio.numsound.Add("0");
		
		// Clears the static tournament and match flags on ShareNetWork so a new selection does not
		// inherit state from a previous tournament or game.
		ShareNetWork.clickxinchoivodichgiaidau=0;
		ShareNetWork.sizewaittour=0;
		ShareNetWork.sizeplayerwait=0;
		ShareNetWork.isdonefind=false;
		ShareNetWork.isdonefindplayer=false;
		ShareNetWork.iscothemoidau=true;
		ShareNetWork.isshowdialogpublic=false;
		ShareNetWork.stagetournament=0;
		ShareNetWork.steptournament=0;
		ShareNetWork.dangdautranfinaltour=false;
		ShareNetWork.gameovertour=false;
		ShareNetWork.matchinvite=false;
		
		ShareNetWork.isdangogameovertattay=false;
		ShareNetWork.isplaywithvirtual=false;
		ShareNetWork.guigoitin5roi=false;
		ShareNetWork.startgamenum=-1;
		ShareNetWork.islencaproikia=false;
		ShareNetWork.iskhonglencapdau=false;
		ShareNetWork.ischoilairoi=false;
		ShareNetWork.isstartgame=false;
		
		ShareNetWork.iscalldrawiconpublicinvite=true;
		
		ShareNetWork.iskhongdongbomoichoibanbenua=true;
		
		ShareNetWork.iApps=3;
		
		// The header shows the player's money, jewels, name and level as read at enable time. They
		// are not refreshed while the screen stays open.
		tvMoney.GetComponent<UILabel>().text=""+ShareNetWork.player.moneys;
		tvJewel.GetComponent<UILabel>().text=""+ShareNetWork.player.jewel;
		// Name shortening: a name of 13 characters or fewer is shown whole. Otherwise the first
		// space-separated word is shown if it has 13 or fewer characters, else its first 12
		// characters. For example, "Abcdefghijklmno Xy" (18 chars) gives the first word of 15
		// chars, so "Abcdefghijkl" is shown.
		tvName.GetComponent<UILabel>().text=ShareNetWork.player.name.Length<=13?ShareNetWork.player.name:
			(ShareNetWork.player.name.Split(' ')[0].Length<=13?ShareNetWork.player.name.Split(' ')[0]:ShareNetWork.player.name.Split(' ')[0].Substring(0, 12));
		tvLevel.GetComponent<UILabel>().text=""+ShareNetWork.player.getLevel();
		// The XP bar scales sBlue on x by the fraction of progress from MaxOldXp toward MaxXp. For
		// example, xp 150, MaxOldXp 100 and MaxXp 300 give 50/200 = 0.25.
		float tempProgress=ShareNetWork.player.record.getXp()-ShareNetWork.player.MaxOldXp;
		float tempMaxProgress=ShareNetWork.player.MaxXp-ShareNetWork.player.MaxOldXp;
		float progress=tempProgress/tempMaxProgress;
		sBlue.transform.localScale=new Vector3(progress, sBlue.transform.localScale.y, sBlue.transform.localScale.z);
		// The avatar is replaced only when a ShareNative.textFb2 texture exists. Otherwise the
		// sprite already in the scene stays.
		if(ShareNative.textFb2!=null) {
			GetTexture();
		}
		for(int i=0; i<ShareNetWork.player._tournumberplayer.Length; i++) {
			NumPlayer[i].GetComponent<UILabel>().text=""+ShareNetWork.player._tournumberplayer[i];
		}
	}
	/// <summary>
	/// Builds a new sprite from textFb2, reusing the current sprite's rect and a centred pivot. Any
	/// exception is swallowed, which leaves the previous avatar in place.
	/// </summary>
	private void GetTexture() {
		try {
			UI2DSprite avatar=sAvatar.GetComponent<UI2DSprite>();
			avatar.sprite2D=Sprite.Create(ShareNative.textFb2, avatar.sprite2D.rect, new Vector2(0.5f, 0.5f));
		} catch(System.Exception) {
			
		}
	}
	/// <summary>
	/// Closes the funds dialog if it is open and flips back any card showing its info face, so the
	/// screen is consistent when it is next enabled.
	/// </summary>
	void OnDisable() {
		ShareNetWork.icurrscene=16;
		
		if(isshowdialog) {
			isshowdialog=false;
			sFrameReq.SetActive(false);
			ScrollTour.SetActive(true);
			sFrofile.SetActive(true);
		}
		
		xulydongcuainfotour();
	}
	/// <summary>
	/// For every card whose flag is false, hides the info face at once and rotates the card to y
	/// -90, z -10 over 1s. The matching completeWorldN callback then restores the front content,
	/// turns the card to 0 and sets the flag true. Cards already front-facing are left alone.
	/// CallNext and CallPrev run this before panning.
	/// </summary>
	private void xulydongcuainfotour() {
		if(isworld==false) {
			sWorldInfo.SetActive(false);
			iTween.RotateTo(sWorld, iTween.Hash("x", 0, "y", -90, "z", -10, "time", 1.0f, "oncomplete", "completeWorld0",
				"onCompleteTarget", gameObject));
		}
		if(ischina==false) {
			schinainfo.SetActive(false);
			iTween.RotateTo(sChina, iTween.Hash("x", 0, "y", -90, "z", -10, "time", 1.0f, "oncomplete", "completeWorld2",
				"onCompleteTarget", gameObject));
		}
		if(isindia==false) {
			sindiainfo.SetActive(false);
			iTween.RotateTo(sIndia, iTween.Hash("x", 0, "y", -90, "z", -10, "time", 1.0f, "oncomplete", "completeWorld3",
				"onCompleteTarget", gameObject));
		}
		if(isgerman==false) {
			sgermaninfo.SetActive(false);
			iTween.RotateTo(sGerMan, iTween.Hash("x", 0, "y", -90, "z", -10, "time", 1.0f, "oncomplete", "completeWorld4",
				"onCompleteTarget", gameObject));
		}
		if(isamerican==false) {
			samericalinfo.SetActive(false);
			iTween.RotateTo(sAmerica, iTween.Hash("x", 0, "y", -90, "z", -10, "time", 1.0f, "oncomplete", "completeWorld5",
				"onCompleteTarget", gameObject));
		}
	}
	/// <summary>
	/// Blocks entry only when the player lacks both currencies: money below moneytour[tourid] and
	/// jewels below jeweltour[tourid]. With moneytour 500 and jeweltour 5, a player holding 100
	/// money and 10 jewels passes. On failure the dialog shows only the money requirement and hides
	/// the scroll and profile.
	/// </summary>
	private bool checkmoney(int tourid) {
		if(ShareNetWork.player.moneys<ShareNetWork.moneytour[tourid] && ShareNetWork.player.jewel<ShareNetWork.jeweltour[tourid]) {
			isshowdialog=true;
			tvReqMoney.GetComponent<UILabel>().text=""+ShareNetWork.moneytour[tourid];
			ScrollTour.SetActive(false);
			sFrofile.SetActive(false);
			sFrameReq.SetActive(true);
			return false;
		}
		return true;
	}
	/// <summary>
	/// Opens the Shop with iCallShop=1 only when none of the three blocking states hold. Otherwise
	/// the tap does nothing and the dialog stays open.
	/// </summary>
	public void CallYes() {
		if(!MuaGoldControl.inmuagold && !ShareNetWork.isdangogameovertattay && ShareNetWork.iGameOver!=5) {
			ShareNetWork.iCallShop=1;
			AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
		}
	}
	/// <summary>
	/// Reverses exactly the visibility changes checkmoney made when it opened the dialog.
	/// </summary>
	public void CallNo() {
		isshowdialog=false;
		sFrameReq.SetActive(false);
		ScrollTour.SetActive(true);
		sFrofile.SetActive(true);
	}
	
	/// <summary>
	/// Picks the card whose x position is strictly closest to the camera's x, ignoring y and z.
	/// With the camera at x 10 and cards at 0, 10, 20, 30 and 40, China (distance 0) gives currView
	/// 1. Any tie for closest fails every strict test and falls to 0.
	/// </summary>
	private void initcurrentView() {
		float subViewCamera=ViewCamera.transform.position.x;
		float subWorld=sWorld.transform.position.x;
		float subChina=sChina.transform.position.x;
		float subIndia=sIndia.transform.position.x;
		float subGerMan=sGerMan.transform.position.x;
		float subAmerica=sAmerica.transform.position.x;
		
		if(System.Math.Abs(subViewCamera-subWorld)<System.Math.Abs(subViewCamera-subChina) && 
			System.Math.Abs(subViewCamera-subWorld)<System.Math.Abs(subViewCamera-subIndia) &&
			System.Math.Abs(subViewCamera-subWorld)<System.Math.Abs(subViewCamera-subGerMan) &&
			System.Math.Abs(subViewCamera-subWorld)<System.Math.Abs(subViewCamera-subAmerica)) {
				currView=0;
		}
		else if(System.Math.Abs(subViewCamera-subChina)<System.Math.Abs(subViewCamera-subWorld) && 
			System.Math.Abs(subViewCamera-subChina)<System.Math.Abs(subViewCamera-subIndia) &&
			System.Math.Abs(subViewCamera-subChina)<System.Math.Abs(subViewCamera-subGerMan) &&
			System.Math.Abs(subViewCamera-subChina)<System.Math.Abs(subViewCamera-subAmerica)) {
				currView=1;
		}
		else if(System.Math.Abs(subViewCamera-subIndia)<System.Math.Abs(subViewCamera-subWorld) && 
			System.Math.Abs(subViewCamera-subIndia)<System.Math.Abs(subViewCamera-subChina) &&
			System.Math.Abs(subViewCamera-subIndia)<System.Math.Abs(subViewCamera-subGerMan) &&
			System.Math.Abs(subViewCamera-subIndia)<System.Math.Abs(subViewCamera-subAmerica)) {
				currView=2;
		}
		else if(System.Math.Abs(subViewCamera-subGerMan)<System.Math.Abs(subViewCamera-subWorld) && 
			System.Math.Abs(subViewCamera-subGerMan)<System.Math.Abs(subViewCamera-subChina) &&
			System.Math.Abs(subViewCamera-subGerMan)<System.Math.Abs(subViewCamera-subIndia) &&
			System.Math.Abs(subViewCamera-subGerMan)<System.Math.Abs(subViewCamera-subAmerica)) {
				currView=3;
		}
		else if(System.Math.Abs(subViewCamera-subAmerica)<System.Math.Abs(subViewCamera-subWorld) && 
			System.Math.Abs(subViewCamera-subAmerica)<System.Math.Abs(subViewCamera-subChina) &&
			System.Math.Abs(subViewCamera-subAmerica)<System.Math.Abs(subViewCamera-subGerMan) &&
			System.Math.Abs(subViewCamera-subAmerica)<System.Math.Abs(subViewCamera-subIndia)) {
				currView=4;
		}
		else {
			currView=0;
		}
	}
	/// <summary>
	/// Syncs currView with the camera position, flips open cards back, then moves one card to the
	/// right by tweening the camera to it over 0.5s. From America (4) currView becomes 5, which
	/// matches no branch, so the camera stays put.
	/// </summary>
	public void CallNext() {
		initcurrentView();
		xulydongcuainfotour();
		if(currView<7) {
			currView=currView+1;
			if(currView==0) {
				iTween.MoveTo(ViewCamera, sWorld.transform.position, 0.5f);
			}
			else if(currView==1) {
				iTween.MoveTo(ViewCamera, sChina.transform.position, 0.5f);
			}
			else if(currView==2) {
				iTween.MoveTo(ViewCamera, sIndia.transform.position, 0.5f);
			}
			else if(currView==3) {
				iTween.MoveTo(ViewCamera, sGerMan.transform.position, 0.5f);
			}
			else if(currView==4) {
				iTween.MoveTo(ViewCamera, sAmerica.transform.position, 0.5f);
			}
		}
	}
	/// <summary>
	/// Mirror of CallNext moving left. At World (0) the guard skips the move entirely.
	/// </summary>
	public void CallPrev() {
		initcurrentView();
		xulydongcuainfotour();
		if(currView>0) {
			currView=currView-1;
			if(currView==0) {
				iTween.MoveTo(ViewCamera, sWorld.transform.position, 0.5f);
			}
			else if(currView==1) {
				iTween.MoveTo(ViewCamera, sChina.transform.position, 0.5f);
			}
			else if(currView==2) {
				iTween.MoveTo(ViewCamera, sIndia.transform.position, 0.5f);
			}
			else if(currView==3) {
				iTween.MoveTo(ViewCamera, sGerMan.transform.position, 0.5f);
			}
			else if(currView==4) {
				iTween.MoveTo(ViewCamera, sAmerica.transform.position, 0.5f);
			}
		}
	}
	/// <summary>
	/// Swaps the tour scroll and panel for the menu scroll and panel. Card flip state is left as it
	/// is.
	/// </summary>
	public void CallBack() {
		ScrollTourView.SetActive(false);
		PanelTour.SetActive(false);
		ScrollMenuView.SetActive(true);
		PanelMenu.SetActive(true);
	}
	
	/// <summary>
	/// First half of the flip: the flag turns false at once, then the card rotates to y 90 over 1s,
	/// edge-on to the camera, before completeWorld runs.
	/// </summary>
	public void CallInfoWorld() {
		isworld=false;
		iTween.RotateTo(sWorld, iTween.Hash("x", 0, "y", 90, "time", 1.0f, "oncomplete", "completeWorld",
			"onCompleteTarget", gameObject));
	}
	/// <summary>
	/// Hides the front content while the card is edge-on and continues the turn to y 180 over 1.5s.
	/// The coroutine shows the info face 0.4s into that turn, so the swap is not visible.
	/// </summary>
	private void completeWorld() {
		sWorldContent.SetActive(false);
		StartCoroutine(completeWorld180());
		Vector3 target=new Vector3(0, 180, 0);
		iTween.RotateTo(sWorld, target, 1.5f);
	}
	private IEnumerator completeWorld180() {
		yield return new WaitForSeconds(0.4f);
		sWorldInfo.SetActive(true);
	}
	/// <summary>
	/// Same two-stage flip for the China card, continued by completeChiNa and completeChiNa180.
	/// </summary>
	public void CallInfoChiNa() {
		ischina=false;
		iTween.RotateTo(sChina, iTween.Hash("x", 0, "y", 90, "time", 1.0f, "oncomplete", "completeChiNa",
			"onCompleteTarget", gameObject));
	}
	private void completeChiNa() {
		schinacontent.SetActive(false);
		StartCoroutine(completeChiNa180());
		Vector3 target=new Vector3(0, 180, 0);
		iTween.RotateTo(sChina, target, 1.5f);
	}
	private IEnumerator completeChiNa180() {
		yield return new WaitForSeconds(0.4f);
		schinainfo.SetActive(true);
	}
	/// <summary>
	/// Same two-stage flip for the India card.
	/// </summary>
	public void CallInfoIndia() {
		isindia=false;
		iTween.RotateTo(sIndia, iTween.Hash("x", 0, "y", 90, "time", 1.0f, "oncomplete", "completeIndia",
			"onCompleteTarget", gameObject));
	}
	private void completeIndia() {
		sindiacontent.SetActive(false);
		StartCoroutine(completeIndia180());
		Vector3 target=new Vector3(0, 180, 0);
		iTween.RotateTo(sIndia, target, 1.5f);
	}
	private IEnumerator completeIndia180() {
		yield return new WaitForSeconds(0.4f);
		sindiainfo.SetActive(true);
	}
	
	
	/// <summary>
	/// Same two-stage flip for the GerMan card.
	/// </summary>
	public void CallInfoGerMan() {
		isgerman=false;
		iTween.RotateTo(sGerMan, iTween.Hash("x", 0, "y", 90, "time", 1.0f, "oncomplete", "completeGerMan",
			"onCompleteTarget", gameObject));
	}
	private void completeGerMan() {
		sgermancontent.SetActive(false);
		StartCoroutine(completeGerMan180());
		Vector3 target=new Vector3(0, 180, 0);
		iTween.RotateTo(sGerMan, target, 1.5f);
	}
	private IEnumerator completeGerMan180() {
		yield return new WaitForSeconds(0.4f);
		sgermaninfo.SetActive(true);
	}
	/// <summary>
	/// Same two-stage flip for the America card.
	/// </summary>
	public void CallInfoAmerical() {
		isamerican=false;
		iTween.RotateTo(sAmerica, iTween.Hash("x", 0, "y", 90, "time", 1.0f, "oncomplete", "completeAmerical",
			"onCompleteTarget", gameObject));
	
	}
	private void completeAmerical() {
		samericalcontent.SetActive(false);
		StartCoroutine(completeAmerical180());
		Vector3 target=new Vector3(0, 180, 0);
		iTween.RotateTo(sAmerica, target, 1.5f);
	}
	private IEnumerator completeAmerical180() {
		yield return new WaitForSeconds(0.4f);
		samericalinfo.SetActive(true);
	}
	
	/// <summary>
	/// Starts from the saved "_port" preference (default 1919), then posts type=readPort and
	/// expects a "host:port" reply. A reply of "abc:2020" sets defIP to "abc" and the port to 2020,
	/// and saves the port. Replies such as "abc:0", ":2020" or "abc:2020:1" fail the checks and
	/// change nothing.
	/// </summary>
	private IEnumerator doWWW() {
		ShareNetWork.port=PlayerPrefs.GetInt("_port", 1919);
		string url="http://203.0.113.10:8080/CollectionServices/CoThuPro";
		WWWForm post=new WWWForm();
		
		post.AddField("type", "readPort");
		WWW www=new WWW(url, post);
		yield return www;
		if(www!=null && www.text!=null && !www.text.Equals(string.Empty)) {
			string[] parts=www.text.Split(':');
			int newport;
			if(parts.Length==2 && parts[0].Trim().Length>0 && int.TryParse(parts[1].Trim(), out newport)
				&& newport>0 && newport<=65535) {
				ShareNetWork.defIP=parts[0].Trim();
				ShareNetWork.port=newport;
				PlayerPrefs.SetInt("_port", ShareNetWork.port);
			}
		}
		
		// Runs whatever the reply was. Clearing baotri means the next card tap takes the normal
		// entry path again.
		ShareNetWork.baotri=0;
		ShareNetWork.dstr3="con15";
		ShareNetWork.session.setnullTCP();
	}
	/// <summary>
	/// While baotri is non-zero the tap only starts doWWW, and the user must tap again afterwards.
	/// If the front face is up and funds pass, it sets tourId 1, hides the top and bottom bars,
	/// logs the event and fades to "Tournament". If the info face is up, it starts the flip back to
	/// the front.
	/// </summary>
	public void CallChiNa() {
		if(ShareNetWork.baotri!=0) {
			StartCoroutine(doWWW());
			return;
		}
		if(ischina) {
			if(checkmoney(1)) {
				ShareNetWork.player.tourId=1;
				BottomPublic.SetActive(false);
				TopLogo.SetActive(false);
				sgoogleanalytics.LogEvent("TOUR CHINA", "Call find Player", "Tour", 0);
				AutoFade.LoadLevel("Tournament", 0.5f, 0.2f, Color.clear);
			}
		}
		else {
			iTween.RotateTo(sChina, iTween.Hash("x", 0, "y", -90, "time", 1.0f, "oncomplete", "completeWorld2",
				"onCompleteTarget", gameObject));
		}
	}
	/// <summary>
	/// Second half of the flip back: restores the front content, hides the info face and turns the
	/// card to 0 over 1.5s. The flag turns true only here, so a tap during the flip-back rotates
	/// the card again instead of entering.
	/// </summary>
	private void completeWorld2() {
		schinacontent.SetActive(true);
		schinainfo.SetActive(false);
		Vector3 target=new Vector3(0, 0, 0);
		iTween.RotateTo(sChina, target, 1.5f);
		ischina=true;
	}
	/// <summary>
	/// Same flow as CallChiNa for the India card with index 2.
	/// </summary>
	public void CallIndia() {
		if(ShareNetWork.baotri!=0) {
			StartCoroutine(doWWW());
			return;
		}
		if(isindia) {
			if(checkmoney(2)) {
				ShareNetWork.player.tourId=2;
				BottomPublic.SetActive(false);
				TopLogo.SetActive(false);
				sgoogleanalytics.LogEvent("TOUR INDIA", "Call find Player", "Tour", 0);
				AutoFade.LoadLevel("Tournament", 0.5f, 0.2f, Color.clear);
			}
		}
		else {
			iTween.RotateTo(sIndia, iTween.Hash("x", 0, "y", -90, "time", 1.0f, "oncomplete", "completeWorld3",
				"onCompleteTarget", gameObject));
		}
	}
	/// <summary>
	/// Flip-back completion for India. It is also used by xulydongcuainfotour.
	/// </summary>
	private void completeWorld3() {
		sindiacontent.SetActive(true);
		sindiainfo.SetActive(false);
		Vector3 target=new Vector3(0, 0, 0);
		iTween.RotateTo(sIndia, target, 1.5f);
		isindia=true;
	}
	
	/// <summary>
	/// Same flow as CallChiNa for the GerMan card with index 3.
	/// </summary>
	public void CallGerman() {
		if(ShareNetWork.baotri!=0) {
			StartCoroutine(doWWW());
			return;
		}
		if(isgerman) {
			if(checkmoney(3)) {
				ShareNetWork.player.tourId=3;
				BottomPublic.SetActive(false);
				TopLogo.SetActive(false);
				sgoogleanalytics.LogEvent("TOUR GERMAN", "Call find Player", "Tour", 0);
				AutoFade.LoadLevel("Tournament", 0.5f, 0.2f, Color.clear);
			}
		}
		else {
			iTween.RotateTo(sGerMan, iTween.Hash("x", 0, "y", -90, "time", 1.0f, "oncomplete", "completeWorld4",
				"onCompleteTarget", gameObject));
		}
	}
	/// <summary>
	/// Flip-back completion for GerMan. It is also used by xulydongcuainfotour.
	/// </summary>
	private void completeWorld4() {
		sgermancontent.SetActive(true);
		sgermaninfo.SetActive(false);
		Vector3 target=new Vector3(0, 0, 0);
		iTween.RotateTo(sGerMan, target, 1.5f);
		isgerman=true;
	}
	
	/// <summary>
	/// Same flow as CallChiNa for the America card with index 4.
	/// </summary>
	public void CallAmerical() {
		if(ShareNetWork.baotri!=0) {
			StartCoroutine(doWWW());
			return;
		}
		if(isamerican) {
			if(checkmoney(4)) {
				ShareNetWork.player.tourId=4;
				BottomPublic.SetActive(false);
				TopLogo.SetActive(false);
				sgoogleanalytics.LogEvent("TOUR ARMERICAL", "Call find Player", "Tour", 0);
				AutoFade.LoadLevel("Tournament", 0.5f, 0.2f, Color.clear);
			}
		}
		else {
			iTween.RotateTo(sAmerica, iTween.Hash("x", 0, "y", -90, "time", 1.0f, "oncomplete", "completeWorld5",
				"onCompleteTarget", gameObject));
		}
	}
	/// <summary>
	/// Flip-back completion for America. It is also used by xulydongcuainfotour.
	/// </summary>
	private void completeWorld5() {
		samericalcontent.SetActive(true);
		samericalinfo.SetActive(false);
		Vector3 target=new Vector3(0, 0, 0);
		iTween.RotateTo(sAmerica, target, 1.5f);
		isamerican=true;
	}
	
	/// <summary>
	/// Same flow as CallChiNa for the World card with index 0. Its analytics event is logged as
	/// "TOUR VIETNAM".
	/// </summary>
	public void CallWorld() {
		if(ShareNetWork.baotri!=0) {
			StartCoroutine(doWWW());
			return;
		}
		if(isworld) {
			if(checkmoney(0)) {
				ShareNetWork.player.tourId=0;
				BottomPublic.SetActive(false);
				TopLogo.SetActive(false);
				sgoogleanalytics.LogEvent("TOUR VIETNAM", "Call find Player", "Tour", 0);
				AutoFade.LoadLevel("Tournament", 0.5f, 0.2f, Color.clear);
			}
		}
		else {
			iTween.RotateTo(sWorld, iTween.Hash("x", 0, "y", -90, "time", 1.0f, "oncomplete", "completeWorld0",
				"onCompleteTarget", gameObject));
		}
	}
	/// <summary>
	/// Flip-back completion for the World card. It is also used by xulydongcuainfotour.
	/// </summary>
	private void completeWorld0() {
		sWorldContent.SetActive(true);
		sWorldInfo.SetActive(false);
		Vector3 target=new Vector3(0, 0, 0);
		iTween.RotateTo(sWorld, target, 1.5f);
		isworld=true;
	}
}
