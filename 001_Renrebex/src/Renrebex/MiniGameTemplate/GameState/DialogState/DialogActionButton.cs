/*
 * Connects a button's pointer down, cancel and click events to dialog actions, which it fires on
 * the dialog state manager together with an optional data object. Register methods store an action
 * per event, and Unregister methods reset it to DialogAction.None, which the checks treat as
 * unset. Before anything fires, each CanTrigger check needs its action set, touch allowed, no
 * state change or same-update action in progress, and a current game state.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

	using UnityEngine;

	using StateManagement;
	using Renrebex.MiniGameTemplate.GameState;
	using Renrebex.UI;

	[AddComponentMenu("UI/Dialog Action Button", 50)]
	public class DialogActionButton : AbstractActionButton {

		const string Tag = "DialogActionButton";

		/*============================   Private variables   ==============================*/
		private DialogAction DownDialogAction;
		private DialogAction CancelDialogAction;
		private DialogAction ClickDialogAction;
		/*===============================================================================*/

		public void RegisterDown(DialogAction action) {
			DownDialogAction = action;
		}

		public void RegisterDown(DialogAction action, System.Object data) {
			RegisterDown(action);
			// UserActionData is a single slot shared by all three events, so data registered with
			// one action replaces any data given with another.
			UserActionData = data;
		}

		public void RegisterCancel(DialogAction action) {
			CancelDialogAction = action;
		}

		public void RegisterCancel(DialogAction action, System.Object data) {
			RegisterCancel(action);
			UserActionData = data;
		}

		public void RegisterClick(DialogAction action) {
			ClickDialogAction = action;
		}

		public void RegisterClick(DialogAction action, System.Object data) {
			RegisterClick(action);
			UserActionData = data;
		}
		
		public void UnregisterDown() {
			DownDialogAction = DialogAction.None;
		}
		
		public void UnregisterClick() {
			ClickDialogAction = DialogAction.None;
		}
		
		public void UnregisterCancel() {
			CancelDialogAction = DialogAction.None;
		}

		public void UnregisterAll() {
			UnregisterDown();
			UnregisterClick();
			UnregisterCancel();
			// Clears the shared data as well, so a button reused for another dialog carries
			// nothing over.
			UserActionData = null;
		}

		/*============================   Start error checks  ==============================*/
		protected override void OnStartErrorCheck() {
			// Fails at start when none of the three actions is set. The message names the button
			// and the current game state.
			if (!IsClickActionSet() &&
			    !IsDownActionSet() &&
			    !IsCancelActionSet()) {
				throw new System.Exception("No game action set on button " + name
				                           + "' in game state '" + Main.Instance.GameStateManager.CurrentState + "'");
			}
		}

		/*=================================================================*/

		/*============================   AbstractActionButton methods  ==============================*/

		protected override bool IsDownActionSet() {
			return DownDialogAction != DialogAction.None;
		}

		protected override bool IsCancelActionSet() {
			return CancelDialogAction != DialogAction.None;		
		}

		protected override bool IsClickActionSet() {
			return ClickDialogAction != DialogAction.None;
		}

		protected override bool CanTriggerPointerDown() {

			// A press passes when either a down or a click action is set, so a button with only a
			// click action is not rejected on press.
			if (!(IsDownActionSet() || IsClickActionSet())) {
				return false;
			}

			if (!CanTouch()) {
				return false;
			}

			// Refuses while a state change is in progress or an action has already fired in this
			// update, so a second press can't start a transition on top of the first.
			if (StateManager.StateChanging || StateManager.ActionTriggeredInUpdate) {
				return false;
			}

			if (Main.Instance.GameStateManager.CurrentState == null) {
				return false;
			}
				
			return true;
		}

		protected override bool CanTriggerPointerCancel() {

			if (!IsCancelActionSet()) {
				return false;
			}

			if (!CanTouch()) {
				return false;
			}

			if (StateManager.StateChanging || StateManager.ActionTriggeredInUpdate) {
				return false;
			}

			if (Main.Instance.GameStateManager.CurrentState == null) {
				return false;
			}

			return true;
		}

		protected override bool CanTriggerPointerClick() {
			if (!IsClickActionSet()) {
				return false;
			}

			if (!CanTouch()) {
				return false;
			}

			if (StateManager.StateChanging || StateManager.ActionTriggeredInUpdate) {
				return false;
			}
			
			if (Main.Instance.GameStateManager.CurrentState == null) {
				return false;
			}

			return true;
		}

		protected override bool FireActionDown() {
			// The shared data goes with whichever action fires, and the manager's result is handed
			// back to the base class.
			return Main.Instance.DialogStateManager.FireAction(DownDialogAction, UserActionData);
		}

		protected override bool FireActionCancel() {
			return Main.Instance.DialogStateManager.FireAction(CancelDialogAction, UserActionData);
		}

		protected override bool FireActionClick() {
			return Main.Instance.DialogStateManager.FireAction(ClickDialogAction, UserActionData);
		}
		/*===========================================================================*/
	}

}
