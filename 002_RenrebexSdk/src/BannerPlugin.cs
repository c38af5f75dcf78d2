/*
 * Base of the banner ad plugins, and the choice of the platform's one.
 */
using System;
using UnityEngine;

namespace Renrebex.Sdk
{
    public abstract class BannerPlugin : MonoBehaviour, IBannerPlugin
    {
        #region interface
        public abstract void Show();

        public abstract void Hide();
        #endregion

        #region helper methods

        internal static Type GetImplementation()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    return typeof(AndroidBannerPlugin);
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    return typeof(EditorBannerPlugin);
                default:
                    throw new NotImplementedException();
            }
        }
        #endregion
    }
}
