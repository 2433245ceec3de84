// Stands in for the Plugin.InAppBilling library's billing service interface (namespace Plugin.InAppBilling.Abstractions,
// which the game imports); the real library is not available here. Written from the game's calls on
// CrossInAppBilling.Current.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Plugin.InAppBilling.Abstractions
{
    public interface IInAppBilling
    {
        Task<bool> ConnectAsync(ItemType itemType);

        Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType, string payload);

        Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, params string[] productIds);

        Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType);

        Task DisconnectAsync();
    }
}
