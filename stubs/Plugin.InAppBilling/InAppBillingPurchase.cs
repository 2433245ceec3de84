// Stands in for the Plugin.InAppBilling library's InAppBillingPurchase (a purchase the store reports); the real
// library is not available here. Written from the game's calls: ProductId and State. The billing stand-in here never
// reports a purchase.
namespace Plugin.InAppBilling
{
    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }

        public PurchaseState State { get; set; }
    }
}
