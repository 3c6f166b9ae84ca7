namespace Rummi.Rummi80_XamlTypeInfo
{
    using System;
    using System.Collections.Generic;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    class XamlSystemBaseType : Windows.UI.Xaml.Markup.IXamlType
    {
        public XamlSystemBaseType(string fullName, Type underlyingType)
        {
            FullName = fullName;
            UnderlyingType = underlyingType;
        }

        public string FullName { get; private set; }

        public Type UnderlyingType { get; private set; }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    class XamlUserType : XamlSystemBaseType
    {
        List<string> _memberNames = new List<string>();
        Dictionary<string, object> _enumValues = new Dictionary<string, object>();

        public XamlUserType(XamlTypeInfoProvider provider, string fullName, Type fullType, Windows.UI.Xaml.Markup.IXamlType baseType)
            : base(fullName, fullType)
        {
            BaseType = baseType;
        }

        public Windows.UI.Xaml.Markup.IXamlType BaseType { get; private set; }

        public Func<object> Activator { get; set; }

        public void AddMemberName(string shortName)
        {
            _memberNames.Add(shortName);
        }

        public void AddEnumValue(string name, object value)
        {
            _enumValues.Add(name, value);
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    class XamlMember : Windows.UI.Xaml.Markup.IXamlMember
    {
        string _typeName;
        string _targetTypeName;

        public XamlMember(XamlTypeInfoProvider provider, string name, string typeName)
        {
            Name = name;
            _typeName = typeName;
        }

        public string Name { get; private set; }

        public bool IsAttachable { get; private set; }

        public bool IsReadOnly { get; private set; }

        public Func<object, object> Getter { get; set; }

        public Action<object, object> Setter { get; set; }

        public void SetTargetTypeName(string targetTypeName)
        {
            _targetTypeName = targetTypeName;
        }

        public void SetIsAttachable()
        {
            IsAttachable = true;
        }

        public void SetIsReadOnly()
        {
            IsReadOnly = true;
        }
    }
}
