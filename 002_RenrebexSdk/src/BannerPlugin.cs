/*
 * Base of the banner ad plugins.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public abstract class BannerPlugin : MonoBehaviour, IBannerPlugin
    {
        #region interface
        public abstract void Show();

        public abstract void Hide();
        #endregion
    }
}
