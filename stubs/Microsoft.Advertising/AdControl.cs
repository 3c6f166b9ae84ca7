// Stands in for the Microsoft Advertising SDK (Microsoft.Advertising.WinRT.UI): an ad control
// with no ad service behind it. It serves a blank ad: once the page has hooked its handlers (the
// host runs posted work after the XAML is loaded), it raises AdRefreshed once.
using System;
using System.Threading;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Markup;

namespace Microsoft.Advertising.WinRT.UI
{
    public sealed class AdControl : Control
    {
        public AdControl()
        {
            SynchronizationContext.Current?.Post(_ => AdRefreshed?.Invoke(this, new RoutedEventArgs()), null);
        }

        public string ApplicationId { get; set; }
        public string AdUnitId { get; set; }
        public bool UseStaticAnchor { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public bool IsEngaged { get; }
        public bool IsAutoRefreshEnabled { get; set; }
        public bool IsPerformanceScrollingEnabled { get; set; }
        public bool IsSuspended { get; }

        public event EventHandler<RoutedEventArgs> AdRefreshed;
        public event EventHandler<AdErrorEventArgs> ErrorOccurred;
    }

    public sealed class AdErrorEventArgs : EventArgs
    {
    }
}

namespace Microsoft.Advertising.WinRT.UI.XamlAdControl_XamlTypeInfo
{
    public sealed class XamlMetaDataProvider : IXamlMetadataProvider
    {
        public IXamlType GetXamlType(Type type) { return null; }
        public IXamlType GetXamlType(string fullName) { return null; }
        public XmlnsDefinition[] GetXmlnsDefinitions() { return new XmlnsDefinition[0]; }
    }
}
