/*
 * The rules under the player's saved data: user state commits and syncs through the platform's
 * store and reports its changes, the endless level list puts a killer level in every fifth slot,
 * and coins start at 100 and are saved on every change.
 */
using System.Collections.Generic;
using System.Linq;
using Renrebex.MiniGame.DiscSlide;
using Renrebex.MiniGameTemplate;
using UnityEngine;
using User;
using Xunit;

namespace Renrebex.Tests
{
    public class UtilUserDataTests
    {
        [Theory]
        [InlineData(RuntimePlatform.Android)]
        [InlineData(RuntimePlatform.WindowsEditor)]
        public void UserStateCommitsAndSyncsThroughThePlatformStore(RuntimePlatform platform)
        {
            Main main = TestGame.Boot(null, platform);
            UserState state = main.UserState;
            Assert.True(state.EnableAds);
            Assert.Equal(1, state.Level);

            state.Level = 5;
            main.UserStateManager.Commit();
            state.Level = 7;
            state.EnableAds = false;
            main.UserStateManager.Sync();
            Assert.Equal(5, state.Level);
            Assert.True(state.EnableAds);

            // The next start reads the committed values back from the same store.
            UserState restarted = new UserState();
            IUserStateManager manager = platform == RuntimePlatform.Android
                ? new UserStateManagerMobile(restarted)
                : new UserStateManagerEditor(restarted);
            manager.Dispose();
            Assert.Equal(5, restarted.Level);
        }

        [Fact]
        public void UserStateReportsEachChangeWithKeyAndValue()
        {
            Main main = TestGame.Boot();
            List<UserStateChangedEventArgs> changes = new List<UserStateChangedEventArgs>();
            main.UserState.Changed += (sender, e) => changes.Add(e);

            main.UserState.EnableAds = false;
            main.UserState.EnableAds = false;
            main.UserStateManager.Sync();

            Assert.Collection(changes,
                e => { Assert.Equal("discslide.enableAds", e.Key); Assert.False((bool) e.Value); },
                e => { Assert.Equal("discslide.enableAds", e.Key); Assert.True((bool) e.Value); });
        }

        [Fact]
        public void EndlessLevelsRepeatShuffledRoundsWithAKillerLevelInEveryFifthSlot()
        {
            LevelsConfig config = TestGame.Boot().LevelsManager.LevelsConfig;
            int authored = config.Levels.Count;
            List<string> ordinary = config.Levels.Where(level => level.KillerLevelRank != 4)
                .Select(level => level.LevelName).OrderBy(name => name).ToList();

            List<LevelData> endless = new List<LevelData>();
            for (int i = 0; i < 30; i++)
            {
                endless.Add(config.GetLevelData(authored + i));
            }

            for (int i = 0; i < endless.Count; i++)
            {
                Assert.Equal(i % 5 == 4, endless[i].KillerLevelRank == 4);
                Assert.Same(endless[i], config.GetLevelData(authored + i));
            }
            // Each round holds every ordinary level once.
            List<string> rounds = endless.Where(level => level.KillerLevelRank != 4).Select(level => level.LevelName).ToList();
            for (int start = 0; start + ordinary.Count <= rounds.Count; start += ordinary.Count)
            {
                Assert.Equal(ordinary, rounds.Skip(start).Take(ordinary.Count).OrderBy(name => name));
            }
        }

        [Fact]
        public void CoinsStartAt100AndEveryChangeIsSaved()
        {
            Main main = TestGame.Boot();
            Assert.Equal(100, main.CurrencyManager.Balance);

            main.CurrencyManager.Balance = 130;
            CurrencyManager restarted = new CurrencyManager();
            restarted.Init();
            Assert.Equal(130, restarted.Balance);
        }
    }
}
