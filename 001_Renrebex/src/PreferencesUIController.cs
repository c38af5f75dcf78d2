/*
 * Preferences panel for the log level and the show-debug-in-game flag, plus test actions for
 * money, energy and a crash. Both settings live in UserPrefs under the same keys the debug panel
 * uses, so a change in either panel is seen by the other. The static Init applies the stored log
 * level at startup. Awake builds the dropdown from the enum and selects the current level, and the
 * toggle is written back only when Close runs.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

using Renrebex.Util;
using Renrebex.MiniGameTemplate;


public class PreferencesUIController : UIBehaviour
{
    private static string Tag = "PreferencesUIController";

    [SerializeField]
    public Dropdown LogLevelDropdown;

    [SerializeField]
    private Toggle ShowDebugInGame;

    private O7Log.LogLevel[] LogLevels;
    private string[] LogLevelsLabels;
    private static O7Log.LogLevel DefaultLogLevel = O7Log.LogLevel.DEBUG;

    public static bool IsShowDebugInGame
    {
        get { return UserPrefs.GetBool("minigametemplate.showDebugInGame", false); }
        set { UserPrefs.SetBool("minigametemplate.showDebugInGame", value); }
    }

    public static void Init()
    {
        ReadLogLevel();
    }

    #region Logging
    private static void ReadLogLevel()
    {
        // A missing key falls back to DEBUG, and the stored int is cast straight back to the enum.
        O7Log.Level = (O7Log.LogLevel)UserPrefs.GetInt("minigametemplate.logLevel", (int)DefaultLogLevel);
    }

    private void SaveLogLevel()
    {
        UserPrefs.SetInt("minigametemplate.logLevel", (int)O7Log.Level);
    }
    #endregion

    protected override void Awake()
    {
        base.Awake();

        LoadLogLevels();
        InitLogLevelDropdown();
        LoadFromPrefs();
    }

    #region UI stuff
    private void LoadLogLevels()
    {
        // Dropdown index i maps to LogLevels[i], the enum values in the order GetValues returns
        // them.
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
        // IndexOf gives -1 when the current level isn't one of the enum's defined values.
        LogLevelDropdown.value = Array.IndexOf(LogLevels, O7Log.Level);
    }

    public void GivePlentyOfMoney()
    {
        SetBalance(1000);
    }

    public void TakeAllOfMoney()
    {
        SetBalance(0);
    }

    public void CrashTest()
    {
        throw new Exception("Crash test");
    }

    public void SendLogs()
    {
    }

    public void Close()
    {
        // Saves the toggle before closing, because this is the only place it is persisted.
        SaveToPrefs();
        Main.Instance.GameStateManager.FireAction(GameAction.Close);
    }

    /// <summary>
    /// Positive amounts are added to the balance and announce a reward, so 1000 on a balance of 250
    /// gives 1250. Zero clears the balance, and negative amounts change nothing.
    /// </summary>
    private void SetBalance(int amount)
    {
        if(amount > 0)
        {
            Main.Instance.CurrencyManager.Balance += amount;
            Main.Instance.DialogStateManager.AutoOpenRewardDialog(
                new RewardData(amount, "Balance: "));
        } 
        else if(amount == 0)
        {
            Main.Instance.CurrencyManager.Balance = 0;
        }
    }

    // prefs

    private void LoadFromPrefs()
    {
        ShowDebugInGame.isOn = IsShowDebugInGame;
    }

    private void SaveToPrefs()
    {
        IsShowDebugInGame = ShowDebugInGame.isOn;
    }

    public void SetLogLevel(int logLevel)
    {
        // The index comes from the dropdown and must lie within LogLevels; the level applies at
        // once and is saved.
        O7Log.Level = LogLevels[logLevel];
        SaveLogLevel();
    }

    public void OnEnergyFill()
    {
        Main.Instance.EnergyController.FillAllCells();
    }
    #endregion
}
