/*
 * Splitter pickup tagged PickupType.Splitter. Its float effect component is disabled while paused
 * and re-enabled on resume.
 */
using UnityEngine;


namespace Renrebex.MiniGame.DiscSlide
{
	public class PickupSplitterController : PickupController
	{
		[SerializeField]
		private FloatEffect FloatEffect;

		protected override void OnInitialize()
		{
			base.OnInitialize();
			Type = PickupType.Splitter;
		}

		public override void OnReset()
		{
			base.OnReset();
		}

		public override void Activate()
		{
		
		}

		public override void SetPaused(bool paused)
		{
			base.SetPaused(paused);

			FloatEffect.enabled = !paused;
		}
	}

}
