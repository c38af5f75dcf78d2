/*
 * Runs the dialog state machine. It creates each dialog state once, forwards back presses and
 * per-frame updates to the open dialog, and unloads unused resources after every successful state
 * change. Dialogs can also be queued to open on their own. The queue checks are exposed as
 * Func<bool> delegates, and each one scans its list and opens the first entry that can open and
 * isn't blocked by the current dialog.
 */
namespace Renrebex.MiniGameTemplate.GameState.DialogState {

	using System;
	using System.Collections.Generic;
	using UnityEngine;
  
	using StateManagement;
	using StateManagement.DialogStateManagement;

    using Renrebex.MiniGameTemplate.UI;
	using Renrebex.MiniGameTemplate.GameState.DialogState.Rewards;
    using Renrebex.MiniGame.DiscSlide;
    using Renrebex.Util;

    /*============================   Custom DialogState Manager  ==============================*/
    public class MgtDialogStateManager : DialogStateManager<BaseDialogState, DialogAction> {

		/*============================   Constants   ==============================*/
		public readonly static float MinDialogActionTime = 0.5f;
		/*===========================================================================*/

		protected override string Tag {
			get {
				return "DialogStateManager";
			}
		}

		/*============================   Dialog states   ========================*/
		private List<DialogStateWrapper> PendingRewardDialogs = new List<DialogStateWrapper>();

		/// <summary>
		/// Each list holds dialog states, with their open data, waiting to open automatically.
		/// CheckAndOpenDialogStates scans them in insertion order.
		/// </summary>
		private List<DialogStateWrapper> AgeGateDialogStates = new List<DialogStateWrapper>();

		private List<DialogStateWrapper> ComonRoomAutoOpenedDialogStates = new List<DialogStateWrapper>();
        /*========================================================================*/

        public BaseGameState LastNewsShownState { get; set; }

        /*============================   Mgt dialog states   ========================*/
        public ExitConfirmationDialogState ExitConfirmationDialogState { get; private set; }
        public OutOfEnergyDialogState OutOfEnergyDialogState { get; private set; }
        public PurchaseUnavailableDialogState PurchaseUnavailableDialogState { get; private set; }
        public GameOverDialogState GameOverDialogState { get; private set; }
        public NoInternetConnectionDialogState NoInternetConnectionDialogState { get; private set; }

        public LevelComplateDialogState LevelComplateDialogState { get; private set; }
        public IAPDialogState IAPDialogState { get; private set; }
        public NewGameDialogState NewGameDialogState { get; private set; }
        public LoseDialogState LoseDialogState { get; private set; }
        /*============================================================================*/

        public MgtDialogStateManager() {
            // The delegates are readonly, so they must be bound here, each to this instance's
            // private check method.
            CheckAndOpenRewardDialogsFunct = CheckAndOpenRewardDialogs;
            CheckAndOpenAgeGateDialogFunct = CheckAndOpenAgeGateDialog;
            CheckAndOpenCommonRoomDialogsFunct = CheckAndOpenCommonRoomDialogs;
            CheckAndOpenFloaterAdFunct = CheckAndOpenFloaterAd;

            // Every dialog state is built once here and reused each time that dialog opens, so any
            // per-open state has to be reset in OnEnter.
            ExitConfirmationDialogState = new ExitConfirmationDialogState(this);
            OutOfEnergyDialogState = new OutOfEnergyDialogState(this);
            PurchaseUnavailableDialogState = new PurchaseUnavailableDialogState(this);
            GameOverDialogState = new GameOverDialogState(this);
            NoInternetConnectionDialogState = new NoInternetConnectionDialogState(this);            
            LevelComplateDialogState = new LevelComplateDialogState(this);
            IAPDialogState = new IAPDialogState(this);
            NewGameDialogState = new NewGameDialogState(this);
            LoseDialogState = new LoseDialogState(this);
		}

        public readonly Func<bool> CheckAndOpenRewardDialogsFunct;
		public readonly Func<bool> CheckAndOpenAgeGateDialogFunct;
		public readonly Func<bool> CheckAndOpenCommonRoomDialogsFunct;
		public readonly Func<bool> CheckAndOpenFloaterAdFunct;
        
        public void Init() {
		}

		public void AutoOpenRewardDialog(System.Object data) {
			// Each call queues a new RewardDialogState, so repeated calls give separate entries.
			// An entry leaves only through ClearAllRewardDialogs, or after opening if its
			// AutoClear is true.
			PendingRewardDialogs.Add(new DialogStateWrapper(new RewardDialogState(this), data));
		}

		public void ClearAllRewardDialogs() {
			PendingRewardDialogs.Clear();
        }

        public void AutoOpenDialogOnCommonRooms(BaseDialogState dialogState) {
            // Queued without data, so the dialog opens with null.
            ComonRoomAutoOpenedDialogStates.Add(new DialogStateWrapper(dialogState, null));
        }

        public override void OnUpdate () {
			
			// No dialog is open, so there is nothing to update.
			if (CurrentState == null) {
				return;
			}

			CurrentState.OnUpdate();
		}

		public override bool OpenDialog(BaseDialogState dialogState, System.Object data) {
			return base.OpenDialog (dialogState, data);
		}

		private bool CheckAndOpenAgeGateDialog() {
			return CheckAndOpenDialogStates(AgeGateDialogStates);
		}

		private bool CheckAndOpenCommonRoomDialogs() {
			return CheckAndOpenDialogStates(ComonRoomAutoOpenedDialogStates);
		}

		private bool CheckAndOpenRewardDialogs() {
			return CheckAndOpenDialogStates(PendingRewardDialogs);
		}
       
		private bool CheckAndOpenFloaterAd() {
			// Always false, so the floater-ad check never opens anything.
			return false;
        }

        /// <summary>
        /// Returns true when one dialog from the list opened. Nothing opens without a current game
        /// state, or while a state change or a same-update action is in progress. At most one entry
        /// opens per call. For a list [A, B] where A.CanOpen is false and B opens, B is the result
        /// and A stays queued for a later call.
        /// </summary>
        private bool CheckAndOpenDialogStates(List<DialogStateWrapper> dialogStates) {
			
			BaseGameState gameState = Main.Instance.GameStateManager.CurrentState;
			
			if (gameState == null) {
				return false;
			}

			if (StateChanging) {
				return false;
			}

			if (ActionTriggeredInUpdate) {
				return false;
			}

			OnActionExecuting = true;

			DialogStateWrapper autoClearDialog = null;

			bool dialogOpened = false;
			foreach (DialogStateWrapper dialogWrapper in dialogStates) {
				BaseDialogState dialogState = dialogWrapper.DialogState;
				if (dialogState.CanOpen()) {

					// Skips an entry that the open dialog blocks. With BaseDialogState's default,
					// any open dialog blocks every queued one.
					if (CurrentState != null && CurrentState.BlockOtherDialogs(dialogState)) {
						continue;
					}

					if (OpenDialog(dialogState, dialogWrapper.Data)) {
						if (dialogState.AutoClear()) {
							autoClearDialog = dialogWrapper;
						}
						dialogOpened = true;
						break;
					}
				}
			}

			OnActionExecuting = false;

			// Removal waits until after the loop because changing a List during foreach throws.
			if (autoClearDialog != null) {
				dialogStates.Remove(autoClearDialog);
			}

			return dialogOpened;
		}

		public override bool OnBackPress() {
			
			if (O7Log.DebugEnabled) {
			}

			// The open dialog's OnAction decides what back does, and some states ignore it.
			return FireAction(DialogAction.BackButton);
		}

		// StateManager override
		protected override bool BlockStateChange(BaseDialogState nextState) {
			// A change to a non-null state is refused while StateChangedInternal is set; a change
			// to null still goes through.
			if (StateChangedInternal && nextState != null) {
				if (O7Log.DebugEnabled) {
				}
				return true;
			}
			
			return false;
		}

		// StateManager override
		protected override bool ChangeState(BaseDialogState newState, object data) {
			bool stateChangedSuccessfully = base.ChangeState(newState, data);
			if (stateChangedSuccessfully) {
				// Runs only after a successful change, so resources the previous dialog no longer
				// uses can be freed.
				ResourceManager.UnloadUnusedResources();
			}
			return stateChangedSuccessfully;
		}

		// Override from IGameStateReceiver
		public override bool CloseCurrentDialogIfPresent(object data) {
			bool result = base.CloseCurrentDialogIfPresent (data);

            // The dialog container is cleaned up whatever the base call returned.
            MainSceneGuiController.Instance.CleanupDialogContainer();

			return result;
		}

		// Override from GameStateMonitor
		public override void OnGameStateExit(System.Object state, System.Object data) {
			
			base.OnGameStateExit(state, data);

			// LastNewsShownState is cleared on every game state exit and on app resume.
			LastNewsShownState = null;
		}

		// Override from GameStateMonitor
		public override void OnAppResume() {

			LastNewsShownState = null;

			base.OnAppResume();
		}

	}
	/*===============================================================================*/

}
