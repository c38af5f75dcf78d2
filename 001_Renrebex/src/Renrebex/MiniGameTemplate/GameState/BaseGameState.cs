/*
 * Common base for top-level game states. It keeps a typed reference to the game state manager that
 * built it and requires each state to name its scene level. Tag defaults to the runtime type name,
 * and OnEnter does nothing by default.
 */
using Renrebex.MiniGameTemplate.SceneState;
using StateManagement;

namespace Renrebex.MiniGameTemplate.GameState
{
    public abstract class BaseGameState : StateManager<BaseGameState, GameAction>.State
    {
        protected BaseGameState(MgtGameStateManager stateManager) : base(stateManager)
        {
            GameStateManager = stateManager;
        }

        public virtual string Tag
        {
            get { return GetType().Name; }
        }

        public MgtGameStateManager GameStateManager { get; private set; }

        /**
         * Name under scene Levels
         */
        public abstract string LevelName { get; }

        public override void OnEnter(BaseGameState previousState, object data)
        {
        }
    }
}
