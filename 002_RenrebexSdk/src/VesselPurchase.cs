/*
 * Serializable shapes that JsonUtility fills from store JSON. Public fields are matched to JSON
 * keys by exact name, and nested types need [Serializable] to be filled.
 */
using System;

namespace Renrebex.Sdk
{
    [Serializable]
    public class VesselPurchase
    {
        public string purchaseId;

        public string localisedPrice;

        public VesselPurchaseRewardItem[] items;
    }

    [Serializable]
    public class VesselPurchaseRewardItem
    {
        public string name;

        public int amount;
    }

    [Serializable]
    public class VesselPurchaseList
    {
        public VesselPurchase[] purchases;
    }
}
