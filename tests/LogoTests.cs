/*
 * Loads the logo scene and checks that its art is hidden at first and shown after one second, then
 * that the game scene with its lobby replaces it by 2.1 seconds.
 */
using Xunit;

public class LogoTests
{
	[Fact]
	public void Logo_ShowsItsArtThenLoadsTheGameAfterTwoSeconds()
	{
		TestGame.Load(Scenes.Logo);
		Assert.False(TestGame.Named("LogoArt").activeSelf);

		TestGame.Do("wait 1");
		Assert.True(TestGame.Named("LogoArt").activeSelf);
		Assert.Equal(Scenes.Logo, UnityEngine.Engine.LoadedScene);

		TestGame.Do("wait 1.1");
		Assert.Equal(Scenes.Game, UnityEngine.Engine.LoadedScene);
		Assert.True(TestGame.Named("UI_Lobby").activeSelf);
	}
}
