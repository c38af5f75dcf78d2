/*
 * Base for scene states; it keeps the SceneStateManager that created it, typed for subclasses.
 */
using Renrebex.MiniGameTemplate.SceneState;
using StateManagement;

namespace Renrebex.MiniGameTemplate.SceneState
{
    public abstract class BaseSceneState : StateManager<BaseSceneState, SceneAction>.State
    {
        public BaseSceneState(SceneStateManager stateManager) : base(stateManager)
        {
            SceneStateManager = stateManager;
        }

        public SceneStateManager SceneStateManager { get; private set; }
    }
}
