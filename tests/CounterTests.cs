/*
 * Plays the counter scene, where each customer orders a three-layer stack and the player drags
 * tray pieces to the build place. OpenCounter loads the scene, taps the three windows and keeps
 * its GameShopInside in a shared field. WaitForTray polls until undo and menu clicks are both
 * allowed, and Drag waits on it before it picks a piece by comparing the piece's frame with the
 * order's brick id. The tests then read serving, confetti, undo and scene changes from the object
 * state and the log.
 */
using System;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class CounterTests : GameTest
{
    private GameShopInside game;

    private void OpenCounter()
    {
        Start("040_counter");
        Do("wait 0.5", "tap window0", "tap window1", "tap window2");
        game = GameObject.Find("040_counter").GetComponent<GameShopInside>();
    }

    // Waits until the tray has landed and a piece may be taken.
    private void WaitForTray()
    {
        // Polls in 0.1 second steps at most 200 times, so about 20 seconds of game time pass
        // before the assert fails.
        for (int i = 0; i < 200 && !(game.mayUndo && game.menu.mayClick); i++)
        {
            Do("wait 0.1");
        }
        Assert.True(game.mayUndo && game.menu.mayClick, "the tray never landed");
    }

    // Drags the tray piece that the order's layer asks for, or another one, to the build place.
    private FlashMovieClip Drag(int layer, bool asked, string to = "buildPlace")
    {
        WaitForTray();
        int id = game.speechBubbleFood.GetBrickIdOnLayer(layer);
        // Takes the first piece whose frame equals the order's brick id when asked is true, or the
        // first one that differs when it is false. With no such piece, Find returns null.
        FlashMovieClip piece = game.menu.activeFoods.Find(f => ((int)f.curFrame == id) == asked);
        Do("drag \"" + piece.name + "\" " + to, "wait 0.1");
        return piece;
    }

    [Fact]
    public void ThreeCustomersAreServedWhatTheyOrderedThenTheCleanupLoads()
    {
        OpenCounter();
        for (int i = 0; i < 3; i++)
        {
            // The three customers stand at depths 50, 60 and 70, in order.
            Assert.Equal(50 + i * 10, game.activeCharacters[i].GetComponent<FlashMovieClip>().mother.transform.position.z);
        }
        Assert.Contains("music: counter (loop)", Log);
        WaitForTray();
        Assert.Equal(2048, Camera.mainCamera.WorldToScreenPoint(game.menu.transform.position).x, 0);
        for (int customer = 0; customer < 3; customer++)
        {
            for (int layer = 0; layer < 3; layer++)
            {
                Drag(layer, true);
            }
            Assert.True(Camera.mainCamera.transform.position.x > 1120);
            Do("wait 3");
            Assert.True(game.confettiChild.gameObject.activeSelf);
            // Hidden again so that the next customer's check sees confetti that was newly shown.
            game.confettiChild.gameObject.SetActive(false);
        }
        // This log line is expected exactly once for each of the three customers served.
        Assert.Equal(3, Regex.Matches(Log, "SET SUBSET ACTIVE: 3").Count);
        Do("wait 10");
        Assert.Contains("loaded 050_cleanupInsideShop", Log);
    }

    [Fact]
    public void FarDropSlidesBackUndoReoffersTheLayerAndAWrongPieceGetsNoConfetti()
    {
        OpenCounter();
        WaitForTray();
        FlashMovieClip asked = game.menu.activeFoods.Find(f => (int)f.curFrame == game.speechBubbleFood.GetBrickIdOnLayer(0));
        Vector3 onTray = asked.transform.position;
        Drag(0, true, "window0");
        Do("wait 1");
        // A piece dropped on a window instead of the build place is back at its tray spot after a
        // second, to one decimal place, and its tray shadow shows again.
        Assert.Equal(onTray.x, asked.transform.position.x, 1);
        Assert.Equal(onTray.y, asked.transform.position.y, 1);
        Assert.True(game.menu.trayShadows[game.menu.activeFoods.IndexOf(asked)].gameObject.activeSelf);

        FlashMovieClip wrong = Drag(0, false);
        WaitForTray();
        // The tap goes to the placed copy, which carries the (Clone) suffix. It undoes that copy,
        // so layer 0 is offered a second time.
        Do("tap \"" + wrong.name + "(Clone)\"", "wait 0.1");
        Assert.Equal(2, Regex.Matches(Log, "SET SUBSET ACTIVE: 0").Count);

        Drag(0, false);
        Drag(1, true);
        Drag(2, true);
        Do("wait 3");
        // After a wrong piece the confetti clip still plays, but its object stays hidden.
        Assert.True(game.confettiChild.GetComponent<FlashMovieClip>().isPlaying);
        Assert.False(game.confettiChild.gameObject.activeSelf);

        // Escape from the counter goes back to the goods-placing scene.
        Do("key escape", "wait 1");
        Assert.Contains("loaded 030_placeGoodsInsideShop", Log);
    }
}
