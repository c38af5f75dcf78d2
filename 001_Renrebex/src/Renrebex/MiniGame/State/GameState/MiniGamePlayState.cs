/*
 * The mini-game is being played. Entering starts the game anew, or resumes it when entered through
 * ResumeGame. Back or Close pauses the game and asks whether to leave; the exit confirmation then
 * resumes play or ends the game. ResumeGame while playing changes nothing.
 */
namespace Renrebex.MiniGame.State.GameState
{
    public class MiniGamePlayState : AbstractMiniGameState
    {
        public MiniGamePlayState(MiniGameStateManager stateManager) : base(stateManager)
        {
        }

        public override void OnEnter(AbstractMiniGameState previousState, object data)
        {
            if (MiniGameController == null)
            {
                // The controller starts the game when it registers.
                return;
            }

            if (MiniGameAction.ResumeGame.Equals(data))
            {
                MiniGameController.SetGamePaused(false);
            }
            else
            {
                MiniGameController.StartTutorial();
            }
        }

        public override void OnAction(MiniGameAction action, object data)
        {
            switch (action)
            {
                case MiniGameAction.BackButton:
                case MiniGameAction.Close:
                    ChangeState(MiniGameStateManager.MiniGamePauseState);
                    MiniGameUIHelper.OpenExitMiniGameDialog(true);
                    break;

                case MiniGameAction.ResumeGame:
                    break;

                default:
                    base.OnAction(action, data);
                    break;
            }
        }
    }
}
