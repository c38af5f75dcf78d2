/*
 * Android splash screen: passes the tip text, the loading progress and the hide request to the
 * activity's splash view.
 */
namespace Renrebex.Sdk
{
    public class AndroidSplashScreenPlugin : SplashScreenPlugin
    {
        #region interface
        public override void SetTipText(string text)
        {
            AndroidPluginManager.Instance.ActivityCall("setSplashViewTipText", text);
        }

        public override void SetProgress(int progress)
        {
            AndroidPluginManager.Instance.ActivityCall("setSplashViewProgress", progress);
        }

        public override void Hide()
        {
            AndroidPluginManager.Instance.ActivityCall("onGameLoaded");
        }
        #endregion
    }
}
