/*
 * Drives the lucky box through its Call buttons and checks the spin count, the slot the wheel
 * stops on, the gold or extra spins it pays, buying spins with jewels and sharing. open() builds
 * the menu, opens the box and runs one frame so that each test starts from a box that is set up.
 */
using UnityEngine;
using Xunit;

public class LuckyboxTests
{
	static Luckybox open()
	{
		World.menu().CallPlayLuckybox();
		Luckybox box = World.find<Luckybox>();
		Assert.True(box.gameObject.activeSelf);
		World.frames(0.1f);
		return box;
	}

	[Fact]
	public void LuckyBoxOpensFromItsButtonAndFromABonusSpinPush()
	{
		Luckybox box = open();
		Assert.Equal("Lượt: 3", box.tvspin.GetComponent<UILabel>().text);
		box.CallBack();
		Assert.False(box.gameObject.activeSelf);

		World.menu();
		World.push("70 i:4");
		World.until(() => World.find<Luckybox>().gameObject.activeSelf);
		Assert.Equal(4, ShareNetWork.player.numspin);
	}

	[Fact]
	public void SpinUsesASpinAndPaysTheSlotTheWheelStoppedOn()
	{
		Luckybox box = open();
		bool gold = false, spins = false;
		// Where the wheel stops is random, so it spins up to 60 times, until both a gold slot and
		// a spin slot have come up.
		for (int i = 0; i < 60 && !(gold && spins); i++)
		{
			ShareNetWork.player.numspin = 1;
			long money = ShareNetWork.player.moneys;
			box.CallStartSpin();
			Assert.Equal(0, ShareNetWork.player.numspin);
			World.frames(9);
			int slot = box.vi_tri_item_nhan_duoc;
			// The wheel has 25 slots of 14.4 degrees, and adding half a slot rounds to the nearest
			// one. For example, 356.5 gives 363.7 / 14.4 = 25.26, which is 25, and 25 % 25 = 0, so
			// slot 0.
			Assert.Equal(slot, (int)((box.sCircle.transform.localEulerAngles.z + 7.2f) / 14.4f) % 25);
			string prize = box.tvchipbonus.GetComponent<UILabel>().text;
			World.frames(5);
			int kind = System.Array.IndexOf(new[] { 1, 6, 17, 23 }, slot);
			if (kind < 0)
			{
				gold = true;
				// The first character is dropped and the dot separators removed, so a label of one
				// sign followed by 1.000 parses as 1000.
				long won = long.Parse(prize.Substring(1).Replace(".", ""));
				Assert.Equal(money + won, ShareNetWork.player.moneys);
				Assert.True(box.sDialog.activeSelf);
				Assert.Equal("" + won, box.tvchipdialog.GetComponent<UILabel>().text);
				box.CallClose();
			}
			else
			{
				spins = true;
				// numspin is 0 after the spin, so these are the spins each slot adds: none for
				// slot 1, 2 for slot 6, 1 for slot 17 and 5 for slot 23.
				Assert.Equal(new[] { 0, 2, 1, 5 }[kind], ShareNetWork.player.numspin);
			}
		}
		Assert.True(gold && spins);
		World.until(() => World.got().Contains("tcp cmd 69 id -2 payload 01-00-00-00-00"));
	}

	[Fact]
	public void BuyingSpinsAddsThemOrShowsTheRefusalInTheShop()
	{
		// With 5 jewels, one spin leaves 4. Ten spins then cost more than the player has, so the
		// shop opens with tab 2. After that, the jewel count is set to 0 and one spin goes
		// straight to the shop.
		World.server.jewel = 5;
		Luckybox box = open();
		box.CallBuy1Spin();
		World.until(() => ShareNetWork.player.numspin == 4);
		World.until(() => World.label("stvMessage") == "Spins bought: 1; jewels left: 4.");
		Assert.Equal("Lượt: 4", box.tvspin.GetComponent<UILabel>().text);

		box.Call10Spin();
		World.until(() => World.screen.ToString().Contains("scene Shop"));
		Assert.Equal("Not enough jewels: 10 spins cost 10 jewels, you have 4.", MessagePublic.tvmessage);
		Assert.Equal(2, ShareNetWork.iCallShop);

		box = open();
		ShareNetWork.player.jewel = 0;
		ShareNetWork.iCallShop = 0;
		box.CallBuy1Spin();
		Assert.Equal(2, ShareNetWork.iCallShop);
		Assert.Contains("scene Shop", World.screen.ToString());
		MessagePublic.iscallmessage = false;
	}

	[Fact]
	public void SharingThePrizeTweetsAndPostsOnFacebook()
	{
		Luckybox box = open();
		box.CallShareTwitter();
		Assert.Contains("url https://twitter.com/intent/tweet?text=", World.screen.ToString());
		ShareNative.face = null;
		box.CallShareFace();
		box.CallShareFace();
		// Splitting on the post's text gives one more piece than there are posts, so 3 pieces
		// means two posts.
		Assert.Equal(2, World.screen.ToString().Split(new[] { "facebook post Tôi vừa quay hộp may mắn / Nhận được 0 Gold" }, 0).Length - 1);
	}
}
