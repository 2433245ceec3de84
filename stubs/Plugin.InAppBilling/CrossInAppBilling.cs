// Stands in for the Plugin.InAppBilling library's CrossInAppBilling (the entry point to the billing service); the
// real library is not available here. Written from the game's calls: IsSupported and Current.
using Plugin.InAppBilling.Abstractions;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        private static readonly IInAppBilling _current = new InAppBillingImplementation();

        /// <summary>A billing service (the stand-in, which answers "not purchased") is there to connect to.</summary>
        public static bool IsSupported
        {
            get { return true; }
        }

        public static IInAppBilling Current
        {
            get { return _current; }
        }
    }
}
