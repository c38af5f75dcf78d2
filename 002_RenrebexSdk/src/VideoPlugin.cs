/*
 * Video-ad contract and the shared MonoBehaviour base. Platform backends show rewarded videos,
 * interstitials and a gallery, and the base turns the string sent when a rewarded video closes
 * into a bool reward event. GetImplementation picks the backend Type by platform for the caller to
 * attach as a component.
 */
using System;
using UnityEngine;
using Renrebex.Util;

namespace Renrebex.Sdk
{
    public delegate void OnRewardedVideoClosed(bool shouldGiveReward);

    public interface IVideoPlugin
    {
        event OnRewardedVideoClosed OnRewardedVideoClosed;

        void _OnRewardedVideoClosed(string giveReward);

        bool IsRewardedVideoLoaded();

        void ShowRewardedVideo(string screen_name);

        void ShowInterstitial();

        void ShowVideoGallery();
    }

    public abstract class VideoPlugin : MonoBehaviour, IVideoPlugin
    {
        #region callback events

        public event OnRewardedVideoClosed OnRewardedVideoClosed;

        /// <summary>
        /// Virtual, so a backend may replace this parsing.
        /// </summary>
        public virtual void _OnRewardedVideoClosed(string giveReward)
        {
            // Takes the text after the last colon: "rewarded:true" gives "true" and "a:b:false"
            // gives "false". A string with no colon, or whose only colon is at index 0 such as
            // ":true", falls back to "false", and a null argument throws.
            var shouldGiveReward = giveReward.LastIndexOf(':') > 0 ? giveReward.Substring(giveReward.LastIndexOf(':') + 1) : "false";
            // Logs only in prod or devel builds, where OBVOLIA_PROD or OBVOLIA_DEVEL is defined;
            // release builds skip it.
            if (BuildConfig.IsProdOrDevel) {
                Debug.Log(GetType().Name + " _OnRewardedVideoClosed, shouldGiveReward=" + shouldGiveReward);
            }
            if (OnRewardedVideoClosed != null) {
                // Only an exact lowercase "true" grants the reward, so "x:TRUE" gives false.
                OnRewardedVideoClosed(shouldGiveReward == "true");
            }
        }
        #endregion

        #region interface
        public abstract bool IsRewardedVideoLoaded();

        public abstract void ShowRewardedVideo(string screen_name);

        public abstract void ShowInterstitial();

        public abstract void ShowVideoGallery();
        #endregion

        #region helper methods

        /// <summary>
        /// Same platform mapping as the store factory; any other platform throws
        /// NotImplementedException.
        /// </summary>
        internal static Type GetImplementation()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return typeof(AndroidVideoPlugin);
                case RuntimePlatform.IPhonePlayer:
                    return typeof(IosVideoPlugin);
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    return typeof(EditorVideoPlugin);
                default:
                    throw new NotImplementedException();
            }
        }
        #endregion
    }
}
