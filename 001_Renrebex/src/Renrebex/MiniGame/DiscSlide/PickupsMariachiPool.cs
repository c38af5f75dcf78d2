/*
 * Pool of mariachi pickups, holding 3 items.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupsMariachiPool : PickupsPool
	{
		protected override int PoolSize
		{
			get
			{
				return 3;
			}
		}
	}
}
