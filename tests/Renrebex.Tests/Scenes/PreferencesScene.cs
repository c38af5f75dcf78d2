/*
 * Builds the preferences scene as the scene holds it, each time "Preferences" loads: the
 * PreferencesUIController with its log-level dropdown and show-debug toggle, and the buttons whose
 * clicks call its test money, energy, crash and close methods. A test registers it from
 * TestGame.Boot's setup: TestGame.Boot(PreferencesScene.Register).
 */
using Renrebex.MiniGameTemplate;
using UnityEngine;
using UnityEngine.UI;

namespace Renrebex.Tests
{
    public static class PreferencesScene
    {
        public static void Register()
        {
            TestGame.OnSceneLoad(Level.Preferences.Name, () => Build());
        }

        public static PreferencesUIController Build()
        {
            GameObject canvas = new GameObject("PreferencesCanvas");
            canvas.SetActive(false);
            PreferencesUIController preferences = canvas.AddComponent<PreferencesUIController>();
            preferences.LogLevelDropdown = MainScene.Child(canvas, "LogLevelDropdown").AddComponent<Dropdown>();
            TestGame.Set(preferences, "ShowDebugInGame", MainScene.Child(canvas, "ShowDebugInGame").AddComponent<Toggle>());
            MenuScene.Button(canvas, "MoneyButton", preferences.GivePlentyOfMoney);
            MenuScene.Button(canvas, "NoMoneyButton", preferences.TakeAllOfMoney);
            MenuScene.Button(canvas, "EnergyButton", preferences.OnEnergyFill);
            MenuScene.Button(canvas, "CrashButton", preferences.CrashTest);
            MenuScene.Button(canvas, "CloseButton", preferences.Close);
            canvas.SetActive(true);
            return preferences;
        }
    }
}
