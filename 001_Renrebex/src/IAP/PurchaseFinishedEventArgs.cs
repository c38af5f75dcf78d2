/*
 * Event data passed to purchase-finished handlers: a success flag and the purchase it concerns.
 */
namespace IAP {
	using System;
	using Renrebex.Sdk;
	using UnityEngine;

	public class PurchaseFinishedEventArgs : EventArgs {

		public PurchaseFinishedEventArgs() {
		}

		public Boolean Successed {
			get;
			set;
		}

		public VesselPurchase Purchase {
			get;
			set;
		}
	}
}
