/*
 * Holds the tag strings that the disc slide code compares against collider tags. A helper treats
 * any tag that starts with the pickup prefix as a pickup.
 */
namespace Renrebex.MiniGame.DiscSlide
{
    public class Tags
    {
        public static string Wall = "WALL";
        public static string Pog = "POG";
        public static string PickupSplitter = "PICKUP_SPLITTER";
        public static string PickupMariachi = "PICKUP_MARIACHI";
        public static string PickupOil = "PICKUP_OIL";
        public static string PickupRocket = "PICKUP_ROCKET";
        public static string Ice = "ICE";
        public static string PogTouch = "POG_TOUCH";
        public static string BarrierWall = "BARRIER_WALL";

        public static bool IsPickup(string tag) { return tag.StartsWith("PICKUP_"); }
    }
}
