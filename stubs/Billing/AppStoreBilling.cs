// Stand-in for the app store's billing service. Nobody pays here: a product is owned only after a
// test's own call to RecordPurchase.
using System;
using System.Collections.Generic;

namespace Billing
{
	public static class AppStoreBilling
	{
		static readonly HashSet<string> _owned = new HashSet<string>();

		/// <summary>Raised when a purchase completes, with the product's id.</summary>
		public static event Action<string> PurchaseCompleted;

		public static bool IsOwned(string productId) { return _owned.Contains(productId); }

		/// <summary>For tests only: records that the product was bought, as a completed payment would.</summary>
		public static void RecordPurchase(string productId)
		{
			_owned.Add(productId);
			if (PurchaseCompleted != null) PurchaseCompleted(productId);
		}

		/// <summary>For tests only: forgets every purchase.</summary>
		public static void Reset() { _owned.Clear(); }
	}
}
