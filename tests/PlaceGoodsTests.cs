/*
 * Taps the fruit and milk groups in the goods scene. It checks that every PopItem ends within 8
 * units of its destination, with its nonzero rotation matched to two decimals, and that the
 * counter scene loads only about a second after that.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class PlaceGoodsTests : GameTest
{
    [Fact]
    public void EveryItemFliesToItsPlaceThenTheCounterLoads()
    {
        Start("030_placeGoodsInsideShop");
        Do("wait 0.5", "tap grpFruit", "wait 1", "tap grpFruit", "wait 1", "tap grpFruit", "wait 1");
        // Three taps on the fruit group, a second apart, give only two fruit click sounds.
        Assert.Equal(2, Regex.Matches(Log, "sound: clickFruit").Count);

        Do("tap grpMilk", "wait 1", "tap grpMilk", "wait 0.8");
        Assert.Equal(4, Regex.Matches(Log, "sound: land").Count);
        foreach (PopItem item in GameObject.Find("030_placeGoodsInsideShop").GetComponentsInChildren<PopItem>())
        {
            Vector3 off = item.transform.position - item.destinationPosition;
            Assert.True(Mathf.Abs(off.x) < 8 && Mathf.Abs(off.y) < 8, item.name + " is off by " + off.x + ", " + off.y);
            Assert.Equal(item.destinationRotation.z, item.transform.rotation.eulerAngles.z, 2);
            Assert.NotEqual(0, item.destinationRotation.z);
        }
        Assert.DoesNotContain("loaded 040_counter", Log);
        Do("wait 1");
        Assert.Contains("loaded 040_counter", Log);
    }
}
