/*
 * Dialog that also acts as a touch controller. While enabled it is registered with the main touch
 * controller, it reports every touch it is given as handled, and it calls OnCloseCallback when
 * touched.
 */
using Renrebex.MiniGameTemplate.Input.Touch;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.UI.Controller.Dialog
{
	public class BlockingDialogController : DialogController, TouchController
	{
		protected override void Awake()
		{
			base.Awake();
			
			// Adds a 1100 by 1350 box collider only if the object has none, so an existing
			// collider is kept.
			if (GetComponent<BoxCollider2D>() == null)
			{
				BoxCollider2D boxCollider2D = gameObject.AddComponent<BoxCollider2D>();
				boxCollider2D.size = new Vector2(1100, 1350);
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			
			MgtMainTouchController.RegisterTouchController(this, 1);
		}

		protected override void OnDisable()
		{
			base.OnDisable();
			
			MgtMainTouchController.UnregisterTouchController(this);
		}

		#region Interface TouchController

		public virtual bool HandleTouch(TouchWrapper touch)
		{
			return true;
		}

		public void ResetTouches()
		{
		}

		public virtual void OnTouch()
		{
			if (OnCloseCallback != null)
			{
				OnCloseCallback();
			}
		}

		#endregion
	}
}
