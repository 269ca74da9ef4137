/*
 * Runs a lucky-wheel screen: a 25-slot wheel is turned by a decelerating rotation in FixedUpdate,
 * and the slot under the final angle decides a coin prize or a change to the player's spin count.
 * CallStartSpin draws a weighted random number through getnumitem, turns it into a target angle
 * and a starting speed, and sets isstartspin. FixedUpdate then animates until that angle is
 * passed, sends the result to the server as message 69 and updates the shared player record, and
 * closealight plays the timed reveal. Buying spins sends message 71 with this object as listener,
 * whose callbacks only set flags that Update acts on.
 */
using UnityEngine;
using System.Collections;
using UnityPluginForWindowsPhone;


public class Luckybox : MonoBehaviour ,buyspinListener{

	/// <summary>
	/// Deceleration in degrees per second squared, used both to slow the wheel and to pick the
	/// starting speed that stops it at the target angle.
	/// </summary>
	private float gia_toc_quay = 100f;
	/// <summary>
	/// Width of one slot in degrees: 25 slots times 14.4 make a full 360.
	/// </summary>
	private float goc_item = 14.4f;
	public UILabel spinpurchase;
	public UILabel ihavejustspinnedluckybox;
	public UILabel reward;
	
	public GameObject camLuckybox;
	public GameObject sStar;
	public GameObject sButtonStart;
	public GameObject sCircle;
	public GameObject tvchip;
	public GameObject tvname;
	public GameObject tvlevel;
	public GameObject alight;
	public GameObject sbonus;
	public GameObject tvchipbonus;
	public GameObject tvspin;
	public GameObject sDialog;
	public GameObject tvchipdialog;

	public GameObject DialogBuySpin;
	public GameObject sprofile;
	
	public GameObject particlesystembonus;
	public GameObject FrameLuckyBox;
	public GameObject ScrollMenuView;
	public GameObject PanelMenu;
	public GameObject LogoPublic;
	public GameObject PublicTotalMoney;
	public GameObject PublicBottom;
	public GameObject sBlue;
	public GameObject sAvatar;
	public GoogleAnalyticsV3 sgoogleanalytics;
	public Sprite spritedefault;
	
	/// <summary>
	/// Label for each slot, indexed by the slot number computed from the wheel angle; it must stay
	/// parallel to valueitemnum, with 25 entries each.
	/// </summary>
	private string[] value_items = new string[]{"+500",VN.matluot,"+300","+7.500","+500","+50",VN.them2luot,
		"+10.000","+20","+20.000","+50","+2.000","+50.000","+1","+3.000","+100.000","+100",VN.them1luot,
		"+300","+1.000","+10","+100","+5.000",VN.them5luot,"+30"};
	/// <summary>
	/// Amount for each slot: coins for ordinary slots, spin count changes for slots 1, 6, 17 and
	/// 23, where slot 1 is never added.
	/// </summary>
	private int[] valueitemnum = new int[]{500,-1,300,7500,500,
		50,2,10000,20,20000,50,2000,
		50000,1, 3000,100000,100,1,
		300,1000,10,100,5000,5,30};
	
	bool isstartspin = false;
	bool isendspin = false;
	bool ismualoi = false;
	bool ismuathanhcong = false;
	bool isshowdialog = false;
	
	string messmualoi = "";
	string messmuathanhcong = "";
	
	float gocquay = 0f;
	float thoi_gian_quay = 0f;
	float goc_hien_tai = 0f;
	float tong_goc_quay_duoc = 0f;
	float van_toc_quay = 0f;
	float goc_bg_ket_thuc_quay = 0f;
	public int vi_tri_item_nhan_duoc = 0;
	float time_show_nhan_thuong = 0f;
	public bool dang_quay = false;
	long moneyspined = 0;
	long money = 0;
	
	/// <summary>
	/// Maps a number from 1 to 1957 onto a slot index, so each slot's chance is the width of its
	/// range. For example, slot 12 owns only 906 and slot 9 owns 751 to 755, while slot 3 owns 150
	/// numbers. Anything outside every range falls back to slot 13.
	/// </summary>
	private int getnumitem(int num){
		if(num>=1 && num<=50){//500
			return 0;
		}else if(num>50 && num<=150){
			return 1;
		}else if(num>150 && num<=200){//300
			return 2;
		}else if(num>200 && num<=350){//7500
			return 3;
		}else if(num>350 && num<=400){//500
			return 4;
		}else if(num>400 && num<=450){//50
			return 5;
		}else if(num>450 && num<=550){//--2luot
			return 6;
		}else if(num>550 && num<=700){//10000
			return 7;
		}else if(num>700 && num<=750){//20
			return 8;
		}else if(num>750 && num<=755){//20000
			return 9;
		}else if(num>755 && num<=805){//50
			return 10;
		}else if(num>805 && num<=905){//2000
			return 11;
		}else if(num==906){//50000
			return 12;
		}else if(num>906 && num<=1006){//1
			return 13;
		}else if(num>1006 && num<=1156){//3000
			return 14;
		}else if(num==1157){//100000
			return 15;
		}else if(num>1157 && num<=1207){//100
			return 16;
		}else if(num>1207 && num<=1307){//--1luot
			return 17;
		}else if(num>1307 && num <= 1357){//300
			return 18;
		}else if(num>1357 && num <= 1507){//1000
			return 19;
		}else if(num>1507 && num <= 1557){//10
			return 20;
		}else if(num>1557 && num <= 1607){//100
			return 21;
		}else if(num>1607 && num <= 1757){//5000
			return 22;
		}else if(num>1757 && num <= 1807){//--5luot
			return 23;
		}else if(num>1807 && num <= 1957){//30
			return 24;
		}
		return 13;
	}
	// Use this for initialization
	private void Start () {
		sgoogleanalytics.LogScreen("LUCKYBOX Scene");
		spinpurchase.text=LanguageScene.spinpurchase;
		ihavejustspinnedluckybox.text=LanguageScene.ihavejustspinnedluckybox;
		reward.text=VN.nhanthuong;
		// Picks the star sprite for VIP tiers 0 to 5; any other tier leaves the sprite unchanged.
		if(ShareNetWork.getVip(ShareNetWork.player.vip)==0){
			sStar.GetComponent<UISprite>().spriteName="star";
		}else if(ShareNetWork.getVip(ShareNetWork.player.vip)==1){
			sStar.GetComponent<UISprite>().spriteName="star_1bronze";
		}else if(ShareNetWork.getVip(ShareNetWork.player.vip)==2){
			sStar.GetComponent<UISprite>().spriteName="star_2silver";
		}else if(ShareNetWork.getVip(ShareNetWork.player.vip)==3){
			sStar.GetComponent<UISprite>().spriteName="star_3Gold";
		}else if(ShareNetWork.getVip(ShareNetWork.player.vip)==4){
			sStar.GetComponent<UISprite>().spriteName="star_4Diamond";
		}else if(ShareNetWork.getVip(ShareNetWork.player.vip)==5){
			sStar.GetComponent<UISprite>().spriteName="star_5Platinum";
		}
	}
	
	/// <summary>
	/// Resets all spin and dialog flags each time the screen is shown, so a spin cut off by
	/// disabling cannot leave the button locked.
	/// </summary>
	void OnEnable(){
		ListAudio.numsound.Add("10");
		camLuckybox.SetActive(true);
		ShareNetWork.isshowdialogpublic = false;
		ListAudio.volumebackground = 0.1f;
		isstartspin = false;
		isendspin = false;
		ismualoi = false;
		ismuathanhcong = false;
		isshowdialog = false;
		moneyspined = 0;
		sButtonStart.GetComponent<BoxCollider>().enabled = true;
		sButtonStart.GetComponent<UISprite>().spriteName = "button";
		tvname.GetComponent<UILabel>().text = ""+ShareNetWork.thugonten(ShareNetWork.player.name);
		tvlevel.GetComponent<UILabel>().text = ""+ShareNetWork.player.getLevel();
		tvchip.GetComponent<UILabel>().text = ""+ShareNetWork.player.moneys;
		tvspin.GetComponent<UILabel>().text = VN.luot+ShareNetWork.player.numspin;
			
		// Fraction of the current level's XP band, used as the bar's x-scale; the 1f forces float
		// division. For example, XP 150 with old max 100 and max 200 gives 0.5.
		float xpprogress = (ShareNetWork.player.record.getXp()-ShareNetWork.player.MaxOldXp)*1f/(ShareNetWork.player.MaxXp-ShareNetWork.player.MaxOldXp);
		sBlue.transform.localScale=new Vector3(xpprogress,sBlue.transform.localScale.y,sBlue.transform.localScale.z);
		
		// Reuses a cached avatar texture when one exists, downloads the profile picture by nick
		// when none is cached, and otherwise shows the default sprite; the first two branches run
		// only when ilogin is 0.
		if(ShareNative.textFb2 != null && ShareNetWork.player.ilogin == 0){
			GetTexture();	
		}else if(ShareNetWork.player.ilogin == 0){
				StartCoroutine(LoadAvatar(ShareNetWork.player.nick));
		}else{
			sAvatar.GetComponent<UI2DSprite>().sprite2D = spritedefault;
		}
	}
	
	void OnDisable(){
		ShareNetWork.icurrscene = 21;
		// Skips the camera when its reference is already gone, since OnDisable also runs during
		// teardown.
		if(camLuckybox != null){
			camLuckybox.SetActive(false);
		}
	}
	
	void GetTexture(){
		UI2DSprite avatar = sAvatar.GetComponent<UI2DSprite>();
		// Builds the sprite from the shared texture while keeping the current sprite's rect, so
		// the displayed size does not change.
		avatar.sprite2D = UnityEngine.Sprite.Create(ShareNative.textFb2 , avatar.sprite2D.rect, new Vector2(0.5f, 0.5f));
	}
	
	IEnumerator LoadAvatar(string uid) {
		WWW www = new WWW("https://graph.facebook.com/"+uid+"/picture?height=145&type=normal&width=145");
		yield return www;
		ShareNative.textFb2 = new Texture2D(145, 145,TextureFormat.DXT1, false);
		
		GetTexture();
		www.LoadImageIntoTexture(ShareNative.textFb2);
	}
	
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)){
			CallBack();
		}else if(ismualoi){
			ismualoi = false;
			CallcloseDialogBuySpin();
			MessagePublic.tvmessage = messmualoi;
			MessagePublic.iscallmessage = true;
			ShareNetWork.iCallShop = 2;
			AutoFade.LoadLevel("Shop",0.5f,0.2f,Color.clear);
		}else if(ismuathanhcong){
			ismuathanhcong = false;
			CallcloseDialogBuySpin();
			MessagePublic.tvmessage = messmuathanhcong;
			MessagePublic.iscallmessage = true;
			tvspin.GetComponent<UILabel>().text = VN.luot+ShareNetWork.player.numspin;
		}
	}
	
	void FixedUpdate(){
		if(isstartspin && !isendspin){
			// The accumulated angle is negative and moves down toward gocquay, so the wheel turns
			// until the target is passed or the speed reaches zero.
			if(tong_goc_quay_duoc > gocquay && van_toc_quay > 0){
				thoi_gian_quay += Time.deltaTime;
				van_toc_quay -= gia_toc_quay*Time.deltaTime;
				tong_goc_quay_duoc += -(van_toc_quay*Time.deltaTime - gia_toc_quay*Time.deltaTime*Time.deltaTime/2);
		
				sCircle.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, tong_goc_quay_duoc);
			}else{
				// Reads back the engine's angle, which lies in 0 to 360, instead of the unbounded
				// accumulated angle.
				goc_bg_ket_thuc_quay = sCircle.GetComponent<Transform>().localEulerAngles.z;
				// Offset within a slot measured from its lower border: below 3.6 the wheel is
				// nudged forward a quarter slot, and above 10.8 it is nudged back, so it never
				// rests on a border line.
				if((goc_bg_ket_thuc_quay+goc_item/2)%goc_item<(goc_item/4)){
					sCircle.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, goc_bg_ket_thuc_quay+(goc_item/4));
				}if((goc_bg_ket_thuc_quay+goc_item/2)%goc_item>(goc_item*3)/4){
					sCircle.GetComponent<Transform>().localEulerAngles = new Vector3(0, 0, goc_bg_ket_thuc_quay-(goc_item/4));
				}
 				// Slot index from the angle read before any nudge. For example, 100 degrees gives
 				// (100+7.2)/14.4 = 7.44, so slot 7, and its offset 6.4 triggers no nudge.
 				vi_tri_item_nhan_duoc = (int)((goc_bg_ket_thuc_quay+goc_item/2)/goc_item)%25;
				tvchipbonus.GetComponent<UILabel>().text = value_items[vi_tri_item_nhan_duoc];
				isendspin = true;
				
				alight.SetActive(true);
				sbonus.SetActive(true);
				ListAudio.numsound.Add("13");
				particlesystembonus.GetComponent<ParticleSystem>().Play();
				
				// Spin slots change only numspin, clamped at zero, and report a 0 flag; coin slots
				// report a 1 flag plus the amount and also credit coins locally.
				if(vi_tri_item_nhan_duoc==1 || vi_tri_item_nhan_duoc==6 || vi_tri_item_nhan_duoc==17 || vi_tri_item_nhan_duoc==23){
					if(vi_tri_item_nhan_duoc==1){
						ListAudio.numsound.Add("15");
					}else{
						ListAudio.numsound.Add("14");
						ShareNetWork.player.numspin+=valueitemnum[vi_tri_item_nhan_duoc];
					}
					if(ShareNetWork.player.numspin<0){
						ShareNetWork.player.numspin=0;
					}
					isshowdialog = false;
					isstartspin = false;
					Message mess = new Message(69);
					myIO.writeByte(0,mess);
					myIO.writeInt(ShareNetWork.player.numspin,mess);
					ShareNetWork.session.sendMessageTCP(mess);
					
				}else{	
					ListAudio.numsound.Add("8");
					
					// Keeps the balance from before the prize so closealight can count the label
					// up from it.
					money = ShareNetWork.player.moneys;
					moneyspined = valueitemnum[vi_tri_item_nhan_duoc];
					Message mess = new Message(69);
					myIO.writeByte(1,mess);
					myIO.writeInt(ShareNetWork.player.numspin,mess);
					myIO.writeLong(moneyspined,mess);
					ShareNetWork.session.sendMessageTCP(mess);
					
					long socong = valueitemnum[vi_tri_item_nhan_duoc];
					ShareNetWork.player.moneys+=socong;
					ShareNetWork.player.moneyearn+=socong;
					// Keeps moneymax as the highest balance reached.
					if(ShareNetWork.player.moneys>ShareNetWork.player.moneymax){
						ShareNetWork.player.moneymax=ShareNetWork.player.moneys;
					}
				}
				// Starts the timed reveal; isstartspin stays true for coin prizes until the result
				// dialog is closed.
				StartCoroutine(closealight(vi_tri_item_nhan_duoc));	
			}	
		}
	}
	
	IEnumerator closealight(int i){
		yield return new WaitForSeconds(1.2f);
		alight.SetActive(false);
		yield return new WaitForSeconds(2.5f);
		sbonus.SetActive(false);
		sButtonStart.GetComponent<UISprite>().spriteName = "button";
		yield return new WaitForSeconds(0.2f);
		// Spin slots re-enable the button right away. Coin slots leave it disabled until
		// CallClose, so no new spin can start under the dialog.
		if(i==1 || i==6 || i==17 || i==23){
			tvspin.GetComponent<UILabel>().text = VN.luot+ShareNetWork.player.numspin;
			sButtonStart.GetComponent<BoxCollider>().enabled = true;
		}else{
			// Counts the label up in fifths with integer division. For example, 1000 coins and a
			// 500 prize show 1100, 1200, 1300, 1400, 1500, and then the stored balance.
			tvchip.GetComponent<UILabel>().text = ""+(money + valueitemnum[i]/5);
			yield return new WaitForSeconds(0.1f);
			tvchip.GetComponent<UILabel>().text = ""+(money + 2*valueitemnum[i]/5);
			yield return new WaitForSeconds(0.1f);
			tvchip.GetComponent<UILabel>().text = ""+(money + 3*valueitemnum[i]/5);	
			yield return new WaitForSeconds(0.1f);
			tvchip.GetComponent<UILabel>().text = ""+(money + 4*valueitemnum[i]/5);	
			yield return new WaitForSeconds(0.1f);
			tvchip.GetComponent<UILabel>().text = ""+(money + valueitemnum[i]);
			yield return new WaitForSeconds(0.1f);
			tvchip.GetComponent<UILabel>().text = ""+ShareNetWork.player.moneys;
			
			isshowdialog = true;
			
			//hien thi dialog lucky lnox
			
			sDialog.SetActive(true);
			tvchipdialog.GetComponent<UILabel>().text = ""+valueitemnum[i];
		}
	}
	
	//CALL SHARE FACEBOO, TWITTER
	public void CallShareTwitter(){
		ListAudio.numsound.Add("3");
		ShareNative.ShareTwitter(VN.toivuaquayhopmayman,"http://game.example",VN.nhanduoc+moneyspined+" Gold","en");
	}
	public void CallShareFace(){
		ListAudio.numsound.Add("3");
		if(ShareNative.face != null){
			ShareNative.face.CallFBFeed(VN.toivuaquayhopmayman,VN.nhanduoc+moneyspined+" Gold","http://images.example:8086/adicons/icon_quaymayman.jpg");	
		}else{
			ShareNative.face = new Face(this,VN.toivuaquayhopmayman,VN.nhanduoc+moneyspined+" Gold","http://images.example:8086/adicons/icon_quaymayman.jpg");
			ShareNative.face.CallFBInit();
		}
	}
	
	/// <summary>
	/// Closing the result dialog is the only step that clears isstartspin after a coin prize, which
	/// unblocks back navigation and buying.
	/// </summary>
	public void CallClose(){
		isshowdialog = false;
		isstartspin = false;
		ListAudio.numsound.Add("3");
		sDialog.SetActive(false);
		sButtonStart.GetComponent<BoxCollider>().enabled = true;
	}
	
	
	public void CallStartSpin(){
		ListAudio.numsound.Add("7");
		
		// The spin is deducted locally before the wheel moves, and the button is disabled until
		// the reveal finishes.
		if(ShareNetWork.player.numspin>0){
			ShareNetWork.player.numspin--;
			tvspin.GetComponent<UILabel>().text = VN.luot+ShareNetWork.player.numspin;
			alight.SetActive(false);
			sbonus.SetActive(false);
			sButtonStart.GetComponent<BoxCollider>().enabled = false;
			sButtonStart.GetComponent<UISprite>().spriteName = "button_un";
			
			System.Random random = new System.Random();
			// Next's upper bound is exclusive, so num runs from 1 to 1957, which covers every
			// range in getnumitem.
			int num = random.Next(1,1958);
			float itemnum = getnumitem(num)+0.4f;
			// Target is 6 to 8 full turns plus an offset for the slot, negated so the wheel turns
			// in the negative direction. For example, slot 1 with 6 turns gives itemnum 1.4 and
			// -(2160 + (374.4 - 12.96)) = -2521.44.
			gocquay =-(random.Next(6,9)*360+(374.4f-(itemnum*goc_item-7.2f)));

			tong_goc_quay_duoc = 0;
			// From v squared = 2ad, this speed at this deceleration comes to rest exactly after
			// the target angle: for 2521.44 degrees it is about 710 degrees per second.
			van_toc_quay = Mathf.Sqrt(2*gia_toc_quay*Mathf.Abs(gocquay)) ;
			time_show_nhan_thuong=0;
			isstartspin = true;
			isendspin = false;
			
			ListAudio.numsound.Add("11");
		}else{
			CallDialogBuySpin();
		}
	}

	public void CallBack(){
		// Blocked while a dialog or a spin is active, so the menu cannot reopen over an unfinished
		// result.
		if(isshowdialog || isstartspin)return;
		FrameLuckyBox.SetActive(false);
		ScrollMenuView.SetActive(true);
		PanelMenu.SetActive(true);
		LogoPublic.SetActive(true);
		PublicTotalMoney.SetActive(true);
		PublicBottom.SetActive(true);
	}

	public void CallDialogBuySpin(){
		if(isshowdialog || isstartspin)return;
		isshowdialog = true;
		DisButton();
		sprofile.SetActive(false);
		DialogBuySpin.SetActive(true);
		
	}
	
	public void CallcloseDialogBuySpin(){
			isshowdialog = false;
			EnableButton();
			sprofile.SetActive(true);
			DialogBuySpin.SetActive(false);
	}
	
	private void EnableButton(){
		sButtonStart.GetComponent<BoxCollider>().enabled = true;
	}
	
	private void DisButton(){
		sButtonStart.GetComponent<BoxCollider>().enabled = false;
	}

	//BUY 1 SPIN
	public void CallBuy1Spin(){
		// With no jewels, goes straight to the shop. Otherwise it requests one spin and registers
		// this object before sending, so the reply reaches donebuyspin or exceptionbuyspin.
		if(ShareNetWork.player.jewel < 1){
			ShareNetWork.iCallShop = 2;
			AutoFade.LoadLevel("Shop",0.5f,0.2f,Color.clear);
			return;
		}
		Message mess = new Message(71);
		myIO.writeInt(1,mess);
		ShareNetWork.session.itsMessenger.setBuySpinListener(this);
		ShareNetWork.session.sendMessageTCP(mess);
	}
	
	public void Call10Spin(){
		if(ShareNetWork.player.jewel < 1){
			ShareNetWork.iCallShop = 2;
			AutoFade.LoadLevel("Shop",0.5f,0.2f,Color.clear);
			return;
		}
		Message mess = new Message(71);
		// Same flow as the one-spin purchase, but requests 10 spins.
		myIO.writeInt(10,mess);
		ShareNetWork.session.itsMessenger.setBuySpinListener(this);
		ShareNetWork.session.sendMessageTCP(mess);
	}

	public  void exceptionbuyspin( string mess){
		ismualoi = true;
		messmualoi = mess;
	}
	
	public  void donebuyspin( int spin, string mess){
		ismuathanhcong = true;
		messmuathanhcong = mess;
		// Adds the bought spins immediately, while the label is refreshed later by Update when it
		// handles ismuathanhcong.
		ShareNetWork.player.numspin += spin;
	}
	
}
