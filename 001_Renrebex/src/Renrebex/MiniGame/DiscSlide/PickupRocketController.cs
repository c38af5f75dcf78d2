/*
 * Rocket pickup that tags itself as PickupType.Rocket on initialize and resets through its base.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupRocketController : PickupController
	{
		protected override void OnInitialize()
		{
			base.OnInitialize();
			Type = PickupType.Rocket;
		}

		public override void OnReset()
		{
			base.OnReset();
		}

		public override void Activate()
		{
		
		}
	}


}
