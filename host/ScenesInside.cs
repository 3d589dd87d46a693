// The host's scene builders for 030 and the close-down scene, standing in for the Unity scenes.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// 030: two families of goods in the delivery box; frame 1 of the root clip is their places on the shelves.
    /// </summary>
    private static void BuildPlaceGoods()
    {
        GameObject root = new GameObject("030_placeGoodsInsideShop");
        Transform t = root.transform;
        GamePlaceGoods game = root.AddComponent<GamePlaceGoods>();
        game.rootAnim = root.AddComponent<FlashMovieClip>();
        game.soundEventHandler = root.AddComponent<FlashSoundEventHandler>();
        game.music = "shelves";
        string[] families = { "Fruit", "Milk" };
        for (int f = 0; f < families.Length; f++)
        {
            PopItem[] items = new PopItem[2];
            for (int i = 0; i < items.Length; i++)
            {
                GameObject item = Node(families[f].ToLower() + i, t, 0, 0);
                FlashSprite sprite = item.AddComponent<FlashSprite>();
                Vector3 shelf = new Vector3(400 + f * 900 + i * 200, 1100, 0);
                sprite.positions = new Vector3[] { new Vector3(850 + f * 350 + i * 60, 300, 0), shelf };
                sprite.rotations = new Vector3[] { Vector3.zero, new Vector3(0, 0, 10 - 20 * i) };
                item.AddComponent<FlashMovieClip>();
                items[i] = item.AddComponent<PopItem>();
                items[i].family = families[f];
                // Its own two arrows a little below its place, turned differently.
                items[i].refDirectionArrows = new FlashSprite[2];
                for (int a = 0; a < 2; a++)
                {
                    items[i].refDirectionArrows[a] = Node(item.name + "Arrow" + a, t, shelf.x - 60 + a * 120, shelf.y - 80).AddComponent<FlashSprite>();
                    items[i].refDirectionArrows[a].transform.rotation = Quaternion.Euler(new Vector3(0, 0, 30 - 60 * a));
                }
            }
            Box(Node("grp" + families[f], t, 880 + f * 350, 300).AddComponent<PopItemGroup>(), 250, 200).items = items;
        }
    }

    /// <summary>
    /// The close-down scene: four things to touch outside the shop, and the sky.
    /// </summary>
    private static void BuildCloseDown()
    {
        GameObject root = new GameObject("060_shopOutsideCloseDown");
        Transform t = root.transform;
        GameShopOutsideCloseDown game = root.AddComponent<GameShopOutsideCloseDown>();
        game.mcSky = Clip("mcSky", t, 1024, 1300);
        game.mcParasol = Thing("mcParasol", t, 350, 500);
        game.mcSignInFrontOfShop = Thing("mcSignInFrontOfShop", t, 700, 350);
        game.mcDoor = Thing("mcDoor", t, 1024, 450);
        game.mcWindow = Thing("mcWindow", t, 1500, 750);
        game.mcFoodButtons = new FlashMovieClip[0];
    }

    private static FlashMovieClip Thing(string name, Transform parent, float x, float y)
    {
        FlashMovieClip clip = Box(Clip(name, parent, x, y), 200, 200);
        clip.gameObject.AddComponent<AnimationOnTouch>();
        return clip;
    }
}
