/*
 * Purchase and reward handling for the template. Every reward and seize method reports success by
 * returning true without granting anything. IsCoinDoublerPackBought has a private setter, so only
 * this class can change it.
 */
using Renrebex.MiniGameTemplate.GameState.DialogState;

namespace Renrebex.MiniGameTemplate
{
    public class PurchaseManager
    {
        public bool IsCoinDoublerPackBought { get; private set; }
        /// <summary>
        /// Must be assigned before EnqueueRewardBubble runs.
        /// </summary>
        public MgtDialogStateManager DialogStateManager { get; set; }

        protected void RewardNonCurrencyPurchase(string transactionId, double price, string currencyId, string receiptData)
        {
        }

        public bool RewardPurchaseNow(bool showBubble)
        {
            return true;
        }

        public bool RewardPurchaseNow(string transactionId, double price, string currencyId, string receiptData,
            string payload, bool showBubble)
        {
            return true;
        }

        public bool RewardVideoClip(string providerId, int amount)
        {
            return true;
        }

        public bool Reward3rdPartyExternalAppOffer(string offerId, int amount)
        {
            return true;
        }

        public bool SeizePurchaseNow(bool showBubble)
        {
            return true;
        }

        private void SeizeInternalOffer(string currencyId, string id, int amount)
        {
        }

        private void EnqueueRewardBubble(string iconUrl, int amount)
        {
            // Throws NullReferenceException if DialogStateManager was never set. The amount is
            // passed into the reward dialog's RewardData.
            DialogStateManager.AutoOpenRewardDialog(new RewardData(amount, string.Empty));
        }
    }
}
