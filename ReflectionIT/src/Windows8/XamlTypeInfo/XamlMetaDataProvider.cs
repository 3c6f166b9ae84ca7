using System;
using Windows.UI.Xaml.Markup;

namespace ReflectionIT.Windows8.ReflectionIT_Windows8_XamlTypeInfo
{
    /// <summary>
    /// The library's XAML type provider, which the app's type info consults for types it lacks.
    /// The app's own type info already describes every library type its XAML uses, so this one
    /// knows none.
    /// </summary>
    public sealed class XamlMetaDataProvider : IXamlMetadataProvider
    {
        public IXamlType GetXamlType(Type type)
        {
            return null;
        }

        public IXamlType GetXamlType(string fullName)
        {
            return null;
        }

        public XmlnsDefinition[] GetXmlnsDefinitions()
        {
            return new XmlnsDefinition[0];
        }
    }
}
