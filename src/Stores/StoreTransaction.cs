using Billing;
using UnityEngine;

namespace Stores.StoreTransaction {
    /// <summary>
    /// Follows the store's transactions: a completed purchase unlocks its product for the game.
    /// </summary>
    public static class StoreTransactionObserver {
        private static bool _isInited;

        public static void Init() {
            if (_isInited) {
                return;
            }
            _isInited = true;
            AppStoreBilling.PurchaseCompleted += OnPurchaseCompleted;
        }

        private static void OnPurchaseCompleted(string productId) {
            Messenger.Broadcast<string, GameObject>("mg_iapUnlockProductComplete", productId, null);
        }
    }
}
