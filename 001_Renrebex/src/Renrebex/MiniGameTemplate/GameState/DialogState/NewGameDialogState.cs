/*
 * Handles the new-game dialog. It shows the current level on open and switches its controller's
 * panel on Next or Previous. It closes on back, cancel or close, and does nothing on Confirm.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {
	using System;

	using StateManagement.DialogStateManagement;

	using Renrebex.MiniGameTemplate.UI;

	public class NewGameDialogState : CommonDialogState<Renrebex.MiniGameTemplate.UI.Controller.Dialog.NewGameDialogController> {

		public Renrebex.MiniGameTemplate.UI.Controller.Dialog.NewGameDialogController NewGameDialogController;

        public NewGameDialogState (MgtDialogStateManager stateManager) : base(stateManager) {}

        public override string DialogName {
			get { return "NewGameDialog"; }
		}

		public override void OnEnter (BaseDialogState previousState, System.Object data) {
			base.OnEnter(previousState, data);
			// The current level is read at each open, so the reused state object always shows the
			// latest level.
			NewGameDialogController.SetCurrentLevel(Main.Instance.LevelsManager.LevelsController.CurrentLevel);
		}

		public override void OnAction (DialogAction dialogAction, System.Object data) {

			switch (dialogAction) {

			    // Confirm is accepted but changes nothing here, and the dialog stays open.
			    case DialogAction.Confirm:
				    break;

			    case DialogAction.BackButton:   // fall-through
			    case DialogAction.Cancel:       // fall-through
			    case DialogAction.Close:
				    ChangeState();
				    break;

				case DialogAction.Next:
				case DialogAction.Previous: 
					NewGameDialogController.ChangePanel();
					break;

			    default:
				    base.OnAction(dialogAction, data);
				    break;
			}
		}
    }

}
