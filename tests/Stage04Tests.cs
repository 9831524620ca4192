/*
 * Drives stage 4 through Game.Play as a list of steps and checks the printed log. A step of
 * several calls joins them with semicolons. One test plays the whole solution in order, and the
 * other taps too early or in the wrong order and checks that nothing else changes.
 */
using Xunit;

public class Stage04Tests
{
	[Fact]
	public void PlayedThroughToTheClear()
	{
		string output = Game.Play("Stage04", "OnClose", "OnUnderLever", "OnClose",
			"OnPiece 1;OnPiece 1;OnPiece 2;OnPiece 3;OnPiece 3;OnPiece 4;OnPiece 6;OnPiece 6;OnPiece 7",
			"OnGetCrank", "OnUseCrank", "OnUseCrank", "OnClose", "OnPoint 3;OnPoint 1;OnPoint 2;OnPoint 0", "OnClose");
		Game.InOrder(output, "> OnUnderLever", "sound: st_4_lever", "bg_lumps[0]: not drawn", "up_lumps[0]: hidden", "Camera: plays left_right",
			"TextWindow: text \"ライトの位置が変わった。\"", "> OnPiece", "up_stainedlock: hidden", "stainedglasss[0]: hidden", "stainedglasss[1]: shown",
			"> OnUseCrank", "up_crank: drawn", "> OnUseCrank", "crank_anima: plays turn", "up_waterway: shown", "bg_waterway: alpha 0",
			"TextWindow: text \"水が抜けた。\"", "> OnPoint", "sound: lock_open", "doors_2f_a[0]: hidden", "doors_2f_a[1]: shown",
			"TextWindow: text \"ステージ4 クリア！\"", "> OnClose", "clear screen: shown");
		// Only the first lamp changes, so the second lamp must never appear anywhere in the log.
		Assert.DoesNotContain("bg_lumps[1]", output);
	}

	[Fact]
	public void MistakesChangeNothingAndTheLocksKeepTheirRules()
	{
		// The crank is used before it has been picked up, so that step must print nothing at all.
		string output = Game.Play("Stage04", "OnClose", "OnUseCrank", "OnPiece 0;OnPiece 0;OnPiece 0",
			"OnPoint 3;OnPoint 1;OnPoint 0;OnPoint 2", "OnPoint 3;OnPoint 1;OnPoint 2", "OnPoint 0");
		Assert.Equal("", Game.Reply(output, "OnUseCrank"));
		// Each tap turns the slot to the next colour, and back to the first after the last.
		Game.InOrder(Game.Reply(output, "OnPiece 0;OnPiece 0;OnPiece 0"), "sound: lock_btn\nsound: lock_btn\nsound: lock_btn\nstainedlock.buttons[0]: colour (1, 0, 0, 1)");
		// These are the right four points in the wrong order, so the lock stays shut.
		Assert.DoesNotContain("lock_open", Game.Reply(output, "OnPoint 3;OnPoint 1;OnPoint 0;OnPoint 2"));
		Assert.DoesNotContain("lock_open", Game.Reply(output, "OnPoint 3;OnPoint 1;OnPoint 2"));
		// Only the last four points count: 3, 1, 2, 0 opens after the wrong ones.
		Game.InOrder(Game.Reply(output, "OnPoint 0"), "sound: lock_open", "doors_2f_a[1]: shown");
	}
}
