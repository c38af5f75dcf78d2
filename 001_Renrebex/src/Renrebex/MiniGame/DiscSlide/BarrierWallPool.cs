/*
 * The pool of a level's barrier wall pieces.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class BarrierWallPool : MiniGamePool
	{
		public BarrierWallController SpawnBarrierWall()
		{
			return SpawnItem() as BarrierWallController;
		}
	}
}
