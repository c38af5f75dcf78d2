/*
 * Base for pickup-like pog behaviors. Initialize subscribes GameController's activate and end
 * handlers to callbacks that subclasses invoke when their effect starts and stops.
 */
namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupBehavior : MiniGameObject
	{
		public delegate void Callback();

		public Callback OnPickupActivate;

		public Callback OnPickupEnd;

		protected override void OnInitialize()
		{
			OnPickupActivate += new Callback(GameController.Instance.OnPickupActivate);
			OnPickupEnd += new Callback(GameController.Instance.OnPickupEnd);
		}

		public override void OnReset()
		{
		}
	}
}
