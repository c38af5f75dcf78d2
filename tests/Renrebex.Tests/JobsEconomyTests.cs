/*
 * One test for each job of the economy, platform and services: energy, coins, ads, rewarded
 * videos, the remove-ads purchase, the rate-app prompt, reminders, audio, localization, the
 * mini-game list, clearing the preferences and the platform's plugins, each driven as the player
 * or the device reaches it.
 */
using System;
using System.IO;
using Ad;
using Renrebex.Audio;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGame.State.GameState;
using Renrebex.MiniGameTemplate;
using Renrebex.MiniGameTemplate.GameState.DialogState;
using Renrebex.MiniGameTemplate.UI.Controller;
using Renrebex.Sdk;
using Renrebex.Util;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Assert = Xunit.Assert;

namespace Renrebex.Tests
{
    public class JobsEconomyTests
    {
        [Fact]
        public void Job40_Energy_AGameOverSpendsACell_TheMapShowsTheRefill_DebugDrainFastFillAndFill()
        {
            Main main = TestGame.Play(3);
            MgtDialogStateManager dialogs = main.DialogStateManager;
            DebugController debug = MainScene.DebugOverlay();
            long now = DateTimeOffset.UtcNow.ToUnixTimeSeconds();

            // Closing the lose dialog, which the game opens out of moves, ends the game: a cell is
            // spent, saved with its refill's start.
            dialogs.OpenDialog(dialogs.LoseDialogState, GameController.Instance);
            EngineHost.RunFrame();
            Dialogs.Click("CloseButton");
            Assert.Equal(2, UserPrefs.GetInt(UserPrefsKeys.NumOfFullCellsKey, -1));
            Assert.InRange(UserPrefs.GetInt(UserPrefsKeys.CellFillStartTimeKey, 0), now, now + 1);

            // The game-over dialog leads to the map, whose energy view and timer show the refill.
            EngineHost.RunFor(1.5f);
            Dialogs.Click("ExitButton");
            EngineHost.RunFrames(5);
            EnergyCellController[] cells = main.GameStateManager.LevelTreeState.UiController.GetComponentsInChildren<EnergyCellController>();
            GameObject timer = GameObject.Find("EnergyTimer");
            Assert.Equal(new[] { true, true, false }, Array.ConvertAll(cells, cell => cell.Full));
            Assert.Contains(timer.GetComponentInChildren<Text>().text, new[] { "30:00", "29:59" });

            // The debug panel drains every cell; with fast fill the three refill in thirty seconds.
            debug.OnButtonDrainEnergy();
            debug.OnButtonSetFastForward(true);
            EngineHost.RunFrame();
            Assert.Equal(0, UserPrefs.GetInt(UserPrefsKeys.NumOfFullCellsKey, -1));
            Assert.All(cells, cell => Assert.False(cell.Full));
            Assert.Contains(timer.GetComponentInChildren<Text>().text, new[] { "0:30", "0:29" });

            // Filling them refills the view, and the map shows the energy full.
            debug.OnButtonFillEnergy();
            Assert.Equal(3, UserPrefs.GetInt(UserPrefsKeys.NumOfFullCellsKey, -1));
            Assert.All(cells, cell => Assert.True(cell.Full));
            Assert.False(timer.activeSelf);
            Assert.NotNull(GameObject.Find("EnergyFull"));
        }

        [Fact]
        public void Job41_Coins_ANewPlayerHas100_AndTheTestMoneyButtonsChangeAndSaveThem()
        {
            Main main = TestGame.Boot(PreferencesScene.Register);
            Assert.Equal(100, main.CurrencyManager.Balance);
            main.GameStateManager.FireAction(GameAction.OpenPreferences);
            EngineHost.RunFrames(3);

            EngineHost.Click(GameObject.Find("MoneyButton"));
            Assert.Equal(1100, main.CurrencyManager.Balance);
            Assert.Equal(1100, UserPrefs.GetInt("balance", 0));

            EngineHost.Click(GameObject.Find("NoMoneyButton"));
            Assert.Equal(0, UserPrefs.GetInt("balance", -1));
        }

        [Fact]
        public void Job42_Ads_BannerShows_ItsHeightIsZeroOffline_InterstitialCounts_NewsShowsItsImage()
        {
            string newsImage = Path.GetTempFileName();
            File.WriteAllBytes(newsImage, new byte[] { 1, 2, 3 });
            Main main = TestGame.BootScenes();
            Assert.True(TestGame.Device.BannerVisible);
            Assert.Equal(160, GameObject.Find("RemoveAdsButton").GetComponent<RectTransform>().anchoredPosition.y);

            // The device reports a downloaded news image: it loads and the news button shows it.
            GameObject.Find("NativeInterface").SendMessage("_OnManualNewsReady", newsImage);
            GameObject newsButton = GameObject.Find("GridButton");
            Assert.True(newsButton.activeSelf);
            Assert.Same(main.AdManager.ManualNewsImage, newsButton.GetComponentInChildren<RawImage>().texture);
            EngineHost.Click(newsButton);
            Assert.Equal(1, TestGame.Device.NewsShown);

            // Offline, the map places its remove-ads button as if no banner were there. Its entry
            // requests an interstitial (the visibility counter: Job02 and Job03).
            TestGame.Device.Online = false;
            main.GameStateManager.FireAction(GameAction.OpenLevelTree);
            EngineHost.RunFrames(3);
            Assert.Equal(2, TestGame.Device.InterstitialsShown);
            Assert.Same(main.GameStateManager.LevelTreeState, main.GameStateManager.CurrentState);
            Assert.Equal(0, GameObject.Find("RemoveAdsButton").GetComponent<RectTransform>().anchoredPosition.y);
            File.Delete(newsImage);
        }

        [Fact]
        public void Job43_RewardedVideo_WithoutTheReward_MoveEndsTheGame_HeartLeavesItOver()
        {
            // The rewards themselves: Job31 (two moves) and Job34 (a heart and a restart).
            Main main = TestGame.Play(3);
            MgtDialogStateManager dialogs = main.DialogStateManager;
            MiniGameStateManager miniGame = main.MiniGameStateManager;
            GameObject nativeInterface = GameObject.Find("NativeInterface");

            // The device reports a video closed without the reward: the game ends, a cell is spent
            // and game over follows.
            dialogs.OpenDialog(dialogs.LoseDialogState, GameController.Instance);
            EngineHost.RunFrame();
            Dialogs.Click("FreeButton");
            nativeInterface.SendMessage("_OnRewardedVideoClosed", "MOVE:false");
            Assert.Equal(2, main.EnergyController.NumOfFullCells);
            EngineHost.RunFor(1.5f);
            Assert.Same(miniGame.MiniGameGameOverState, miniGame.CurrentState);
            Assert.Same(dialogs.GameOverDialogState, dialogs.CurrentState);

            // Out of energy, Restart offers a video for a heart; without the reward the game stays over.
            main.EnergyController.EmptyAllCells();
            EngineHost.RunFrame();
            Dialogs.Click("RestartButton");
            EngineHost.RunFrame();
            Dialogs.Click("BuyButton");
            nativeInterface.SendMessage("_OnRewardedVideoClosed", "HEART:false");
            EngineHost.RunFrames(3);
            Assert.Same(miniGame.MiniGameGameOverState, miniGame.CurrentState);
            Assert.Same(dialogs.GameOverDialogState, dialogs.CurrentState);
            Assert.True(main.EnergyController.IsOutOfEnergy());
        }

        [Fact]
        public void Job44_RemoveAds_TheDialogShowsThePrice_BuyGoesToTheStore_FailureCloses_SuccessTurnsAdsOff()
        {
            Main main = TestGame.BootScenes();
            MgtDialogStateManager dialogs = main.DialogStateManager;
            GameObject removeAds = GameObject.Find("RemoveAdsButton");
            EngineHost.Click(removeAds);
            Assert.Same(dialogs.IAPDialogState, dialogs.CurrentState);
            Assert.Equal("$1.99", GameObject.Find("BuyButtonText").GetComponent<Text>().text);

            // Offline, Buy shows the device's no-internet dialog over this one.
            TestGame.Device.Online = false;
            Dialogs.Click("BuyButton");
            Assert.Equal(1, TestGame.Device.NoInternetDialogsShown);
            Assert.Same(dialogs.IAPDialogState, dialogs.CurrentState);
            EngineHost.RunFrame();

            // The store answers unpaid: the dialog closes and the ads stay.
            TestGame.Device.Online = true;
            Dialogs.Click("BuyButton");
            EngineHost.RunFrame();
            Assert.Null(dialogs.CurrentState);
            Assert.True(removeAds.activeSelf);
            Assert.True(TestGame.Device.BannerVisible);

            // Paid: ads turn off, the banner and the button hide, and the user state keeps it.
            TestGame.Device.PayingUser = true;
            EngineHost.Click(removeAds);
            Dialogs.Click("BuyButton");
            EngineHost.RunFrame();
            Assert.Null(dialogs.CurrentState);
            Assert.False(main.AdManager.AdsEnabled);
            Assert.False(TestGame.Device.BannerVisible);
            Assert.False(removeAds.activeSelf);
            Assert.Contains("\"discslide.enableAds\":false", TestGame.Device.UserState);
        }

        [Fact]
        public void Job45_RateApp_ShowsOnTheMapAtEachLevelThreshold_Once()
        {
            Main main = TestGame.BootScenes();

            int[] userLevels = { 9, 10, 10, 30, 50, 100, 100 };
            int[] prompts = { 0, 1, 1, 2, 3, 4, 4 };
            for (int i = 0; i < userLevels.Length; i++)
            {
                main.UserState.UserLevel = userLevels[i];
                main.GameStateManager.FireAction(GameAction.OpenLevelTree);
                EngineHost.RunFrames(3);
                Assert.Same(main.GameStateManager.LevelTreeState, main.GameStateManager.CurrentState);
                Assert.Equal(prompts[i], TestGame.Device.RatePrompts);
                main.GameStateManager.FireAction(GameAction.BackButton);
                EngineHost.RunFrames(3);
            }
        }

        [Fact]
        public void Job46_DebugButtonsAndAPauseSetTheReminders_OncePerBackgrounding()
        {
            TestGame.Boot(MainScene.Build);
            // The debug panel of a development build.
            DebugController debug = MainScene.DebugOverlay();

            debug.OnLocalReminderEnergyFull();
            debug.OnLocalReminderPostponed1();
            debug.OnLocalReminderPostponed2();
            Assert.Equal(new[] { "Your energy is full again. Come back and play!", "Your discs are waiting for you!", "New levels are waiting for you." },
                TestGame.Device.Reminders.ConvertAll(reminder => reminder.Text));
            Assert.All(TestGame.Device.Reminders, reminder => Assert.Equal(10, reminder.FireTimeSecs));

            // Out of energy, a pause reminds when the energy is full, then in one and three days
            // (with full energy only these two: Job03); another pause before a resume sets none.
            TestGame.Device.Reminders.Clear();
            Main.Instance.EnergyController.EmptyAllCells();
            long secondsUntilFull = Main.Instance.EnergyController.SecondsUntilEnergyFull();
            EngineHost.SetApplicationPause(true);
            EngineHost.SetApplicationPause(true);
            Assert.Equal(new[] { secondsUntilFull, 24L * 60 * 60, 3L * 24 * 60 * 60 },
                TestGame.Device.Reminders.ConvertAll(reminder => reminder.FireTimeSecs));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Job47_Audio_MusicAndDiscSoundsPlayAsAudioEventsOnTheGamesEvents_UnlessMuted(bool soundOn)
        {
            Main main = TestGame.Play(3, () =>
            {
                TestGame.Device.MusicEnabled = soundOn;
                TestGame.Device.SfxEnabled = soundOn;
                // The scene's music clip, blank.
                TestGame.OnSceneLoad(Level.DiscSlide.Name, () => GameController.Instance.SoundController.BackgroundMusic = new AudioClip());
            });
            GameController game = GameController.Instance;
            Assert.Equal(soundOn, main.GetComponentInChildren<AudioEvent>() != null);
            Assert.Equal(soundOn, GameObject.Find("LevelStart").GetComponentInChildren<AudioEvent>() != null);

            PogController pog = (PogController) game.PogsPool.SpawnedItems[0];
            game.OnPogRelease(pog, pog.transform.position + Vector3.down);
            AudioEvent shot = GameObject.Find("ShootPog").GetComponentInChildren<AudioEvent>();
            Assert.Equal(soundOn, shot != null && shot.IsPlaying);
        }

        [Fact]
        public void Job48_Localization_TextsComeByKey_IntoTheExtraMovesText()
        {
            Main main = TestGame.Play(3);

            MyUiController ui = GameController.Instance.MyUiController;
            ui.AddExtraMoves(3, false);
            EngineHost.RunFrames(2);
            Assert.Equal("+3 moves", GameObject.Find("ExtraMovesText").GetComponent<Text>().text);
            Assert.Equal("Disc Slide", main.LocalizationManager.GetText("game.discslide"));
            Assert.Equal("no.such.text", main.LocalizationManager.GetText("no.such.text"));
        }

        [Fact]
        public void Job49_MiniGameListJson_NamesEachMiniGameInTheUsersLanguage()
        {
            Main main = TestGame.Boot();

            Assert.Equal("[{\"name\":\"Disc Slide\"}]", main.MiniGameManager.MiniGameListJson);
        }

        [Fact]
        public void Job50_ClearPrefs_RemovesTheHighScoresAndLastState_AndKeepsTheRest()
        {
            Main main = TestGame.Boot();
            UserPrefs.SetInt(MiniGamesList.DiscSlide.PrefHighScore, 40);
            UserPrefs.SetInt("GameStateManager.LastState", 2);
            main.CurrencyManager.Balance = 250;

            main.ClearPrefs();

            Assert.False(PlayerPrefs.HasKey(MiniGamesList.DiscSlide.PrefHighScore));
            Assert.False(PlayerPrefs.HasKey("GameStateManager.LastState"));
            Assert.Equal(250, UserPrefs.GetInt("balance", 0));
        }

        [Theory]
        [InlineData(RuntimePlatform.Android, true)]
        [InlineData(RuntimePlatform.WindowsEditor, false)]
        public void Job51_ThePlatformsPluginsServeTheGame(RuntimePlatform platform, bool onDevice)
        {
            Main main = TestGame.Boot(null, platform);
            NativeInterface plugins = main.O7VesselInterface;
            Assert.All(new object[] { plugins.Application, plugins.Store, plugins.Video, plugins.News, plugins.Banner },
                plugin => Assert.StartsWith(onDevice ? "Android" : "Editor", plugin.GetType().Name));

            // On Android the calls reach the device, which has a video loaded and reports the
            // store's products as JSON; the editor's plugins stay on this side, where the store
            // has no products and the price falls back to the editor's. (The video close strings:
            // Job43; a purchase's JSON: Job44; the splash screen: Job01.)
            Assert.Equal(onDevice, main.AdManager.ShowRewardedVideo(RewardType.HEART));
            Assert.Equal(onDevice ? "$1.99" : "$2.99", main.IAPManager.GetRemoveAdsPrice());
            Assert.True(!onDevice || TestGame.Device.BannerVisible);
        }
    }
}
