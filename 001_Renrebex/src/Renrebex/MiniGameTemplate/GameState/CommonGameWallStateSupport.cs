/*
 * Abstract scene-support state that adds nothing beyond passing the game state manager to
 * SceneStateSupport.
 */
using Renrebex.MiniGameTemplate.SceneState;

namespace Renrebex.MiniGameTemplate.GameState
{
    public abstract class CommonGameWallStateSupport : SceneStateSupport
    {
        public CommonGameWallStateSupport(MgtGameStateManager stateManager) : base(stateManager)
        {
        }
    }
}
