/*
 * Defines the app-level contract with native code. The interface lists the calls the game makes:
 * settings, leaderboard, sharing, reminders, connectivity and user state. The abstract
 * MonoBehaviour turns string callbacks into typed C# events: each underscore-prefixed method
 * checks for subscribers and raises its event, so a callback with no listeners is dropped.
 * Platform subclasses must supply every abstract member.
 */
using UnityEngine;
using Renrebex.Util;

namespace Renrebex.Sdk
{
    public delegate void OnUserStateSynced(string userStateWithoutCommonParams);

    /// <summary>
    /// The bool is produced from the string handed to _OnConfigurationStateChanged.
    /// </summary>
    public delegate void OnConfigurationStateChanged(bool configurationIsAvailable);

    public delegate void OnSettingsMenuClosed();

    public interface IApplicationPlugin
    {
        event OnConfigurationStateChanged OnConfigurationStateChanged;
        event OnUserStateSynced OnUserStateSynced;

        event OnSettingsMenuClosed OnSettingsMenuClosed;

        void _OnConfigurationStateChanged(string configurationIsAvailable);

        void _OnUserStateSynced(string userStateWithoutCommonParams);

        void ShowRateThisAppIfPossible();

        void ShowSettings();

        void ShowLeaderboard();

        string GetDeviceUdidHash();

        bool GetMusicEnabled();

        bool GetSfxEnabled();

        void SubmitLeaderboardScore(long userScore);

        void OpenFacebookPage();

        /// <summary>
        /// Takes the whole user state as JSON text.
        /// </summary>
        void CommitUserState(string userStateJson);

        /// <summary>
        /// Returns nothing; synced state reaches callers through the OnUserStateSynced event or a
        /// later ReadUserState call.
        /// </summary>
        void SyncUserState();

        string ReadUserState();

        void _OnSettingsMenuClosed();

        bool IsAgeGatePassed();

        bool IsOnline();

        bool ShouldShowShareButton();

        void ShareToSystem(string shareText, string shareImagePath);

        void AddReminder(string reminderText, long reminderFireTimeSecs);

        void ShowNoInternetConnectionDialog();
    }

    /// <summary>
    /// As a MonoBehaviour, a subclass instance lives on a GameObject and is added as a component
    /// rather than constructed with new.
    /// </summary>
    public abstract class ApplicationPlugin : MonoBehaviour, IApplicationPlugin
    {
        #region callback events
        public event OnConfigurationStateChanged OnConfigurationStateChanged;
        public event OnUserStateSynced OnUserStateSynced;
        public event OnSettingsMenuClosed OnSettingsMenuClosed;

        public void _OnConfigurationStateChanged(string configurationIsAvailable)
        {
            // The null check skips the raise when nothing has subscribed, since invoking a null
            // delegate would throw NullReferenceException.
            if (OnConfigurationStateChanged != null) {
                // Only the exact lowercase text "true" gives true; "True", "1" or null all give
                // false, and comparing null with == does not throw.
                OnConfigurationStateChanged(configurationIsAvailable == "true");
            }
        }

        public void _OnUserStateSynced(string userStateWithoutCommonParams)
        {
            if (OnUserStateSynced != null) {
                // The string is passed through unchanged; any parsing is left to subscribers.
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
        /// <summary>
        /// Every abstract member below must be overridden before a platform subclass can be
        /// instantiated.
        /// </summary>
        public abstract void ShowRateThisAppIfPossible();

        public abstract void ShowSettings();

        public abstract void ShowLeaderboard();

        public abstract string GetDeviceUdidHash();

        public abstract bool GetMusicEnabled();

        public abstract bool GetSfxEnabled();

        public abstract void SubmitLeaderboardScore(long userScore);

        public abstract void OpenFacebookPage();

        public abstract void CommitUserState(string userStateJson);

        public abstract void SyncUserState();

        public abstract string ReadUserState();

        public abstract bool IsAgeGatePassed();

        public abstract bool IsOnline();

        public abstract bool ShouldShowShareButton();

        public abstract void ShareToSystem(string shareText, string shareImagePath);

        public abstract void AddReminder(string reminderText, long reminderFireTimeSecs);

        public abstract void ShowNoInternetConnectionDialog();
        #endregion
    }
}
