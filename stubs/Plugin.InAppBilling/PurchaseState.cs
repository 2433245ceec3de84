// Stands in for the Plugin.InAppBilling library's PurchaseState; the real library is not available here.
// Written from the game's calls: PurchaseState.Purchased. The first (default) value is Unknown, so a purchase whose
// state was never set does not read as bought.
namespace Plugin.InAppBilling
{
    public enum PurchaseState
    {
        Unknown,
        Purchased
    }
}
