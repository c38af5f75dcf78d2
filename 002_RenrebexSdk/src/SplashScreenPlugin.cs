/*
 * Splash-screen contract plus a factory that picks the backend from the running platform. Unlike
 * the other plugins, this is a plain class rather than a MonoBehaviour, so GetImplementation
 * constructs the backend with new and returns a ready instance instead of a Type.
 */
using System;
using UnityEngine;
using Renrebex.Util;

namespace Renrebex.Sdk
{
    public interface ISplashScreenPlugin
    {

        void SetTipText(string text);
        void SetProgress(int progress);

        void Hide();
    }

    public abstract class SplashScreenPlugin : ISplashScreenPlugin
    {

        #region interface
        public abstract void SetTipText(string text);
        public abstract void SetProgress(int progress);

        public abstract void Hide();
        #endregion

        #region helper methods
        /// <summary>
        /// Nothing is cached, so each call returns a fresh instance and two calls give two separate
        /// objects.
        /// </summary>
        internal static ISplashScreenPlugin GetImplementation()
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    {
                        return new AndroidSplashScreenPlugin();
                    }
                case RuntimePlatform.IPhonePlayer:
                    {
                        return new IosSplashScreenPlugin();
                    }
                // All three desktop editors share the editor backend.
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    {
                        return new EditorSplashScreenPlugin();
                    }

                // Any other platform, such as a standalone player, throws with the platform in the
                // message, e.g. "Application.platform == WebGLPlayer".
                default:
                    throw new NotImplementedException("Application.platform == " + Application.platform);
            }
        }
        #endregion
    }
}
