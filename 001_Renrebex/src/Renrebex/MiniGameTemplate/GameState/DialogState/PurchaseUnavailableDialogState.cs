/*
 * Shows the purchase-unavailable dialog and decides where closing it leads. On Close or Back it
 * hands over to the out-of-energy dialog when the game is not in the mini-game state and a
 * rewarded video is loaded while online. Otherwise it closes dialogs and fires Close on the
 * mini-game state manager. Other actions go to the shared dialog base.
 */
using System;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate.UI.Controller.Dialog;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState.DialogState
{
    public class PurchaseUnavailableDialogState : CommonDialogState<PurchaseUnavailableDialogController>
    {
        public PurchaseUnavailableDialogController PurchaseUnavailableDialogController;

        public PurchaseUnavailableDialogState(MgtDialogStateManager stateManager) : base(stateManager)
        {
        }

        public override String DialogName
        {
            get { return "PurchaseUnavailableDialog"; }
        }

        public override void OnEnter(BaseDialogState previousState, System.Object data)
        {
            base.OnEnter(previousState, data);
        }

        public override void OnExit(BaseDialogState nextState, object data)
        {
            base.OnExit(nextState, data);
        }

        public override void OnAction(DialogAction dialogAction, object data)
        {
            switch (dialogAction)
            {
                case DialogAction.Close:
                case DialogAction.BackButton:
                    // Inside the mini-game state the out-of-energy offer is never made, whatever
                    // the connection, so the close path below always runs.
                    bool isInMiniGameState =
                        Main.Instance.GameStateManager.CurrentState == Main.Instance.GameStateManager.MiniGameState;

                    if (!isInMiniGameState && Main.Instance.O7VesselInterface.Application.IsOnline() &&
                        Main.Instance.O7VesselInterface.Video.IsRewardedVideoLoaded())
                    {
                        Main.Instance.WasDialog = true;
                        ChangeState(Main.Instance.DialogStateManager.OutOfEnergyDialogState);
                    }
                    else
                    {
                        // Marks the dialog to close on main-state exit before firing Close, and
                        // sets WasDialog after; WasDialog ends up true on both branches.
                        DialogStateManager.CloseDialogOnMainStateExit();
                        Main.Instance.MiniGameStateManager.FireAction(MiniGameAction.Close);
                        Main.Instance.WasDialog = true;
                    }

                    break;
                default:
                    base.OnAction(dialogAction, data);
                    break;
            }
        }
    }
}
