/*
 * Editor news: the editor has no news screen, so Show does nothing.
 */
namespace Renrebex.Sdk
{
    public class EditorNewsPlugin : NewsPlugin
    {
        #region interface
        public override void Show()
        {
        }
        #endregion
    }
}
