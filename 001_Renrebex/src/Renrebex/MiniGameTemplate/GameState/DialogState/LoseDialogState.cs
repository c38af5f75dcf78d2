/*
 * Handles the dialog shown when a level is lost. It starts its controller's progress on open and
 * offers a rewarded video of the MOVE type. Close and Cancel both resume play, but only Close also
 * ends the game. A per-open flag keeps the game-over call from running twice.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

    public class LoseDialogState : CommonDialogState<Renrebex.MiniGameTemplate.UI.Controller.Dialog.LoseDialogController> {

		public Renrebex.MiniGameTemplate.UI.Controller.Dialog.LoseDialogController LoseDialogController;

		/// <summary>
		/// Set by the first GameOver call and cleared in OnEnter, so the game ends at most once
		/// each time the dialog opens.
		/// </summary>
		private bool _gameOverCalled;

        public LoseDialogState (MgtDialogStateManager stateManager) : base(stateManager) {}

        /*============================   CommonDialogState implementation  ========================*/
        public override string DialogName {
			get { return "LoseDialog"; }
		}

		public override void OnEnter (BaseDialogState previousState, System.Object data) {
			base.OnEnter(previousState, data);
			LoseDialogController.StartProgress();
            _gameOverCalled = false;
		}

		public override void OnExit (BaseDialogState nextState, System.Object data) {
			// Unload Gui if we returning to root state
			UnloadGuiOnExit = (nextState == null);
			
			base.OnExit(nextState, data);
		}
		/*=======================================================================================*/

		public override void OnAction (DialogAction dialogAction, System.Object data) {

			switch (dialogAction) {
			    // Back is ignored; only the dialog's own buttons act.
			    case DialogAction.BackButton: break;
                case DialogAction.Close:
					ChangeState();
					Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.ResumeGame, Main.Instance.MiniGameStateManager.MiniGamePlayState);
					Main.Instance.WasDialog = false;
					GameOver();
                    break;

				// Cancel resumes play like Close but leaves the game running.
				case DialogAction.Cancel:
                    ChangeState();
					Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.ResumeGame, Main.Instance.MiniGameStateManager.MiniGamePlayState);
					Main.Instance.WasDialog = false;
					break;

                case DialogAction.WatchVideo:
					ChangeState();
					if (Main.Instance.O7VesselInterface.Application.IsOnline()) {
						// If the video can't be shown, the game resumes and then ends; if it is
						// shown, nothing more happens here. Offline, the no-internet dialog shows
						// and the game ends without a ResumeGame action.
						if (!Main.Instance.AdManager.ShowRewardedVideo(Ad.RewardType.MOVE)) {
							Main.Instance.MiniGameStateManager.FireAction(Renrebex.MiniGame.State.GameState.MiniGameAction.ResumeGame, Main.Instance.MiniGameStateManager.MiniGamePlayState);
							GameOver();
						}
					} else {
						Main.Instance.O7VesselInterface.Application.ShowNoInternetConnectionDialog();
						GameOver();
					}
					break;
					
				default:
					base.OnAction(dialogAction, data);
					break;
			}
		}

        private void GameOver()
        {
            if (!_gameOverCalled)
            {
                _gameOverCalled = true;
                Renrebex.MiniGame.DiscSlide.GameController.Instance.GameOver();
            }

        }
    }

}
