/*
 * Wraps the platform store for in-app purchases: it caches the product list once the store reports
 * ready, forwards buy and restore requests, and turns store callbacks into Initialized and
 * PurchaseFinished events. A successful remove-ads purchase also turns ads off and saves that to
 * user state. Dispose detaches the store handlers added in the constructor.
 */
using System;
using Renrebex.Sdk;

namespace IAP {
	using Renrebex.MiniGameTemplate;

	public class IAPManager : IDisposable {
		private VesselPurchaseList _products;

		public const string RemoveAdsProductId = "com.renrebex.jigty.jelly.removeads";

		public bool PurchaseReady { get; private set; }
		public event EventHandler Initialized;
		public event EventHandler<PurchaseFinishedEventArgs> PurchaseFinished;

		public IAPManager() {
			Main.Instance.O7VesselInterface.Store.PurchasesReady += OnPurchasesReady;
			Main.Instance.O7VesselInterface.Store.HandleSuccessfulPurchase += OnHandleSuccessfulPurchase;
			Main.Instance.O7VesselInterface.Store.HandleFailedPurchase += OnHandleFailedPurchase;
		}

		/// <summary>
		/// Does a linear search by purchaseId over the cached list and returns null before the
		/// store is ready or when the id is absent.
		/// </summary>
		public VesselPurchase GetProduct(string productId) {
			if (productId == null) {
				throw new ArgumentNullException("productId");
			}

			if (_products != null) {
				foreach (VesselPurchase purchase in _products.purchases) {
					if (productId == purchase.purchaseId) {
						return purchase;
					}
				}
			}

			return null;
		}

		public string GetRemoveAdsPrice() {
			var product = GetProduct(RemoveAdsProductId);

			// Falls back to the fixed text "$2.99" until the store supplies a localised price for
			// the product.
			return product != null ? product.localisedPrice : "$2.99";
		}

		public void BuyRemoveAds() {
			Buy(RemoveAdsProductId);
		}

		public void Buy(string productId) {
			// Buying before OnPurchasesReady has run throws InvalidOperationException.
			if (!PurchaseReady) {
				throw new InvalidOperationException();
			}
			Main.Instance.O7VesselInterface.Store.PerformBuy(productId);
		}

		public void RestorePurchase() {
			Main.Instance.O7VesselInterface.Store.RestoreInAppPurchases();
		}

		public void Dispose() {
			Main.Instance.O7VesselInterface.Store.PurchasesReady -= OnPurchasesReady;
			Main.Instance.O7VesselInterface.Store.HandleSuccessfulPurchase -= OnHandleSuccessfulPurchase;
			Main.Instance.O7VesselInterface.Store.HandleFailedPurchase -= OnHandleFailedPurchase;
		}
		
		#region Callbacks
		private void OnPurchasesReady(VesselPurchaseList purchaseList) {
			_products = purchaseList;

			// The flag is set only after the list is stored, so callers that see PurchaseReady
			// also see the products.
			PurchaseReady = true;
			if (Initialized != null) {
				Initialized(this, EventArgs.Empty);
			}
		}

		private void OnHandleFailedPurchase(VesselPurchase purchase) {
			if (PurchaseFinished != null) {
				PurchaseFinished(this,
					new PurchaseFinishedEventArgs {
						Successed = false,
						Purchase = purchase
					});
			}
		}

		private void OnHandleSuccessfulPurchase(VesselPurchase purchase) {
			if (purchase.purchaseId == RemoveAdsProductId) {
				// Turning AdsEnabled off also hides the banner; the change is committed to user
				// state before syncing.
				Main.Instance.AdManager.AdsEnabled = false;
				Main.Instance.UserState.EnableAds = false;
				Main.Instance.UserStateManager.Commit();
				Main.Instance.UserStateManager.Sync();
			}

			if (PurchaseFinished != null) {
				PurchaseFinished(this, new PurchaseFinishedEventArgs {Successed = true, Purchase = purchase});
			}
		}

		#endregion
	}
}
