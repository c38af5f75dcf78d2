/*
 * Editor app services: the editor has no native screens, store or reminders, so the calls do
 * nothing and the queries answer as a plain online editor does.
 */
namespace Renrebex.Sdk
{
    /// <summary>
    /// Chosen by NativeInterface.GetImplementation on the Linux, macOS and Windows editors.
    /// </summary>
    public class EditorApplicationPlugin : ApplicationPlugin
    {
        #region interface
        public override void ShowRateThisAppIfPossible()
        {
        }

        public override void ShowSettings()
        {
        }

        public override void ShowLeaderboard()
        {
        }

        public override string GetDeviceUdidHash()
        {
            // Gives an empty string, not null.
            return string.Empty;
        }

        public override bool GetMusicEnabled()
        {
            return true;
        }

        public override bool GetSfxEnabled()
        {
            return true;
        }

        public override void SubmitLeaderboardScore(long userScore)
        {
        }

        public override void OpenFacebookPage()
        {
        }

        /// <summary>
        /// Commit and sync are dropped; in the editor, UserStateManagerEditor keeps the state in
        /// PlayerPrefs instead of going through this plugin.
        /// </summary>
        public override void CommitUserState(string userStateJson)
        {
        }

        public override void SyncUserState()
        {
        }

        public override string ReadUserState()
        {
            // Null, as there is no native store to read from.
            return null;
        }

        public override bool IsAgeGatePassed()
        {
            // The age gate counts as passed and the editor as online.
            return true;
        }

        public override bool IsOnline()
        {
            return true;
        }

        public override bool ShouldShowShareButton()
        {
            // Unlike the other queries, sharing answers false.
            return false;
        }

        public override void ShareToSystem(string shareText, string shareImagePath)
        {
        }

        public override void AddReminder(string reminderText, long reminderFireTimeSecs)
        {
        }

        public override void ShowNoInternetConnectionDialog()
        {
        }
        #endregion
    }
}
