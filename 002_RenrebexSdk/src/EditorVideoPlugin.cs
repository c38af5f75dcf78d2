/*
 * Editor video backend: no rewarded video is ever reported loaded, and each show call does
 * nothing.
 */
namespace Renrebex.Sdk
{
    public class EditorVideoPlugin : VideoPlugin
    {
        public override bool IsRewardedVideoLoaded()
        {
            return false;
        }

        public override void ShowRewardedVideo(string screen_name)
        {
        }

        public override void ShowInterstitial()
        {
        }

        public override void ShowVideoGallery()
        {
        }
    }
}
