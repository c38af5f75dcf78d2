/*
 * Store contract and the shared MonoBehaviour base for every platform backend. Purchases start
 * through PerformBuy. Outcomes arrive as JSON text on the underscore-prefixed methods, which parse
 * it with JsonUtility into VesselPurchase or VesselPurchaseList and raise the matching typed
 * event. GetImplementation returns a Type rather than an instance, because a MonoBehaviour has to
 * be attached to a GameObject instead of created with new.
 */
using System;
using UnityEngine;

namespace Renrebex.Sdk
{
    public delegate void HandleSuccessfulPurchase(VesselPurchase purchase);

    public delegate void HandleFailedPurchase(VesselPurchase purchase);

    public delegate void PurchasesReady(VesselPurchaseList purchaseList);

    public interface IStorePlugin
    {
        event HandleSuccessfulPurchase HandleSuccessfulPurchase;
        event HandleFailedPurchase HandleFailedPurchase;
        event PurchasesReady PurchasesReady;

        void PerformBuy(string purchaseId);

        void RestoreInAppPurchases();

        bool UserIsPayingUser();

        void _HandleSuccessfulPurchase(string purchaseData);
        void _HandleFailedPurchase(string purchaseData);
        void _PurchasesReady(string purchaseData);
    }

    public abstract class StorePlugin : MonoBehaviour, IStorePlugin
    {
        #region callback events

        public event HandleSuccessfulPurchase HandleSuccessfulPurchase;
        public event HandleFailedPurchase HandleFailedPurchase;
        public event PurchasesReady PurchasesReady;

        /// <summary>
        /// JSON is parsed only when a listener exists, so a payload with no subscriber is never
        /// examined. For example,
        /// {"purchaseId":"gems_100","localisedPrice":"$0.99","items":[{"name":"gems","amount":100}]}
        /// becomes one VesselPurchase with one reward item.
        /// </summary>
        public void _HandleSuccessfulPurchase(string purchaseData)
        {
            if (HandleSuccessfulPurchase != null) {
                HandleSuccessfulPurchase(JsonUtility.FromJson<VesselPurchase>(purchaseData));
            }
        }

        /// <summary>
        /// A failure uses the same VesselPurchase shape; fields absent from the JSON are left null
        /// or 0 by JsonUtility.
        /// </summary>
        public void _HandleFailedPurchase(string purchaseData)
        {
            if (HandleFailedPurchase != null) {
                HandleFailedPurchase(JsonUtility.FromJson<VesselPurchase>(purchaseData));
            }
        }

        /// <summary>
        /// Expects an object wrapping the array, e.g. {"purchases":[...]}, because JsonUtility
        /// cannot parse a bare top-level array.
        /// </summary>
        public void _PurchasesReady(string purchaseData)
        {
            if (PurchasesReady != null) {
                PurchasesReady(JsonUtility.FromJson<VesselPurchaseList>(purchaseData));
            }
        }
        #endregion

        #region interface

        public abstract void PerformBuy(string purchaseId);

        public abstract void RestoreInAppPurchases();

        public abstract bool UserIsPayingUser();
        #endregion

        #region helper methods

        /// <summary>
        /// The caller receives a Type to pass to AddComponent; any platform other than Android, iOS
        /// or a desktop editor throws NotImplementedException with no message.
        /// </summary>
        internal static Type GetImplementation()
        {
            switch (Application.platform) {
                case RuntimePlatform.Android:
                    return typeof(AndroidStorePlugin);
                case RuntimePlatform.IPhonePlayer:
                    return typeof(IosStorePlugin);
                case RuntimePlatform.LinuxEditor:
                case RuntimePlatform.OSXEditor:
                case RuntimePlatform.WindowsEditor:
                    return typeof(EditorStorePlugin);
                default:
                    throw new NotImplementedException();
            }
        }
        #endregion

    }
}
