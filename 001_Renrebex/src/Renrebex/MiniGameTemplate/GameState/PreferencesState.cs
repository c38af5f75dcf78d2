/*
 * Runs the preferences screen. Close and Back return to the game state manager's previous state.
 * The native-settings action opens settings through O7VesselInterface, and any other action
 * throws.
 */
using System;
using Renrebex.MiniGameTemplate.SceneState;
using UnityEngine;

namespace Renrebex.MiniGameTemplate.GameState
{
    public class PreferencesState : SceneStateSupport
    {
        public PreferencesState(MgtGameStateManager stateManager) : base(stateManager)
        {
        }

        public override string LevelName
        {
            get { return Level.Preferences.Name; }
        }

        public override BaseSceneState CorrespondingSceneState
        {
            // Paired with a scene state whose enter and exit do nothing.
            get { return Main.Instance.SceneStateManager.AngelaHideSceneState; }
        }

        public override void OnAction(GameAction gameAction, object data)
        {
            switch (gameAction)
            {
                case GameAction.Close:
                case GameAction.BackButton:
                    ChangeState(GameStateManager.PreviousState);
                    break;
                case GameAction.NativeDevelSettings:
                    Main.Instance.O7VesselInterface.Application.ShowSettings();
                    break;
                default:
                    // Unknown actions throw here instead of going to a base handler.
                    throw new ArgumentException("Unknown gameAction " + gameAction);
            }
        }
    }
}
