/*
 * Base of a mini-game's controller, the scene object that runs the game for the mini-game state
 * manager. On Awake it registers with that manager; the manager's states then start the game when
 * play is entered, pause and resume it, and end it on game over. A start plays the game's music
 * and opens the tutorial phase, which the game ends with TriggerEndTutorial to begin the game
 * proper. While started, the engine's
 * updates reach the game unless it is paused, or also when paused if CanUpdateWhenPaused is set.
 * TriggerGameOver asks the manager for game over after a delay.
 */
using System.Collections;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate.Audio;
using UnityEngine;

namespace Renrebex.MiniGame
{
    public abstract class MiniGameController : MonoBehaviour
    {
        protected MiniGameStateManager StateManager { get; set; }
        protected MainAudioPlayer MainAudioPlayer { get; set; }
        protected MiniGameManager MiniGameManager { get; set; }

        protected bool CanUpdateWhenPaused { get; set; }
        protected bool GamePaused { get; private set; }
        public bool IsTutorialPhase { get; private set; }

        private bool GameStarted;

        protected MiniGameStateData MiniGameStateData
        {
            get { return StateManager.MiniGameStateData; }
        }

        protected MiniGameScoreData ScoreData
        {
            get { return MiniGameStateData.MiniGameScoreData; }
        }

        public virtual bool CanExtendGame
        {
            get { return false; }
        }

        public virtual bool HasEnoughCurrencyToExtendGame()
        {
            return false;
        }

        #region Mono

        protected virtual void Awake()
        {
            OnMonoAwake();

            StateManager.MiniGameController = this;
            // The scene may come up after the manager has entered play.
            if (StateManager.CurrentState == StateManager.MiniGamePlayState)
            {
                StartTutorial();
            }
        }

        private void Start()
        {
            OnMonoStart();
        }

        private void Update()
        {
            if (GameStarted && (!GamePaused || CanUpdateWhenPaused))
            {
                OnGameUpdate();
            }
        }

        private void FixedUpdate()
        {
            if (GameStarted && (!GamePaused || CanUpdateWhenPaused))
            {
                OnGameFixedUpdate();
            }
        }

        protected virtual void OnDestroy()
        {
            if (StateManager.MiniGameController == this)
            {
                StateManager.MiniGameController = null;
            }

            BreakDownGui();
            OnMonoDestroy();
        }

        #endregion

        #region Game flow

        /// <summary>
        /// Starts the game anew, beginning with the tutorial phase.
        /// </summary>
        public virtual void StartTutorial()
        {
            GameStarted = true;
            GamePaused = false;
            IsTutorialPhase = true;

            MainAudioPlayer.PlayBackgroundMusic(BackgroudMusicAudioClip());
            SetupGui();
            OnGameTutorialStart();
        }

        public void TriggerEndTutorial()
        {
            IsTutorialPhase = false;

            OnGameTutorialEnd();
            SetTopBarActive(true);
            OnGameStart();
        }

        /// <summary>
        /// Called by the mini-game states on pause and on resume.
        /// </summary>
        public void SetGamePaused(bool paused)
        {
            GamePaused = paused;

            if (paused)
            {
                OnGamePause();
            }
            else
            {
                OnGameResume();
            }
        }

        /// <summary>
        /// Called by the game-over state.
        /// </summary>
        public void EndGame()
        {
            GamePaused = true;

            SetTopBarActive(false);
            OnGameOver();
        }

        protected void TriggerGameOver(float delay)
        {
            StartCoroutine(FireGameOver(delay));
        }

        private IEnumerator FireGameOver(float delay)
        {
            yield return new WaitForSeconds(delay);
            StateManager.FireAction(MiniGameAction.GameOver);
        }

        #endregion

        #region Music

        protected void PlayBackgroundMusic(bool play)
        {
            if (play)
            {
                MainAudioPlayer.UnpauseBackgroudMusic();
            }
            else
            {
                PauseBackgroundMusic();
            }
        }

        protected void PauseBackgroundMusic()
        {
            MainAudioPlayer.PauseBackgroudMusic();
        }

        #endregion

        #region Hooks

        protected virtual AudioClip BackgroudMusicAudioClip()
        {
            return null;
        }

        protected virtual AudioClip GameOverFailSound
        {
            get { return null; }
        }

        protected virtual AudioClip HighScoreSound
        {
            get { return null; }
        }

        protected virtual void OnMonoAwake()
        {
        }

        protected virtual void OnMonoStart()
        {
        }

        protected virtual void OnMonoDestroy()
        {
        }

        protected virtual void OnGameTutorialStart()
        {
        }

        protected virtual void OnGameTutorialEnd()
        {
        }

        protected virtual void OnGameStart()
        {
        }

        protected virtual void OnGameUpdate()
        {
        }

        protected virtual void OnGameFixedUpdate()
        {
        }

        protected virtual void OnGamePause()
        {
        }

        protected virtual void OnGameResume()
        {
        }

        protected virtual void OnGameOver()
        {
        }

        protected virtual void SetupGui()
        {
        }

        protected virtual void BreakDownGui()
        {
        }

        protected virtual void SetTopBarActive(bool active)
        {
        }

        #endregion
    }
}
