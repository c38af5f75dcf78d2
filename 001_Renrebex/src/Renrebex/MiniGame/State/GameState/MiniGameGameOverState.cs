/*
 * The mini-game is over. The first entry ends the game and hands out the earned coins; every entry
 * opens the game-over dialog, which restarts the level or leaves the mini-game.
 */
using Ad;

namespace Renrebex.MiniGame.State.GameState
{
    public class MiniGameGameOverState : AbstractMiniGameState
    {
        public MiniGameGameOverState(MiniGameStateManager stateManager) : base(stateManager)
        {
        }

        public AdManager AdManager { get; set; }

        public override void OnEnter(AbstractMiniGameState previousState, object data)
        {
            if (previousState != this)
            {
                if (MiniGameController != null)
                {
                    MiniGameController.EndGame();
                }
                MiniGameUIHelper.GiveEarnedCoins(MiniGameStateManager.MiniGameStateData);
            }

            MiniGameUIHelper.OpenGameOverDialogState(MiniGameStateManager.MiniGameStateData);
        }
    }
}
