/*
 * Android banner ad: asks the activity to show or hide its banner view.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public class AndroidBannerPlugin : MonoBehaviour, IBannerPlugin
    {
        #region interface
        public void Show()
        {
            AndroidPluginManager.Instance.ActivityCall("showBanner");
        }

        public void Hide()
        {
            AndroidPluginManager.Instance.ActivityCall("hideBanner");
        }
        #endregion
    }
}
