/*
 * Android device stand-in for the Java class com.unity3d.player.UnityPlayer: its static
 * currentActivity is the app's activity, here the stand-in Device.
 */
namespace AndroidDevice
{
    public class UnityPlayer
    {
        public Device currentActivity;
    }
}
