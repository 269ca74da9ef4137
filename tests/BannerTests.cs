/*
 * Checks the message banner against commands the server pushes. A 101 push sets the stvMessage
 * label and moves the message frame, and the text stays after the Setting scene loads. Command 105
 * goes out on a steady period. A 72 invite loads the Game scene unless one of the player's flags
 * drops it.
 */
using System.Text.RegularExpressions;
using Xunit;

public class BannerTests
{
	static int pings()
	{
		// Counts each "tcp cmd 105 " in the log World.got returns, so the difference between two
		// counts is the number of sends in between.
		return Regex.Matches(World.got(), "tcp cmd 105 ").Count;
	}

	[Fact]
	public void BannerShowsTheServersMessageInBothScenes()
	{
		World.menu();
		World.push("101 s:\"Tonight: double gold\"");
		World.until(() => World.label("stvMessage") == "Tonight: double gold");
		Assert.Contains("move sFrameMessage", World.screen.ToString());

		UnityEngine.Application.LoadLevel("Setting");
		World.frames(0.1f);
		Assert.Equal("Tonight: double gold", World.label("stvMessage"));
	}

	[Fact]
	public void PingGoesOutEvery5Seconds()
	{
		World.menu();
		// The pause lets the first frame's send reach the log before the baseline count, so the
		// difference covers only the 30 seconds of frames.
		System.Threading.Thread.Sleep(200);
		int before = pings();
		// After the first frame's ping: one about every 5.1 s (6 when the 0.1 s steps add up to just over 5 s).
		World.frames(30);
		// Mono finishes the sends in the background, at times some 300 ms later.
		for (int i = 0; i < 250 && pings() - before < 5; i++) System.Threading.Thread.Sleep(20);
		System.Threading.Thread.Sleep(300);
		Assert.InRange(pings() - before, 5, 6);
	}

	[Fact]
	public void FriendInviteLoadsTheGameUnlessItIsDropped()
	{
		World.menu();
		World.push("72 b:0 s:\"busy\"");
		World.push("72 b:1 b:0 i:3 i:44 l:5000 s:\"Lan\" l:7 l:100");
		World.until(() => World.screen.ToString().Contains("scene Game"));
		Assert.Equal(12, ShareNetWork.iGameOver);
		Assert.Equal("Lan", ShareNetWork.player.syninvite.name);
		Assert.Equal(44, ShareNetWork.player.syninvite.simpleid);

		World.menu();
		MessagePublic banner = World.find<MessagePublic>();
		ShareNetWork.isclickfindtour = true;
		// The first call, made while isclickfindtour is set, and the second, made with a first
		// argument of 1, must not load Game. The last call, with 0 and isclickfindtour cleared,
		// must load it.
		banner.donepublicsyninvitefriend(0, 3, 44, 5000, "Lan", 7, 100);
		ShareNetWork.isclickfindtour = false;
		ShareNetWork.iskhongdongbomoichoibanbenua = true;
		banner.donepublicsyninvitefriend(1, 3, 44, 5000, "Lan", 7, 100);
		World.frames(0.1f);
		Assert.DoesNotContain("scene Game", World.screen.ToString());
		banner.donepublicsyninvitefriend(0, 3, 44, 5000, "Lan", 7, 100);
		World.frames(0.1f);
		Assert.Contains("scene Game", World.screen.ToString());
	}
}
