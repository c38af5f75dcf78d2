/*
 * Scene state with empty enter and exit; any action sent to it throws NotImplementedException. The
 * preferences state uses it as its corresponding scene state.
 */
using StateManagement;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.SceneState
{
    public class AngelaHideSceneState : BaseSceneState
    {
        public AngelaHideSceneState(SceneStateManager stateManager) : base(stateManager)
        {
        }

        public override void OnEnter(BaseSceneState previousState, object data)
        {
        }

        public override void OnExit(BaseSceneState nextState, object data)
        {
        }

        public override void OnAction(SceneAction sceneAction, object data)
        {
            throw new System.NotImplementedException();
        }
    }
}
