/*
 * Android app services: passes rate prompts, settings, leaderboard, user state, sharing, reminders
 * and the connectivity check to the activity, which answers through the _On callbacks.
 */
namespace Renrebex.Sdk
{
    /// <summary>
    /// Every method forwards to AndroidPluginManager, which fetches UnityPlayer.currentActivity
    /// afresh on each call and invokes the Java method named by the string, so each string must
    /// match the activity's method name exactly.
    /// </summary>
    public class AndroidApplicationPlugin : ApplicationPlugin
    {
        #region interface
        public override void ShowRateThisAppIfPossible()
        {
            AndroidPluginManager.Instance.ActivityCall("showRateThisAppIfPossible");
        }

        public override void ShowSettings()
        {
            AndroidPluginManager.Instance.ActivityCall("showSettings");
        }

        public override void ShowLeaderboard()
        {
            AndroidPluginManager.Instance.ActivityCall("showLeaderboard");
        }

        public override string GetDeviceUdidHash()
        {
            // Typed calls wait for the Java method to return and convert its result to T, so the
            // Java return type must fit the string or bool asked for.
            return AndroidPluginManager.Instance.ActivityCall<string>("getDeviceUdidHash");
        }

        public override bool GetMusicEnabled()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("getMusicEnabled");
        }

        public override bool GetSfxEnabled()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("getSfxEnabled");
        }

        public override void SubmitLeaderboardScore(long userScore)
        {
            // The score goes across as a Java long, so the activity's method must take a long
            // parameter to be found.
            AndroidPluginManager.Instance.ActivityCall("submitLeaderboardScore", userScore);
        }

        public override void OpenFacebookPage()
        {
            AndroidPluginManager.Instance.ActivityCall("openFacebookPage");
        }

        public override void CommitUserState(string userStateJson)
        {
            // Receives the JSON that UserStateManagerMobile.Commit gets from UserState.Commit.
            AndroidPluginManager.Instance.ActivityCall("commitUserState", userStateJson);
        }

        public override void SyncUserState()
        {
            // Returns nothing; UserStateManagerMobile takes the synced state later from the
            // OnUserStateSynced event.
            AndroidPluginManager.Instance.ActivityCall("syncUserState");
        }

        public override string ReadUserState()
        {
            // UserStateManagerMobile loads this string into UserState once, in its constructor.
            return AndroidPluginManager.Instance.ActivityCall<string>("readUserState");
        }

        public override bool IsAgeGatePassed()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("isAgeGatePassed");
        }

        public override bool IsOnline()
        {
            // Asked anew on each call; nothing is cached here.
            return AndroidPluginManager.Instance.ActivityCall<bool>("isOnline");
        }

        public override bool ShouldShowShareButton()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("shouldShowShareButton");
        }

        public override void ShareToSystem(string shareText, string shareImagePath)
        {
            AndroidPluginManager.Instance.ActivityCall("shareToSystem", shareText, shareImagePath);
        }

        public override void AddReminder(string reminderText, long reminderFireTimeSecs)
        {
            // The fire time also crosses as a Java long.
            AndroidPluginManager.Instance.ActivityCall("addReminder", reminderText, reminderFireTimeSecs);
        }

        public override void ShowNoInternetConnectionDialog()
        {
            AndroidPluginManager.Instance.ActivityCall("showNoInternetConnectionDialog");
        }
        #endregion
    }
}
