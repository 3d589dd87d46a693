/*
 * Checks both ways the game starts. Started with no scene on a named device, it loads the outside
 * scene, starts an analytics session and ignores the start tap until the splash has played.
 * Started from a scene directly, it brings in Main and skips both the splash and analytics.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void GameStartsWithTheSplashAndTheStartTapIsTakenOnlyAfterIt()
    {
        // With no scene given, the outside scene is expected within half a second.
        Start(null, "Amazon KFOT");
        Do("wait 0.5");
        Assert.Contains("loaded 020_shopOutside", Log);
        Assert.Contains("analytics: session started", Log);

        Do("tap mc_btnStartAnim");
        Assert.Equal("in", Clip("mcSplash").label);

        Do("wait 5");
        Assert.Equal(Main.eFenlatiaGameState.splash, Main.main.state);
        Assert.Equal("out", Clip("greenFadeLayer").label);
        Assert.Equal(ScreenOrientation.AutoRotation, Screen.orientation);
        Do("tap mc_btnStartAnim");
        Assert.Equal("fadeout", Clip("mcSplash").label);
    }

    [Fact]
    public void SceneOpenedDirectlyBringsInMainAndSkipsTheSplash()
    {
        Start("020_shopOutside");
        Assert.True(Main.isLoadedFromScene);
        Assert.Equal(Main.eFenlatiaGameState.splash, Main.main.state);
        FlashMovieClip black = Clip("blackFadeLayer");
        // The black fade layer already sits on its last frame, so nothing fades in.
        Assert.Equal(black.numFrames, (int)black.curFrame);
        Assert.DoesNotContain("analytics: session started", Log);

        Do("tap mc_btnStartAnim");
        Assert.Equal("fadeout", Clip("mcSplash").label);
    }
}
