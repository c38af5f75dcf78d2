/*
 * iOS video-ad backend that forwards rewarded video, interstitial and gallery requests to native
 * functions linked via __Internal. The class keeps no state, and only the loaded check returns a
 * value.
 */
using System.Runtime.InteropServices;

namespace Renrebex.Sdk
{
    public class IosVideoPlugin : VideoPlugin
    {
        #region native
        [DllImport("__Internal")]
        private static extern void _FetchRewardedVideo();

        [DllImport("__Internal")]
        private static extern bool _IsRewardedVideoLoaded();

        [DllImport("__Internal")]
        private static extern void _ShowRewardedVideo(string screen_name);

        [DllImport("__Internal")]
        private static extern void _ShowInterstitial();

        [DllImport("__Internal")]
        private static extern void _StartShowingVideoGallery();
        #endregion

        #region interface
        /// <summary>
        /// Queried from native code on every call, so the result can change between calls.
        /// </summary>
        public override bool IsRewardedVideoLoaded()
        {
            return _IsRewardedVideoLoaded();
        }

        public override void ShowRewardedVideo(string screen_name)
        {
            _ShowRewardedVideo(screen_name);
        }

        public override void ShowInterstitial()
        {
            _ShowInterstitial();
        }

        /// <summary>
        /// The C# name differs from the native symbol: ShowVideoGallery calls
        /// _StartShowingVideoGallery, matching the method name used by the Android activity.
        /// </summary>
        public override void ShowVideoGallery()
        {
            _StartShowingVideoGallery();
        }
        #endregion
    }
}
