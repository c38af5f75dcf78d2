/*
 * Holds eight layer names as public static, non-readonly string fields, so any code can read or
 * reassign them at runtime.
 */
namespace Renrebex.MiniGame.DiscSlide {
	public class Layers {

		// Unity layer names
		public static string Default = "Default";
		public static string GUI = "GUI";
		public static string UI = "UI";

		// Custom layer names
		public static string Water = "Water";
		public static string Wall = "Wall";
		public static string Pog = "Pog";
		public static string PogTouch = "PogTouch";
		public static string Pickup = "Pickup";
	}
}
