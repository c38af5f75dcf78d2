/*
 * Android store backend that forwards each call by name to the Android activity through
 * AndroidPluginManager and keeps no state of its own.
 */
namespace Renrebex.Sdk
{
    public class AndroidStorePlugin : StorePlugin
    {
        public override void PerformBuy(string purchaseId)
        {
            AndroidPluginManager.Instance.ActivityCall("performBuy", purchaseId);
        }

        /// <summary>
        /// Left empty, so a restore request has no effect on Android.
        /// </summary>
        public override void RestoreInAppPurchases()
        {
            //Not implemented on android
        }

        public override bool UserIsPayingUser()
        {
            return AndroidPluginManager.Instance.ActivityCall<bool>("userIsPayingUser");
        }
    }
}
