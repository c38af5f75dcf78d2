/*
 * Debug panel that shows or hides its content, edits the log level and the show-debug-in-game
 * flag, and triggers test actions for energy, reminders, a test scene and a crash. It reads and
 * writes the same UserPrefs keys as the preferences panel. Awake fills the dropdown and toggle
 * from the values in effect at that moment. Initialize, called separately, hides the panel and
 * then applies the stored log level, which doesn't update a dropdown that is already built.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

using Renrebex.Util;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGame.DiscSlide;

namespace Renrebex.MiniGameTemplate.UI.Controller
{
    public class DebugController : UIBehaviour
    {
        #region Components

        [SerializeField] private Canvas Canvas;
        [Header("Components")]
        [SerializeField] private GameObject PanelContent;

        [SerializeField]
        public Dropdown LogLevelDropdown;

        [SerializeField]
        private Toggle ShowDebugInGame;

        [SerializeField]
        private Text DebugText;

        private O7Log.LogLevel[] LogLevels;
        private string[] LogLevelsLabels;
        private static O7Log.LogLevel DefaultLogLevel = O7Log.LogLevel.DEBUG;

        public static string Tag { get { return "DebugController"; } }

        public static bool IsShowDebugInGame
        {
            get { return UserPrefs.GetBool("minigametemplate.showDebugInGame", false); }
            set { UserPrefs.SetBool("minigametemplate.showDebugInGame", value); }
        }

        public static bool BonusMovesEnabled
        {
            get { return UserPrefs.GetBool(UserPrefsKeys.BonusMovesEnabled, true); }
            set { UserPrefs.SetBool(UserPrefsKeys.BonusMovesEnabled, value); }
        }
        #endregion

        /// <summary>
        /// Mirrors whether PanelContent is shown; only SetDebugActive changes it.
        /// </summary>
        public bool DebugActive { get; private set; }
        public void Initialize()
        {
            SetDebugActive(false);

            ReadLogLevel();
        }

        #region UI Calls
        public void OnReset()
        {

        }

        /// <summary>
        /// Shows the current level, the moves left and the dynamic difficulty values of the game.
        /// </summary>
        public void RefreshText()
        {
            GameController game = GameController.Instance;
            DebugText.text = "Level: " + game.LevelsController.CurrentLevel
                + "\nMoves left: " + game.PlayerController.MovesLeft
                + "\nMoves modifier: " + game.LevelsController.MovesModifier
                + "\nLost count: " + game.PlayerController.LostCount;
        }

        /// <summary>
        /// Hiding the panel saves the toggle, so Initialize and OnDebugClose both persist it;
        /// showing the panel saves nothing.
        /// </summary>
        public void SetDebugActive(bool active)
        {
            DebugActive = active;
            PanelContent.SetActive(DebugActive);

            if (!active)
            {
                SaveToPrefs();
            }
        }

        public void OnLogLevel(int index)
        {
            // The index is the dropdown position and maps into LogLevels, which Awake must already
            // have filled; the new level applies immediately and is stored.
            O7Log.Level = LogLevels[index];
            SaveLogLevel();
        }

        public void OnButtonFillEnergy()
        {
            Main.Instance.EnergyController.FillAllCells();
        }

        public void OnButtonDrainEnergy()
        {
            Main.Instance.EnergyController.EmptyAllCells();
        }

        /// <summary>
        /// Forwards the flag to the energy controller's fast-fill switch.
        /// </summary>
        public void OnButtonSetFastForward(bool enabled)
        {
            Main.Instance.EnergyController.EnableFastFillTime(enabled);
        }

        public void OnSendLogs()
        {
        }

        public void OnCrashTest()
        {
            // Throws every time it is called, so any caller gets an exception with the message
            // "Crash test".
            throw new Exception("Crash test");
        }

        public void OnTestScene()
        {
            Main.Instance.GameStateManager.FireAction(GameAction.OpenTestScene);
        }
        /// <summary>
        /// The three reminder buttons only forward to the main game logic's test setters.
        /// </summary>
        public void OnLocalReminderEnergyFull()
        {
            Main.Instance.MainGameLogic.SetReminderEnergyFullTest();
        }
        public void OnLocalReminderPostponed1()
        {
            Main.Instance.MainGameLogic.SetReminderPostponed1Test();
        }
        public void OnLocalReminderPostponed2()
        {
            Main.Instance.MainGameLogic.SetReminderPostponed2Test();
        }

        public void OnDebugClose()
        {
            SetDebugActive(false);
        }
        #endregion

        #region Logging

        protected override void Awake()
        {
            base.Awake();
            LoadLogLevels();
            InitLogLevelDropdown();
            LoadFromPrefs();
        }

        private static void ReadLogLevel()
        {
            // A missing key falls back to DEBUG.
            O7Log.Level = (O7Log.LogLevel) UserPrefs.GetInt("minigametemplate.logLevel", (int)DefaultLogLevel);
        }

        private void SaveLogLevel()
        {
            UserPrefs.SetInt("minigametemplate.logLevel", (int)O7Log.Level);
        }
        #endregion

        private void LoadLogLevels()
        {
            // Builds parallel arrays, so dropdown entry i is level LogLevels[i] with the label
            // LogLevelsLabels[i].
            LogLevels = Enum.GetValues(typeof(O7Log.LogLevel)) as O7Log.LogLevel[];
            LogLevelsLabels = new string[LogLevels.Length];

            for (int i = 0; i < LogLevels.Length; i++)
            {
                O7Log.LogLevel logLevel = LogLevels[i];
                string label = Enum.GetName(typeof(O7Log.LogLevel), logLevel);
                LogLevels[i] = logLevel;
                LogLevelsLabels[i] = label;
            }
        }

        private void InitLogLevelDropdown()
        {
            List<Dropdown.OptionData> logLevels = new List<Dropdown.OptionData>(LogLevels.Length);

            for (int i = 0; i < LogLevels.Length; i++)
            {
                Dropdown.OptionData logLevel = new Dropdown.OptionData(LogLevelsLabels[i]);
                logLevels.Add(logLevel);
            }

            LogLevelDropdown.options = logLevels;
            // Selects the entry for the level in effect now; IndexOf returns -1 if that level
            // isn't a defined enum value.
            LogLevelDropdown.value = Array.IndexOf(LogLevels, O7Log.Level);
        }

        private void LoadFromPrefs()
        {
            // The toggle starts from the stored flag and is written back only when the panel is
            // hidden.
            ShowDebugInGame.isOn = IsShowDebugInGame;
        }

        private void SaveToPrefs()
        {
            IsShowDebugInGame = ShowDebugInGame.isOn;
        }
    }
}
