/*
 * Calls the app's Java activity for the Android plugins. Each call looks up the current activity
 * through the engine's UnityPlayer class and invokes the named Java method on it.
 */
using UnityEngine;

namespace Renrebex.Sdk
{
    public class AndroidPluginManager
    {
        private const string UnityPlayerClassName = "com.unity3d.player.UnityPlayer";

        private static AndroidPluginManager instance;

        public static AndroidPluginManager Instance
        {
            get
            {
                if (instance == null) {
                    instance = new AndroidPluginManager();
                }
                return instance;
            }
        }

        #region interface
        public void ActivityCall(string method, params object[] args)
        {
            using (AndroidJavaObject activity = GetActivity()) {
                activity.Call(method, args);
            }
        }

        public T ActivityCall<T>(string method, params object[] args)
        {
            using (AndroidJavaObject activity = GetActivity()) {
                return activity.Call<T>(method, args);
            }
        }
        #endregion

        #region helper methods
        private static AndroidJavaObject GetActivity()
        {
            using (AndroidJavaClass unityPlayer = new AndroidJavaClass(UnityPlayerClassName)) {
                return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            }
        }
        #endregion
    }
}
