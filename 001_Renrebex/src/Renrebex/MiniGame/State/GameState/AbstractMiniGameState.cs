/*
 * Common base of the mini-game states. It handles the actions that mean the same in every state:
 * Restart starts the game again in play, ResumeGame returns to play, GameOver goes to the game-over
 * state, and Close goes to the state given as data or else leaves the mini-game.
 */
using StateManagement;

namespace Renrebex.MiniGame.State.GameState
{
    public abstract class AbstractMiniGameState : StateManager<AbstractMiniGameState, MiniGameAction>.State
    {
        /// <summary>
        /// Static, so every mini-game state shares the one helper.
        /// </summary>
        public static MiniGameUIHelper MiniGameUIHelper { get; set; }

        protected AbstractMiniGameState(MiniGameStateManager stateManager) : base(stateManager)
        {
            MiniGameStateManager = stateManager;
        }

        protected MiniGameStateManager MiniGameStateManager { get; private set; }

        protected MiniGameController MiniGameController
        {
            get { return MiniGameStateManager.MiniGameController; }
        }

        public override void OnAction(MiniGameAction action, object data)
        {
            switch (action)
            {
                case MiniGameAction.Restart:
                    ChangeState(MiniGameStateManager.MiniGamePlayState);
                    break;

                case MiniGameAction.ResumeGame:
                    // The action as data tells play to resume the game instead of starting it.
                    ChangeState(MiniGameStateManager.MiniGamePlayState, MiniGameAction.ResumeGame);
                    break;

                case MiniGameAction.GameOver:
                    ChangeState(MiniGameStateManager.MiniGameGameOverState, data);
                    break;

                case MiniGameAction.Close:
                    AbstractMiniGameState nextState = data as AbstractMiniGameState;
                    if (nextState != null)
                    {
                        ChangeState(nextState);
                    }
                    else
                    {
                        MiniGameUIHelper.OpenGameWall();
                    }
                    break;
            }
        }
    }
}
