/*
 * Editor banner ad: the editor has no banner view, so Show and Hide do nothing.
 */
namespace Renrebex.Sdk
{
    public class EditorBannerPlugin : BannerPlugin
    {
        #region interface
        public override void Show()
        {
        }

        public override void Hide()
        {
        }
        #endregion
    }
}
