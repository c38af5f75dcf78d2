/*
 * One test for each job of the screens (jobs.md, section B): the menu, playing from the menu, the
 * level map, starting a level from it, the level-up after a win, the info links, the preferences,
 * the debug overlay, the test scene and the native settings from the menu and the map.
 */
using System;
using Renrebex.Audio;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState.Rewards;
using Renrebex.MiniGameTemplate.UI;
using Renrebex.MiniGameTemplate.UI.Controller;
using Renrebex.MiniGameTemplate.UI.LevelTree;
using Renrebex.UI;
using Renrebex.Util;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;
using Object = UnityEngine.Object;

namespace Renrebex.Tests
{
    public class JobsScreensTests
    {
        /// <summary>
        /// Takes the first Transform in parent.GetComponentsInChildren whose name matches exactly
        /// and returns its GameObject. With no match, Array.Find gives null and reading gameObject
        /// throws, so the test fails at the lookup itself.
        /// </summary>
        private static GameObject Find(Component parent, string name)
        {
            return Array.Find(parent.GetComponentsInChildren<Transform>(), child => child.name == name).gameObject;
        }

        /// <summary>
        /// Reads the sound controller's member named LevelTreeBackgroundMusicEvent by name through
        /// TestGame.Get. Job09 uses it to check that the map music plays once the map is open.
        /// </summary>
        private static AudioEvent MapMusic(Main main)
        {
            return TestGame.Get<AudioEvent>(main.SoundController, "LevelTreeBackgroundMusicEvent");
        }
        /// <summary>
        /// Boots into the menu with two full cells stored. It then checks the menu's state on
        /// entry, and how the remove-ads button reacts to the ads flag, to the DisableAds action
        /// and to a purchase.
        /// </summary>
        [Fact]
        public void Job07_Menu_RequestsAnInterstitial_FollowsAdsAndPurchases_ShowsEnergyAndMusic()
        {
            // Out of a full energy, the menu shows the refill timer instead of the full label.
            Main main = TestGame.BootScenes(() => UserPrefs.SetInt(UserPrefsKeys.NumOfFullCellsKey, 2));
            MenuUIController menu = main.GameStateManager.MenuState.MenuUIController;
            Button removeAds = TestGame.Get<Button>(menu, "RemoveAdsButton");
            // Entering the menu counts one interstitial request on the device.
            Assert.Equal(1, TestGame.Device.InterstitialsShown);
            Assert.False(TestGame.Get<Text>(menu, "EnergyFull").gameObject.activeSelf);
            Assert.True(TestGame.Get<EnergyTimeController>(menu, "EnergyTimer").gameObject.activeSelf);
            Assert.True(TestGame.Get<AudioEvent>(menu, "MenuBackgroundMusic").IsPlaying);

            // The remove-ads button shows once purchases are ready and follows the ads flag.
            Assert.True(removeAds.gameObject.activeSelf);
            // The button follows EnableAds directly: setting the flag to false hides it with no
            // frame run.
            main.UserState.EnableAds = false;
            Assert.False(removeAds.gameObject.activeSelf);
            // After a finished purchase, failed here, it is set from the stored flag again.
            main.UserState.EnableAds = true;
            // The flag is set back to true first, so the hiding seen next comes from the
            // DisableAds action alone. FireAction returns true when the action is taken.
            Assert.True(main.GameStateManager.FireAction(GameAction.DisableAds));
            Assert.False(removeAds.gameObject.activeSelf);
            // The purchase ends in failure here. After one frame the button is set from EnableAds,
            // which is still true, so it shows again.
            main.IAPManager.BuyRemoveAds();
            EngineHost.RunFrame();
            Assert.True(removeAds.gameObject.activeSelf);
            // Without a news image the news button stays hidden (the image's arrival: Job42).
            Assert.False(TestGame.Get<Button>(menu, "GridButton").gameObject.activeSelf);
        }

        /// <summary>
        /// Runs the same flow twice, with the tutorial not done and then done. Each pass boots a
        /// fresh game, and both passes must end in MiniGameState with the mini-game machine in
        /// MiniGamePlayState.
        /// </summary>
        [Fact]
        public void Job08_PlayFromTheMenu_StartsTheTutorialOrTheMiniGame()
        {
            foreach (bool tutorialDone in new[] { false, true })
            {
                Main main = TestGame.BootScenes();
                main.UserState.TutorialDone = tutorialDone;
                MenuUIController menu = main.GameStateManager.MenuState.MenuUIController;
                AudioEvent music = TestGame.Get<AudioEvent>(menu, "MenuBackgroundMusic");
                EngineHost.Click(Find(menu, "GoButton"));
                // Runs one second of frames so the change from the menu to the mini-game can
                // finish before the states are read.
                EngineHost.RunFor(1);
                Assert.Same(main.GameStateManager.MiniGameState, main.GameStateManager.CurrentState);
                Assert.Same(main.MiniGameStateManager.MiniGamePlayState, main.MiniGameStateManager.CurrentState);
                // Compared with == rather than Assert.Null, so the check uses the object's own
                // equality. Under it, the menu music object counts as null once the menu has been
                // left.
                Assert.True(music == null);
            }
        }

        [Fact]
        public void Job09_LevelMap_FillsTheButtons_CentresOnTheLevel_SetsAdsRateAndMusic()
        {
            // Opens the map at level 12, so levels up to 12 read as unlocked or current and 13
            // reads as locked.
            Main main = TestGame.OpenMap(12);
            LevelTreeState map = main.GameStateManager.LevelTreeState;
            // On the map no level is being played, which CurrentPlayingLevel shows as -1.
            Assert.Equal(-1, main.LevelsManager.LevelsController.CurrentPlayingLevel);
            // Entering the map shows the rate prompt once.
            Assert.Equal(1, TestGame.Device.RatePrompts);
            Assert.True(MapMusic(main).IsPlaying);
            Assert.True(TestGame.Get<Button>(map.UiController, "RemoveAdsButton").gameObject.activeSelf);

            // Chunks of ten: the level's own chunk in the middle, Tom on the level's button.
            Assert.Equal(0, TestGame.Get<InfiniteScrollViewController>(map.UiController, "ScrollViewController").CurrentIndex);
            LevelButton current = LevelTreeScene.LevelButton(12);
            Assert.Equal(LevelButton.LevelButtonState.CurrentLevel, current.CurrentLevelButtonState);
            // Tom's animation object is parented to the current level's button, so its transform's
            // parent identifies where Tom stands.
            Assert.Same(current.transform, Object.FindObjectOfType<LevelTreeTomAnimationController>().transform.parent);
            Assert.Equal(LevelButton.LevelButtonState.UnlockedLevel, LevelTreeScene.LevelButton(11).CurrentLevelButtonState);
            // An unlocked level's button shows its number through AtlasInt: level 11 reads 11.
            Assert.Equal(11, TestGame.Get<AtlasInt>(LevelTreeScene.LevelButton(11), "LevelText").Number);
            LevelButton locked = LevelTreeScene.LevelButton(13);
            Assert.Equal(LevelButton.LevelButtonState.LockedLevel, locked.CurrentLevelButtonState);
            Assert.True(locked.LockIcon.enabled);
            // Level 2 is an ice level: its button shows the special icon instead of the number.
            LevelButton special = LevelTreeScene.LevelButton(2);
            Assert.True(TestGame.Get<SpecialIconController>(special, "SpecialIcon").gameObject.activeSelf);
            Assert.False(TestGame.Get<AtlasInt>(special, "LevelText").gameObject.activeSelf);

            // The top panel hides while a dialog is open.
            GameObject topPanel = TestGame.Get<RectTransform>(map.UiController, "TopPanel").gameObject;
            // Two frames are run after opening and after closing, so the dialog change is in
            // effect before the top panel is read.
            main.DialogStateManager.OpenDialog(main.DialogStateManager.NoInternetConnectionDialogState);
            EngineHost.RunFrames(2);
            Assert.False(topPanel.activeSelf);
            main.DialogStateManager.CloseCurrentDialogIfPresent();
            EngineHost.RunFrames(2);
            Assert.True(topPanel.activeSelf);
        }

        /// <summary>
        /// The button's action waits before it acts. The level is only entered between 0.4 and 0.7
        /// seconds after the click, and a click without energy turns into the out-of-energy dialog
        /// after the same wait.
        /// </summary>
        [Fact]
        public void Job10_StartALevelFromTheMap_AfterTheDelay_OnlyWithEnergy()
        {
            Main main = TestGame.OpenMap(12);
            MgtGameStateManager states = main.GameStateManager;

            // Out of energy, the click opens the out-of-energy dialog after the delay and the map stays.
            main.EnergyController.EmptyAllCells();
            EngineHost.Click(TestGame.Get<GameActionButton>(LevelTreeScene.LevelButton(12), "Button").gameObject);
            EngineHost.RunFor(0.6f);

            Assert.Same(main.DialogStateManager.OutOfEnergyDialogState, main.DialogStateManager.CurrentState);
            Assert.Same(states.LevelTreeState, states.CurrentState);
            // Once the wait is over the touch blocker is off again, so the map takes touches while
            // the dialog is open.
            Assert.False(TestGame.Get<GameObject>(states.LevelTreeState.UiController, "BlockTouchButton").activeSelf);

            // With energy, the clicked level starts and is saved as the level being played.
            main.DialogStateManager.CloseCurrentDialogIfPresent();
            main.EnergyController.FillAllCells();
            EngineHost.RunFrames(2);
            EngineHost.Click(TestGame.Get<GameActionButton>(LevelTreeScene.LevelButton(11), "Button").gameObject);
            // At 0.4 seconds the map is still current; 0.3 seconds later, 0.7 in all, the
            // mini-game is.
            EngineHost.RunFor(0.4f);
            Assert.Same(states.LevelTreeState, states.CurrentState);
            EngineHost.RunFor(0.3f);
            Assert.Same(states.MiniGameState, states.CurrentState);
            Assert.Equal(11, main.UserState.CurrentPlayingLevel);

            // StartLevel starts at once.
            main = TestGame.OpenMap(12);
            states = main.GameStateManager;
            // The second argument is the level to start, and no button wait applies, so two frames
            // are enough.
            Assert.True(states.FireAction(GameAction.StartLevel, 5));
            EngineHost.RunFrames(2);
            Assert.Same(states.MiniGameState, states.CurrentState);
            Assert.Equal(5, main.UserState.CurrentPlayingLevel);
        }

        /// <summary>
        /// Starts level 3 from the map, wins it, and follows what the game does next, up to level 4
        /// starting by itself.
        /// </summary>
        [Fact]
        public void Job11_LevelUpAfterAWin_OpensTheMapOutsidePreview_JumpsAndStartsTheNextLevel()
        {
            Main main = TestGame.OpenMap(3);
            MgtGameStateManager states = main.GameStateManager;
            Assert.True(states.FireAction(GameAction.StartLevel, 3));
            EngineHost.RunFrames(3);
            GameController.Instance.LevelDone();
            // The wait is read from GameController's own NextLevelDelay plus half a second, so the
            // test keeps up if that delay changes.
            EngineHost.RunFor(TestGame.Get<float>(GameController.Instance, "NextLevelDelay") + 0.5f);

            // The map opens outside preview, where back does not lead to the menu.
            Assert.Same(states.LevelTreeState, states.CurrentState);
            // After a win, back leaves the map in place; from the menu-opened map it would lead
            // back to the menu.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Same(states.LevelTreeState, states.CurrentState);
            LevelTreeTomAnimationController tom = Object.FindObjectOfType<LevelTreeTomAnimationController>();
            Assert.Same(LevelTreeScene.LevelButton(3).transform, tom.transform.parent);

            // Tom jumps to the next level, which then starts.
            EngineHost.RunFor(2.5f);
            Assert.NotSame(LevelTreeScene.LevelButton(3).transform, tom.transform.parent);
            Assert.Equal(LevelButton.LevelButtonState.CurrentLevel, LevelTreeScene.LevelButton(4).CurrentLevelButtonState);
            EngineHost.RunFor(0.6f);
            Assert.Same(states.MiniGameState, states.CurrentState);
            Assert.Equal(4, main.UserState.CurrentPlayingLevel);
            // The win raises UserLevel to 4 as well as the level being played.
            Assert.Equal(4, main.UserState.UserLevel);
        }

        [Fact]
        public void Job12_InfoMenu_OpensTheLinksOnline_AndTheNoInternetDialogOffline()
        {
            Main main = TestGame.OpenMap(1);
            // The info menu belongs to the map's MenuSelectionController, which reports whether it
            // is open through MenuOpen.
            MenuSelectionController selection = main.GameStateManager.LevelTreeState.MenuUiController;
            EngineHost.Click(Find(selection, "InfoButton"));
            Assert.True(selection.MenuOpen);
            foreach (string link in new[] { "EulaButton", "PrivacyButton", "RenrebexButton", "OthersButton" })
            {
                // A frame runs before each click so every link click is handled in its own frame.
                EngineHost.RunFrame();
                EngineHost.Click(Find(selection, link));
            }
            // Assert.Equal compares the two sequences element by element in order. The four clicks
            // must therefore open LevelTreeScene.Urls in exactly that order.
            Assert.Equal(LevelTreeScene.Urls, EngineHost.OpenedUrls);

            TestGame.Device.Online = false;
            EngineHost.RunFrame();
            EngineHost.Click(Find(selection, "EulaButton"));
            // Offline the count stays at 4, so no URL was opened; the no-internet dialog is shown
            // instead.
            Assert.Equal(4, EngineHost.OpenedUrls.Count);
            Assert.Same(main.DialogStateManager.NoInternetConnectionDialogState, main.DialogStateManager.CurrentState);
        }

        [Fact]
        public void Job13_Preferences_SaveLogLevelAndDebugFlag_TestButtons_NativeSettings_CloseAndBack()
        {
            Main main = TestGame.BootScenes();
            MgtGameStateManager states = main.GameStateManager;
            // The menu music is tracked by its AudioEventData rather than by an AudioEvent,
            // because Playing counts every playing event that uses this data.
            AudioEventData menuMusic = TestGame.Get<AudioEventData>(states.MenuState.MenuUIController, "MenuBackgroundMusicData");
            EngineHost.Click(Find(states.MenuState.MenuUIController, "PreferencesButton"));
            EngineHost.RunFrames(3);
            Assert.Same(states.PreferencesState, states.CurrentState);
            Assert.Equal(0, Playing(menuMusic));
            PreferencesUIController preferences = Object.FindObjectOfType<PreferencesUIController>();

            // SetLogLevel takes a position in the list of LogLevel values, not the value itself,
            // so Array.IndexOf turns WARN into its position.
            preferences.SetLogLevel(Array.IndexOf(Enum.GetValues(typeof(O7Log.LogLevel)), O7Log.LogLevel.WARN));
            // The stored value is the enum's int under the key; the default of -1 would show that
            // nothing was saved.
            Assert.Equal((int) O7Log.LogLevel.WARN, UserPrefs.GetInt("minigametemplate.logLevel", -1));

            int balance = main.CurrencyManager.Balance;
            // The test-money button adds exactly 1000 to the balance.
            EngineHost.Click(Find(preferences, "MoneyButton"));
            Assert.Equal(balance + 1000, main.CurrencyManager.Balance);
            main.EnergyController.EmptyAllCells();
            EngineHost.Click(Find(preferences, "EnergyButton"));
            Assert.True(main.EnergyController.IsEnergyFull());
            // Assert.Throws<Exception> passes only for an exception of exactly type Exception, not
            // of a derived type.
            Assert.Throws<Exception>(() => preferences.CrashTest());
            Assert.True(states.FireAction(GameAction.NativeDevelSettings));
            // The NativeDevelSettings action shows the device's settings once.
            Assert.Equal(1, TestGame.Device.SettingsShown);

            // Back returns to the menu, where the reward of the test money opens.
            EngineHost.RunFrame();
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrames(3);
            Assert.Same(states.MenuState, states.CurrentState);
            // Exactly one menu music event plays again after returning, so the return does not
            // start a second copy.
            Assert.Equal(1, Playing(menuMusic));
            // The 1000 test coins opened a reward dialog on the return to the menu.
            Assert.IsType<RewardDialogState>(main.DialogStateManager.CurrentState);
            main.DialogStateManager.CloseCurrentDialogIfPresent();

            // Close saves the show-debug flag and returns too.
            Assert.True(states.FireAction(GameAction.OpenPreferences));
            EngineHost.RunFrames(3);
            // The preferences screen was left and opened again, so its controller is looked up
            // afresh rather than reusing the earlier reference.
            preferences = Object.FindObjectOfType<PreferencesUIController>();
            EngineHost.Click(Find(preferences, "ShowDebugInGame"));
            EngineHost.Click(Find(preferences, "CloseButton"));
            EngineHost.RunFrames(3);
            // The show-debug flag is a static on PreferencesUIController, saved when Close is
            // clicked.
            Assert.True(PreferencesUIController.IsShowDebugInGame);
            Assert.Same(states.MenuState, states.CurrentState);
        }

        [Fact]
        public void Job14_DebugOverlay_TogglesAndSavesLogLevelAndDebugFlag()
        {
            TestGame.BootScenes();
            // The debug overlay lives in the main scene; its panel shows and hides with the GUI
            // controller's toggle.
            DebugController debug = MainScene.DebugOverlay();
            GameObject panel = TestGame.Get<GameObject>(debug, "PanelContent");
            MainSceneGuiController.Instance.OnButtonToggleDebug();
            Assert.True(panel.activeSelf);

            // Its energy (Job40) and reminder (Job46) buttons are driven in their jobs' tests.
            debug.OnLogLevel(Array.IndexOf(Enum.GetValues(typeof(O7Log.LogLevel)), O7Log.LogLevel.ERROR));
            Assert.Equal((int) O7Log.LogLevel.ERROR, UserPrefs.GetInt("minigametemplate.logLevel", -1));
            EngineHost.Click(Find(debug, "ShowDebugInGame"));
            // The second toggle hides the panel again, and the flag set by the click stays saved
            // in DebugController.IsShowDebugInGame.
            MainSceneGuiController.Instance.OnButtonToggleDebug();
            Assert.False(panel.activeSelf);
            Assert.True(DebugController.IsShowDebugInGame);
        }

        [Fact]
        public void Job15_TestScene_FromGameplay_IgnoresBack()
        {
            Main main = TestGame.BootScenes();
            MgtGameStateManager states = main.GameStateManager;
            // The mini-game is started by action first, so the test scene is opened from gameplay
            // rather than from the menu.
            Assert.True(states.FireAction(GameAction.StartMiniGame));
            EngineHost.RunFrames(3);
            MainScene.DebugOverlay().OnTestScene();
            EngineHost.RunFrames(3);
            Assert.Same(states.TestSceneState, states.CurrentState);
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrames(2);
            Assert.Same(states.TestSceneState, states.CurrentState);
            // Back neither leaves the test scene nor asks the app to quit, unlike back in the menu
            // (Job05).
            Assert.False(EngineHost.QuitRequested);
        }

        [Fact]
        public void Job16_NativeSettings_PauseTheMusic_AndRestoreItWhenClosed()
        {
            Main main = TestGame.BootScenes();
            MenuUIController menu = main.GameStateManager.MenuState.MenuUIController;
            AudioEvent menuMusic = TestGame.Get<AudioEvent>(menu, "MenuBackgroundMusic");
            // Clicking settings shows them at once and stops the menu music in the same call. The
            // music plays again after one frame, when the settings count as closed.
            EngineHost.Click(Find(menu, "SettingsButton"));
            Assert.Equal(1, TestGame.Device.SettingsShown);
            Assert.NotEqual(EAudioEventState.Playing, menuMusic.State);
            EngineHost.RunFrame();
            Assert.Equal(EAudioEventState.Playing, menuMusic.State);

            // On the map its music stops under the settings and comes back once; turned off, it stays off.
            main = TestGame.OpenMap(1);
            GameObject settings = Find(main.GameStateManager.LevelTreeState.UiController, "SettingsButton");
            EngineHost.Click(settings);
            // The map music is counted by its data: 0 while the settings are up, then exactly 1
            // after the next frame, so it comes back once and not twice.
            Assert.Equal(0, MapMusicPlaying(main));
            EngineHost.RunFrame();
            Assert.Equal(1, MapMusicPlaying(main));
            EngineHost.Click(settings);
            // Music is turned off on the device before the frames run. When the settings close,
            // the map music therefore stays at 0 while the settings count reaches 2.
            TestGame.Device.MusicEnabled = false;
            EngineHost.RunFrames(2);
            Assert.Equal(2, TestGame.Device.SettingsShown);
            Assert.Equal(0, MapMusicPlaying(main));
        }

        /// <summary>
        /// Counts playing events that use the map music's data, taken from the sound controller's
        /// LevelTreeBackgroundMusicData member.
        /// </summary>
        private static int MapMusicPlaying(Main main)
        {
            return Playing(TestGame.Get<AudioEventData>(main.SoundController, "LevelTreeBackgroundMusicData"));
        }

        /// <summary>
        /// Counts, over every AudioEvent found in the scene, those that are playing and whose Data
        /// member equals music. A count rather than a yes or no lets the tests see both silence (0)
        /// and a doubled track (2).
        /// </summary>
        private static int Playing(AudioEventData music)
        {
            return Array.FindAll(Object.FindObjectsOfType<AudioEvent>(),
                audio => audio.State == EAudioEventState.Playing && TestGame.Get<AudioEventData>(audio, "Data") == music).Length;
        }
    }
}
