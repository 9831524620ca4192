using Xunit;

public class HomeTests
{
	[Fact]
	public void FirstShowingPlaysTheTitleAndLaterLoadsSkipIt()
	{
		string output = Game.Play("Home", "scene Home");
		Game.InOrder(output, "scene: Home loaded", "ad: promotion not loaded", "ad: banner 上段バナー shown", "ad: banner 下段バナー shown",
			"ad: escape banner shown", "Home: plays show\n", "Home: plays showed", "logo: alpha 1",
			"> scene Home", "scene: Home loaded", "Home: plays showed", "logo: alpha 1", "ad: banner 上段バナー shown", "ad: escape banner shown");
		Assert.DoesNotContain("plays show\n", Game.After(output, "scene Home"));
	}
}
