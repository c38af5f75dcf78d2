/*
 * Base for the common rooms, the screens the player returns to between games. While a room is
 * current it opens what waits for it: queued reward dialogs first, then the dialogs and game states
 * queued for the common rooms, one at a time and only while the game state manager can auto-open.
 * Starting the game or the tutorial leads to the mini-game state, and back leaves the game.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.SceneState;

namespace Renrebex.MiniGameTemplate.GameState
{
    public abstract class CommonRoomState : SceneStateSupport
    {
        protected CommonRoomState(MgtGameStateManager stateManager) : base(stateManager)
        {
        }

        public MgtDialogStateManager DialogStateManager { get; set; }

        public override void OnUpdate()
        {
            base.OnUpdate();

            if (!GameStateManager.CanAutoOpen())
            {
                return;
            }

            // Each check opens at most one entry, and once one has opened the rest wait for a
            // later update.
            if (DialogStateManager.CheckAndOpenRewardDialogsFunct() ||
                DialogStateManager.CheckAndOpenCommonRoomDialogsFunct())
            {
                return;
            }

            GameStateManager.CheckAndOpenCommonRoomStatesFunct();
        }

        public override void OnAction(GameAction gameAction, object data)
        {
            switch (gameAction)
            {
                case GameAction.StartMiniGame:
                case GameAction.StartTutorial:
                    ChangeState(GameStateManager.MiniGameState);
                    break;
                case GameAction.Close:
                case GameAction.BackButton:
                    // Changing to no state quits the app.
                    ChangeState(null);
                    break;
                default:
                    base.OnAction(gameAction, data);
                    break;
            }
        }
    }
}
