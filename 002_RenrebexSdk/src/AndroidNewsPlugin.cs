/*
 * Android news: asks the activity to show its news screen. The activity reports a downloaded
 * manual news image through _OnManualNewsReady.
 */
namespace Renrebex.Sdk
{
    public class AndroidNewsPlugin : NewsPlugin
    {
        #region interface
        public override void Show()
        {
            AndroidPluginManager.Instance.ActivityCall("showNews");
        }
        #endregion
    }
}
