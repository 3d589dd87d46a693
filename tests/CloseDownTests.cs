/*
 * Checks the closing scene through the host's commands and its log. Four different touches bring
 * the outro music, and five seconds later the outside scene loads with the splash back in.
 */
using UnityEngine;
using Xunit;

public class CloseDownTests : GameTest
{
    [Fact]
    public void FourTouchesCloseTheShopAndStartTheNextMorning()
    {
        Start("060_shopOutsideCloseDown");
        Do("tap mcParasol", "tap mcSignInFrontOfShop", "tap mcDoor", "tap mcWindow", "wait 1.5");
        Assert.Contains("music: outro", Log);
        Do("wait 5");
        Assert.Contains("loaded 020_shopOutside", Log);
        Assert.Equal("in", Clip("mcSplash").label);
    }

    [Fact]
    public void OneThingTouchedFourTimesCountsOnceAndEscapeStopsTheShutdown()
    {
        Start("060_shopOutsideCloseDown");
        Do("tap mcDoor", "tap mcDoor", "tap mcDoor", "tap mcDoor", "wait 2");
        Assert.DoesNotContain("music: outro", Log);

        // The door has already counted once, so these three taps make four. Escape during the wait
        // must then lead to the cleanup scene and not to the reload.
        Do("tap mcParasol", "tap mcSignInFrontOfShop", "tap mcWindow", "wait 2", "key escape", "wait 8");
        Assert.Contains("loaded 050_cleanupInsideShop", Log);
        Assert.DoesNotContain("loaded 020_shopOutside", Log);
    }
}
