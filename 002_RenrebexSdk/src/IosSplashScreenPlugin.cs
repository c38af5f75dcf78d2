/*
 * iOS splash-screen backend: each override passes its argument straight to a native function, and
 * no state is kept in C#.
 */
using System.Runtime.InteropServices;

namespace Renrebex.Sdk
{
    public class IosSplashScreenPlugin : SplashScreenPlugin
    {
        #region native
        /// <summary>
        /// __Internal binds to native symbols statically linked into the iOS player rather than to
        /// a separate library.
        /// </summary>
        [DllImport("__Internal")]
        private static extern void _SetSplashViewTipText(string text);

        [DllImport("__Internal")]
        private static extern void _SetSplashViewProgress(int progress);

        [DllImport("__Internal")]
        private static extern void _OnGameLoaded();
        #endregion

        #region interface
        public override void SetTipText(string text)
        {
            _SetSplashViewTipText(text);
        }
        public override void SetProgress(int progress)
        {
            _SetSplashViewProgress(progress);
        }

        /// <summary>
        /// Hide maps to the native _OnGameLoaded entry point; there is no separate native hide
        /// function.
        /// </summary>
        public override void Hide()
        {
            _OnGameLoaded();
        }
        #endregion
    }
}
