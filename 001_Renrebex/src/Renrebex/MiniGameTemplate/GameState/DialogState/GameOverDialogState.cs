/*
 * Drives the game-over dialog. Before each entry it requests an interstitial. On first entry it
 * reads whether energy is exhausted and listens for refills, so an open dialog can drop its
 * out-of-energy look. Restart starts the level again when energy remains. Without energy it moves
 * to the out-of-energy dialog when a rewarded video is loaded while online, or else closes the
 * game as Close, Cancel and Back do. The refill handler is added in OnEnter and removed in OnExit,
 * so the two must stay paired.
 */
using System;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState.DialogState
{
    public class GameOverDialogState : CommonDialogState<GameOverDialogController>
    {
        public GameOverDialogState(MgtDialogStateManager stateManager) : base(stateManager)
        {
        }

        public override String DialogName
        {
            get { return "GameOverDialog"; }
        }

        public GameOverDialogController GameOverDialogController { get; set; }
        /// <summary>
        /// The entry data cast to MiniGameStateData; it is null when the data has another type.
        /// </summary>
        private MiniGame.MiniGameStateData MiniGameStateData { get; set; }

        public override void OnEnter(BaseDialogState previousState, System.Object data)
        {
            // Captured before base.OnEnter runs; re-entering while the dialog is already open
            // skips setup, which keeps the refill handler from being added twice.
            bool dialogAlreadyOpened = Dialog != null;
            base.OnEnter(previousState, data);

            if (dialogAlreadyOpened)
            {
                return;
            }

            MiniGameStateData = data as MiniGame.MiniGameStateData;

            DialogController.ScheduleScreenUpdate();

            Main.Instance.EnergyController.OnCellRefilled += OnCellRefilled;

            GameOverDialogController.SetOutOfEnergy(Main.Instance.EnergyController.IsOutOfEnergy());
            // PlayLifeLost is true only when previousState is null, that is when no other dialog
            // state came before this one.
            GameOverDialogController.PlayLifeLost = (previousState == null);
        }

        public override void OnExit(BaseDialogState nextState, object data)
        {
            base.OnExit(nextState, data);
            // Balances the += in OnEnter; without it the handler would stay attached after the
            // dialog closes.
            Main.Instance.EnergyController.OnCellRefilled -= OnCellRefilled;
        }

        public override void OnAction(DialogAction dialogAction, object data)
        {
            switch (dialogAction)
            {
                case DialogAction.BackButton:
                case DialogAction.Cancel:
                case DialogAction.Close:
                    DialogStateManager.CloseDialogOnMainStateExit();
                    Main.Instance.MiniGameStateManager.FireAction(MiniGameAction.Close);
                    Main.Instance.WasDialog = true;
                    break;
                case DialogAction.Restart:
                    // Energy is checked again at press time, since a refill may have arrived while
                    // the dialog was open.
                    bool isOutOfEnergy = Main.Instance.EnergyController.IsOutOfEnergy();

                    if (!isOutOfEnergy)
                    {
                        // With energy left the dialog closes, then the level restarts, and
                        // WasDialog is cleared.
                        ChangeState(null);
                        Main.Instance.MiniGameStateManager.FireAction(MiniGameAction.Restart);
                        Main.Instance.WasDialog = false;
                    }
                    else
                    {
                        bool isOnline = Main.Instance.O7VesselInterface.Application.IsOnline();

                        if (isOnline && Main.Instance.O7VesselInterface.Video.IsRewardedVideoLoaded())
                        {
                            ChangeState(Main.Instance.DialogStateManager.OutOfEnergyDialogState);
                            Main.Instance.WasDialog = true;
                        }
                        else
                        {
                            // When offline or with no video loaded, the same close path as Cancel
                            // is taken.
                            DialogStateManager.CloseDialogOnMainStateExit();
                            Main.Instance.MiniGameStateManager.FireAction(MiniGameAction.Close);
                            Main.Instance.WasDialog = true;
                        }
                    }

                    break;
                default:
                    base.OnAction(dialogAction, data);
                    break;
            }
        }

        /// <summary>
        /// Called by the energy controller; any refilled cell clears the out-of-energy display,
        /// whatever its index.
        /// </summary>
        public void OnCellRefilled(int index)
        {
            GameOverDialogController.SetOutOfEnergy(false);
        }

        public override BaseDialogState OnPreEnter(BaseDialogState previousState, System.Object data)
        {
            // The interstitial is requested before the base pre-enter logic decides the entered
            // state.
            Main.Instance.AdManager.ShowInterstitial();
            return base.OnPreEnter(previousState, data);
        }
    }
}
