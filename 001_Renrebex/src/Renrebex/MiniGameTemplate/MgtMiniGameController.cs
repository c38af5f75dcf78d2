/*
 * Base controller for template mini games. Awake copies the state manager, audio player and mini
 * game manager from the Main singleton before the base Awake runs, then registers with
 * MgtMainTouchController, and OnDestroy unregisters. Each touch goes to HandleTouch, which refuses
 * it while the game is paused and otherwise asks the subclass's OnGameTouchEvent whether the touch
 * is claimed. Starting the tutorial hands the score data to the GUI and then initialises,
 * positions and restarts it. Most GUI and lifecycle hooks are empty, and extending a game never
 * requires currency.
 */
using Renrebex.MiniGame;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.Input.Touch;
using Renrebex.Util;
using System;
using UnityEngine;

namespace Renrebex.MiniGameTemplate
{
    public abstract class MgtMiniGameController : MiniGameController, TouchController
    {
        public MinigameGUI Gui;

        public bool LevelEditor { get; set; }
        public bool gameWon = false;

        #region Public API

        public override bool HasEnoughCurrencyToExtendGame()
        {
            return true;
        }
        #endregion

        #region Mono

        protected override void Awake()
        {
            // Set before base.Awake so these references are already in place when the base class
            // runs its own Awake.
            StateManager = Main.Instance.MiniGameStateManager;
            MainAudioPlayer = Main.Instance.MainAudioPlayer;
            MiniGameManager = Main.Instance.MiniGameManager;

            base.Awake();

            // Paired with the unregister call in OnDestroy, so a destroyed controller stops
            // receiving touches.
            MgtMainTouchController.RegisterTouchController(this, 6);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            MgtMainTouchController.UnregisterTouchController(this);
        }

        #endregion

        #region GUI

        protected override void SetTopBarActive(bool active)
        {
        }

        protected override void SetupGui()
        {
            // Replaces the score update delegate with one that ignores its data, so score changes
            // trigger no GUI update from here.
            MiniGameStateData.MiniGameScoreData.UpdateScoreDelegate = (data) => {
            };
        }

        protected override void BreakDownGui()
        {
        }

        public override void StartTutorial()
        {
            base.StartTutorial();

            // ScoreData must be assigned before Init and Restart so the GUI has the current score
            // object when it resets.
            Gui.ScoreData = ScoreData;
            Gui.Init();
            Gui.PositionTopBar();
            Gui.Restart();
        }

        #endregion

        #region Touch

        /// <summary>
        /// Returns true if touch belongs to minigame.
        /// </summary>
        public virtual bool HandleTouch(TouchWrapper touch)
        {
            // Returning false leaves the touch unclaimed, so a paused game never consumes input.
            if (GamePaused)
            {
                return false;
            }
            return OnGameTouchEvent(touch);
        }

        /// <returns><code>true</code> if this touch belongs to this game.
        /// <code>false</code> if it belongs to another game.</returns>
        protected abstract bool OnGameTouchEvent(TouchWrapper touch);

        #endregion

        #region Non-API methods

        protected override AudioClip GameOverFailSound
        {
            get
            {
                return Main.Instance.AudioClips.GameOver;
            }
        }

        protected override AudioClip HighScoreSound
        {
            get
            {
                throw new NotSupportedException("Implementation missing");
            }
        }

        protected override void OnGameStart()
        {
        }

        protected override void OnMonoDestroy()
        {
        }

        protected override void OnGameOver()
        {
        }

        public virtual void ResetTouches()
        {
        }
        #endregion
    }
}
