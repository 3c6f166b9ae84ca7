// Stand-in for the XAML parser behind Application.LoadComponent: creates the x:Name'd elements
// and x:Key'd resources, stores them in the component's fields and hooks event attributes to its
// methods. No bindings, templates, styles, layout or drawing.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Windows.UI.Xaml
{
    /// <summary>
    /// Stands in for Application.LoadComponent. It reads the XAML file from the app's base
    /// directory and stores the component in its own x:Name field. It then walks the tree and
    /// creates only x:Name'd elements and resource entries, sets their convertible plain
    /// attributes, stores them in the component's fields and hooks event attributes to its methods.
    /// Unlike the platform, it builds no bindings and skips template, style and visual-state
    /// subtrees.
    /// </summary>
    static class XamlLoader
    {
        static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        static readonly string[] Skipped = { "DataTemplate", "ItemsPanelTemplate", "Style", "ControlTemplate" };
        static readonly string[] DefaultNamespaces = { "", ".Controls", ".Controls.Primitives", ".Media", ".Media.Animation", ".Shapes" };
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static void Load(object component, Uri resourceLocator)
        {
            var root = XDocument.Load(Path.Combine(AppContext.BaseDirectory, resourceLocator.AbsolutePath.TrimStart('/'))).Root;
            Store(component, root, component);
            Walk(component, root, component);
        }

        static void Walk(object component, XElement element, object created)
        {
            if (created != null)
                Hook(component, element, created);
            var name = element.Name.LocalName;
            if (Skipped.Contains(name) || name.StartsWith("VisualStateManager."))
                return;
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName.EndsWith(".Resources"))
                {
                    var resources = created?.GetType().GetProperty("Resources")?.GetValue(created) as ResourceDictionary;
                    foreach (var item in child.Elements().SelectMany(e => e.Name.LocalName == "ResourceDictionary" ? e.Elements() : new[] { e }))
                    {
                        var key = (string)item.Attribute(X + "Key") ?? (string)item.Attribute(X + "Name");
                        var resource = Create(component, item);
                        if (resources != null && key != null && resource != null)
                            resources[key] = resource;
                        Walk(component, item, resource);
                    }
                }
                else
                {
                    Walk(component, child, child.Attribute(X + "Name") != null && !child.Name.LocalName.Contains('.') ? Create(component, child) : null);
                }
            }
        }

        // Creates the element's object, sets its plain attributes that convert, and stores it in
        // the component's field of its x:Name.
        static object Create(object component, XElement element)
        {
            var type = Resolve(component, element.Name);
            if (type == null)
                return null;
            var created = !element.HasElements && element.Value.Trim() != "" ? Parse(element.Value.Trim(), type) : Activator.CreateInstance(type);
            foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace == XNamespace.None && !a.Value.StartsWith("{")))
            {
                var property = type.GetProperty(attribute.Name.LocalName);
                // An attribute whose property is missing or whose value does not convert is
                // skipped silently, unlike the platform's parser, which throws a
                // XamlParseException.
                try { property.SetValue(created, Parse(attribute.Value, property.PropertyType)); }
                catch (Exception) { }
            }
            Store(component, element, created);
            return created;
        }

        static object Parse(string value, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsEnum ? Enum.Parse(type, value) : type == typeof(object) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        static void Store(object component, XElement element, object created)
        {
            var name = (string)element.Attribute(X + "Name");
            if (name != null)
                component.GetType().GetField(name, Members)?.SetValue(component, created);
        }

        // Hooks each attribute that names an event of the element to the component's method of
        // that name.
        static void Hook(object component, XElement element, object created)
        {
            foreach (var attribute in element.Attributes().Where(a => a.Name.Namespace == XNamespace.None))
            {
                var evt = created.GetType().GetEvent(attribute.Name.LocalName);
                var method = component.GetType().GetMethod(attribute.Value, Members);
                if (evt != null && method != null)
                    evt.AddEventHandler(created, Delegate.CreateDelegate(evt.EventHandlerType, component, method));
            }
        }

        static Type Resolve(object component, XName name)
        {
            var ns = name.NamespaceName;
            if (ns == "http://schemas.microsoft.com/winfx/2006/xaml/presentation")
                return DefaultNamespaces.Select(n => typeof(XamlLoader).Assembly.GetType("Windows.UI.Xaml" + n + "." + name.LocalName)).FirstOrDefault(t => t != null);
            if (!ns.StartsWith("using:"))
                return null;
            var own = component.GetType().Assembly;
            return own.GetReferencedAssemblies().Select(Assembly.Load).Prepend(own)
                .Select(a => a.GetType(ns.Substring(6) + "." + name.LocalName)).FirstOrDefault(t => t != null);
        }
    }
}
