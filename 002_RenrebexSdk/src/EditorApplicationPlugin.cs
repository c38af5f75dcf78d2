/*
 * Editor app services: the editor has no native screens, store or reminders, so the calls do
 * nothing and the queries answer as a plain online editor does. Callbacks handed to the _On
 * methods are passed on to the events.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public class EditorApplicationPlugin : MonoBehaviour, IApplicationPlugin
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
        }

        public void ShowSettings()
        {
        }

        public void ShowLeaderboard()
        {
        }

        public string GetDeviceUdidHash()
        {
            return string.Empty;
        }

        public bool GetMusicEnabled()
        {
            return true;
        }

        public bool GetSfxEnabled()
        {
            return true;
        }

        public void SubmitLeaderboardScore(long userScore)
        {
        }

        public void OpenFacebookPage()
        {
        }

        public void CommitUserState(string userStateJson)
        {
        }

        public void SyncUserState()
        {
        }

        public string ReadUserState()
        {
            return null;
        }

        public bool IsAgeGatePassed()
        {
            return true;
        }

        public bool IsOnline()
        {
            return true;
        }

        public bool ShouldShowShareButton()
        {
            return false;
        }

        public void ShareToSystem(string shareText, string shareImagePath)
        {
        }

        public void AddReminder(string reminderText, long reminderFireTimeSecs)
        {
        }

        public void ShowNoInternetConnectionDialog()
        {
        }
        #endregion
    }
}
