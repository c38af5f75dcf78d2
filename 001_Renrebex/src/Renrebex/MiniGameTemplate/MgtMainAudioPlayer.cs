/*
 * Links audio to game state changes: Init attaches handlers to the enter and exit events of
 * MtaGameStateManager, and every state entry stops the main audio player's sound effects and
 * background sounds. MtaGameStateManager must be assigned before Init.
 */
using Renrebex.Audio;
using Renrebex.MiniGameTemplate.Audio;
using Renrebex.MiniGameTemplate.GameState;
using StateManagement;
using UnityEngine;

namespace Renrebex.MiniGameTemplate 
{
    public class MgtMainAudioPlayer : MainAudioPlayer
    {
        public MgtGameStateManager MtaGameStateManager;

        public override void Init()
        {
            // Removing the handlers before adding them keeps a single subscription each if Init
            // runs more than once.
            MtaGameStateManager.OnStateEnter -= OnGameStateEnter;
            MtaGameStateManager.OnStateExit -= OnGameStateExit;
            MtaGameStateManager.OnStateEnter += OnGameStateEnter;
            MtaGameStateManager.OnStateExit += OnGameStateExit;
        }

        public void OnGameStateEnter(BaseGameState previousState, object data)
        {
            Main.Instance.MainAudioPlayer.StopSfxAndBackgroundSoundsOnSceneChange();
        }

        public void OnGameStateExit(BaseGameState nextState, object data)
        {
        }
    }
}
