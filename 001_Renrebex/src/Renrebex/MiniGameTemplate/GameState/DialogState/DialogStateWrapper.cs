/*
 * Pairs a dialog with its open data for the manager's auto-open queues, and defines three dialog
 * states plus their shared Mgt base. The exit confirmation dialog needs a bool as open data.
 * Depending on the action, tutorial progress and moves made, it ends the game, resumes play or
 * leaves for the level tree. The remove-ads dialog starts a purchase when online and closes itself
 * when the purchase-finished event arrives, whatever the outcome.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {
	using System;

	using StateManagement;
	using StateManagement.DialogStateManagement;

	/// <summary>
	/// Data is handed to OpenDialog when the queued state opens, so each queued entry carries its
	/// own open data.
	/// </summary>
	public class DialogStateWrapper {

		public BaseDialogState DialogState;

		public System.Object Data;

		/*============================   Constructors   ==============================*/
		public DialogStateWrapper (BaseDialogState dialogState, System.Object data) {
			this.DialogState = dialogState;
			Data = data;
		}
	}

	
	public class ExitConfirmationDialogState : CommonDialogState<Renrebex.MiniGameTemplate.UI.Controller.Dialog.ExitConfirmationDialogController> {
		public Renrebex.MiniGameTemplate.UI.Controller.Dialog.ExitConfirmationDialogController ExitConfirmationDialogController; 

		public ExitConfirmationDialogState (MgtDialogStateManager stateManager) : base(stateManager) {}

		/*============================   CommonDialogState implementation  ========================*/
		public override string DialogName {
			get { return "ExitConfirmationDialog"; }
		}

		public override void OnEnter (BaseDialogState previousState, System.Object data) {
			base.OnEnter(previousState, data);
			// The as bool? cast gives null for null or any non-bool value, so only a boxed bool
			// passes. base.OnEnter has already run when this throws.
			if ((data as bool?) == null)
				throw new ArgumentNullException("data");
		}
        /*=======================================================================================*/

        public override void OnAction(DialogAction dialogAction, object data)
        {
            switch (dialogAction)
            {
				case DialogAction.Confirm:
					ChangeState();
					// Leaves the dialog first, then resumes play, and only then ends the game.
					// WasDialog is set true here and false on the cancel paths.
					Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.ResumeGame, Main.Instance.MiniGameStateManager.MiniGamePlayState);
                    Renrebex.MiniGame.DiscSlide.GameController.Instance.GameOver();
                    Main.Instance.WasDialog = true;
                    break;

                case DialogAction.BackButton:
                case DialogAction.Cancel:
                case DialogAction.Close:
                    ChangeState();
					Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.ResumeGame, Main.Instance.MiniGameStateManager.MiniGamePlayState);
                    Main.Instance.WasDialog = false;
                    break;

                case DialogAction.Next:
                case DialogAction.Previous:
                    // Before the tutorial is completed, the player goes straight to the level tree
                    // and the tutorial is marked done. After that, a player who has moved sees
                    // another panel of this dialog, and one who hasn't leaves for the level tree.
                    if (!Renrebex.MiniGame.DiscSlide.GameController.Instance.PlayerController.TutorialCompleted)
                    {
                        ChangeState();
                        Main.Instance.GameStateManager.FireAction(GameAction.OpenLevelTree);
                        Renrebex.MiniGame.DiscSlide.GameController.Instance.PlayerController.SetTutorialCompleted(true);
                    }
                    else if (Renrebex.MiniGame.DiscSlide.GameController.Instance.PlayerController.UserMoves > 0)
                    {
                        ExitConfirmationDialogController.ChangePanel();
                    }
                    else
                    {
                        ChangeState();
                        Main.Instance.GameStateManager.FireAction(GameAction.OpenLevelTree);
                    }
                    break;

                default:
                    base.OnAction(dialogAction, data);
                    break;
            }
        }
    }


	/// <summary>
	/// Abstract base that requires each dialog to supply a DialogName. Its Tag falls back to the
	/// runtime class name, so subclasses log under their own names without overriding it.
	/// </summary>
	public abstract class MgtBaseDialogState : BaseDialogState {

		/*============================   Constants   ==============================*/
		protected const string DialogResorucePath = "UI/Dialogs/";
		/*===========================================================================*/

		public abstract string DialogName { get; }

		public MgtBaseDialogState (MgtDialogStateManager stateManager) : base(stateManager) {
		}

		// Tag to be used with logs
		public virtual string Tag {
			get {
				return GetType().Name;
			}
		}
	}

	
	public class IAPDialogState : CommonDialogState<Renrebex.MiniGameTemplate.UI.Controller.Dialog.IAPDialogController> {
        public Renrebex.MiniGameTemplate.UI.Controller.Dialog.IAPDialogController IAPDialogController; 

        public IAPDialogState (MgtDialogStateManager stateManager) : base(stateManager) {}

		public override string DialogName {
			get { return "IAPDialog"; }
		}

		public override void OnEnter (BaseDialogState previousState, System.Object data) {

			base.OnEnter(previousState, data);
            IAPDialogController.UpdateText();
		}

		public override void OnExit (BaseDialogState nextState, System.Object data) {
			// Unload Gui if we returning to root state
			UnloadGuiOnExit = (nextState == null);

			base.OnExit(nextState, data);
		}

		public override void OnAction (DialogAction dialogAction, System.Object data) {
	
			switch (dialogAction) {

			case DialogAction.BackButton:   // fall-through
			case DialogAction.Cancel:       // fall-through
			case DialogAction.Close:
				ChangeState();
				break;

			case DialogAction.Confirm:
				// Online, the handler is attached before the purchase starts, so the finish event
				// is caught even if it is raised during BuyRemoveAds. Offline, only the
				// no-internet dialog is shown and this dialog stays open. WasDialog is set in both
				// cases.
				if (Main.Instance.O7VesselInterface.Application.IsOnline()){
					Main.Instance.IAPManager.PurchaseFinished += OnPurchaseFinished;
					Main.Instance.IAPManager.BuyRemoveAds();
				} else {
					Main.Instance.O7VesselInterface.Application.ShowNoInternetConnectionDialog();
				}
                Main.Instance.WasDialog = true;
                break;

			default:
				base.OnAction(dialogAction, data);
				break;
			}
		}

		private void OnPurchaseFinished(object sender, IAP.PurchaseFinishedEventArgs e) {
			// Detaches itself first, so one purchase closes the dialog once. The dialog closes
			// whether or not e.Successed is true.
			Main.Instance.IAPManager.PurchaseFinished -= OnPurchaseFinished;
			ChangeState();
		}
    }

}
