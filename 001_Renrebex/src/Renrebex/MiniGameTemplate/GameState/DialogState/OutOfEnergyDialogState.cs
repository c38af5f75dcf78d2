/*
 * Shows the out-of-energy dialog while energy is empty and listens for refills, which close it.
 * How it closes depends on whether the mini game is the current game state. In the mini game, a
 * refill moves to the game-over dialog and Close shuts the mini game; elsewhere the dialog just
 * closes. Confirm leads to the purchase-unavailable dialog, and WatchVideo to a rewarded video.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

    using Renrebex.MiniGame;
    using Renrebex.MiniGame.DiscSlide;
    using Renrebex.MiniGameTemplate.GameState.DialogState;
    using Renrebex.Util;

    public class OutOfEnergyDialogState : CommonDialogState<Renrebex.MiniGameTemplate.UI.Controller.Dialog.OutOfEnergyDialogController> {

        public OutOfEnergyDialogState (MgtDialogStateManager stateManager) : base(stateManager) {}

        public override string DialogName {
			get { return "OutOfEnergyDialog"; }
		}
		
		public override void OnEnter (BaseDialogState previousState, System.Object data) {
			base.OnEnter(previousState, data);
			// The handler is attached before the check. If energy is already available, the dialog
			// closes at once.
			Main.Instance.EnergyController.OnCellRefilled += OnCellRefilled;
			if(!Main.Instance.EnergyController.IsOutOfEnergy()) {
				CloseDialog();
			}
		}

		public override void OnExit (BaseDialogState nextState, System.Object data) {
			base.OnExit(nextState, data);
			// Detached on exit because OnEnter attaches it again on each open. Without this, a
			// closed dialog would still react to refills and the handlers would pile up.
			Main.Instance.EnergyController.OnCellRefilled -= OnCellRefilled;
		}
		
		public override void OnAction (DialogAction dialogAction, System.Object data) {

            switch (dialogAction) {

			    case DialogAction.BackButton: // fall-through
			    case DialogAction.Close:
                    // Inside the mini game, the dialog is closed through
                    // CloseDialogOnMainStateExit instead of ChangeState, and then the mini game is
                    // told to close.
                    bool inMiniGame = Main.Instance.GameStateManager.CurrentState == Main.Instance.GameStateManager.MiniGameState;
				    if (!inMiniGame) {
                        ChangeState();
                        Main.Instance.WasDialog = false;
                    } else {
                        // Do not 'return to previous state' because the state has already been destroyed (when disposing the mini game)
                        DialogStateManager.CloseDialogOnMainStateExit();

                        Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.Close);
                        Main.Instance.WasDialog = true;
                    }
                    
				    break;

			    case DialogAction.Confirm:
					ChangeState(Main.Instance.DialogStateManager.PurchaseUnavailableDialogState);
                    Main.Instance.WasDialog = true;
                    break;

				case DialogAction.WatchVideo:
					// Offline, the dialog stays open behind the no-internet dialog. Online, it
					// closes first, and if the video isn't shown the level tree opens.
					if (Main.Instance.O7VesselInterface.Application.IsOnline()) {
						ChangeState();
						bool videoShown = Main.Instance.AdManager.ShowRewardedVideo(Ad.RewardType.HEART);
						if (!videoShown) {
							Main.Instance.GameStateManager.FireAction(GameAction.OpenLevelTree);
						}
					} else {
						Main.Instance.O7VesselInterface.Application.ShowNoInternetConnectionDialog();
					}
					break;

				default:
					base.OnAction(dialogAction, data);
					break;
			}
		}

		/// <summary>
		/// Any refilled cell closes the dialog, whatever its index.
		/// </summary>
		public void OnCellRefilled(int index) {
			CloseDialog();
		}

		private void CloseDialog() {
			bool inMiniGame = Main.Instance.GameStateManager.CurrentState == Main.Instance.GameStateManager.MiniGameState;
			if (inMiniGame) {
				ChangeState(Main.Instance.DialogStateManager.GameOverDialogState);
			} else {
				ChangeState();
				Main.Instance.WasDialog = false;
			}
		}
	}

}
