/*
 * Runs the main menu scene as a Unity component. OnEnable resets many shared ShareNetWork flags,
 * fills the profile header (money, jewel, name, level, XP bar, avatar) and counts unread inbox
 * items. Update polls shared flags each frame to show notification or ad dialogs, refresh the mail
 * badge, time out pending server joins, handle the back key and open the lucky box for bonus
 * spins. Buttons send TCP messages and register this object as a listener; the callbacks only set
 * fields, which Update acts on in a later frame. ShareNetWork.isshowdialogpublic works as a shared
 * lock: most actions return at once while it is set, and set it themselves before acting.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;
using Facebook;
using System.Text;
using System.IO;


using UnityPluginForWindowsPhone;

/// <summary>
/// Implements the three listener interfaces so the messenger can call back donebonusnumspin,
/// donelogout and donesonguoionline; each of those only sets fields and leaves the UI work to
/// Update.
/// </summary>
public class MenuControl : MonoBehaviour, bonusnumspinListener, logoutListener, songuoionlineListener
{
    public GameObject sLogo;
    public GameObject sStar;
    public GameObject FrameMenu;
    public GameObject FrameTour;
    public GameObject ScrollMenu;
    public GameObject ScrollTour;
    public GameObject FrameLogin;
    public GameObject FrameSimple;
    public GameObject ScrollSimple;
    public GameObject LogoPublic;

    public GameObject FrameLoading;
    public GameObject Next;
    public GameObject Prev;
    public GameObject pivotselect;
    public GameObject pivotunselect;
    public GameObject sSelectStyle;
    public GameObject sSelectOffline;

    public GameObject ViewCamera;
    public GameObject Simple;
    public GameObject Tour;
    public GameObject Luckybox;
    public GameObject Challenge;
    public GameObject Social;

    public GameObject BoxColiderScroll;

    public GameObject PublicBottom;
    public GameObject PublicTotalMoney;

    public GameObject FrameLuckyBox;
    public GameObject FrameDialogOffline;
    public GameObject tvFreeGold;
    public GameObject sFrameDialogQuangCao;
    public GameObject simagequangcao;

    public GameObject sMailBox;
    public GameObject sNews;
    public GameObject tvNews;
    public GameObject sShop;
    public GameObject sRank;
    public GameObject DialogInvite;
    public GameObject DialogInviteTatTay;

    public GameObject sProfile;
    public GameObject tvMoney;
    public GameObject tvJewel;
    public GameObject tvName;
    public GameObject tvLevel;
    public GameObject sAvatar;
    public GameObject sBlue;

    public GameObject scrolltour;
    public GameObject scrollsimple;
    public GameObject pivotscrollsimple;
    public GameObject pivotscrolltour;

    public Sprite spritedefault;

    public GameObject sHopthu;
    public GameObject sCaiDat;
    public GameObject sAddGold;
    public GameObject sAddJewel;
    public GameObject sXepHang;
    public GameObject sCuaHang;
    public GameObject ssProfile;
    public GameObject sFriends;

    public GameObject sDialog1;
    public GameObject sDialog2;
    public GameObject sDialog3;
    public GameObject sDialog4;
    public GameObject sDialog5;
    public GameObject sDialog6;
    public GameObject sDialog7;
    public GameObject sDialog8;
    public GameObject sDialog9;
    public GameObject sFrameDialogNotification;
    public GameObject tvcontentnotification;

    /// <summary>
    /// Carousel page index from 0 to 4, in the order Simple, Tour, Luckybox, Challenge, Social;
    /// CallNext and CallPrev recompute it from the camera position before they use it.
    /// </summary>
    int currView;
    /// <summary>
    /// Unread item count rebuilt from zero by every callnuminbox call; a value above zero shows the
    /// badge and drives its blinking in Update.
    /// </summary>
    int countnews;

    /// <summary>
    /// Allows only one notification or ad dialog at a time: it is cleared when Update shows one and
    /// set again by the close handlers and by OnEnable.
    /// </summary>
    private bool ishienthi1dialogthoi;
    /// <summary>
    /// Records which ad sprite was shown so CallBuyDialogSale opens the matching shop page: false
    /// gives iCallShop 1, true gives 3.
    /// </summary>
    private bool iscallsaledialog;

    private bool isShowTour;
    private bool isLogout;
    private bool isStart;
    private bool isSimple;
    private bool iscall8ball;
    private bool isbonussimspin;
    private bool isshowdialogoffline;
    private bool isdangvaosimpleplay;
    private bool isdangvaotournament;
    /// <summary>
    /// When set, Update clears it and recounts the inbox on the next frame that reaches that
    /// branch.
    /// </summary>
    public static bool isrefreshinbox;
    /// <summary>
    /// Armed by the back key; if no logout reply clears it within 5 seconds of the first press,
    /// Update drops the TCP session.
    /// </summary>
    public static bool isreconnectdi;

    /// <summary>
    /// Holds -1 until the first back press of this visit; later presses keep the first time, so the
    /// 5 second window is not pushed back.
    /// </summary>
    private float last_timebackgame;
    private float last_timeplaysimple;
    private float last_timenewsbox;
    private float last_timeplaytour;
    /// <summary>
    /// Inbox tab hint, set to 1 in OnEnable; callnuminbox sets 0 when unread info items exist and 2
    /// when unread promotions exist, and since promotions are checked second, 2 wins when both are
    /// present.
    /// </summary>
    public static int numinbox = 1;

    /// <summary>
    /// Toggles between 0 and 1 to switch the badge between its two sprites once a second.
    /// </summary>
    int idnewbox;

    private void Start()
    {
        // Maps the VIP tier from getVip to a star sprite for tiers 0 to 5; any other value leaves
        // the sprite as set in the scene.
        if (ShareNetWork.getVip(ShareNetWork.player.vip) == 0)
        {
            sStar.GetComponent<UISprite>().spriteName = "star";
        }
        else if (ShareNetWork.getVip(ShareNetWork.player.vip) == 1)
        {
            sStar.GetComponent<UISprite>().spriteName = "star_1bronze";
        }
        else if (ShareNetWork.getVip(ShareNetWork.player.vip) == 2)
        {
            sStar.GetComponent<UISprite>().spriteName = "star_2silver";
        }
        else if (ShareNetWork.getVip(ShareNetWork.player.vip) == 3)
        {
            sStar.GetComponent<UISprite>().spriteName = "star_3Gold";
        }
        else if (ShareNetWork.getVip(ShareNetWork.player.vip) == 4)
        {
            sStar.GetComponent<UISprite>().spriteName = "star_4Diamond";
        }
        else if (ShareNetWork.getVip(ShareNetWork.player.vip) == 5)
        {
            sStar.GetComponent<UISprite>().spriteName = "star_5Platinum";
        }

        // Friends are fetched once per session: only when the list is null or the loaded flag is
        // still false.
        if (ShareNetWork.player.vFriends == null || !ShareNetWork.isloadfriend)
        {
            StartCoroutine(readfrienddatahtml("http://203.0.113.10:8080/WSMobile/webresources/generic/GetListFriendsOldVer"));
        }

        // The carousel is reset here, and OnEnable resets it again each time the menu is shown.
        currView = 0;
        FrameDialogOffline.SetActive(false);
        FrameLogin.SetActive(false);
        LogoPublic.SetActive(true);
        Next.SetActive(true);
        Prev.SetActive(true);
    }

    /// <summary>
    /// Posts the player's nick and fills ShareNetWork.player.vFriends from the JSON array in the
    /// reply.
    /// </summary>
    IEnumerator readfrienddatahtml(string url)
    {
        // The list is replaced before the request, so on a network error it stays empty and
        // isloadfriend stays false, which lets the next Start try again.
        ShareNetWork.player.vFriends = new List<friends>();

        WWWForm post = new WWWForm();
        post.AddField("nick", ShareNetWork.player.nick);
        WWW www = new WWW(url, post);
        yield return www;

        // WWW reports a null error only when the download succeeded; otherwise nothing is parsed.
        if (www.error == null)
        {
            JsonData jsonMaps = JsonMapper.ToObject(www.text);
            for (int i = 0; i < jsonMaps.Count; i++)
            {
                int userid = Convert.ToInt32(jsonMaps[i]["userId"].ToString());
                // A missing "name" falls back to VN.khach followed by the user id, so a user 42
                // with no name gets that prefix plus "42".
                ShareNetWork.player.vFriends.Add(new friends(
                    userid,
                    (jsonMaps[i]["nick"].ToString()),
                    (jsonMaps[i]["name"] != null ? jsonMaps[i]["name"].ToString() : VN.khach + userid), 
                    Convert.ToInt64(jsonMaps[i]["xp"].ToString()), 
                    Convert.ToInt64(jsonMaps[i]["achievement"].ToString()),
                    Convert.ToInt32(jsonMaps[i]["iLogin"].ToString()),
                    Convert.ToInt64(jsonMaps[i]["vip"].ToString()))
                    );
            }
            // Set only after every element has been added, so Start skips the request from then
            // on.
            ShareNetWork.isloadfriend = true;
        }
    }

    /// <summary>
    /// Builds the avatar sprite from the shared Facebook texture, keeping the current sprite's
    /// rect. If that fails, the picture is loaded again with LoadAvatar.
    /// </summary>
    void GetTexture()
    {
        UI2DSprite avatar = sAvatar.GetComponent<UI2DSprite>();
        try
        {
            // The pivot is placed at the center of the sprite.
            avatar.sprite2D = Sprite.Create(ShareNative.textFb2, avatar.sprite2D.rect, new Vector2(0.5f, 0.5f));
        }
        catch (Exception)
        {
            StartCoroutine(LoadAvatar(ShareNetWork.player.nick));
        }
    }

    /// <summary>
    /// Downloads the 145 by 145 profile picture from the Facebook Graph API, using the player's
    /// nick as the id.
    /// </summary>
    IEnumerator LoadAvatar(string uid)
    {
        WWW www = new WWW("https://graph.facebook.com/" + uid + "/picture?height=145&type=normal&width=145");
        yield return www;
        // The texture is stored in ShareNative.textFb2, so a later OnEnable with ilogin 0 reuses
        // it through GetTexture instead of downloading again; LoadImageIntoTexture resizes it to
        // the image it loads.
        ShareNative.textFb2 = new Texture2D(128, 128, TextureFormat.DXT1, true);
        GetTexture();
        www.LoadImageIntoTexture(ShareNative.textFb2);
    }

    void OnDisable()
    {
        // Sets the shared scene index to 5 as the menu goes away.
        ShareNetWork.icurrscene = 5;
        // Closing the notification dialog releases the shared lock and restores the header
        // buttons, so no dialog state carries over to the next scene.
        CallNoNotification();
        if (isshowdialogoffline)
        {
            // The offline chooser is closed the same way, and the lock is released with it.
            CallCloseDialogOffline();
        }
    }

    /// <summary>
    /// The three static fields are cleared on each OnEnable; goiluckyboxomenucontrol becomes true
    /// only when Update opens the lucky box because of bonus spins.
    /// </summary>
    public static string curtimefreegold;
    public static bool codulieufreegold;
    public static bool goiluckyboxomenucontrol;

    /// <summary>
    /// Runs each time the menu becomes active, including a return from another scene, so the shared
    /// game-session flags are reset here before any button can be used.
    /// </summary>
    void OnEnable()
    {
        curtimefreegold = string.Empty;
        codulieufreegold = false;
        ShareNetWork.iscallfreegold = false;
        goiluckyboxomenucontrol = false;

        ShareNetWork.iscalldrawiconpublicinvite = true;
        ShareNetWork.ischuyentumenuvaofriend = true;
        ShareNetWork.isclickfindtour = false;
        ShareNetWork.iskhongdongbomoichoibanbenua = false;

        // Every one of the nine dialogs starts hidden.
        sDialog1.SetActive(false);
        sDialog2.SetActive(false);
        sDialog3.SetActive(false);
        sDialog4.SetActive(false);
        sDialog5.SetActive(false);
        sDialog6.SetActive(false);
        sDialog7.SetActive(false);
        sDialog8.SetActive(false);
        sDialog9.SetActive(false);

        sLogo.SetActive(true);

        ShareNetWork.clickxinchoivodichgiaidau = 0;
        ShareNetWork.sizewaittour = 0;
        ShareNetWork.sizeplayerwait = 0;

        iscallsaledialog = false;
        ishienthi1dialogthoi = true;

        ShareNetWork.isdonefind = false;
        ShareNetWork.isdonefindplayer = false;
        ShareNetWork.iscothemoidau = true;
        ShareNetWork.isshowdialogpublic = false;
        // Adds sound id "10" to ListAudio.numsound; the buttons add "3" the same way.
        ListAudio.numsound.Add("10");

        ShareNetWork.stagetournament = 0;
        ShareNetWork.steptournament = 0;
        ShareNetWork.dangdautranfinaltour = false;
        ShareNetWork.gameovertour = false;
        ShareNetWork.matchinvite = false;
        ShareNetWork.isdangogameovertattay = false;
        ShareNetWork.isplaywithvirtual = false;
        ShareNetWork.guigoitin5roi = false;
        ShareNetWork.startgamenum = -1;
        ShareNetWork.islencaproikia = false;
        ShareNetWork.iskhonglencapdau = false;
        ShareNetWork.ischoilairoi = false;
        ShareNetWork.isstartgame = false;
        

        FrameLogin.SetActive(false);
        DialogInvite.SetActive(true);
        DialogInviteTatTay.SetActive(true);

        ShareNetWork.isplaywithvirtual = false;
        ShareNetWork.player.simpleplayId = -1;

        // Only when a table object exists are the saved ids cleared to -1 and written to prefs;
        // the first two arguments are the values just reset to -1.
        if (ShareNetWork.player.table != null)
        {
            ShareNetWork.player.table.tableId = -1;

            ShareNetWork.player.tableidpref = -1;
            ShareNetWork.player.touridpref = -1;
            ShareNetWork.player.idtournamentpref = -1;
            ShareNetWork.player.simplepref = true;
            ShareNative.SaveInformationToPref(ShareNetWork.player.simpleplayId, ShareNetWork.player.table.tableId, ShareNetWork.player.idtournamentpref, true);
        }

        Messenger.resetvalue();
        ListAudio.volumebackground = 1.0f;

        last_timebackgame = -1;
        currView = 0;
        ShareNetWork.player.iswaitvaolai = false;
        ShareNetWork.player.numvaolai = 0;

        // move
        if (ShareNetWork.player.moneys >= ShareNetWork.moneytour[0])
        {
            if (ShareNetWork.vuachoidon == 1 || ShareNetWork.vuachoidon == 4)
            {
                iTween.MoveTo(ViewCamera, Tour.transform.position, 0.5f);
            }
            else
            {
                iTween.MoveTo(ViewCamera, Simple.transform.position, 0.5f);
            }
        }
        else
        {
            iTween.MoveTo(ViewCamera, Simple.transform.position, 0.5f);
        }

        iscall8ball = false;
        isShowTour = false;
        isLogout = false;
        isbonussimspin = false;
        isshowdialogoffline = false;
        isrefreshinbox = false;
        isreconnectdi = false;
        isdangvaosimpleplay = false;
        isdangvaotournament = false;

        ShareNetWork.isLogin = true;
        isStart = true;
        isSimple = true;
        countnews = 0;
        numinbox = 1;
        idnewbox = 0;

        sProfile.SetActive(true);
        // Registers for bonus spin replies, which arrive through donebonusnumspin.
        ShareNetWork.session.itsMessenger.setBonusSpinListener(this);

        ShareNetWork.iApps = 1;
        ShareNetWork.addxp = 0;

        tvMoney.GetComponent<UILabel>().text = "" + ShareNetWork.player.moneys;
        tvJewel.GetComponent<UILabel>().text = "" + ShareNetWork.player.jewel;
        tvName.GetComponent<UILabel>().text = ShareNetWork.thugonten(ShareNetWork.player.name);
        tvLevel.GetComponent<UILabel>().text = "" + ShareNetWork.player.getLevel();

        // XP progress inside the current level; the float cast makes the division fractional. For
        // example xp 150, MaxOldXp 100 and MaxXp 300 give 50 / 200 = 0.25, which becomes the x
        // scale of the blue bar.
        float value = (float)(ShareNetWork.player.record.getXp() - ShareNetWork.player.MaxOldXp) / (ShareNetWork.player.MaxXp - ShareNetWork.player.MaxOldXp);
        sBlue.transform.localScale = new Vector3(value, sBlue.transform.localScale.y, sBlue.transform.localScale.z);

        // With ilogin 0 the Facebook picture is used: the cached texture when there is one,
        // otherwise a download. Any other ilogin shows spritedefault.
        if (ShareNative.textFb2 != null && ShareNetWork.player.ilogin == 0)
        {
            GetTexture();
        }
        else if (ShareNetWork.player.ilogin == 0)
        {
            StartCoroutine(LoadAvatar(ShareNetWork.player.nick));
        }
        else
        {
            sAvatar.GetComponent<UI2DSprite>().sprite2D = spritedefault;
        }

        // The simple and tour scroll panels are put back at their pivots, so the slide to the
        // origin in CallCard or Update starts from the same place on every visit.
        scrolltour.transform.position = pivotscrolltour.transform.position;
        scrollsimple.transform.position = pivotscrollsimple.transform.position;

        // The badge is updated the same way as in callnuminboxupdate.
        callnuminbox();

        if (countnews > 0)
        {
            last_timenewsbox = Time.time;
            sMailBox.GetComponent<UISprite>().spriteName = "button_mail";
            sNews.SetActive(true);
            tvNews.GetComponent<UILabel>().text = "" + countnews;
        }
        else
        {
            sMailBox.GetComponent<UISprite>().spriteName = "button_mail_click";
            sNews.SetActive(false);
            tvNews.GetComponent<UILabel>().text = "" + countnews;
        }
    }

    /// <summary>
    /// Counts unread inbox items. An info item is unread when its id is in neither the
    /// colon-separated seen list ShareNetWork.oldthongtin nor the deleted list kept in PlayerPrefs.
    /// A promotion is unread when its id is not in oldkhuyenmai. Every reward counts. Example: info
    /// ids 3, 5 and 7 with oldthongtin "3:5" and deleted "0" count only 7, so countnews is 1 and
    /// numinbox is 0. numinbox is not reset here, so it keeps its earlier value when nothing is
    /// new.
    /// </summary>
    void callnuminbox()
    {
        countnews = 0;

        // Stored under "deletethongtinsss", with "0" when the key is absent; Inbox.deletethongtin
        // is overwritten on every count.
        Inbox.deletethongtin = PlayerPrefs.GetString("deletethongtinsss", "0");

        if (ShareNetWork.player.vThongtin != null && ShareNetWork.player.vThongtin.Count > 0)
        {
            // A null seen list, or one equal to "0", means nothing has been read yet, so every
            // info item counts.
            if (ShareNetWork.oldthongtin != null && !ShareNetWork.oldthongtin.Equals("0"))
            {
                for (int i = 0; i < ShareNetWork.player.vThongtin.Count; i++)
                {
                    bool iscomin = false;
                    
                    for (int j = 0; j < ShareNetWork.oldthongtin.Split(':').Length; j++)
                    {
                        if (ShareNetWork.oldthongtin.Split(':')[j].Equals("" + ShareNetWork.player.vThongtin[i].id))
                        {
                            iscomin = true;
                            break;
                        }
                    }

                    // Deleted ids count as read even when they are missing from the seen list.
                    for (int j = 0; j < Inbox.deletethongtin.Split(':').Length; j++)
                    {
                        if (Inbox.deletethongtin.Split(':')[j].Equals("" + ShareNetWork.player.vThongtin[i].id))
                        {
                            iscomin = true;
                            break;
                        }
                    }
                    
                    if (!iscomin)
                    {
                        countnews++;
                        numinbox = 0;
                    }
                }
            }
            else
            {
                countnews += ShareNetWork.player.vThongtin.Count;
                numinbox = 0;
            }
        }

        if (ShareNetWork.player.vKhuyenMai != null && ShareNetWork.player.vKhuyenMai.Count > 0)
        {
            // Promotions are checked against the seen list only; the deleted list is not used for
            // them.
            if (ShareNetWork.oldkhuyenmai != null && !ShareNetWork.oldkhuyenmai.Equals("0"))
            {
                for (int i = 0; i < ShareNetWork.player.vKhuyenMai.Count; i++)
                {
                    bool iscombu = false;
                    
                    // There is no break here; running the whole list gives the same result.
                    for (int j = 0; j < ShareNetWork.oldkhuyenmai.Split(':').Length; j++)
                    {
                        if (ShareNetWork.oldkhuyenmai.Split(':')[j].Equals("" + ShareNetWork.player.vKhuyenMai[i].id))
                        {
                            iscombu = true;
                        }
                    }

                    if (!iscombu)
                    {
                        countnews++;
                        numinbox = 2;
                    }
                }
            }
            else
            {
                countnews += ShareNetWork.player.vKhuyenMai.Count;
                numinbox = 2;
            }
        }

        // Rewards are all counted, with no seen-list check, and they do not change numinbox.
        if (ShareNetWork.player.vThuong != null)
        {
            countnews += ShareNetWork.player.vThuong.Count;
        }
    }

    /// <summary>
    /// Turns the carousel page colliders back on, turns off the collider that blocks the scroll,
    /// and slides both selection panels back to the unselected pivot. Clearing isShowTour means
    /// CallNext and CallPrev need not call it again.
    /// </summary>
    void EnableButtonScroll()
    {
        isShowTour = false;

        Simple.GetComponent<BoxCollider>().enabled = true;
        Tour.GetComponent<BoxCollider>().enabled = true;
        Luckybox.GetComponent<BoxCollider>().enabled = true;
        Challenge.GetComponent<BoxCollider>().enabled = true;
        Social.GetComponent<BoxCollider>().enabled = true;

        BoxColiderScroll.GetComponent<BoxCollider>().enabled = false;

        sProfile.SetActive(true);

        iTween.MoveTo(sSelectStyle, pivotunselect.transform.position, 0.75f);
        iTween.MoveTo(sSelectOffline, pivotunselect.transform.position, 0.75f);
    }

    /// <summary>
    /// Opposite of EnableButtonScroll for the colliders only: the selection panels are not moved,
    /// so callers animate them themselves.
    /// </summary>
    void DisableButtonScroll()
    {
        Simple.GetComponent<BoxCollider>().enabled = false;
        Tour.GetComponent<BoxCollider>().enabled = false;
        Luckybox.GetComponent<BoxCollider>().enabled = false;
        Challenge.GetComponent<BoxCollider>().enabled = false;
        Social.GetComponent<BoxCollider>().enabled = false;

        BoxColiderScroll.GetComponent<BoxCollider>().enabled = true;
    }

    /// <summary>
    /// Disables the eight header buttons while a dialog is open; EnaButton turns the same eight
    /// back on.
    /// </summary>
    void DisButton()
    {
        sHopthu.GetComponent<BoxCollider>().enabled = false;
        sCaiDat.GetComponent<BoxCollider>().enabled = false;
        sAddGold.GetComponent<BoxCollider>().enabled = false;
        sAddJewel.GetComponent<BoxCollider>().enabled = false;
        sXepHang.GetComponent<BoxCollider>().enabled = false;
        sCuaHang.GetComponent<BoxCollider>().enabled = false;
        ssProfile.GetComponent<BoxCollider>().enabled = false;
        sFriends.GetComponent<BoxCollider>().enabled = false;
    }

    void EnaButton()
    {
        sHopthu.GetComponent<BoxCollider>().enabled = true;
        sCaiDat.GetComponent<BoxCollider>().enabled = true;
        sAddGold.GetComponent<BoxCollider>().enabled = true;
        sAddJewel.GetComponent<BoxCollider>().enabled = true;
        sXepHang.GetComponent<BoxCollider>().enabled = true;
        sCuaHang.GetComponent<BoxCollider>().enabled = true;
        ssProfile.GetComponent<BoxCollider>().enabled = true;
        sFriends.GetComponent<BoxCollider>().enabled = true;
    }

    public void CallScroll()
    {
        EnableButtonScroll();
    }

    public void CallInbox()
    {
        // The click sound plays even when the lock makes the method return.
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        // The lock stays set while the scene changes; OnEnable clears it when the menu comes back.
        ShareNetWork.isshowdialogpublic = true;

        AutoFade.LoadLevel("Inbox", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Works on a different set of buttons from EnaButton (mail, settings, shop, rank); it is
    /// paired with disButton around a server join and its timeout.
    /// </summary>
    void enableButton()
    {
        sMailBox.GetComponent<BoxCollider>().enabled = true;
        sCaiDat.GetComponent<BoxCollider>().enabled = true;
        sShop.GetComponent<BoxCollider>().enabled = true;
        sRank.GetComponent<BoxCollider>().enabled = true;
    }

    void disButton()
    {
        sMailBox.GetComponent<BoxCollider>().enabled = false;
        sCaiDat.GetComponent<BoxCollider>().enabled = false;
        sShop.GetComponent<BoxCollider>().enabled = false;
        sRank.GetComponent<BoxCollider>().enabled = false;
    }

    /// <summary>
    /// Sends message 57 with byte 1. The reply reaches donesonguoionline, and Update then shows the
    /// tour frame because isSimple is false.
    /// </summary>
    public void CallPlayTour()
    {
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        isSimple = false;

        ScrollMenu.SetActive(false);
        FrameLoading.SetActive(true);
        disButton();
        // Starts the same 20 second timer that CallPlaySimple uses; if no reply arrives in time,
        // Update reconnects.
        isdangvaosimpleplay = true;
        last_timeplaysimple = Time.time;

        Message msg = new Message(57);
        myIO.writeByte(1, msg);
        // The listener must be registered before the send so the reply reaches donesonguoionline.
        ShareNetWork.session.itsMessenger.setSoNguoiOnline(this);
        ShareNetWork.session.sendMessageTCP(msg);
    }

    public void CallSocial()
    {
        ListAudio.numsound.Add("3");
        // Stores ShowFace = 1 in PlayerPrefs before the page opens in the browser.
        PlayerPrefs.SetInt("ShowFace", 1);
        Application.OpenURL("https://www.facebook.com/examplepage");
    }

    /// <summary>
    /// Same flow as CallPlayTour, but sends byte 0 and sets isSimple so the simple frame is shown
    /// when the reply comes.
    /// </summary>
    public void CallPlaySimple()
    {
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        isSimple = true;

        ScrollMenu.SetActive(false);
        FrameLoading.SetActive(true);
        disButton();
        isdangvaosimpleplay = true;
        last_timeplaysimple = Time.time;

        Message msg = new Message(57);
        myIO.writeByte(0, msg);
        ShareNetWork.session.itsMessenger.setSoNguoiOnline(this);
        ShareNetWork.session.sendMessageTCP(msg);
    }

    /// <summary>
    /// Sends byte 1 like CallPlayTour but uses the tournament timer. isSimple is left unchanged, so
    /// the frame shown on reply depends on the last play button pressed.
    /// </summary>
    public void CallTournament()
    {
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        ScrollMenu.SetActive(false);
        FrameLoading.SetActive(true);
        disButton();

        isdangvaotournament = true;
        last_timeplaytour = Time.time;

        Message msg = new Message(57);
        myIO.writeByte(1, msg);
        ShareNetWork.session.itsMessenger.setSoNguoiOnline(this);
        ShareNetWork.session.sendMessageTCP(msg);
    }

    /// <summary>
    /// Hides the menu frame, scroll, bottom bar, logo and money panel, then shows the lucky box
    /// frame. Update also calls it when bonus spins are pending.
    /// </summary>
    public void CallPlayLuckybox()
    {
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        FrameMenu.SetActive(false);
        ScrollMenu.SetActive(false);
        PublicBottom.SetActive(false);
        LogoPublic.SetActive(false);
        PublicTotalMoney.SetActive(false);

        FrameLuckyBox.SetActive(true);

        iTween.MoveTo(ViewCamera, Luckybox.transform.position, 0.2f);
    }

    public void CallPlayChallenge()
    {
        iTween.MoveTo(ViewCamera, Challenge.transform.position, 0.2f);
    }

    /// <summary>
    /// Sends message 57 with byte 0 without disabling buttons or starting a timeout; isSimple is
    /// left as it is.
    /// </summary>
    public void Call8Ball()
    {
        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        FrameLoading.SetActive(true);

        Message msg = new Message(57);
        myIO.writeByte(0, msg);
        ShareNetWork.session.itsMessenger.setSoNguoiOnline(this);
        ShareNetWork.session.sendMessageTCP(msg);
    }

    /// <summary>
    /// Shows the simple or tour frame straight away, without a server round trip, picking the frame
    /// from isSimple as Update does when the reply arrives.
    /// </summary>
    public void CallCard()
    {
        sProfile.SetActive(true);

        FrameMenu.SetActive(false);
        ScrollMenu.SetActive(false);

        if (isSimple)
        {
            FrameSimple.SetActive(true);
            ScrollSimple.SetActive(true);

            iTween.MoveTo(scrollsimple, new Vector3(0, 0, 0), 0.75f);
        }
        else
        {
            FrameTour.SetActive(true);
            ScrollTour.SetActive(true);

            iTween.MoveTo(scrolltour, new Vector3(0, 0, 0), 0.75f);
        }

        EnableButtonScroll();
    }

    public void CallNext()
    {
        ListAudio.numsound.Add("3");
        // If the offline chooser is open, the carousel colliders are restored before moving.
        if (isShowTour)
        {
            EnableButtonScroll();
        }

        float xCamera = ViewCamera.transform.position.x;
        float xSimple = Simple.transform.position.x;
        float xTour = Tour.transform.position.x;
        float xLuckybox = Luckybox.transform.position.x;
        float xChallenge = Challenge.transform.position.x;
        float xSocial = Social.transform.position.x;

        // Finds the page nearest the camera on x; a page wins only when it is strictly nearer than
        // all four others, and a tie falls to page 0. Example: camera x 10, Simple 0, Tour 10
        // gives page 1.
        if (Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xChallenge) && Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xSocial))
        {
            currView = 0;
        }
        else if (Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xChallenge) && Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xSocial))
        {
            currView = 1;
        }
        else if (Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xChallenge) && Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xSocial))
        {
            currView = 2;
        }
        else if (Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xSocial))
        {
            currView = 3;
        }
        else if (Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xChallenge))
        {
            currView = 4;
        }
        else
        {
            currView = 0;
        }


        // Steps one page right when not already on Social; from page 1 in the example the camera
        // moves to Luckybox. On page 4 the press does nothing.
        if (currView < 4)
        {
            currView += 1;
            if (currView == 0)
            {
                iTween.MoveTo(ViewCamera, Simple.transform.position, 0.5f);
            }
            else if (currView == 1)
            {
                iTween.MoveTo(ViewCamera, Tour.transform.position, 0.5f);
            }
            else if (currView == 2)
            {
                iTween.MoveTo(ViewCamera, Luckybox.transform.position, 0.5f);
            }
            else if (currView == 3)
            {
                iTween.MoveTo(ViewCamera, Challenge.transform.position, 0.5f);
            }
            else if (currView == 4)
            {
                iTween.MoveTo(ViewCamera, Social.transform.position, 0.5f);
            }
        }
    }

    public void CallPrev()
    {
        ListAudio.numsound.Add("3");
        if (isShowTour)
        {
            EnableButtonScroll();
        }

        // Uses the same nearest-page rule as CallNext.
        float xCamera = ViewCamera.transform.position.x;
        float xSimple = Simple.transform.position.x;
        float xTour = Tour.transform.position.x;
        float xLuckybox = Luckybox.transform.position.x;
        float xChallenge = Challenge.transform.position.x;
        float xSocial = Social.transform.position.x;

        if (Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xChallenge) && Math.Abs(xCamera - xSimple) < Math.Abs(xCamera - xSocial))
        {
            currView = 0;
        }
        else if (Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xChallenge) && Math.Abs(xCamera - xTour) < Math.Abs(xCamera - xSocial))
        {
            currView = 1;
        }
        else if (Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xChallenge) && Math.Abs(xCamera - xLuckybox) < Math.Abs(xCamera - xSocial))
        {
            currView = 2;
        }
        else if (Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xChallenge) < Math.Abs(xCamera - xSocial))
        {
            currView = 3;
        }
        else if (Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xSimple) && Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xLuckybox) && Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xTour) && Math.Abs(xCamera - xSocial) < Math.Abs(xCamera - xChallenge))
        {
            currView = 4;
        }
        else
        {
            currView = 0;
        }

        // Steps one page left; on page 0 nothing happens.
        if (currView > 0)
        {
            currView -= 1;
            if (currView == 0)
            {
                iTween.MoveTo(ViewCamera, Simple.transform.position, 0.5f);
            }
            else if (currView == 1)
            {
                iTween.MoveTo(ViewCamera, Tour.transform.position, 0.5f);
            }
            else if (currView == 2)
            {
                iTween.MoveTo(ViewCamera, Luckybox.transform.position, 0.5f);
            }
            else if (currView == 3)
            {
                iTween.MoveTo(ViewCamera, Challenge.transform.position, 0.5f);
            }
            else if (currView == 4)
            {
                iTween.MoveTo(ViewCamera, Social.transform.position, 0.5f);
            }
        }
    }

    public void CallSetting()
    {
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        AutoFade.LoadLevel("Setting", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Recounts the inbox, then updates the mail icon, badge and count label. A positive count
    /// restarts the blink timer.
    /// </summary>
    void callnuminboxupdate()
    {
        callnuminbox();

        if (countnews > 0)
        {
            last_timenewsbox = Time.time;
            sMailBox.GetComponent<UISprite>().spriteName = "button_mail";
            sNews.SetActive(true);
            tvNews.GetComponent<UILabel>().text = "" + countnews;
        }
        else
        {
            sMailBox.GetComponent<UISprite>().spriteName = "button_mail_click";
            sNews.SetActive(false);
            tvNews.GetComponent<UILabel>().text = "" + countnews;
        }
    }

    public void CallYesNotification()
    {
        ScrollMenu.SetActive(true);
        EnaButton();

        // The stored link opens only when it is non-null and non-empty.
        if (ShareNetWork.linkdialognotification != null && !ShareNetWork.linkdialognotification.Equals(string.Empty))
        {
            Application.OpenURL(ShareNetWork.linkdialognotification);
        }

        // Allows the next dialog and releases the lock before hiding the frame.
        ishienthi1dialogthoi = true;
        ShareNetWork.isshowdialogpublic = false;
        sFrameDialogNotification.SetActive(false);
    }

    public void CallNoNotification()
    {
        // Any exception from these UI calls is ignored, so OnDisable can always call it.
        try
        {
            ScrollMenu.SetActive(true);
            EnaButton();
            ishienthi1dialogthoi = true;
            ShareNetWork.isshowdialogpublic = false;
            sFrameDialogNotification.SetActive(false);
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Works in three stages: the dialog check, then the inbox signals, which return early, then a
    /// single else-if chain, so at most one of the timeout, refresh, join reply, back key, bonus
    /// and logout branches runs per frame, in that order of priority.
    /// </summary>
    void Update()
    {
        // A server notification wins over the ad; the flag is consumed and its text copied into
        // the label.
        if (ShareNetWork.isshowdialognotification && ishienthi1dialogthoi)
        {
            ShareNetWork.isshowdialognotification = false;
            ishienthi1dialogthoi = false;

            ScrollMenu.SetActive(false);
            DisButton();
            tvcontentnotification.GetComponent<UILabel>().text = ShareNetWork.iscontentdialognotification;

            ShareNetWork.isshowdialogpublic = true;
            sFrameDialogNotification.SetActive(true);
        }
        else if (ishienthi1dialogthoi && ShareNetWork.isshowlandauquangcao &&
            ShareNetWork.player.vKhuyenMai != null && ShareNetWork.player.vKhuyenMai.Count > 0)
        {
            // Both flags are cleared before the lock check, so each set of isshowlandauquangcao
            // gives one try at showing an ad.
            ShareNetWork.isshowlandauquangcao = false;
            ishienthi1dialogthoi = false;
            bool iscomgold = false;
            bool iscomgaydanh = false;
            for (int i = 0; i < ShareNetWork.player.vKhuyenMai.Count; i++)
            {
                if (ShareNetWork.player.vKhuyenMai[i].image.Equals("gold"))
                {
                    iscomgold = true;
                }
                if (ShareNetWork.player.vKhuyenMai[i].image.Equals("gaydanh"))
                {
                    iscomgaydanh = true;
                }
            }

            // With both promotion kinds present, Random.Range(0, 2) returns 0 or 1 (the upper
            // bound is excluded): 0 shows "quangcao_06" and later opens shop page 1, 1 shows
            // "quangcao_05" and opens page 3.
            if (iscomgold && iscomgaydanh)
            {
                int a = UnityEngine.Random.Range(0, 2);
                if (a == 0)
                {
                    if (ShareNetWork.isshowdialogpublic)
                    {
                        return;
                    }
                    ShareNetWork.isshowdialogpublic = true;

                    DisButton();
                    iscallsaledialog = false;
                    ScrollMenu.SetActive(false);
                    sFrameDialogQuangCao.SetActive(true);
                    simagequangcao.GetComponent<UISprite>().spriteName = "quangcao_06";
                }
                else
                {
                    if (ShareNetWork.isshowdialogpublic)
                    {
                        return;
                    }
                    ShareNetWork.isshowdialogpublic = true;

                    DisButton();
                    iscallsaledialog = true;
                    ScrollMenu.SetActive(false);
                    sFrameDialogQuangCao.SetActive(true);
                    simagequangcao.GetComponent<UISprite>().spriteName = "quangcao_05";
                }
            }
            else if (iscomgold)
            {
                if (ShareNetWork.isshowdialogpublic)
                {
                    return;
                }
                ShareNetWork.isshowdialogpublic = true;

                DisButton();
                iscallsaledialog = false;
                ScrollMenu.SetActive(false);
                sFrameDialogQuangCao.SetActive(true);
                simagequangcao.GetComponent<UISprite>().spriteName = "quangcao_06";
            }
            else if (iscomgaydanh)
            {
                if (ShareNetWork.isshowdialogpublic)
                {
                    return;
                }
                ShareNetWork.isshowdialogpublic = true;

                DisButton();
                iscallsaledialog = true;
                ScrollMenu.SetActive(false);
                sFrameDialogQuangCao.SetActive(true);
                simagequangcao.GetComponent<UISprite>().spriteName = "quangcao_05";
            }
        }

        // Only the first set flag of the five is consumed each frame, in the order shown; the
        // return skips the rest of Update, so other flags wait for later frames.
        if (ShareNetWork.send110)
        {
            ShareNetWork.send110 = false;
            callnuminboxupdate();
            return;
        }
        else if (ShareNetWork.send115)
        {
            ShareNetWork.send115 = false;
            callnuminboxupdate();
            return;
        }
        else if (ShareNetWork.send112)
        {
            ShareNetWork.send112 = false;
            callnuminboxupdate();
            return;
        }
        else if (ShareNetWork.send111)
        {
            ShareNetWork.send111 = false;
            callnuminboxupdate();
            return;
        }
        else if (ShareNetWork.send113)
        {
            ShareNetWork.send113 = false;
            callnuminboxupdate();
            return;
        }

        // Switches the badge sprite once a second while unread items exist.
        if (countnews > 0 && (Time.time - last_timenewsbox) > 1f)
        {
            last_timenewsbox = Time.time;
            if (idnewbox == 0)
            {
                idnewbox++;
                sNews.GetComponent<UISprite>().spriteName = "tb_homthu_anim";
            }
            else
            {
                idnewbox = 0;
                sNews.GetComponent<UISprite>().spriteName = "tb_homthu";
            }
        }

        // Five seconds after the first back press with no logout reply, dstr3 gets a code and the
        // TCP session is dropped; each timeout branch writes its own code.
        if (isreconnectdi && (Time.time - last_timebackgame) > 5f)
        {
            isreconnectdi = false;

            ShareNetWork.dstr3 = "con19";
            ShareNetWork.session.setnullTCP();
        }
        else if (isdangvaosimpleplay && (Time.time - last_timeplaysimple) > 20)
        {
            // 20s vao choi ma chu ve dc menu thi ket noi lai
            isdangvaosimpleplay = false;
            // Re-enables only the four buttons that disButton turned off.
            enableButton();

            ShareNetWork.dstr3 = "con20";
            ShareNetWork.session.setnullTCP();
        }
        else if (isdangvaotournament && (Time.time - last_timeplaytour) > 20)
        {
            // 20s vao choi ma chu ve dc menu thi ket noi lai
            isdangvaotournament = false;
            enableButton();

            ShareNetWork.dstr3 = "con21";
            ShareNetWork.session.setnullTCP();
        }
        else if (isrefreshinbox)
        {
            isrefreshinbox = false;

            callnuminbox();

            if (countnews > 0)
            {
                sNews.SetActive(true);
                sMailBox.GetComponent<UISprite>().spriteName = "button_mail";
                tvNews.GetComponent<UILabel>().text = "" + countnews;
            }
            else
            {
                sMailBox.GetComponent<UISprite>().spriteName = "button_mail_click";
                sNews.SetActive(false);
                tvNews.GetComponent<UILabel>().text = "" + countnews;
            }
        }
        else if (iscall8ball)
        {
            iscall8ball = false;

            enableButton();

            FrameLoading.SetActive(false);
            FrameMenu.SetActive(false);
            ScrollMenu.SetActive(false);

            if (isSimple)
            {
                FrameSimple.SetActive(true);
                ScrollSimple.SetActive(true);

                iTween.MoveTo(scrollsimple, new Vector3(0, 0, 0), 0.75f);
            }
            else
            {
                FrameTour.SetActive(true);
                ScrollTour.SetActive(true);

                iTween.MoveTo(scrolltour, new Vector3(0, 0, 0), 0.75f);
            }

            EnableButtonScroll();
        }
        else if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (ShareNetWork.isshowdialogpublic)
            {
                return;
            }
            ShareNetWork.isshowdialogpublic = true;

            if (isshowdialogoffline)
            {
                CallCloseDialogOffline();
            }
            else
            {
                isreconnectdi = true;
                if (last_timebackgame == -1)
                {
                    last_timebackgame = Time.time;
                }

                // When the connection is already marked as lost, no message is sent and the login
                // frame is shown on the next frame.
                if (ShareNetWork.disconnect)
                {
                    isLogout = true;
                }
                else
                {
                    // Message 99 carries the user id; donelogout answers it and cancels the
                    // reconnect timer.
                    Message msg = new Message(99);
                    myIO.writeInt(ShareNetWork.player.userid, msg);
                    ShareNetWork.session.itsMessenger.setLogoutListner(this);
                    ShareNetWork.session.sendMessageTCP(msg);
                }
            }
        }
        else if (isbonussimspin || ShareNetWork.bonusspin > 0)
        {
            goiluckyboxomenucontrol = true;

            if (ShareNetWork.bonusspin > 0)
            {
                ShareNetWork.player.numspin = ShareNetWork.bonusspin;
                ShareNetWork.bonusspin = 0;
            }
            else
            {
                isbonussimspin = false;
            }

            CallPlayLuckybox();
        }
        else if (isLogout)
        {
            // Hides the menu parts and shows the login frame.
            isLogout = false;
            isStart = true;

            FrameMenu.SetActive(false);
            ScrollMenu.SetActive(false);
            PublicBottom.SetActive(false);
            PublicTotalMoney.SetActive(false);

            FrameLogin.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the friends scene with no lock check.
    /// </summary>
    public void CallFriend()
    {
        ListAudio.numsound.Add("3");
        AutoFade.LoadLevel("BanBe", 0.5f, 0.2f, Color.clear);
    }

    public void CallCloseQuangCao()
    {
        ListAudio.numsound.Add("3");

        // Releases the lock and allows the next dialog after an ad is dismissed.
        ShareNetWork.isshowdialogpublic = false;

        EnaButton();
        ScrollMenu.SetActive(true);

        ishienthi1dialogthoi = true;

        sFrameDialogQuangCao.SetActive(false);
    }

    public void CallBuyDialogSale()
    {
        ListAudio.numsound.Add("3");
        ShareNetWork.isshowdialogpublic = false;

        // Shop page follows the ad that was shown: 1 for the "quangcao_06" ad and 3 for
        // "quangcao_05".
        if (!iscallsaledialog)
        {
            ShareNetWork.iCallShop = 1;
        }
        else
        {
            ShareNetWork.iCallShop = 3;
        }
        AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
    }

    /// <summary>
    /// Shows the offline selection panel, disables the page colliders so only the scroll collider
    /// takes input, and moves the camera to the Challenge page. isShowTour lets CallNext and
    /// CallPrev close it again.
    /// </summary>
    public void CallPlayOffline()
    {
        isShowTour = true;
        ListAudio.numsound.Add("3");

        DisableButtonScroll();

        sProfile.SetActive(false);
        sSelectOffline.SetActive(true);

        iTween.MoveTo(sSelectOffline, pivotselect.transform.position, 0.75f);
        iTween.MoveTo(ViewCamera, Challenge.transform.position, 0.2f);
        isshowdialogoffline = true;
    }

    /// <summary>
    /// Releases the lock, restores header buttons and the scroll, and slides the selection panels
    /// back through EnableButtonScroll.
    /// </summary>
    public void CallCloseDialogOffline()
    {
        if (ShareNetWork.isshowdialogpublic)
        {
            ShareNetWork.isshowdialogpublic = false;
        }
        isshowdialogoffline = false;

        EnaButton();
        ScrollMenu.SetActive(true);
        FrameDialogOffline.SetActive(false);

        EnableButtonScroll();
    }

    public void CallPlayWithCom()
    {
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        // Playing offline needs at least 50 money: message 78 with byte 0 is sent and the AI scene
        // loads. With less, the chooser closes and shop page 2 opens.
        if (ShareNetWork.player.moneys >= 50)
        {
            Message msg = new Message(78);
            myIO.writeByte(0, msg);
            ShareNetWork.session.sendMessageTCP(msg);

            isshowdialogoffline = false;
            AutoFade.LoadLevel("GamePlayLowAIComputerScene", 0.5f, 0.2f, Color.clear);
        }
        else
        {
            CallCloseDialogOffline();

            ShareNetWork.iCallShop = 2;
            AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
        }
    }

    /// <summary>
    /// Same as CallPlayWithCom but sends byte 1 and loads GamePlayComputerScene.
    /// </summary>
    public void CallPlayWithPersion()
    {
        ListAudio.numsound.Add("3");

        if (ShareNetWork.isshowdialogpublic)
        {
            return;
        }
        ShareNetWork.isshowdialogpublic = true;

        if (ShareNetWork.player.moneys >= 50)
        {
            Message msg = new Message(78);
            myIO.writeByte(1, msg);
            ShareNetWork.session.sendMessageTCP(msg);

            isshowdialogoffline = false;
            AutoFade.LoadLevel("GamePlayComputerScene", 0.5f, 0.2f, Color.clear);
        }
        else
        {
            CallCloseDialogOffline();

            ShareNetWork.iCallShop = 2;
            AutoFade.LoadLevel("Shop", 0.5f, 0.2f, Color.clear);
        }
    }

    /// <summary>
    /// Logout listener callback; the login frame itself is shown from Update. The reply stops the
    /// 5 second reconnect that the back key armed.
    /// </summary>
    public void donelogout()
    {
        isLogout = true;
        isreconnectdi = false;
    }

    /// <summary>
    /// The answer came, so the 20 second join timeouts are stopped.
    /// </summary>
    public void donesonguoionline()
    {
        iscall8ball = true;
        isdangvaosimpleplay = false;
        isdangvaotournament = false;
    }

    /// <summary>
    /// Stores the spin count from the server; Update sees isbonussimspin and opens the lucky box.
    /// </summary>
    public void donebonusnumspin(int numspin)
    {
        ShareNetWork.player.numspin = numspin;
        isbonussimspin = true;
    }
}
