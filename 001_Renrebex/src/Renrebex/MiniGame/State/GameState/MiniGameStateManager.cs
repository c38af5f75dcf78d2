/*
 * The state machine of a running mini-game: play, pause and game over. Init starts a session with
 * new state data for the chosen mini-game, Enter starts (or starts again) the game in play, and
 * Exit leaves every state. Back presses arrive as the BackButton action. The states reach the
 * scene's MiniGameController, which registers itself here.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;
using StateManagement;

namespace Renrebex.MiniGame.State.GameState
{
    public class MiniGameStateManager : StateManager<AbstractMiniGameState, MiniGameAction>
    {
        public MiniGameStateManager()
        {
            MiniGamePlayState = new MiniGamePlayState(this);
            MiniGamePauseState = new MiniGamePauseState(this);
            MiniGameGameOverState = new MiniGameGameOverState(this);
        }

        public MiniGamePlayState MiniGamePlayState { get; private set; }
        public MiniGamePauseState MiniGamePauseState { get; private set; }
        public MiniGameGameOverState MiniGameGameOverState { get; private set; }

        public MgtDialogStateManager DialogStateManager { get; set; }
        public MiniGameManager MiniGameManager { get; set; }

        /// <summary>
        /// The controller of the mini-game scene, while one is loaded.
        /// </summary>
        public MiniGameController MiniGameController { get; set; }

        public MiniGameStateData MiniGameStateData { get; private set; }

        /// <summary>
        /// The multiplayer flags are for mini-games with those modes; this game is single player
        /// and ignores them.
        /// </summary>
        public void Init(MiniGameData miniGameData, bool coinDoubler, bool multiPlayer, bool externMultiPlayer)
        {
            MiniGameStateData = new MiniGameStateData(miniGameData, coinDoubler);
        }

        public void Enter()
        {
            AbstractMiniGameState.MiniGameUIHelper.OnMiniGameStart();
            ChangeState(MiniGamePlayState, null);
        }

        public void Exit()
        {
            ChangeState(null, null);
            AbstractMiniGameState.MiniGameUIHelper.OnMiniGameStop();
        }

        public override bool OnBackPress()
        {
            return FireAction(MiniGameAction.BackButton);
        }
    }
}
