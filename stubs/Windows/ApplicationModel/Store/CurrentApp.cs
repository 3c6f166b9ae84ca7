// Stand-in for Windows.ApplicationModel.Store.CurrentApp, a billing service that answers unpaid: the
// app is a trial, no product is active and purchase requests change nothing.
using System.Collections.Generic;
using Windows.Foundation;
using static System.Runtime.InteropServices.WindowsRuntime.AsyncInfo;

namespace Windows.ApplicationModel.Store
{
    public static class CurrentApp
    {
        public static LicenseInformation LicenseInformation { get; } = new LicenseInformation();

        public static IAsyncOperation<string> RequestAppPurchaseAsync(bool includeReceipt) => Done(() => "");

        public static IAsyncOperation<string> RequestProductPurchaseAsync(string productId, bool includeReceipt) => Done(() => "");
    }

    public sealed class LicenseInformation
    {
        public bool IsTrial => true;

        public ProductLicenseMap ProductLicenses { get; } = new ProductLicenseMap();
    }

    // Answers every product id with its licence, inactive until a test sets it.
    public sealed class ProductLicenseMap
    {
        readonly Dictionary<string, ProductLicense> licenses = new Dictionary<string, ProductLicense>();

        public ProductLicense this[string productId] => licenses.TryGetValue(productId, out var license) ? license : licenses[productId] = new ProductLicense();
    }

    public sealed class ProductLicense
    {
        public bool IsActive { get; internal set; }
    }
}
