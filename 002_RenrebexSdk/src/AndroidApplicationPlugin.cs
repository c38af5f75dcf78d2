/*
 * Android app services: passes rate prompts, settings, leaderboard, user state, sharing, reminders
 * and the connectivity check to the activity, and turns the activity's callbacks into the
 * configuration, user-state and settings-closed events.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public class AndroidApplicationPlugin : MonoBehaviour, IApplicationPlugin
    {
        #region callback events
        public event OnConfigurationStateChanged OnConfigurationStateChanged;
        public event OnUserStateSynced OnUserStateSynced;
        public event OnSettingsMenuClosed OnSettingsMenuClosed;

        public void _OnConfigurationStateChanged(string configurationIsAvailable)
        {
            if (OnConfigurationStateChanged != null) {
                OnConfigurationStateChanged(configurationIsAvailable == "true");
            }
        }

        public void _OnUserStateSynced(string userStateWithoutCommonParams)
        {
            if (OnUserStateSynced != null) {
                OnUserStateSynced(userStateWithoutCommonParams);
            }
        }

        public void _OnSettingsMenuClosed()
        {
            if (OnSettingsMenuClosed != null) {
                OnSettingsMenuClosed();
            }
        }
        #endregion

        #region interface
        public void ShowRateThisAppIfPossible()
        {
            AndroidPluginManager.Instance.ActivityCall("showRateThisAppIfPossible");
        }

        public void ShowSettings()
        {
            AndroidPluginManager.Instance.ActivityCall("showSettings");
        }

        public void ShowLeaderboard()
        {
            AndroidPluginManager.Instance.ActivityCall("showLeaderboard");
        }

        public string GetDeviceUdidHash()
        {
            return AndroidPluginManager.Instance.ActivityCall<string>("getDeviceUdidHash");
        }

        public bool GetMusicEnabled()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("getMusicEnabled");
        }

        public bool GetSfxEnabled()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("getSfxEnabled");
        }

        public void SubmitLeaderboardScore(long userScore)
        {
            AndroidPluginManager.Instance.ActivityCall("submitLeaderboardScore", userScore);
        }

        public void OpenFacebookPage()
        {
            AndroidPluginManager.Instance.ActivityCall("openFacebookPage");
        }

        public void CommitUserState(string userStateJson)
        {
            AndroidPluginManager.Instance.ActivityCall("commitUserState", userStateJson);
        }

        public void SyncUserState()
        {
            AndroidPluginManager.Instance.ActivityCall("syncUserState");
        }

        public string ReadUserState()
        {
            return AndroidPluginManager.Instance.ActivityCall<string>("readUserState");
        }

        public bool IsAgeGatePassed()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("isAgeGatePassed");
        }

        public bool IsOnline()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("isOnline");
        }

        public bool ShouldShowShareButton()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("shouldShowShareButton");
        }

        public void ShareToSystem(string shareText, string shareImagePath)
        {
            AndroidPluginManager.Instance.ActivityCall("shareToSystem", shareText, shareImagePath);
        }

        public void AddReminder(string reminderText, long reminderFireTimeSecs)
        {
            AndroidPluginManager.Instance.ActivityCall("addReminder", reminderText, reminderFireTimeSecs);
        }

        public void ShowNoInternetConnectionDialog()
        {
            AndroidPluginManager.Instance.ActivityCall("showNoInternetConnectionDialog");
        }
        #endregion
    }
}
