/*
 * Runs a scene-level state machine that never switches on its own but follows the main game state
 * manager. The constructor subscribes to that manager's pre-exit, pre-enter, exit and enter
 * events, so Main.Instance.GameStateManager must already exist. A caller stores the wanted scene
 * state with ChangeStateInSyncWithMainStateManager. Each main-state event is then forwarded, with
 * its data, to the current scene state on the exit side or to the stored next one on the enter
 * side. Only the enter event makes the next state current.
 */
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.SceneState;
using StateManagement;

namespace Renrebex.MiniGameTemplate.SceneState
{
    public class SceneStateManager : StateManager<BaseSceneState, SceneAction>
    {
        protected override string Tag { get { return "SceneStateManager"; } }

        public MenuSceneState MenuSceneState { get; private set; }
        public AngelaHideSceneState AngelaHideSceneState { get; private set; }

        public SceneStateManager()
        {
            MenuSceneState = new MenuSceneState(this);
            AngelaHideSceneState = new AngelaHideSceneState(this);

            Main.Instance.GameStateManager.OnStateEnter += OnGameStateEnter;
            Main.Instance.GameStateManager.OnStateExit += OnGameStateExit;
            Main.Instance.GameStateManager.OnStatePreEnter += OnGameStatePreEnter;
            Main.Instance.GameStateManager.OnStatePreExit += OnGameStatePreExit;
        }

        public void Init()
        {
        }

        protected override void ToNullState()
        {
        }

        public override void OnUpdate()
        {
            if (CurrentState != null)
            {
                CurrentState.OnUpdate();
            }
        }

        /// <summary>
        /// Only records the target; nothing changes until the main state manager next raises its
        /// enter event.
        /// </summary>
        public void ChangeStateInSyncWithMainStateManager(BaseSceneState state)
        {
            NextState = state;
        }

        private void OnGameStatePreExit(BaseGameState gameState, object data)
        {
            if (CurrentState == null)
            {
                return;
            }

            CurrentState.OnPreExit(NextState, data);
        }

        private void OnGameStatePreEnter(BaseGameState gameState, object data)
        {
            if (NextState == null)
            {
                return;
            }

            NextState.OnPreEnter(CurrentState, data);
        }

        private void OnGameStateExit(BaseGameState gameState, object data)
        {
            if (CurrentState == null)
            {
                return;
            }

            CurrentState.OnExit(NextState, data);
        }

        private void OnGameStateEnter(BaseGameState gameState, object data)
        {
            if (NextState == null)
            {
                return;
            }

            // Whatever NextState holds at this point becomes current, and the old current state is
            // passed to its OnEnter as the previous state.
            PreviousState = CurrentState;
            CurrentState = NextState;

            CurrentState.OnEnter(PreviousState, data);
        }
    }
}
