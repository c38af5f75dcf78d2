/*
 * The game's door to the platform: Create makes the "NativeInterface" GameObject that holds this
 * component and the platform's application, store, video, news and banner plugins, and exposes
 * them by their interfaces. The native side answers by sending messages to that GameObject,
 * which reach the plugins' _On.../_Handle... methods.
 */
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
            nativeInterface.Application = (IApplicationPlugin) nativeObject.AddComponent(ApplicationPlugin.GetImplementation());
            nativeInterface.Store = (IStorePlugin) nativeObject.AddComponent(StorePlugin.GetImplementation());
            nativeInterface.Video = (IVideoPlugin) nativeObject.AddComponent(VideoPlugin.GetImplementation());
            nativeInterface.News = (INewsPlugin) nativeObject.AddComponent(NewsPlugin.GetImplementation());
            nativeInterface.Banner = (IBannerPlugin) nativeObject.AddComponent(BannerPlugin.GetImplementation());
            return nativeInterface;
        }
    }
}
