/*
 * A barrier wall piece of a level, spawned by the BarrierWallPool. Type is the piece's size, and
 * SpawnData where the level places it.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class BarrierWallController : Item
	{
		public BarrierWallType Type;
		public new BarrierWallSpawnData SpawnData;
	}
}
