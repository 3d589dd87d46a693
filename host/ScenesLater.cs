public static partial class Scenes
{
    private static void BuildPlaceGoods() { }
    private static void BuildCounter() { }
    private static void BuildCloseDown() { }
}
