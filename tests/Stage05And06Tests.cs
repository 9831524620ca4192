/*
 * Plays stages 5 and 6 step by step through Game.Play and reads the log back, either whole with
 * Game.InOrder or one step at a time with Game.Reply. The full runs check the order of effects up
 * to each clear screen. The other tests cover steps taken too early or in a wrong order, the drag
 * limits of the night sky, and the part that stage 6 takes over from stage 5.
 */
using Xunit;

public class Stage05And06Tests
{
	[Fact]
	public void Stage05PlayedThroughToTheClear()
	{
		string output = Game.Play("Stage05", "OnClose", "OnGetDagger", "OnVine", "OnGetBook", "OnBook", "OnGetBinoculars", "OnBinoculars", "OnBinoculars",
			"OnBgUpShow ガラス部屋Bの扉のロック", "OnColor 5;OnColor 3;OnColor 2;OnColor 4", "OnClose", "OnGetParts");
		Game.InOrder(output, "> OnVine", "ダガー: hidden", "vines[0].sprites[0]: colour (1, 1, 1, 0)",
			"> OnBook", "閉: hidden", "開: shown", "item_slot[0]: sprite item_st_5_book_02",
			"> OnBinoculars", "binocularss[0]: drawn", "> OnBinoculars", "ガラス部屋Bの外(望遠鏡): shown",
			"> OnColor", "sound: lock_open", "ガラス部屋Bの扉のロック: hidden", "door_anima: plays open", "bgdoor: not drawn",
			"TextWindow: text \"ステージ5 クリア！\"", "> OnClose", "clear screen: shown",
			"> OnGetParts", "item.parts: hidden", "item_slot[1]: sprite item_st_6_toy_02", "パーツ2: shown");
	}

	[Fact]
	public void Stage05LockEmptiesOnAMissAndOnComingBack()
	{
		string output = Game.Play("Stage05", "OnClose", "OnGetBinoculars", "OnBinoculars", "OnBinoculars",
			"OnBgUpShow ガラス部屋Bの扉のロック", "OnColor 2;OnColor 2;OnColor 3;OnColor 4", "OnColor 2", "OnBgUpClose",
			"OnBgUpShow ガラス部屋Bの扉のロック", "OnColor 3;OnColor 4;OnColor 5;OnColor 2");
		// While the vines stand, looking through the binoculars does nothing.
		Game.InOrder(output, "binocularss[1]: drawn\n> OnBinoculars\n> OnBgUpShow");
		Assert.DoesNotContain("lock_open", Game.Reply(output, "OnColor 2;OnColor 2;OnColor 3;OnColor 4"));
		Assert.Contains("sound: lock_open", Game.Reply(output, "OnColor 3;OnColor 4;OnColor 5;OnColor 2"));
	}

	[Fact]
	public void NightSkyDragNeverUncoversTheRange()
	{
		string output = Game.Play("Stage05", "OnClose", "OnNightSkyDown", "pointer 3 2", "pointer -30 20", "OnNightSkyRelease", "pointer 0 0");
		// Pointer (3, 2) lies inside the range, so the sky follows it as given.
		Assert.Contains("upnightsky: moved to (3, 2, 0)", Game.Reply(output, "pointer 3 2"));
		// Pointer (-30, 20) comes out at (-5, 3), so x is held at -5 and y at 3.
		Assert.Contains("upnightsky: moved to (-5, 3, 0)", Game.Reply(output, "pointer -30 20"));
		// After the release the pointer moves nothing, so this step prints no line.
		Assert.Equal("", Game.Reply(output, "pointer 0 0"));
	}

	[Fact]
	public void Stage06PlayedThroughToTheClear()
	{
		string output = Game.Play("Stage06", "OnClose", "OnGetGear", "OnGetParts_1", "OnGetParts_2", "UnionParts", "OnToy", "OnUseGear", "OnStairs", "OnClose",
			"OnToggle 0;OnToggle 3;OnToggle 5", "OnGetKey", "OnDoorOpen;OnDoorOpen", "OnClose");
		Game.InOrder(output, "> UnionParts", "item_slot[1]: sprite item_st_6_toy_03", "おもちゃ: shown", "> OnToy", "表: hidden", "裏: shown",
			"> OnUseGear", "ゼンマイ: drawn", "おもちゃ: plays wind", "表: shown", "裏: hidden", "ライト: shown",
			"> OnStairs", "bgtoys[0]: drawn", "bgtoys_light[1]: drawn", "bglights[0]: drawn", "up_treeshadow: drawn", "TextWindow: text \"オモチャの光が鏡に当たった。\"",
			"> OnToggle", "mirrorlock: plays open", "up_treeshadow: not drawn", "bgmirror: drawn",
			"> OnDoorOpen", "sound: lock_open", "bgdoors_2f_3f[1]: shown", "TextWindow: text \"ステージ6 クリア！\"", "> OnClose", "clear screen: shown");
		// A second tap on the door does not shut it again.
		Assert.DoesNotContain("bgdoors_2f_3f[1]: hidden", Game.Reply(output, "OnDoorOpen;OnDoorOpen"));
		// Both parts leave the bar and one toy takes their place.
		Game.InOrder(Game.Reply(output, "UnionParts"), "item_slot[1]: sprite none", "item_slot[2]: not drawn", "item_slot[1]: sprite item_st_6_toy_03", "item_slot[1]: drawn");
	}

	[Fact]
	public void Stage06TakesThePartCarriedFromStage05()
	{
		// Stage 5 is played up to taking the part, then stage 6 is loaded, and only the reply to
		// that load is checked.
		string reply = Game.Reply(Game.Play("Stage05", "OnClose", "OnGetParts", "scene Stage06"), "scene Stage06");
		Game.InOrder(reply, "scene: Stage06 loaded", "item.parts[1]: hidden", "item_slot[0]: sprite item_st_6_toy_02");
		// A part carried over is put into the bar without any item_get line.
		Assert.DoesNotContain("item_get", reply);
	}

	[Fact]
	public void Stage06MistakesChangeNothingAndAnUnlitToyComesBack()
	{
		// The door is tried before the key, and the parts are joined with only one in hand. The
		// stairs are then climbed twice without the toy wound up.
		string output = Game.Play("Stage06", "OnClose", "OnDoorOpen", "OnGetParts_1", "UnionParts", "OnGetParts_2", "UnionParts", "OnStairs", "OnStairs",
			"OnToggle 0;OnToggle 0");
		Assert.Equal("", Game.Reply(output, "OnDoorOpen"));
		Assert.Equal("", Game.Reply(output, "UnionParts"));
		// The unwound toy lights the first lamp rather than the second as in the full run. It
		// leaves again at the second climb, and the toy shows once more.
		Game.InOrder(output, "> OnStairs", "bgtoys[0]: drawn", "bgtoys_light[0]: drawn", "> OnStairs", "bgtoys[0]: not drawn", "bgtoys_light[0]: not drawn", "おもちゃ: shown");
		// The message that the full run prints at the stairs does not come for the unlit toy.
		Assert.DoesNotContain("TextWindow: text", Game.Reply(output, "OnStairs"));
		// A toggle tapped twice is back at 0.
		Game.InOrder(Game.Reply(output, "OnToggle 0;OnToggle 0"), "mirrorlock.toggles[0]: drawn", "mirrorlock.toggles[0]: not drawn");
	}
}
