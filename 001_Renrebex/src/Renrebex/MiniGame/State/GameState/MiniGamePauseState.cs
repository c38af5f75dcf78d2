/*
 * The mini-game is paused while the player is asked whether to leave it. Entering pauses the game;
 * ResumeGame returns to play.
 */
namespace Renrebex.MiniGame.State.GameState
{
    public class MiniGamePauseState : AbstractMiniGameState
    {
        public MiniGamePauseState(MiniGameStateManager stateManager) : base(stateManager)
        {
        }

        public override void OnEnter(AbstractMiniGameState previousState, object data)
        {
            if (MiniGameController != null)
            {
                MiniGameController.SetGamePaused(true);
            }
        }
    }
}
