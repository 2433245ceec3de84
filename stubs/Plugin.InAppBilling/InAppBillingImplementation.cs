// Stands in for the Plugin.InAppBilling library's Android billing service; the real library and any store are not
// available here. It answers "not purchased": connecting succeeds, a purchase never completes (null, as when the
// user cancels), no earlier purchases exist, and products are described plainly. No setting or call changes that.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling
{
    public class InAppBillingImplementation : IInAppBilling
    {
        /// <summary>On Android the store's purchase screen reports back here. No store screen is ever opened
        /// here, so there is no pending purchase to complete.</summary>
        public static void HandleActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
        }

        public Task<bool> ConnectAsync(ItemType itemType)
        {
            return Task.FromResult(true);
        }

        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload)
        {
            return Task.FromResult<InAppBillingPurchase>(null);
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds)
        {
            IEnumerable<InAppBillingProduct> products = productIds
                .Select(id => new InAppBillingProduct { Description = id + " (no store here: cannot be bought)" })
                .ToList();
            return Task.FromResult(products);
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            return Task.FromResult<IEnumerable<InAppBillingPurchase>>(new List<InAppBillingPurchase>());
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }
    }
}
