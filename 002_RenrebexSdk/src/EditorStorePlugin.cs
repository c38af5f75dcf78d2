/*
 * Store backend for the Unity editor: buying and restoring do nothing, and the user is always
 * reported as non-paying.
 */
namespace Renrebex.Sdk
{
    public class EditorStorePlugin : StorePlugin
    {
        public override void PerformBuy(string purchaseId)
        {
        }

        public override void RestoreInAppPurchases()
        {
        }

        public override bool UserIsPayingUser()
        {
            return false;
        }
    }
}
