/*
 * Mariachi pickup that tags itself as PickupType.Mariachi on initialize.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupMariachiController : PickupController
	{
		protected override void OnInitialize()
		{
			base.OnInitialize();
			Type = PickupType.Mariachi;
		}

		public override void Activate()
		{
		
		}
	}
}
