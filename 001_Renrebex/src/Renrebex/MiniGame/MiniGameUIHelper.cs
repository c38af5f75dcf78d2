/*
 * The screens and dialogs the mini-game states open, left to the game around the mini-game. The
 * states reach it through the static AbstractMiniGameState.MiniGameUIHelper.
 */
namespace Renrebex.MiniGame
{
    public abstract class MiniGameUIHelper
    {
        public abstract bool MustOpenEnergyPotionDialog { get; }

        public abstract bool OpenEnergyPotionDialog(MiniGameStateData miniGameStateData);

        public abstract void OpenDebugDialog(object debugDialogState);

        /// <summary>
        /// Leaves the mini-game.
        /// </summary>
        public abstract void OpenGameWall();

        public abstract void GiveEarnedCoins(MiniGameStateData miniGameStateData);

        public abstract void OnMiniGameStart();

        public abstract void OnMiniGameStop();

        public abstract void RecalculateMeters();

        public abstract bool OpenPayToContinue();

        public abstract bool OpenO7Interstitial();

        public abstract bool OpenInterstitial();

        public abstract bool OpenGameOverDialogState(MiniGameStateData miniGameStateData);

        public abstract bool OpenMaxRoundReachedDialogState(MiniGameStateData miniGameStateData);

        public abstract bool OpenHelpDialog();

        /// <summary>
        /// Asks whether to leave the running mini-game; resume tells the dialog to resume play when
        /// the player stays.
        /// </summary>
        public abstract bool OpenExitMiniGameDialog(bool resume);

        public abstract bool OpenGameModeSelectGui(MiniGameController miniGameController);

        public abstract bool OpenGamePlayerSelectGui(MiniGameData miniGameData);

        public abstract bool OpenGameMovedGui();
    }
}
