/*
 * The game's door to the platform: Create makes the "NativeInterface" GameObject that holds this
 * component and the platform's application, store, video, news and banner plugins, and exposes
 * them by their interfaces. The native side answers by sending messages to that GameObject,
 * which reach the plugins' _On.../_Handle... methods.
 */
using System;
using UnityEngine;

namespace Renrebex.Sdk
{
    public class NativeInterface : MonoBehaviour
    {
        private const string GameObjectName = "NativeInterface";

        public IApplicationPlugin Application { get; private set; }
        public IStorePlugin Store { get; private set; }
        public IVideoPlugin Video { get; private set; }
        public INewsPlugin News { get; private set; }
        public IBannerPlugin Banner { get; private set; }

        public static NativeInterface Create()
        {
            GameObject nativeObject = new GameObject(GameObjectName);
            NativeInterface nativeInterface = nativeObject.AddComponent<NativeInterface>();
            nativeInterface.Application = (IApplicationPlugin) nativeObject.AddComponent(GetImplementation(typeof(AndroidApplicationPlugin), typeof(EditorApplicationPlugin)));
            nativeInterface.Store = (IStorePlugin) nativeObject.AddComponent(StorePlugin.GetImplementation());
            nativeInterface.Video = (IVideoPlugin) nativeObject.AddComponent(VideoPlugin.GetImplementation());
            nativeInterface.News = (INewsPlugin) nativeObject.AddComponent(GetImplementation(typeof(AndroidNewsPlugin), typeof(EditorNewsPlugin)));
            nativeInterface.Banner = (IBannerPlugin) nativeObject.AddComponent(GetImplementation(typeof(AndroidBannerPlugin), typeof(EditorBannerPlugin)));
            return nativeInterface;
        }

        #region helper methods
        /// <summary>
        /// Picks the variant of a plugin that exists for Android and the editors only.
        /// </summary>
        private static Type GetImplementation(Type androidPlugin, Type editorPlugin)
        {
            switch (UnityEngine.Application.platform) {
                case RuntimePlatform.Android:
                    return androidPlugin;
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    return editorPlugin;
                default:
                    throw new NotImplementedException("Application.platform == " + UnityEngine.Application.platform);
            }
        }
        #endregion
    }
}
