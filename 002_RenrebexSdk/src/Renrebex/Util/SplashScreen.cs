/*
 * The native splash screen shown while the game loads: passes the loading progress and the
 * hide request to the platform's splash-screen plugin.
 */
using Renrebex.Sdk;

namespace Renrebex.Util
{
    public static class SplashScreen
    {
        public static void SetProgress(int progress)
        {
            SplashScreenPlugin.GetImplementation().SetProgress(progress);
        }

        public static void Hide()
        {
            SplashScreenPlugin.GetImplementation().Hide();
        }
    }
}
