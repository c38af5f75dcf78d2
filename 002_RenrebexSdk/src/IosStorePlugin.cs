/*
 * iOS store backend: buying, restoring and the paying-user check each map one-to-one onto
 * statically linked native functions.
 */
using System.Runtime.InteropServices;

namespace Renrebex.Sdk
{
    public class IosStorePlugin : StorePlugin
    {
        #region native
        [DllImport("__Internal")]
        private static extern void _PerformBuy(string purchaseId);

        [DllImport("__Internal")]
        private static extern void _RestoreIAPs();

        [DllImport("__Internal")]
        private static extern bool _UserIsPayingUser();
        #endregion

        public override void PerformBuy(string purchaseId)
        {
            _PerformBuy(purchaseId);
        }

        /// <summary>
        /// Unlike the Android backend, a restore request here does reach native code.
        /// </summary>
        public override void RestoreInAppPurchases()
        {
            _RestoreIAPs();
        }

        /// <summary>
        /// The answer comes directly from native code on each call; nothing is cached.
        /// </summary>
        public override bool UserIsPayingUser()
        {
            return _UserIsPayingUser();
        }
    }
}
