using Billing;

namespace Stores.IAP {
    /// <summary>
    /// The app's in-app products, as the store sells them.
    /// </summary>
    public static class IAPProducts {
        /// <summary>
        /// Unlocks every letter of every language.
        /// </summary>
        public const string fullContent = "full_content";

        public static bool IsUnlocked(string productId) {
            return AppStoreBilling.IsOwned(productId);
        }
    }
}
