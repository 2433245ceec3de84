// Stands in for the Plugin.InAppBilling library's InAppBillingProduct (a store item's details); the real library is
// not available here. Written from the game's calls: Description.
namespace Plugin.InAppBilling
{
    public class InAppBillingProduct
    {
        public string Description { get; set; }
    }
}
