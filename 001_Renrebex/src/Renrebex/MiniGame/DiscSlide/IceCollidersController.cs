/*
 * Holds a set of 2D colliders that are disabled at initialize and on every reset, and switches all
 * of them on or off together through SetEnabled.
 */
using UnityEngine;

namespace Renrebex.MiniGame.DiscSlide
{
	public class IceCollidersController : MiniGameObject
	{
		#region Unity Editor
		[SerializeField]
		private Collider2D[] Colliders;
		#endregion


		protected override void OnInitialize()
		{
			OnReset();
		}

		public override void OnReset()
		{
			SetEnabled(false);
		}

		public void SetEnabled(bool enabled)
		{
			for (int i = 0; i < Colliders.Length; i++)
			{
				Colliders[i].enabled = enabled;
			}
		}
	}
}
