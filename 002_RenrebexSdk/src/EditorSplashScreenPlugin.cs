/*
 * Editor splash screen: the editor shows no native splash view, so every call does nothing.
 */
namespace Renrebex.Sdk
{
    public class EditorSplashScreenPlugin : SplashScreenPlugin
    {
        #region interface
        public override void SetTipText(string text)
        {
        }

        public override void SetProgress(int progress)
        {
        }

        public override void Hide()
        {
        }
        #endregion
    }
}
