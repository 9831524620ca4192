/*
 * Plays Stage02 and Stage03 through the console host, each once to the clear and once with wrong
 * or early moves. The checks on the printed log follow the door, handle, statues, stairs, cup and
 * number lock.
 */
using Xunit;

public class Stage02And03Tests
{
	[Fact]
	public void Stage02PlayedThroughToTheClear()
	{
		string output = Game.Play("Stage02", "OnClose", "OnGetKey", "OnUseKey", "OnMoveUnderpassDoor", "OnGetHandle", "OnHandle",
			"OnButtonKey 0", "OnButtonKey 1", "OnHandle", "OnClose", "OnMoveStairs_1F_2F;OnMoveStairs_1F_2F", "OnClose");
		// The first OnHandle fits the handle and the second, after the two button keys, turns it;
		// the statues move while the camera plays its loop.
		Game.InOrder(output, "> OnUseKey", "floordoors[0]: hidden", "floordoors[1]: shown", "bg_floordoor: drawn", "sound: door",
			"> OnMoveUnderpassDoor", "地下水路: shown", "> OnHandle", "uphandles[0]: drawn",
			"> OnHandle", "sound: st_2_handle", "handle_anima: plays turn", "sound: lock_open", "Camera: plays left_right_loop",
			"bgstatues[0]: moved to", "時計塔 入り口: shown", "Camera: plays wait", "bgstatues[1]: moved to",
			"TextWindow: text \"階段が出来た。\"", "> OnMoveStairs_1F_2F", "TextWindow: text \"ステージ2 クリア！\"", "> OnClose", "clear screen: shown");
		// A second tap on the stairs starts no second clear.
		Assert.Equal(2, output.Split("sound: clear\n").Length);
	}

	[Fact]
	public void Stage02MistakesChangeNothing()
	{
		string output = Game.Play("Stage02", "OnClose", "OnUseKey", "OnMoveStairs_1F_2F", "OnClose", "OnGetHandle", "OnHandle",
			"OnButtonKey 0;OnButtonKey 0", "OnHandle");
		// Using the key before picking it up prints nothing.
		Assert.Equal("", Game.Reply(output, "OnUseKey"));
		Assert.Contains("TextWindow: text \"階段に穴が空いていて登れない。\"", Game.Reply(output, "OnMoveStairs_1F_2F"));
		// No clear text for any stage appears anywhere in the log.
		Assert.DoesNotContain("クリア", output);
		// The lock's button wraps back to its first sprite after the last.
		Game.InOrder(Game.Reply(output, "OnButtonKey 0;OnButtonKey 0"), "walllock.buttons[0]: sprite walllock.sprites[1]", "walllock.buttons[0]: sprite walllock.sprites[0]");
		// After a wrong button pattern the second OnHandle prints nothing, so the log ends at its
		// tap.
		Assert.EndsWith("> OnHandle\n", output);
	}

	[Fact]
	public void Stage03PlayedThroughToTheClear()
	{
		// Digits start at 0 and step up by one per tap, so five taps on button 0 and one on button
		// 2 show 5 and 1, which opens the 1F-2F door.
		string output = Game.Play("Stage03", "OnClose", "OnGetGear", "OnUseGear", "OnClose", "OnGetCup", "OnUseWaterway", "OnUseStairsCup", "OnClose",
			"OnTextMesh 0;OnTextMesh 0;OnTextMesh 0;OnTextMesh 0;OnTextMesh 0;OnTextMesh 2", "OnClose");
		Game.InOrder(output, "> OnUseGear", "owl_gear: drawn", "owl_anima: plays event", "item.cup: shown", "TextWindow: text \"ロープが切れて盃が落ちてきた。\"",
			"> OnUseWaterway", "item_slot[1]: sprite item_st_3_container_02", "盃水入り: shown",
			"> OnUseStairsCup", "stairs_dirts[0]: alpha 0", "TextWindow: text \"階段がきれいになった。\"",
			"doorlock.buttons[0]: text \"5\"", "doorlock.buttons[2]: text \"1\"", "sound: lock_open", "bgdoors_1f_2f[0]: hidden", "bgdoors_1f_2f[1]: shown",
			"TextWindow: text \"ステージ3 クリア！\"", "> OnClose", "clear screen: shown");
	}

	[Fact]
	public void Stage03MistakesChangeNothing()
	{
		string output = Game.Play("Stage03", "OnClose", "OnGetCup", "OnUseStairsCup",
			"OnTextMesh 1;OnTextMesh 1;OnTextMesh 1;OnTextMesh 1;OnTextMesh 1;OnTextMesh 1;OnTextMesh 1;OnTextMesh 1;OnTextMesh 1;OnTextMesh 1");
		// Using the cup on the stairs before filling it at the waterway prints nothing.
		Assert.Equal("", Game.Reply(output, "OnUseStairsCup"));
		// A wrong code leaves the door shut; the button wraps to "0" after "9".
		Game.InOrder(output, "doorlock.buttons[1]: text \"9\"", "doorlock.buttons[1]: text \"0\"");
		// No door object is printed at all, opened or not.
		Assert.DoesNotContain("bgdoors_1f_2f", output);
	}
}
