/*
 * Game state for the test scene, reached from gameplay by the OpenTestScene action. Its exit does
 * nothing. Close and Back are handled without changing state, and other actions are ignored.
 */
using Renrebex.MiniGameTemplate.SceneState;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState
{
    public class TestSceneState : BaseGameState
    {
        public TestSceneState(MgtGameStateManager stateManager) : base(stateManager)
        {
        }

        public override string LevelName
        {
            get { return Level.TestScene.Name; }
        }

        public override void OnEnter(BaseGameState previousState, object data)
        {
            base.OnEnter(previousState, data);
        }

        public override void OnExit(BaseGameState nextState, object data)
        {
        }

        public override void OnAction(GameAction gameAction, object data)
        {
            switch (gameAction)
            {
                case GameAction.Close:
                case GameAction.BackButton:
                {
                    break;
                }
            }
        }
    }
}
