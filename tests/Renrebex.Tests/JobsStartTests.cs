/*
 * One test for each job of the start and the app's lifecycle (jobs.md, section A): the boot from
 * the startup scene, the frame loop, pause and resume, the back button, the quit and the touch
 * routing.
 */
using System.Collections.Generic;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.Util;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using Assert = Xunit.Assert;

namespace Renrebex.Tests
{
    public class JobsStartTests
    {
        private static Touch Finger(Vector2 position, TouchPhase phase)
        {
            return new Touch { fingerId = 0, position = position, phase = phase };
        }

        [Fact]
        public void Job01_Boot_LoadsMainAndMenu_InitialisesEveryManager_AndEntersTheMenu()
        {
            // The engine's part, as the start program plays it: the startup object of the first
            // scene, and Main with the main scene's objects when "MainScene" loads.
            EngineHost.Reset();
            EngineHost.SetBuildScenes(TestGame.BuildScenes);
            AndroidDevice.Device device = AndroidDevice.Device.Install();
            device.commitUserState("{\"" + UserPrefsKeys.UserPrefsTutorialDone + "\":true}");
            UserPrefs.SetInt("minigametemplate.logLevel", (int) O7Log.LogLevel.WARN);
            UserPrefs.SetInt("balance", 250);
            // One cell full and the next filling for 45 minutes: the time away fills it (30 minutes a cell).
            UserPrefs.SetInt(UserPrefsKeys.NumOfFullCellsKey, 1);
            UserPrefs.SetInt(UserPrefsKeys.CellFillStartTimeKey, (int) System.DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 45 * 60);
            MgtGameStateManager.BlockUpdatesOnStart = true;
            TestGame.OnSceneLoad("MainScene", () =>
            {
                MainScene.Build();
                MainScene.BuildMain();
            });
            MenuScene.Register();
            new GameObject("StartUpController").AddComponent<StartUpController>();

            List<int> progress = new List<int>();
            for (int frame = 0; frame < 10; frame++)
            {
                EngineHost.RunFrame();
                progress.Add(device.SplashProgress);
            }

            // Half way once the main scene is in, full once the menu is in, then hidden.
            Assert.Contains(50, progress);
            Assert.Equal(100, device.SplashProgress);
            Assert.True(device.SplashHidden);
            Assert.False(MgtGameStateManager.BlockUpdatesOnStart);
            Assert.True(Object.FindObjectOfType<StartUpController>() == null);

            // Main came with the main scene and outlives the menu's load.
            Main main = Main.Instance;
            Assert.Equal("Menu", SceneManager.GetActiveScene().name);
            Assert.True(main != null);
            Assert.NotNull(GameObject.Find("NativeInterface"));
            Assert.True(main.UserState.TutorialDone);
            Assert.True(main.LevelsManager.LevelCount > 0);
            Assert.Equal(O7Log.LogLevel.WARN, O7Log.Level);
            Assert.True(main.AdManager.AdsEnabled);
            Assert.True(device.BannerVisible);
            Assert.Equal(250, main.CurrencyManager.Balance);
            Assert.Equal(2, main.EnergyController.NumOfFullCells);

            Assert.Same(main.GameStateManager.MenuState, main.GameStateManager.CurrentState);
            Assert.Same(Object.FindObjectOfType<MenuUIController>(), main.GameStateManager.MenuState.MenuUIController);
        }

        [Fact]
        public void Job02_FrameLoop_AdvancesTheStateMachines_ThenEnergyAndTheAdCounter()
        {
            Main main = TestGame.BootScenes(() => MgtGameStateManager.BlockUpdatesOnStart = true);
            MgtGameStateManager game = main.GameStateManager;
            List<int> filling = new List<int>();
            main.EnergyController.OnCellProgressUpdated += (cell, progress) => filling.Add(cell);
            main.EnergyController.EmptyAllCells();

            // While the start blocks updates, no state is entered.
            EngineHost.RunFrames(3);
            Assert.Null(game.CurrentState);

            MgtGameStateManager.BlockUpdatesOnStart = false;
            EngineHost.RunFrames(3);
            Assert.Same(game.MenuState, game.CurrentState);

            // Each frame the energy refill reports the filling cell.
            Assert.True(filling.Count >= 2);
            Assert.Equal(0, filling[0]);

            // The menu asked for an interstitial on entry; four frames later the counter has run
            // out, so a pause is no longer taken for the interstitial.
            EngineHost.RunFrames(4);
            EngineHost.SetApplicationPause(true);
            Assert.False(main.AdManager.IsInterstitialVisible);
            EngineHost.SetApplicationPause(false);

            // The menu opens a dialog queued for the common rooms in the next frame.
            main.DialogStateManager.AutoOpenDialogOnCommonRooms(main.DialogStateManager.NoInternetConnectionDialogState);
            EngineHost.RunFrame();
            Assert.Same(main.DialogStateManager.NoInternetConnectionDialogState, main.DialogStateManager.CurrentState);

            // One action is taken per update; the update's end frees the next.
            Assert.True(game.FireAction(GameAction.DisableAds));
            Assert.False(game.FireAction(GameAction.OpenPreferences));
            EngineHost.RunFrame();

            // A change that loads a level refuses actions until the level is in; the scene state
            // machine follows it.
            Assert.True(game.FireAction(GameAction.OpenPreferences));
            EngineHost.RunFrame();
            Assert.Same(game.MenuState, game.CurrentState);
            Assert.False(game.FireAction(GameAction.Close));
            EngineHost.RunFrame();
            Assert.Same(game.PreferencesState, game.CurrentState);
            Assert.Same(main.SceneStateManager.AngelaHideSceneState, main.SceneStateManager.CurrentState);
        }

        [Fact]
        public void Job03_PauseAndResume_MarkTheInterstitial_CloseTheNativeDialog_AndSetReminders()
        {
            Main main = TestGame.BootScenes();
            MgtDialogStateManager dialogs = main.DialogStateManager;
            Assert.True(dialogs.OpenDialog(dialogs.NoInternetConnectionDialogState));
            EngineHost.RunFrame();
            NativeDialogState native = new NativeDialogState(dialogs);
            Assert.True(dialogs.OpenDialog(native));

            // A pause within four frames of an interstitial request is the interstitial showing.
            main.AdManager.ShowInterstitial();
            EngineHost.RunFrames(3);
            EngineHost.SetApplicationPause(true);
            Assert.True(main.AdManager.IsInterstitialVisible);
            Assert.Equal(2, TestGame.Device.Reminders.Count);
            EngineHost.RunFrame();
            Assert.Same(native, dialogs.CurrentState);

            // On resume the native dialog closes back to the dialog it covered.
            EngineHost.SetApplicationPause(false);
            EngineHost.RunFrame();
            Assert.Same(dialogs.NoInternetConnectionDialogState, dialogs.CurrentState);
        }

        [Fact]
        public void Job04_BackButton_GoesToTheOpenDialog_ElseTheRunningMiniGame()
        {
            Main main = TestGame.Play(2);
            EngineHost.RunFrames(3);
            Assert.Same(main.MiniGameStateManager.MiniGamePlayState, main.MiniGameStateManager.CurrentState);

            // In play, back pauses the game and asks whether to leave.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Same(main.MiniGameStateManager.MiniGamePauseState, main.MiniGameStateManager.CurrentState);
            Assert.Same(main.DialogStateManager.ExitConfirmationDialogState, main.DialogStateManager.CurrentState);

            // With the dialog open, back goes to the dialog, which closes and resumes play.
            EngineHost.RunFrame();
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Null(main.DialogStateManager.CurrentState);
            Assert.Same(main.MiniGameStateManager.MiniGamePlayState, main.MiniGameStateManager.CurrentState);
            Assert.Same(main.GameStateManager.MiniGameState, main.GameStateManager.CurrentState);
        }

        [Fact]
        public void Job05_Quit_BackInTheMenuChangesToNoState_AndQuitsTheApp()
        {
            // Back elsewhere changes to a state (Job13); back in the menu changes to none.
            Main main = TestGame.Boot();
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.RunFrame();
            Assert.Null(main.GameStateManager.CurrentState);
            Assert.Same(main.GameStateManager.MenuState, main.GameStateManager.PreviousState);
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void Job06_TouchRouting_ByPriority_BlockedUnderDialogsAndAfterALevelLoad()
        {
            Main main = TestGame.BootScenes();
            MgtDialogStateManager dialogs = main.DialogStateManager;
            main.UserState.TutorialDone = true;
            main.LevelsManager.LevelsController.CurrentPlayingLevel = 2;
            Assert.True(main.GameStateManager.FireAction(GameAction.StartLevel));
            // The screen point of the level's disc at (-1.5, -2), under the scene's camera.
            Vector2 disc = new Vector2(252, 576);
            EngineHost.RunFrame();

            // A touch in the frame the level loads is ignored.
            EngineHost.SetTouches(Finger(disc, TouchPhase.Began));
            EngineHost.RunFrame();
            TouchController touch = GameController.Instance.TouchController;
            Assert.Null(touch.PressedPogController);

            // The next one passes the GUI (5) and reaches the mini-game (6), which picks the disc.
            EngineHost.SetTouches(Finger(disc, TouchPhase.Began));
            EngineHost.RunFrame();
            Assert.NotNull(touch.PressedPogController);
            EngineHost.SetTouches(Finger(disc, TouchPhase.Ended));
            EngineHost.RunFrame();
            Assert.Null(touch.PressedPogController);

            // The mouse turns into the same touches.
            EngineHost.SetMouse(disc, true);
            EngineHost.RunFrame();
            Assert.NotNull(touch.PressedPogController);
            EngineHost.SetMouse(disc, false);
            EngineHost.RunFrame();
            Assert.Null(touch.PressedPogController);

            // No touch reaches the mini-game under a uGUI dialog, nor under the touch blocker (1)
            // of a native dialog that took its place.
            Assert.True(dialogs.OpenDialog(dialogs.NewGameDialogState));
            EngineHost.RunFrame();
            EngineHost.SetTouches(Finger(disc, TouchPhase.Began));
            EngineHost.RunFrame();
            Assert.Null(touch.PressedPogController);
            Assert.True(dialogs.OpenDialog(new NativeDialogState(dialogs)));
            EngineHost.RunFrames(2);
            EngineHost.SetTouches(Finger(disc, TouchPhase.Began));
            EngineHost.RunFrame();
            Assert.Null(touch.PressedPogController);

            Assert.True(dialogs.CloseCurrentDialogIfPresent());
            EngineHost.RunFrames(2);
            EngineHost.SetTouches(Finger(disc, TouchPhase.Began));
            EngineHost.RunFrame();
            Assert.NotNull(touch.PressedPogController);

            // A GUI element held still past the timeout is let go; pressed again, it is held afresh.
            var gui = Renrebex.MiniGameTemplate.Input.Touch.GUITouchController.Instance;
            void Hold(TouchPhase phase) => gui.HandleTouch(new Renrebex.MiniGameTemplate.Input.Touch.TouchWrapper(Finger(disc, phase)));
            gui.GUICamera = Camera.main;
            Collider element = new GameObject("Element").AddComponent<Collider>();
            element.transform.position = Camera.main.ScreenToWorldPoint(disc);
            int ups = 0;
            gui.RegisterTouchUpEvent(element, collider => ups++);
            Hold(TouchPhase.Began);
            for (float held = 0; held < 2.1f; held += Time.deltaTime)
            {
                Hold(TouchPhase.Stationary);
            }
            Assert.Equal(1, ups);
            gui.ResetTouches();
            Hold(TouchPhase.Began);
            Hold(TouchPhase.Stationary);
            Assert.Equal(1, ups);
            gui.UnregisterTouchUpEvent(element);
        }
    }
}
