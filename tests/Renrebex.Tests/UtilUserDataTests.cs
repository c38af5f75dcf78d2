/*
 * The rules under the player's saved data that the jobs leave out: user state commits, and syncs
 * back to the last commit, through the platform's store, and reports each change. The endless
 * level list and the coins are in the jobs' tests (Job19, Job01 and Job41).
 */
using System.Collections.Generic;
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
            List<string> changes = new List<string>();
            state.Changed += (sender, e) => changes.Add(e.Key + "=" + e.Value);

            state.Level = 5;
            main.UserStateManager.Commit();
            state.Level = 7;
            state.EnableAds = false;
            state.EnableAds = false;
            main.UserStateManager.Sync();
            Assert.Equal(5, state.Level);
            Assert.True(state.EnableAds);

            // Each change is reported once, the sync's too.
            Assert.Equal(new[] { "discslide.currentLevel=5", "discslide.currentLevel=7", "discslide.enableAds=False",
                "discslide.enableAds=True", "discslide.currentLevel=5" }, changes);

            // The next start reads the committed values back from the same store.
            UserState restarted = new UserState();
            IUserStateManager manager = platform == RuntimePlatform.Android
                ? new UserStateManagerMobile(restarted)
                : new UserStateManagerEditor(restarted);
            manager.Dispose();
            Assert.Equal(5, restarted.Level);
        }
    }
}
