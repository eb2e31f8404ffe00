using Xunit;

public class SmokeTest : GameTest
{
	[Fact]
	public void launchReachesMenus()
	{
		act("wait 1");
		Assert.True(canTap("PlayButton"));
		noErrors();
	}
}
