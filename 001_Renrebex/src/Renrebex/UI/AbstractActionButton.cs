/*
 * Base of the buttons that fire state actions. The engine's event system hands it the pointer's
 * press, click and exit; a subclass says which actions are set, whether each may fire now, and
 * fires them. A press that passes CanTriggerPointerDown fires the down action, when one is set,
 * and is then followed either by a click, which fires the click action, or by the pointer leaving
 * the button while still pressed, which cancels the press and fires the cancel action. Start runs
 * the subclass's check that some action is set.
 */
using UnityEngine.EventSystems;

namespace Renrebex.UI {
	public abstract class AbstractActionButton : UIBehaviour, IPointerDownHandler, IPointerClickHandler, IPointerExitHandler {

		/// <summary>
		/// Data handed on with whichever action fires.
		/// </summary>
		protected object UserActionData { get; set; }

		/// <summary>
		/// True from a press that passed CanTriggerPointerDown until its click or cancel.
		/// </summary>
		private bool Pressed;

		#region Unity methods
		protected override void Start() {
			base.Start();
			OnStartErrorCheck();
		}
		#endregion

		#region Pointer handlers
		public void OnPointerDown(PointerEventData eventData) {
			if (!CanTriggerPointerDown()) {
				return;
			}

			Pressed = true;

			if (IsDownActionSet()) {
				FireActionDown();
			}
		}

		public void OnPointerClick(PointerEventData eventData) {
			if (!Pressed) {
				return;
			}

			Pressed = false;

			if (CanTriggerPointerClick()) {
				FireActionClick();
			}
		}

		public void OnPointerExit(PointerEventData eventData) {
			if (!Pressed) {
				return;
			}

			Pressed = false;

			if (CanTriggerPointerCancel()) {
				FireActionCancel();
			}
		}
		#endregion

		/// <summary>
		/// The button takes touches only while it is active and enabled.
		/// </summary>
		protected bool CanTouch() {
			return isActiveAndEnabled;
		}

		#region Template methods
		protected abstract void OnStartErrorCheck();
		protected abstract bool IsDownActionSet();
		protected abstract bool IsCancelActionSet();
		protected abstract bool IsClickActionSet();
		protected abstract bool CanTriggerPointerDown();
		protected abstract bool CanTriggerPointerCancel();
		protected abstract bool CanTriggerPointerClick();
		protected abstract bool FireActionDown();
		protected abstract bool FireActionCancel();
		protected abstract bool FireActionClick();
		#endregion
	}
}
