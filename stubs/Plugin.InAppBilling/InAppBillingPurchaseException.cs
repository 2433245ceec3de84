// Stands in for the Plugin.InAppBilling library's InAppBillingPurchaseException (a store error); the real library is
// not available here. The game catches it; the billing stand-in here has no store that could fail, so never throws it.
using System;

namespace Plugin.InAppBilling
{
    public class InAppBillingPurchaseException : Exception
    {
    }
}
