/*
 * Fills the settings screen's labels with the current LanguageScene strings each time the
 * component is enabled, then shows the Menu object.
 */
using UnityEngine;
using UnityPluginForWindowsPhone;

public class PublicSetting : MonoBehaviour {
	
	public UILabel shareappswithyourfriend, loginfacebook, loginzalravan, loginguestaccount, changepassword, moregame, help, sound;
	public UILabel showinvitationtoplay;
	
	public UILabel cahngepasssetting, oldpasssetting, newpasssetting, retynewpasssetting;
	
	public GameObject Menu;
	
	// Use this for initialization
	void OnEnable () {
		// This runs on every enable, not just the first, so reopening the screen picks up a
		// language change made meanwhile. Each label field must be assigned in the Inspector.
		shareappswithyourfriend.text=LanguageScene.shareappswithyourfriend;
		loginfacebook.text=LanguageScene.loginfacebook;
		loginzalravan.text=LanguageScene.loginzalravan;
		loginguestaccount.text=LanguageScene.loginguestaccount;
		changepassword.text=LanguageScene.changepassword;
		moregame.text=LanguageScene.moregame;
		help.text=LanguageScene.help;
		sound.text=LanguageScene.sound;
		showinvitationtoplay.text=LanguageScene.showinvitationtoplay;
		
		cahngepasssetting.text=LanguageScene.cahngepasssetting;
		oldpasssetting.text=LanguageScene.oldpasssetting;
		newpasssetting.text=LanguageScene.newpasssetting;
		retynewpasssetting.text=LanguageScene.retynewpasssetting;
		
		// Menu is activated only after all labels are filled.
		Menu.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
