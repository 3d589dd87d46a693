// The host's scene builders, standing in for the Unity scenes: each makes the objects, components and field
// values that its scripts need, named as the scripts look them up, and nothing for looks. World units are
// pixels of the 2048 x 1536 screen at the camera's home view.
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Application.AddScene("000_main", BuildMain);
        Application.AddScene("020_shopOutside", BuildShopOutside);
        Application.AddScene("030_placeGoodsInsideShop", BuildPlaceGoods);
        Application.AddScene("040_counter", BuildCounter);
        Application.AddScene("050_cleanupInsideShop", () => { });
        Application.AddScene("060_shopOutsideCloseDown", BuildCloseDown);
        foreach (string name in customers)
        {
            Application.AddScene(name, () => BuildCustomer(name));
        }
    }

    private static GameObject Node(string name, Transform parent, float x, float y, float z = 0)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        go.transform.parent = parent;
        return go;
    }

    private static FlashMovieClip Clip(string name, Transform parent, float x, float y, float z = 0)
    {
        return Node(name, parent, x, y, z).AddComponent<FlashMovieClip>();
    }

    private static T Box<T>(T c, float width, float height) where T : Component
    {
        c.gameObject.AddComponent<BoxCollider>().size = new Vector3(width, height, 1);
        return c;
    }

    /// <summary>
    /// Sets a field the way Unity's serializer would, private ones too.
    /// </summary>
    private static void Set(object target, string field, object value)
    {
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    /// <summary>
    /// Scene 0: Main with the loader curtain, fade layers, icons, back arrow and camera, all under Main's object.
    /// </summary>
    private static void BuildMain()
    {
        GameObject root = new GameObject("Main");
        Main main = root.AddComponent<Main>();
        main.scenes = new Object[0];
        Camera cam = Node("Camera", root.transform, 1024, 768, -1000).AddComponent<Camera>();
        cam.gameObject.AddComponent<CameraAngles>().positions = new Vector3[] { new Vector3(1024, 768, -1000), new Vector3(1124, 668, -1000) };
        main.mycam = cam;
        Set(main, "loader", Clip("loader", root.transform, 1024, 768, -100));
        FlashMovieClip black = Clip("blackFadeLayer", root.transform, 1024, 768, -90);
        black.numFrames = 45;
        Set(main, "blackFadeLayer", black);
        Set(main, "greenFadeLayer", Clip("greenFadeLayer", root.transform, 1024, 768, -80));
        Set(main, "icons", Clip("icons", root.transform, 1024, 768, -70));
        FlashMovieClip arrow = Box(Clip("BackArrow", root.transform, 0, 1536, -60), 120, 120);
        arrow.GetComponent<BoxCollider>().center = new Vector3(60, -60, 0);
        arrow.gameObject.SetActive(false);
        Set(main, "backarrow", arrow.gameObject.AddComponent<BackArrow>());
    }

    /// <summary>
    /// 020: the morning outside the shop.
    /// </summary>
    private static void BuildShopOutside()
    {
        GameObject root = new GameObject("020_shopOutside");
        GameShopOutside game = root.AddComponent<GameShopOutside>();
        Transform t = root.transform;
        game.music = "intro";
        game.musicB = "morning";
        game.mcAnim = Clip("mcAnim", t, 1024, 768);
        game.mcSky = Clip("mcSky", t, 1024, 1300);
        FlashMovieClip roofSign = Clip("roofSign", t, 1024, 1150);
        Clip("roofSignFood", roofSign.transform, 974, 1150);
        Clip("roofSignName", roofSign.transform, 1074, 1150);
        game.roofSign = roofSign;
        game.mcFoodButtons = new FlashMovieClip[3];
        for (int i = 0; i < 3; i++)
        {
            game.mcFoodButtons[i] = Box(Clip("mcFoodButton" + i, t, 624 + i * 400, 900), 200, 200);
        }
        game.mcParasol = Box(Clip("mcParasol", t, 350, 500), 250, 250);
        game.mcDoor = Box(Clip("mcDoor", t, 1024, 450), 250, 350);
        game.mcDelivery = Box(Clip("mcDelivery", t, 1700, 400), 300, 200);
        game.mcSignInFrontOfShop = Clip("mcSignInFrontOfShop", t, 700, 350);
        game.mcWindow = Box(Clip("mcWindow", t, 1500, 750), 200, 200);
        game.mcWindow.gameObject.AddComponent<PlayAnimOnClick>().anim_frame = "wave";
        game.mcSplash = Clip("mcSplash", t, 1024, 768, -10);
        Box(Clip("mc_btnStartAnim", game.mcSplash.transform, 1024, 150, -10), 300, 150);
    }
}
