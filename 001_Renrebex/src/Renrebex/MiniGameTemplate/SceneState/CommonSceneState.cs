/*
 * Base scene state with empty enter and exit. Pause and resume defer to the base, and the action
 * handler throws for every action.
 */
using UnityEngine;

namespace Renrebex.MiniGameTemplate.SceneState
{
    public abstract class CommonSceneState : BaseSceneState
    {
        public CommonSceneState(SceneStateManager sceneStateManager) : base(sceneStateManager)
        {
        }

        public override void OnEnter(BaseSceneState previousState, object data)
        {
        }

        public override void OnExit(BaseSceneState nextState, object data)
        {
        }

        public override void OnAppResume()
        {
            base.OnAppResume();
        }

        public override void OnAppPause()
        {
            base.OnAppPause();
        }

        public override void OnAction(SceneAction sceneAction, object data)
        {
            // Subclasses must override OnAction for every scene action they expect; otherwise this
            // throws with a message naming the action and the state.
            throw new System.NotImplementedException("Unimplemented Game Action triggered: " + sceneAction +
                                                     " on " + this);
        }
    }
}
