/*
 * Android banner ad: asks the activity to show or hide its banner view.
 */
namespace Renrebex.Sdk
{
    public class AndroidBannerPlugin : BannerPlugin
    {
        #region interface
        public override void Show()
        {
            AndroidPluginManager.Instance.ActivityCall("showBanner");
        }

        public override void Hide()
        {
            AndroidPluginManager.Instance.ActivityCall("hideBanner");
        }
        #endregion
    }
}
