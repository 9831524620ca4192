/*
 * Plays Stage01 through the console host. The runs cover the full clear with two stones set into
 * the door, room moves with their fade and back button, locked doors, items, close-ups and talk,
 * and taps refused while the door sequence runs.
 */
using Xunit;

public class Stage01Tests
{
	[Fact]
	public void PlayedThroughToTheClear()
	{
		string output = Game.Play("Stage01", "OnSetStone 0", "OnClose", "OnGetStone 0", "OnGetStone 1", "OnSetStone 0", "OnSetStone 1", "OnClose", "OnClose");
		// With the opening window still open and no stone held, setting a stone prints nothing.
		Assert.Equal("", Game.Reply(output, "OnSetStone 0"));
		// Stone 0 lands in item slot 0 and stone 1 in slot 1; the door needles turn to -90 and 90
		// degrees about z before the lock opens.
		Game.InOrder(output, "TextWindow: text \"時計塔の入り口に着いた。\"", "TextWindow: shown", "> OnClose", "TextWindow: hidden",
			"> OnGetStone 0", "item_slot[0]: sprite item_st_1_jewelry_a", "丸い石: shown",
			"> OnGetStone 1", "item_slot[1]: sprite item_st_1_jewelry_b", "月の石: shown",
			"> OnSetStone 0", "door_stones[0]: drawn", "> OnSetStone 1", "door_stones[1]: drawn", "updoor: plays success",
			"bgdoor_needls[0]: turned to (0, 0, -90)", "bgdoor_needls[1]: turned to (0, 0, 90)", "sound: lock_open",
			"TextWindow: text \"扉が開いた。\"", "> OnClose", "TextWindow: text \"ステージ1 クリア！\"", "> OnClose",
			"ad: banner all hidden", "clear screen: shown");
	}

	[Fact]
	public void RoomMovesFadeShowTheRoomAndTheBackButtonWhereAllowed()
	{
		string output = Game.Play("Stage01", "OnClose", "OnClick", "OnMoveStairs_1F_2F", "OnClick", "OnMoveUnderpassDoor;OnMoveStairs_1F_2F");
		// The back button is hidden in the starting room before any tap.
		Assert.Contains("back: hidden", output.Substring(0, output.IndexOf("> OnClose")));
		// Only the first OnClick is read. With no back button shown, that tap is refused.
		Assert.Equal("refused: OnClick\n", Game.Reply(output, "OnClick"));
		Game.InOrder(Game.Reply(output, "OnMoveStairs_1F_2F"), "sound: btn_move", "CameraFade: drawn", "時計塔 入り口: hidden",
			"螺旋階段 1F-2F: shown", "location: text \"螺旋階段 1F-2F\"", "back: shown", "CameraFade: not drawn");
		Game.InOrder(output, "back: shown", "> OnClick", "時計塔 入り口: shown", "螺旋階段 1F-2F: hidden", "back: hidden");
		// Two moves come on one line: the underpass room is shown, and the second move is not
		// carried out.
		string twice = Game.Reply(output, "OnMoveUnderpassDoor;OnMoveStairs_1F_2F");
		Assert.Contains("地下水路: shown", twice);
		Assert.DoesNotContain("螺旋階段 1F-2F: shown", twice);
	}

	[Fact]
	public void LockedDoorsStayShut()
	{
		string output = Game.Play("Stage01", "OnClose", "OnFloorDoorSwitch", "OnStairsDoor_1F_2F");
		// Both locked doors print nothing at all.
		Assert.Equal("", Game.Reply(output, "OnFloorDoorSwitch"));
		Assert.Equal("", Game.Reply(output, "OnStairsDoor_1F_2F"));
	}

	[Fact]
	public void ItemsCloseUpsZoomedViewsAndTalk()
	{
		string output = Game.Play("Stage01", "OnClose", "OnGetStone 0", "OnGetStone 1", "OnItem 0", "OnBgUpShow 時計", "OnBgUpClose",
			"OnRobot", "OnClose", "OnNoneGetItem", "OnClose", "GetItemSeif st1_seen 扉が開く時", "OnClose", "GetItemSeif st1_seen 扉が開く時");
		Game.InOrder(Game.Reply(output, "OnItem 0"), "月の石: hidden", "丸い石: shown");
		Assert.Equal("時計: shown\n", Game.Reply(output, "OnBgUpShow 時計"));
		Assert.Equal("時計: hidden\n", Game.Reply(output, "OnBgUpClose"));
		Assert.Contains("ロボットが倒れている。", Game.Reply(output, "OnRobot"));
		// Either of two lines may come back, so both are accepted.
		Assert.Matches("これは持って行けそうにない。|動かせない。", Game.Reply(output, "OnNoneGetItem"));
		Game.InOrder(output, "> GetItemSeif st1_seen 扉が開く時", "丸い石: hidden", "扉が開いた。", "TextWindow: shown");
		// The repeat after the window closes prints nothing, so the log ends at its tap.
		Assert.EndsWith("> GetItemSeif st1_seen 扉が開く時\n", output);
	}

	[Fact]
	public void TapsAreRefusedWhileTheDoorChainLocksInput()
	{
		string output = Game.Play("Stage01", "OnClose", "OnGetStone 0", "OnGetStone 1", "OnSetStone 0", "OnSetStone 1", "OnRobot", "OnClose");
		// The door sequence is still running when OnRobot comes, so it is refused, yet the next
		// OnClose still closes the window.
		Assert.Equal("refused: OnRobot\n", Game.Reply(output, "OnRobot"));
		Game.InOrder(output, "refused: OnRobot", "> OnClose", "TextWindow: hidden");
	}
}
