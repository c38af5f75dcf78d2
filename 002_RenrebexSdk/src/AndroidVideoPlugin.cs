/*
 * Android video-ad backend that forwards each request by name to the Android activity via
 * AndroidPluginManager; only the loaded check returns a value.
 */
namespace Renrebex.Sdk
{
    public class AndroidVideoPlugin : VideoPlugin
    {
        public override bool IsRewardedVideoLoaded()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("isRewardedVideoLoaded");
        }

        public override void ShowRewardedVideo(string screen_name)
        {
            AndroidPluginManager.Instance.ActivityCall("showRewardedVideo", screen_name);
        }

        public override void ShowInterstitial()
        {
            AndroidPluginManager.Instance.ActivityCall("showInterstitial");
        }

        /// <summary>
        /// Calls the activity method named startShowingVideoGallery, not showVideoGallery, so a
        /// rename on the activity side must match this string.
        /// </summary>
        public override void ShowVideoGallery()
        {
            AndroidPluginManager.Instance.ActivityCall("startShowingVideoGallery");
        }
    }
}
