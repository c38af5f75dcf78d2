/*
 * Android device stand-in for the app's Java activity, the one the SDK's Android plugins call
 * through AndroidPluginManager. Install registers it with the engine as the current activity of
 * com.unity3d.player.UnityPlayer. Each public method with a Java-style name answers the Java
 * method of that name. The activity keeps the user-state JSON, says whether the device is online
 * and whether music and sound are on, has a rewarded video loaded, and records banners, news,
 * settings, rate prompts, reminders and leaderboard scores, and logs the splash progress and the
 * reminders as the device's log would show them. Billing answers unpaid; only a test
 * may set PayingUser. Answers to the game go through UnitySendMessageQueue, so they arrive on a
 * later frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;

namespace AndroidDevice
{
    public class Device
    {
        private const string UnityPlayerClassName = "com.unity3d.player.UnityPlayer";

        // The game's remove-ads product (IAP.IAPManager.RemoveAdsProductId) and its store price.
        private const string RemoveAdsProductId = "com.renrebex.jigty.jelly.removeads";
        private const string RemoveAdsPrice = "$1.99";

        private const string DeviceUdidHash = "5f0c7a8e2d9b4c61";

        private UnitySendMessageQueue messageQueue;

        public bool Online { get; set; }
        public bool PayingUser { get; set; }
        public bool MusicEnabled { get; set; }
        public bool SfxEnabled { get; set; }
        public string UserState { get; private set; }

        public int SplashProgress { get; private set; }
        public bool SplashHidden { get; private set; }
        public bool BannerVisible { get; private set; }
        public int InterstitialsShown { get; private set; }
        public int NewsShown { get; private set; }
        public int SettingsShown { get; private set; }
        public int RatePrompts { get; private set; }
        public int NoInternetDialogsShown { get; private set; }
        public List<Reminder> Reminders { get; private set; }
        public List<long> LeaderboardScores { get; private set; }

        private Device()
        {
            Online = true;
            MusicEnabled = true;
            SfxEnabled = true;
            Reminders = new List<Reminder>();
            LeaderboardScores = new List<long>();
        }

        /// <summary>
        /// Registers a new device with the engine and reports the store's products ready.
        /// </summary>
        public static Device Install()
        {
            Device device = new Device();
            EngineHost.RegisterJavaClass(UnityPlayerClassName, new UnityPlayer { currentActivity = device });

            GameObject queueObject = new GameObject("AndroidDevice");
            Object.DontDestroyOnLoad(queueObject);
            device.messageQueue = queueObject.AddComponent<UnitySendMessageQueue>();
            device.messageQueue.Send("_PurchasesReady", "{\"purchases\":[" + ProductJson(RemoveAdsProductId) + "]}");
            return device;
        }

        #region splash screen
        public void setSplashViewTipText(string text)
        {
        }

        public void setSplashViewProgress(int progress)
        {
            if (progress != SplashProgress)
            {
                Debug.Log("AndroidDevice: splash progress " + progress + "%");
            }
            SplashProgress = progress;
        }

        public void onGameLoaded()
        {
            Debug.Log("AndroidDevice: splash hidden");
            SplashHidden = true;
        }
        #endregion

        #region application
        public void showRateThisAppIfPossible()
        {
            RatePrompts++;
        }

        public void showSettings()
        {
            SettingsShown++;
            messageQueue.Send("_OnSettingsMenuClosed", string.Empty);
        }

        public void showLeaderboard()
        {
        }

        public string getDeviceUdidHash()
        {
            return DeviceUdidHash;
        }

        public bool getMusicEnabled()
        {
            return MusicEnabled;
        }

        public bool getSfxEnabled()
        {
            return SfxEnabled;
        }

        public void submitLeaderboardScore(long userScore)
        {
            LeaderboardScores.Add(userScore);
        }

        public void openFacebookPage()
        {
        }

        public void commitUserState(string userStateJson)
        {
            UserState = userStateJson;
        }

        public void syncUserState()
        {
        }

        public string readUserState()
        {
            return UserState;
        }

        public bool isAgeGatePassed()
        {
            return true;
        }

        public bool isOnline()
        {
            return Online;
        }

        public bool shouldShowShareButton()
        {
            return false;
        }

        public void shareToSystem(string shareText, string shareImagePath)
        {
        }

        public void addReminder(string reminderText, long reminderFireTimeSecs)
        {
            Debug.Log("AndroidDevice: reminder in " + reminderFireTimeSecs + " s: " + reminderText);
            Reminders.Add(new Reminder { Text = reminderText, FireTimeSecs = reminderFireTimeSecs });
        }

        public void showNoInternetConnectionDialog()
        {
            NoInternetDialogsShown++;
        }
        #endregion

        #region store
        public bool userIsPayingUser()
        {
            return PayingUser;
        }

        public void performBuy(string purchaseId)
        {
            messageQueue.Send(PayingUser ? "_HandleSuccessfulPurchase" : "_HandleFailedPurchase", ProductJson(purchaseId));
        }
        #endregion

        #region video
        public bool isRewardedVideoLoaded()
        {
            return true;
        }

        public void showRewardedVideo(string screenName)
        {
            messageQueue.Send("_OnRewardedVideoClosed", screenName + ":true");
        }

        public void showInterstitial()
        {
            InterstitialsShown++;
        }

        public void startShowingVideoGallery()
        {
        }
        #endregion

        #region news and banner
        public void showNews()
        {
            NewsShown++;
        }

        public void showBanner()
        {
            BannerVisible = true;
        }

        public void hideBanner()
        {
            BannerVisible = false;
        }
        #endregion

        private static string ProductJson(string purchaseId)
        {
            string price = purchaseId == RemoveAdsProductId ? RemoveAdsPrice : string.Empty;
            return "{\"purchaseId\":\"" + purchaseId + "\",\"localisedPrice\":\"" + price + "\",\"items\":[]}";
        }
    }
}
