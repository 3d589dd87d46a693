// The host's scene builders for the counter (040) and its customers, standing in for the Unity scenes.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The customers: each is a scene of its own, loaded into 040.
    /// </summary>
    private static readonly string[] customers = { "girl", "boy", "granny", "grandpa" };

    /// <summary>
    /// 040: the counter, the windows, the speech bubble, the build place and the food tray.
    /// </summary>
    private static void BuildCounter()
    {
        // GameShopInside is made before MenuBar, so it updates first in each frame.
        GameObject root = new GameObject("040_counter");
        GameShopInside game = root.AddComponent<GameShopInside>();
        game.music = "counter";
        game.availableCharacters = customers;
        FlashMovieClip shop = Clip("FlashAnimation_040_Counter", root.transform, 1024, 768, 10);
        shop.gameObject.AddComponent<FlashSoundEventHandler>();
        Transform t = shop.transform;
        game.insideShop = Clip("insideShop", t, 1024, 768, 10);
        game.windows = new AnimationOnTouch[3];
        for (int i = 0; i < 3; i++)
        {
            game.windows[i] = Box(Clip("window" + i, t, 500 + i * 525, 1250), 200, 200).gameObject.AddComponent<AnimationOnTouch>();
        }
        game.speechBubble = Clip("speechBubble", t, 600, 1000, -5);
        game.speechBubbleFood = Node("speechBubbleFood", t, 600, 1000, -6).AddComponent<FoodConfigurator>();
        for (int i = 0; i < game.speechBubbleFood.layerCount; i++)
        {
            Clip("orderLayer" + i, game.speechBubbleFood.transform, 600, 950 + i * 40, -6);
        }
        Transform buildPlace = Node("buildPlace", t, 700, 400).transform;
        game.buildRoot = buildPlace;
        game.productDoneHilite = Clip("productDoneHilite", Node("productPlace", t, 1024, 700, -20).transform, 1024, 700, -20);
        game.shadowSource = Clip("shadowSource", t, 700, 400, 1);
        game.rearestMC = Clip("rearestMC", t, 1024, 768, 60);
        game.confettiChild = Clip("confetti", t, 1024, 700, -30).gameObject.AddComponent<Confetti>();
        game.confettiChild.gameObject.SetActive(false);
        game.fingerHelp = Clip("fingerHelp", t, 1500, 300, -10);

        // The bar's origin is its right edge: MenuBar holds it at the screen's right edge, xoff aside.
        MenuBar menu = Clip("menuBar", t, 2048, 450).gameObject.AddComponent<MenuBar>();
        game.menu = menu;
        menu.mygsi = game;
        menu.buildPlace = buildPlace;
        menu.fingerHelp = game.fingerHelp;
        menu.activeFoods = new List<FlashMovieClip>();
        menu.tray = Clip("tray", menu.transform, 1650, 450, 5);
        // One sequence per food group, numbered as FoodConfigurator's groups.
        menu.foodOrig = Clip("foodOrig", menu.transform, 3000, 3000);
        menu.foodOrig.numFrames = 36;
        string[] groups = { "cake", "burger", "icecream" };
        for (int i = 0; i < groups.Length; i++)
        {
            menu.foodOrig.sequences.Add(new FlashMovieClip.MovieClipAnimationSequence(groups[i], i * 12, i * 12 + 11));
        }
        Node("mc_stackplace", menu.foodOrig.transform, 3000, 3040);
        Node("spr_refRequireFrontDups", menu.foodOrig.transform, 3000, 3000);
        Node("spr_dupfront", menu.foodOrig.transform, 3000, 3000).AddComponent<FlashSprite>();
        // Four rows of three places, farther apart than a piece.
        Transform places = Node("trayPlaces", menu.transform, 1650, 450).transform;
        menu.possiblePositions = new Transform[12];
        for (int i = 0; i < 12; i++)
        {
            menu.possiblePositions[i] = Node("trayPlace" + i, places, 1500 + i % 3 * 150, 250 + i / 3 * 150).transform;
        }
        menu.trayShadows = new FlashMovieClip[4];
        for (int i = 0; i < 4; i++)
        {
            menu.trayShadows[i] = Clip("trayShadow" + i, menu.transform, 1650, 450, 1);
        }
        // It waits off screen, where it starts to slide in from.
        menu.transform.position = new Vector3(2448, 450, 0);
    }

    /// <summary>
    /// A customer's scene: its root clip, the customer's clip with BuyingCharacter, and the hand.
    /// </summary>
    private static void BuildCustomer(string name)
    {
        FlashMovieClip root = Clip("FlashAnimation_040_Counter_" + name + "_animation", null, 350, 800, 50);
        FlashMovieClip character = Clip(name, root.transform, 350, 800, 50);
        character.gameObject.AddComponent<BuyingCharacter>();
        Node("spr_refAllFood", character.transform, 430, 750, 50);
    }
}
