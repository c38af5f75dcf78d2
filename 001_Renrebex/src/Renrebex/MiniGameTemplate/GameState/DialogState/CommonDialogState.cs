/*
 * Base of the template's dialog states. On entry it loads the dialog prefab named by DialogName
 * from the dialog resources under the main scene's dialog container, unless its dialog is still
 * loaded, and finds the dialog's controller, which it tells of the entry and the pre-exit. On exit
 * it unloads the dialog when UnloadGuiOnExit is set, as it is unless a subclass clears it.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

	using UnityEngine;
	using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
	using Renrebex.Util;

	public abstract class CommonDialogState<TController> : MgtBaseDialogState where TController : DialogController {

		/*============================   Constructors   ==============================*/
		public CommonDialogState (MgtDialogStateManager stateManager) : base(stateManager) {
			UnloadGuiOnExit = true;
		}

		/// <summary>
		/// The loaded dialog, null while it is not loaded.
		/// </summary>
		protected GameObject Dialog { get; private set; }

		protected TController DialogController { get; private set; }

		protected bool UnloadGuiOnExit { get; set; }

		/*============================   State implementation  ========================*/
		public override void OnEnter (BaseDialogState previousState, System.Object data) {
			base.OnEnter(previousState, data);

			if (Dialog == null) {
				LoadGui();
			}

			DialogController.OnDialogStateEnter(previousState, data);
		}

		public override void OnPreExit (BaseDialogState nextState, System.Object data) {
			base.OnPreExit(nextState, data);

			if (DialogController != null) {
				DialogController.OnDialogStatePreExit(nextState, data);
			}
		}

		public override void OnExit (BaseDialogState nextState, System.Object data) {
			base.OnExit(nextState, data);

			if (UnloadGuiOnExit) {
				UnloadGui();
			}
		}
		/*=======================================================================================*/

		private void LoadGui() {
			GameObject prefab = ResourceManager.Load<GameObject>(DialogResorucePath + DialogName);
			Dialog = Object.Instantiate(prefab);
			// Passing false for worldPositionStays keeps the prefab's local layout under the
			// container.
			Dialog.transform.SetParent(MainSceneGuiController.Instance.DialogContainer.transform, false);
			DialogController = Dialog.GetComponentInChildren<TController>();
		}

		private void UnloadGui() {
			if (Dialog != null) {
				Object.Destroy(Dialog);
			}
			Dialog = null;
			DialogController = null;
		}
	}
}
