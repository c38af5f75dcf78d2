/*
 * Oil pickup that tags itself as PickupType.Oil on initialize and resets through its base.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupOilController : PickupController
	{
		protected override void OnInitialize()
		{
			base.OnInitialize();
			Type = PickupType.Oil;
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
