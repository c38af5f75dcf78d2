/*
 * UI helper that answers the base mini game framework's dialog and monetisation requests for the
 * template. Only the game over dialog and the exit confirmation dialog are actually opened, both
 * through Main's DialogStateManager. Opening the game wall fires a Close action on the game state
 * manager. Interstitial, help, game mode, player select and game moved requests return false
 * without showing anything. The energy potion dialog is never reported as required. Coin granting,
 * meter recalculation and the start and stop hooks do nothing.
 */
using Renrebex.MiniGame;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.Util;
using System;

namespace Renrebex.MiniGameTemplate
{
    public class MgtMiniGameUIHelper : MiniGameUIHelper
    {
        private DateTime PlayStartTime;

        public override bool OpenEnergyPotionDialog(MiniGameStateData miniGameStateData)
        {
            throw new NotSupportedException("Implementation missing");
        }

        public override bool MustOpenEnergyPotionDialog
        {
            get
            {
                return false;
            }
        }

        public override void OpenDebugDialog(object debugDialogState)
        {
            throw new NotSupportedException("Implementation missing");
        }

        public override void OpenGameWall()
        {
            // Leaving to the game wall is done by closing the current game state, not by opening a
            // separate screen.
            Main.Instance.GameStateManager.FireAction(GameAction.Close);
        }

        public override void GiveEarnedCoins(MiniGameStateData miniGameStateData)
        {
        }
        
        public override void OnMiniGameStart()
        {
        }
        
        public override void OnMiniGameStop()
        {
        }

        public override void RecalculateMeters()
        {
        }

        public override bool OpenPayToContinue()
        {
            throw new NotImplementedException();
        }

        public override bool OpenO7Interstitial()
        {
            return false;
        }

        public override bool OpenInterstitial()
        {
            return false;
        }

        public override bool OpenGameOverDialogState(MiniGameStateData miniGameStateData)
        {
            // Any open dialog is closed first, so the game over dialog does not open on top of
            // another one.
            Main.Instance.DialogStateManager.CloseCurrentDialogIfPresent();
            return Main.Instance.DialogStateManager.OpenDialog(Main.Instance.DialogStateManager.GameOverDialogState, miniGameStateData);
        }

        public override bool OpenMaxRoundReachedDialogState(MiniGameStateData miniGameStateData)
        {
            throw new NotSupportedException("Implementation missing");
        }        

        public override bool OpenHelpDialog()
        {
            return false;
        }

        public override bool OpenExitMiniGameDialog(bool resume)
        {
            // The resume flag is passed to the exit confirmation dialog state as its data.
            return Main.Instance.DialogStateManager.OpenDialog(Main.Instance.DialogStateManager.ExitConfirmationDialogState, resume);
        }

        public override bool OpenGameModeSelectGui(MiniGameController miniGameController)
        {
            return false;
        }

        public override bool OpenGamePlayerSelectGui(MiniGameData miniGameData)
        {
            return false;
        }

        public override bool OpenGameMovedGui()
        {
            return false;
        }
    }
}
