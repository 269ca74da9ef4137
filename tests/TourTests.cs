/*
 * Tests the tour selection screen. open loads the Menu scene for a possibly modified player, calls
 * CallPlayTour, and waits for FrameTour. It then lets 0.1 s of frames run before finding the
 * SelectTour component. Results are read from ShareNetWork state and from the World.screen text
 * the engine writes, such as "scene Tournament" when a level loads.
 */
using UnityEngine;
using Xunit;

public class TourTests
{
	static SelectTour open(System.Action<player> change = null)
	{
		MenuControl menu = World.menu(change);
		menu.CallPlayTour();
		World.until(() => menu.FrameTour.activeSelf);
		World.frames(0.1f);
		return World.find<SelectTour>();
	}

	[Fact]
	public void TourWithEnoughMoneyOrJewelsLoadsTournament()
	{
		SelectTour tour = open();
		tour.CallChiNa();
		Assert.Equal(1, ShareNetWork.player.tourId);
		Assert.Contains("analytics event TOUR CHINA", World.screen.ToString());
		Assert.Contains("scene Tournament", World.screen.ToString());

		// With no money, 10 jewels are still enough for the World tour, which sets tourId 0.
		tour = open(p => { p.moneys = 0; p.jewel = 10; });
		tour.CallWorld();
		Assert.Equal(0, ShareNetWork.player.tourId);
		Assert.Contains("scene Tournament", World.screen.ToString());
	}

	[Fact]
	public void TourWithTooLittleShowsTheDialog()
	{
		// This player is one short of both needs: 999 money against the 1000 shown below, and 9
		// jewels where 10 sufficed above.
		SelectTour tour = open(p => { p.moneys = 999; p.jewel = 9; });
		tour.CallWorld();
		Assert.True(tour.sFrameReq.activeSelf);
		Assert.Equal("1000", tour.tvReqMoney.GetComponent<UILabel>().text);
		tour.CallNo();
		Assert.False(tour.sFrameReq.activeSelf);
		Assert.DoesNotContain("scene Tournament", World.screen.ToString());

		// The dialog is reopened, and Yes sends the player to the Shop scene instead of the
		// tournament.
		tour.CallWorld();
		tour.CallYes();
		Assert.Equal(1, ShareNetWork.iCallShop);
		Assert.Contains("scene Shop", World.screen.ToString());
	}

	[Fact]
	public void CardInfoFlipsAndFlipsBack()
	{
		SelectTour tour = open();
		tour.CallInfoChiNa();
		World.frames(0.5f);
		Assert.True(tour.schinainfo.activeSelf);
		Assert.False(tour.schinacontent.activeSelf);
		// While the info side is showing, CallChiNa flips the card back to rotation 0 instead of
		// loading the tournament.
		tour.CallChiNa();
		Assert.False(tour.schinainfo.activeSelf);
		Assert.True(tour.schinacontent.activeSelf);
		Assert.Equal(0, tour.sChina.transform.localEulerAngles.y);
		Assert.DoesNotContain("scene Tournament", World.screen.ToString());
	}

	[Fact]
	public void MaintenanceReadsTheServersPortAndReconnects()
	{
		SelectTour tour = open();
		// Pushes command 102 with byte 1, which sets baotri to 1.
		World.push("102 b:1");
		World.until(() => ShareNetWork.baotri == 1);
		var old = ShareNetWork.session;
		// A stale port stays in PlayerPrefs. The check that the port equals the server's port
		// shows the port was taken from the readPort request, not from here.
		PlayerPrefs.SetInt("_port", 1919);
		tour.CallAmerical();
		World.until(() => ShareNetWork.dstr3 == "con15");
		Assert.Contains("http /CollectionServices/CoThuPro type=readPort", World.got());
		Assert.Equal(World.server.port, ShareNetWork.port);
		Assert.Equal(0, ShareNetWork.baotri);
		// Waits for a new session object, not just the old one reporting connected.
		World.until(() => ShareNetWork.session != old && ShareNetWork.isConnect);
		Assert.DoesNotContain("scene Tournament", World.screen.ToString());
	}

	[Fact]
	public void LabelsTakeLanguageSceneAndTheOnlineCounts()
	{
		SelectTour tour = open();
		Assert.Equal(LanguageScene.prize, tour.prizegerman.text);
		Assert.Equal(LanguageScene.callpocketnoguideline, tour.luatchoitomtatamerica.text);
		Assert.Equal(LanguageScene.americatour, tour.luatchoilongamerica.text);
		for (int i = 0; i < 5; i++)
		{
			Assert.Equal("" + ShareNetWork.player._tournumberplayer[i], tour.NumPlayer[i].GetComponent<UILabel>().text);
		}
		// A nonzero count shows the labels above were compared against real values, not only
		// zeros.
		Assert.NotEqual(0, ShareNetWork.player._tournumberplayer[4]);

		Application.LoadLevel("Setting");
		PublicSetting setting = World.find<PublicSetting>();
		Assert.Equal(LanguageScene.retynewpasssetting, setting.retynewpasssetting.text);
		Assert.Equal(LanguageScene.sound, setting.sound.text);
		Assert.True(setting.Menu.activeSelf);
	}
}
