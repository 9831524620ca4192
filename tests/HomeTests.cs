/*
 * Drives the Home scene through the console host and checks its printed log. The checks cover
 * title playback on first load against a reload, game start leading to the OP scene, the menu
 * buttons loading their scenes, the links opening URLs, and the promotion close and intro skip.
 */
using Xunit;

public class HomeTests
{
	[Fact]
	public void FirstShowingPlaysTheTitleAndLaterLoadsSkipIt()
	{
		string output = Game.Play("Home", "scene Home");
		// The first load prints the title's show animation, while a reload of Home goes straight
		// to the showed state and the logo at full alpha.
		Game.InOrder(output, "scene: Home loaded", "ad: promotion not loaded", "ad: banner 上段バナー shown", "ad: banner 下段バナー shown",
			"ad: escape banner shown", "Home: plays show\n", "Home: plays showed", "logo: alpha 1",
			"> scene Home", "scene: Home loaded", "Home: plays showed", "logo: alpha 1", "ad: banner 上段バナー shown", "ad: escape banner shown");
		// The newline keeps "plays show" from matching "plays showed".
		Assert.DoesNotContain("plays show\n", Game.Reply(output, "scene Home"));
	}

	[Fact]
	public void GameStartFadesIntoTheOpeningOnce()
	{
		// Both game-start taps come on one typed line. Splitting on "sound: gone" into two pieces
		// means that sound appears exactly once, so the second tap starts nothing.
		string reply = Game.Reply(Game.Play("Home", "OnGameStart;OnGameStart"), "OnGameStart;OnGameStart");
		Game.InOrder(reply, "ad: banner all hidden", "sound: music stopped", "sound: gone", "CameraFade: drawn", "scene: OP loaded");
		Assert.Equal(2, reply.Split("sound: gone").Length);
		// The other-escape link holds game start until the player comes back to the app.
		string output = Game.Play("Home", "OnOtherEscape", "OnGameStart", "pause", "resume", "OnGameStart");
		// The four typed lines must follow one another with nothing printed between them; OP loads
		// only after the last game start.
		Game.InOrder(output, "> OnOtherEscape", "> OnGameStart\n> pause\n> resume\n> OnGameStart\n", "scene: OP loaded");
	}

	[Fact]
	public void SelectContinueAndDialogLoadTheirScenes()
	{
		Game.InOrder(Game.Play("Home", "OnStageSelect"), "> OnStageSelect", "sound: btn\n", "scene: Select loaded");
		Game.InOrder(Game.Play("Home", "OnContinue"), "> OnContinue", "scene: Stage01 loaded", "時計塔 入り口: shown");
		Game.InOrder(Game.Play("Home", "OnDialogYes"), "> OnDialogYes", "sound: gone", "scene: Stage01 loaded");
		Game.InOrder(Game.Play("Home", "OnDialogNo"), "> OnDialogNo", "chara: 1", "sound: gone", "scene: Stage01 loaded");
	}

	[Fact]
	public void MailOpensAnEncodedSubjectButNotDuringATransition()
	{
		string output = Game.Play("Home", "OnMail", "OnOtherEscape", "OpenPolicy");
		// The subject must come out percent-encoded, with spaces as %20.
		Assert.Contains("url: mailto:support@studio.example?subject=android%201.0.0%20%E6%99%82%E8%A8%88%E5%A1%94%EF%BC%9A%E4%B8%8D%E5%85%B7%E5%90%88%E5%A0%B1%E5%91%8A\n",
			Game.Reply(output, "OnMail"));
		Assert.Contains("url: https://apps.example/other-escape", Game.Reply(output, "OnOtherEscape"));
		Assert.Contains("url: https://studio.example/privacypolicy.html", Game.Reply(output, "OpenPolicy"));
		// With OnStageSelect first on the same line, the following OnMail opens no link at all.
		Assert.DoesNotContain("url:", Game.Play("Home", "OnStageSelect;OnMail"));
	}

	[Fact]
	public void ClosingThePromotionShowsTheTitleAndSkipEndsTheIntro()
	{
		string output = Game.Play("Home", "OnActPackageClose", "SkipBgAnima");
		Game.InOrder(Game.Reply(output, "OnActPackageClose"), "sound: btn_close", "ad: promotion closed", "ad: escape banner shown");
		Game.InOrder(Game.Reply(output, "SkipBgAnima"), "Home: plays showed", "logo: alpha 1");
	}
}
