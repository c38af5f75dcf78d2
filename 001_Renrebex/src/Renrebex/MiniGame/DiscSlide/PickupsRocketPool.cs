/*
 * Pool of rocket pickups, holding 5 items.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupsRocketPool : PickupsPool
	{
		protected override int PoolSize
		{
			get
			{
				return 5;
			}
		}
	}
}
