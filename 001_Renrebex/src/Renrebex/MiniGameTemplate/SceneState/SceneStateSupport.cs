/*
 * Base for game states that have a scene state of their own. Before such a state is entered, its
 * scene state is handed to the scene state manager, which then follows the main game state change
 * into it.
 */
using Renrebex.MiniGameTemplate.GameState;

namespace Renrebex.MiniGameTemplate.SceneState
{
    public abstract class SceneStateSupport : BaseGameState
    {
        protected SceneStateSupport(MgtGameStateManager stateManager) : base(stateManager)
        {
        }

        /// <summary>
        /// The scene state that is current while this game state is.
        /// </summary>
        public abstract BaseSceneState CorrespondingSceneState { get; }

        public override BaseGameState OnPreEnter(BaseGameState previousState, object data)
        {
            // Runs before the main state manager raises its pre-enter event, so the scene state
            // manager already knows its next state when the event reaches it.
            Main.Instance.SceneStateManager.ChangeStateInSyncWithMainStateManager(CorrespondingSceneState);
            return base.OnPreEnter(previousState, data);
        }
    }
}
