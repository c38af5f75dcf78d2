using UnityEngine;
using Renrebex.Util;

namespace Renrebex.Sdk
{
    public delegate void OnUserStateSynced(string userStateWithoutCommonParams);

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

        void CommitUserState(string userStateJson);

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
}
