// Stands in for the Plugin.InAppBilling library's ItemType (what kind of store item is meant); the real library is
// not available here. Written from the game's calls: ItemType.InAppPurchase.
namespace Plugin.InAppBilling
{
    public enum ItemType
    {
        InAppPurchase
    }
}
