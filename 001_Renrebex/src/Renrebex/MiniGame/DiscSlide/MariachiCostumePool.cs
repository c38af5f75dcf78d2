/*
 * Pool of mariachi costumes, sized at 20 items.
 */
using Renrebex.MiniGame.ItemsPool;


namespace Renrebex.MiniGame.DiscSlide
{
	public class MariachiCostumePool : MiniGamePool
	{
		protected override int PoolSize
		{
			get
			{
				return 20;
			}
		}
	}
}
