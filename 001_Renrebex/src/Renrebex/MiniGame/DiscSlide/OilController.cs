/*
 * Applies oil slowdown to one pog. Activate swaps the pog's Rigidbody2D drag and angular drag for
 * the oil values and flags IsOnOil. Deactivate restores the pog's default drags and clears the
 * flag.
 */
using UnityEngine;



namespace Renrebex.MiniGame.DiscSlide
{
	public class OilController : MiniGameObject
	{
		[SerializeField]
		private PogController PogController;

		[SerializeField]
		public float OilDrag = 3.0f;
		[SerializeField]
		public float OilAngularDrag = 3.0f;

        public bool IsOnOil { get; private set; }

		protected override void OnInitialize()
		{
		}

		public override void OnReset()
		{
		}

		public void Activate()
		{
			PogController.RigidBody2D.drag = OilDrag;
			PogController.RigidBody2D.angularDrag = OilAngularDrag;
			IsOnOil = true;
		}

		public void Deactivate()
		{
			PogController.RigidBody2D.drag = PogController.DefaultDrag;
			PogController.RigidBody2D.angularDrag = PogController.DefaultAngularDrag;
			IsOnOil = false;
		}
	}
}
