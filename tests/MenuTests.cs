/*
 * Checks the main menu, which World.menu builds, optionally after a change to the player. It
 * covers the player's labels, the friend list from the web service, the play buttons and their
 * 20-second wait for an answer, and page scrolling. It also covers server notifications,
 * promotions, offline play and its 50 gold floor, the back key, the scene buttons and the unread
 * count.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MenuShowsThePlayerWhenEnabled()
	{
		World.menu(p => p.vThongtin = new List<thongtin> { new thongtin(1), new thongtin(2) });
		Assert.Equal("12000", World.label("tvMoney"));
		Assert.Equal("20", World.label("tvJewel"));
		Assert.Equal("Nguyenvantha", World.label("tvName"));
		Assert.Equal("3", World.label("tvLevel"));
		Assert.Equal(0.5f, World.named("sBlue").transform.localScale.x);
		Assert.Equal("star_2silver", World.named("sStar").GetComponent<UISprite>().spriteName);
		Assert.Equal("2", World.label("tvNews"));
		Assert.True(World.named("sNews").activeSelf);
	}

	[Fact]
	public void FriendListComesFromTheWebService()
	{
		ShareNetWork.isloadfriend = false;
		World.menu();
		World.until(() => ShareNetWork.isloadfriend);
		Assert.Equal(new[] { "Minh", "Khách 9" }, ShareNetWork.player.vFriends.ConvertAll(f => f.name));
		Assert.Equal(150, ShareNetWork.player.vFriends[0].vip);
	}

	[Fact]
	public void PlayButtonsAskForTheOnlineCountAndOpenTheirList()
	{
		MenuControl menu = World.menu();
		menu.CallPlaySimple();
		World.until(() => World.named("FrameSimple").activeSelf);
		Assert.Contains("tcp cmd 57 id -2 payload 00", World.got());
		// The answer stopped the 20 second timeout: the connection stays.
		var old = ShareNetWork.session;
		World.frames(21);
		Assert.Same(old, ShareNetWork.session);

		menu = World.menu();
		menu.CallPlayTour();
		World.until(() => menu.FrameTour.activeSelf);
		Assert.Equal("" + ShareNetWork.player._tournumberplayer[0], World.label("NumPlayer0"));
		Assert.False(World.named("FrameSimple").activeSelf);

		menu = World.menu();
		menu.Call8Ball();
		World.until(() => World.named("FrameSimple").activeSelf);
	}

	[Fact]
	public void NoAnswerIn20SecondsDropsTheConnectionAndMakesANewOne()
	{
		// The same timeout is checked on two buttons: con20 for simple play and con21 for the
		// tournament. dstr3 shows which one fired.
		foreach (string tag in new[] { "con20", "con21" })
		{
			MenuControl menu = World.menu();
			if (tag == "con20") menu.CallPlaySimple();
			else menu.CallTournament();
			Messenger.resetvalue();
			// 19.5 seconds is still inside the 20-second wait. One more second brings it to 20.5,
			// past the limit, so the tag must appear and a new session must be made.
			World.frames(19.5f);
			Assert.NotEqual(tag, ShareNetWork.dstr3);
			var old = ShareNetWork.session;
			World.frames(1);
			Assert.Equal(tag, ShareNetWork.dstr3);
			World.until(() => ShareNetWork.session != old && ShareNetWork.isConnect);
			Assert.False(World.named("FrameSimple").activeSelf);
		}
	}

	[Fact]
	public void NextAndPrevMoveThePageAndStopAtTheEnds()
	{
		MenuControl menu = World.menu();
		List<float> seen = new List<float>();
		for (int i = 0; i < 5; i++)
		{
			menu.CallNext();
			seen.Add(menu.ViewCamera.transform.position.x);
		}
		for (int i = 0; i < 5; i++)
		{
			menu.CallPrev();
			seen.Add(menu.ViewCamera.transform.position.x);
		}
		// Each Next moves the camera 10 to the right up to 40, so the fifth press stays at 40.
		// Prev steps back the same way and stops at 0.
		Assert.Equal(new float[] { 10, 20, 30, 40, 40, 30, 20, 10, 0, 0 }, seen);
	}

	[Fact]
	public void ServerNotificationYesOpensItsLinkAndNoClosesIt()
	{
		MenuControl menu = World.menu();
		World.push("100 s:\"New table\" s:\"http://news.example\"");
		World.until(() => menu.sFrameDialogNotification.activeSelf);
		Assert.Equal("New table", World.label("tvcontentnotification"));
		menu.CallYesNotification();
		Assert.Contains("url http://news.example", World.screen.ToString());
		Assert.False(menu.sFrameDialogNotification.activeSelf);

		World.push("100 s:\"Again\" s:\"http://again.example\"");
		World.until(() => menu.sFrameDialogNotification.activeSelf);
		menu.CallNoNotification();
		Assert.False(menu.sFrameDialogNotification.activeSelf);
		Assert.DoesNotContain("url http://again.example", World.screen.ToString());
	}

	[Fact]
	public void PromotionDialogBuyOpensTheShopTabOfItsBanner()
	{
		foreach (string image in new[] { "gold", "gaydanh" })
		{
			ShareNetWork.isshowlandauquangcao = true;
			MenuControl menu = World.menu(p => p.vKhuyenMai = new List<khuyenmai> { new khuyenmai(1, image) });
			World.frames(0.1f);
			Assert.True(menu.sFrameDialogQuangCao.activeSelf);
			// A gold banner shows sprite quangcao_06 and opens shop tab 1. Any other image shows
			// quangcao_05 and opens tab 3.
			Assert.Equal(image == "gold" ? "quangcao_06" : "quangcao_05", menu.simagequangcao.GetComponent<UISprite>().spriteName);
			menu.CallBuyDialogSale();
			Assert.Equal(image == "gold" ? 1 : 3, ShareNetWork.iCallShop);
			Assert.Contains("scene Shop", World.screen.ToString());
		}
	}

	[Fact]
	public void OfflinePlayNeeds50Gold()
	{
		MenuControl menu = World.menu();
		menu.CallPlayOffline();
		// With the player's default money the computer game loads. Below, 49 gold is one under the
		// 50 needed, so the shop opens with tab 2 instead.
		menu.CallPlayWithCom();
		Assert.Contains("scene GamePlayLowAIComputerScene", World.screen.ToString());
		World.until(() => World.got().Contains("tcp cmd 78 id -2 payload 00"));

		menu = World.menu(p => p.moneys = 49);
		menu.CallPlayOffline();
		menu.CallPlayWithPersion();
		Assert.Equal(2, ShareNetWork.iCallShop);
		Assert.Contains("scene Shop", World.screen.ToString());
	}

	[Fact]
	public void BackKeyLogsOutAndWithoutAnAnswerReconnectsAfter5Seconds()
	{
		MenuControl menu = World.menu();
		Input.PressKey(KeyCode.Escape);
		World.until(() => menu.FrameLogin.activeSelf);
		Assert.Contains("tcp cmd 99 id -2 payload 00-00-03-E9", World.got());
		// The answer came: the connection stays.
		var old = ShareNetWork.session;
		World.frames(5.1f);
		Assert.Same(old, ShareNetWork.session);

		// With the connection down (a connect that failed) no answer can come: the login frame
		// shows at once, and 5 seconds later a new connection is made.
		menu = World.menu();
		ShareNetWork.disconnect = true;
		Input.PressKey(KeyCode.Escape);
		World.frames(0.2f);
		Assert.True(menu.FrameLogin.activeSelf);
		old = ShareNetWork.session;
		// 0.2 + 5 seconds after the key press, the reconnect tagged con19 has started.
		World.frames(5f);
		Assert.Equal("con19", ShareNetWork.dstr3);
		World.until(() => ShareNetWork.session != old && ShareNetWork.isConnect);
	}

	[Fact]
	public void InboxSettingFriendAndSocialButtons()
	{
		World.menu().CallInbox();
		Assert.Contains("scene Inbox", World.screen.ToString());
		World.menu().CallFriend();
		Assert.Contains("scene BanBe", World.screen.ToString());
		World.menu().CallSocial();
		Assert.Contains("url https://www.facebook.com/examplepage", World.screen.ToString());
		World.menu().CallSetting();
		Assert.NotNull(World.find<PublicSetting>());
	}

	[Fact]
	public void UnreadCountSkipsSeenAndDeletedItemsAndCountsEveryReward()
	{
		ShareNetWork.oldthongtin = "1";
		ShareNetWork.oldkhuyenmai = "5";
		PlayerPrefs.SetString("deletethongtinsss", "2");
		MenuControl menu = World.menu(p =>
		{
			p.vThongtin = new List<thongtin> { new thongtin(1), new thongtin(2), new thongtin(3) };
			p.vKhuyenMai = new List<khuyenmai> { new khuyenmai(6, "x"), new khuyenmai(5, "x") };
			p.vThuong = new List<thuong> { new thuong(1), new thuong(2) };
		});
		// Announcement 1 counts as seen and 2 is deleted, so only 3 counts. Of the promotions,
		// only 6 is newer than the seen 5. Both rewards count. This gives 1 + 1 + 2 = 4.
		Assert.Equal("4", World.label("tvNews"));
		Assert.Equal(2, MenuControl.numinbox);

		// An unseen first item counts; with only announcements unread, their tab opens.
		ShareNetWork.player.vThongtin = new List<thongtin> { new thongtin(3) };
		ShareNetWork.player.vKhuyenMai = new List<khuyenmai> { new khuyenmai(5, "x") };
		ShareNetWork.player.vThuong = null;
		MenuControl.isrefreshinbox = true;
		World.frames(0.1f);
		// Announcement 3 still counts, promotion 5 is seen, and there are no rewards, so the count
		// is 1.
		Assert.Equal("1", World.label("tvNews"));
		Assert.Equal(0, MenuControl.numinbox);
		// These statics and prefs last beyond this test, so they are put back.
		ShareNetWork.oldthongtin = ShareNetWork.oldkhuyenmai = null;
		PlayerPrefs.SetString("deletethongtinsss", "0");
	}
}
