/*
 * Editor banner ad: the editor has no banner view, so Show and Hide do nothing.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public class EditorBannerPlugin : MonoBehaviour, IBannerPlugin
    {
        #region interface
        public void Show()
        {
        }

        public void Hide()
        {
        }
        #endregion
    }
}
