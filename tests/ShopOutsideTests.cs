/*
 * Drives the outside scene through a morning: the start tap, the choice of a food group, the
 * touches on parasol, door and delivery, and the load of the goods scene. Other tests check that
 * the back arrow stops the music and resets the sky, parasol, signs, splash and button frames.
 * They also check how PlayAnimOnClick falls back when its label is empty.
 */
using UnityEngine;
using Xunit;

public class ShopOutsideTests : GameTest
{
    [Fact]
    public void MorningGoesFromTheStartTapToPlacingTheGoods()
    {
        Start("020_shopOutside");
        Do("tap mc_btnStartAnim", "wait 1", "tap mcFoodButton0", "wait 4");
        Assert.Equal("cake", FoodConfigurator.curGroupName);
        Assert.Contains("music: intro", Log);
        Assert.NotNull(GameObject.Find("BackArrow"));

        // Choosing again swaps the group, and the roof sign follows to frame 1.
        Do("tap mcFoodButton1", "wait 3");
        Assert.Equal("icecream", FoodConfigurator.curGroupName);
        Assert.Equal(1, (int)Clip("roofSignFood").curFrame);
        Assert.Contains("music: morning (loop)", Log);

        Do("tap mcParasol", "wait 0.5", "tap mcDoor", "wait 3", "tap mcDelivery", "wait 0.8");
        Assert.Null(GameObject.Find("BackArrow"));
        Assert.DoesNotContain("loaded 030_placeGoodsInsideShop", Log);
        // The goods scene appears between 0.8 and 1.3 seconds after the delivery tap.
        Do("wait 0.5");
        Assert.Contains("loaded 030_placeGoodsInsideShop", Log);
    }

    [Fact]
    public void BackReturnsToTheSplashButNotFromIt()
    {
        Start("020_shopOutside");
        // Escape on the splash itself does not stop any music.
        Do("key escape", "wait 1");
        Assert.DoesNotContain("music stopped", Log);

        Do("tap mc_btnStartAnim", "wait 5", "tap mcFoodButton2", "wait 3", "tap BackArrow", "wait 1");
        Assert.Contains("music stopped", Log);
        Assert.Equal("nat", Clip("mcSky").label);
        Assert.Equal("lukket", Clip("mcParasol").label);
        Assert.Equal("start", Clip("roofSign").label);
        Assert.Equal("in", Clip("mcSplash").label);
        // The chosen button is back on frame 0, and the back arrow is gone.
        Assert.Equal(0, (int)Clip("mcFoodButton2").curFrame);
        Assert.Null(GameObject.Find("BackArrow"));

        Do("tap mc_btnStartAnim");
        Assert.Equal("fadeout", Clip("mcSplash").label);

        // Back while a button's sequence still runs: the sequence stops with the reset.
        Do("wait 5", "tap mcFoodButton0", "wait 0.5", "tap BackArrow", "wait 2", "tap mc_btnStartAnim");
        Assert.Equal("fadeout", Clip("mcSplash").label);
    }

    [Fact]
    public void PlayAnimOnClickPlaysItsLabelOrTheClipFromFrameZero()
    {
        Start("020_shopOutside");
        Do("tap mcWindow");
        Assert.Equal("wave", Clip("mcWindow").label);

        // With an empty label the clip plays from frame zero instead, and right after the tap it
        // is on frame 2.
        GameObject.Find("mcWindow").GetComponent<PlayAnimOnClick>().anim_frame = string.Empty;
        Do("wait 1", "tap mcWindow");
        Assert.Equal(string.Empty, Clip("mcWindow").label);
        Assert.Equal(2, (int)Clip("mcWindow").curFrame);
    }
}
