namespace Rummi.Rummi80_XamlTypeInfo
{
    using System;
    using System.Collections.Generic;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Controls.Primitives;
    using Windows.UI.Xaml.Automation;
    using Windows.UI.Xaml.Media;
    using Windows.UI.Xaml.Media.Animation;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Windows.UI.Xaml.Build.Tasks","4.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    class XamlTypeInfoProvider
    {
        public Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByType(System.Type type)
        {
            string standardName;
            Windows.UI.Xaml.Markup.IXamlType result = null;
            if (_xamlTypeToStandardName.TryGetValue(type, out standardName))
            { 
                result = GetXamlTypeByName(standardName);
            }
            else
            { 
                result = GetXamlTypeByName(type.FullName);
            }

            if ((object)result == null)
            {
                result = CheckOtherMetadataProvidersForType(type);
            }
            return result;
        }

        public Windows.UI.Xaml.Markup.IXamlType GetXamlTypeByName(string typeName)
        {
            if (String.IsNullOrEmpty(typeName))
            {
                return null;
            }
            
            Windows.UI.Xaml.Markup.IXamlType xamlType;
            if (_xamlTypes.TryGetValue(typeName, out xamlType))
            {
                return xamlType;
            }
            
            xamlType = CreateXamlType(typeName);
            if ((object)xamlType == null )
            {
                xamlType = CheckOtherMetadataProvidersForName(typeName);
            }
            
            if ((object)xamlType != null)
            {
                _xamlTypes.Add(typeName, xamlType);
            }

            return xamlType;
        }

        public Windows.UI.Xaml.Markup.IXamlMember GetMemberByLongName(string longMemberName)
        {
            if (String.IsNullOrEmpty(longMemberName))
            {
                return null;
            }

            Windows.UI.Xaml.Markup.IXamlMember xamlMember;
            if (_xamlMembers.TryGetValue(longMemberName, out xamlMember))
            {
                return xamlMember;
            }

            xamlMember = CreateXamlMember(longMemberName);
            if ((object)xamlMember != null )
            {
                _xamlMembers.Add(longMemberName, xamlMember);
            }

            return xamlMember;
        }

        Dictionary<string, Windows.UI.Xaml.Markup.IXamlType> _xamlTypes = new Dictionary<string, Windows.UI.Xaml.Markup.IXamlType>();
        Dictionary<string, Windows.UI.Xaml.Markup.IXamlMember> _xamlMembers = new Dictionary<string, Windows.UI.Xaml.Markup.IXamlMember>();
        Dictionary<Type, String> _xamlTypeToStandardName = new Dictionary<Type, String>();

        Windows.UI.Xaml.Markup.IXamlType CreateXamlType(string typeName)
        {
            XamlSystemBaseType xamlSystemBaseType = null;
            XamlUserType xamlUserType;

            switch (typeName)
            {

                case "Object":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(object));
                    break;

                case "Boolean":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(bool));
                    break;

                case "Windows.UI.Xaml.DependencyObject":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(global::Windows.UI.Xaml.DependencyObject));
                    break;

                case "Windows.UI.Xaml.Controls.UserControl":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(global::Windows.UI.Xaml.Controls.UserControl));
                    break;

                case "Windows.UI.Xaml.Controls.Page":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(global::Windows.UI.Xaml.Controls.Page));
                    break;

                case "String":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(string));
                    break;

                case "Windows.UI.Xaml.Controls.DataTemplateSelector":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(global::Windows.UI.Xaml.Controls.DataTemplateSelector));
                    break;

                case "Windows.UI.Xaml.DataTemplate":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(global::Windows.UI.Xaml.DataTemplate));
                    break;

                case "Windows.UI.Xaml.Controls.Control":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(global::Windows.UI.Xaml.Controls.Control));
                    break;

                case "Double":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(double));
                    break;

                case "Windows.UI.Xaml.Controls.Frame":
                    xamlSystemBaseType = new XamlSystemBaseType(typeName, typeof(global::Windows.UI.Xaml.Controls.Frame));
                    break;

                case "Rummi.Helpers.ButtonBaseServices":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Helpers.ButtonBaseServices), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_0_ButtonBaseServices;
                    xamlUserType.AddMemberName("PlayClickSound");

                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Controls.GameOverControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Controls.GameOverControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_1_GameOverControl;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Controls.MenuControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Controls.MenuControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_2_MenuControl;
                    xamlUserType.AddMemberName("MenuColorResume");
                    xamlUserType.AddMemberName("MenuColorEasy");
                    xamlUserType.AddMemberName("MenuColorMedium");
                    xamlUserType.AddMemberName("MenuColorHard");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Models.StoneColor":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Models.StoneColor), GetXamlTypeByName("System.Enum"));
                    xamlUserType.AddEnumValue("Black", global::Rummi.Models.StoneColor.Black);
                    xamlUserType.AddEnumValue("Yellow", global::Rummi.Models.StoneColor.Yellow);
                    xamlUserType.AddEnumValue("Green", global::Rummi.Models.StoneColor.Green);
                    xamlUserType.AddEnumValue("Red", global::Rummi.Models.StoneColor.Red);
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "System.Enum":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::System.Enum), GetXamlTypeByName("System.ValueType"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "System.ValueType":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::System.ValueType), GetXamlTypeByName("Object"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Controls.InvalidSetControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Controls.InvalidSetControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_6_InvalidSetControl;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Controls.ScoreControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Controls.ScoreControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_7_ScoreControl;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Pages.MenuPage":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Pages.MenuPage), GetXamlTypeByName("Windows.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = Activate_8_MenuPage;
                    xamlUserType.AddMemberName("NavigationHelper");
                    xamlUserType.AddMemberName("MenuColorResume");
                    xamlUserType.AddMemberName("MenuColorEasy");
                    xamlUserType.AddMemberName("MenuColorMedium");
                    xamlUserType.AddMemberName("MenuColorHard");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Helpers.NavigationHelper":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Helpers.NavigationHelper), GetXamlTypeByName("Windows.UI.Xaml.DependencyObject"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.ViewModels.MainViewModel":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.ViewModels.MainViewModel), GetXamlTypeByName("ReflectionIT.Windows8.Helpers.ObservableObject"));
                    xamlUserType.Activator = Activate_10_MainViewModel;
                    xamlUserType.AddMemberName("Game");
                    xamlUserType.AddMemberName("ShareCommand");
                    xamlUserType.AddMemberName("NewGameCommand");
                    xamlUserType.AddMemberName("ResumeCommand");
                    xamlUserType.AddMemberName("StartLevelCommand");
                    xamlUserType.AddMemberName("ShowMenuCommand");
                    xamlUserType.AddMemberName("ReviewCommand");
                    xamlUserType.AddMemberName("StatsCommand");
                    xamlUserType.AddMemberName("SupportCommand");
                    xamlUserType.AddMemberName("PlaySounds");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<bool>), "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlUserType.AddMemberName("RightControls");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<bool>), "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlUserType.AddMemberName("ShowYourTurn");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<bool>), "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlUserType.AddMemberName("ShowEllipseInStone");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<bool>), "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlUserType.AddMemberName("BackgroundImageIndex");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<int>), "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlUserType.AddMemberName("NumberOfComputerOpponents");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<int>), "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlUserType.AddMemberName("AnimationSpeed");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<int>), "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlUserType.AddMemberName("SoundVolume");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<double>), "ReflectionIT.Universal.Helpers.SettingValue<Double>");
                    xamlUserType.AddMemberName("StoneSize");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<int>), "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlUserType.AddMemberName("DefaultSort");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<global::Rummi.Models.DefaultSort>), "ReflectionIT.Universal.Helpers.SettingValue<Rummi.Models.DefaultSort>");
                    xamlUserType.AddMemberName("ComputerPlayerNames");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<string>[]), "ReflectionIT.Universal.Helpers.SettingValue<String>[]");
                    xamlUserType.AddMemberName("Stats");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Helpers.ObservableObject":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Helpers.ObservableObject), GetXamlTypeByName("Object"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Models.Game":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Models.Game), GetXamlTypeByName("ReflectionIT.Windows8.Helpers.ObservableObject"));
                    xamlUserType.Activator = Activate_12_Game;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "System.Windows.Input.ICommand":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::System.Windows.Input.ICommand), null);
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<Boolean>":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Universal.Helpers.SettingValue<bool>), GetXamlTypeByName("ReflectionIT.Windows8.Helpers.ObservableObject"));
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<bool>), "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<Int32>":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Universal.Helpers.SettingValue<int>), GetXamlTypeByName("ReflectionIT.Windows8.Helpers.ObservableObject"));
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<int>), "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<Double>":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Universal.Helpers.SettingValue<double>), GetXamlTypeByName("ReflectionIT.Windows8.Helpers.ObservableObject"));
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<double>), "ReflectionIT.Universal.Helpers.SettingValue<Double>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<Rummi.Models.DefaultSort>":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Universal.Helpers.SettingValue<global::Rummi.Models.DefaultSort>), GetXamlTypeByName("ReflectionIT.Windows8.Helpers.ObservableObject"));
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<global::Rummi.Models.DefaultSort>), "ReflectionIT.Universal.Helpers.SettingValue<Rummi.Models.DefaultSort>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<String>[]":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Universal.Helpers.SettingValue<string>[]), GetXamlTypeByName("System.Array"));
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<string>[]), "ReflectionIT.Universal.Helpers.SettingValue<String>[]");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "System.Array":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::System.Array), GetXamlTypeByName("Object"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<String>":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Universal.Helpers.SettingValue<string>), GetXamlTypeByName("ReflectionIT.Windows8.Helpers.ObservableObject"));
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<string>), "ReflectionIT.Universal.Helpers.SettingValue<String>");
                    xamlUserType.AddMemberName("Value");
                    AddToMapOfTypeToStandardName(typeof(string), "String");
                    xamlUserType.AddMemberName("OnValueChanged");
                    AddToMapOfTypeToStandardName(typeof(global::System.Action<string>), "System.Action<String>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "System.Action<String>":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::System.Action<string>), GetXamlTypeByName("System.MulticastDelegate"));
                    AddToMapOfTypeToStandardName(typeof(global::System.Action<string>), "System.Action<String>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "System.MulticastDelegate":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::System.MulticastDelegate), GetXamlTypeByName("System.Delegate"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "System.Delegate":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::System.Delegate), GetXamlTypeByName("Object"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Models.Stats.Stats":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Models.Stats.Stats), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_24_Stats;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.ScoreConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.ScoreConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_25_ScoreConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.BackgroundImageConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.BackgroundImageConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_26_BackgroundImageConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.StoneColorConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.StoneColorConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_27_StoneColorConverter;
                    xamlUserType.AddMemberName("ColorScheme");
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Helpers.SettingValue<int>), "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.IsValidConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.IsValidConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_28_IsValidConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.AdControlColumnConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.AdControlColumnConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_29_AdControlColumnConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.ButtonsColumnConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.ButtonsColumnConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_30_ButtonsColumnConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.ButtonsHorizontalAlignmentConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.ButtonsHorizontalAlignmentConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_31_ButtonsHorizontalAlignmentConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Converters.BoolToVisibilityConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Converters.BoolToVisibilityConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_32_BoolToVisibilityConverter;
                    xamlUserType.AddMemberName("Invert");
                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Converters.NullableValueConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Converters.NullableValueConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_33_NullableValueConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Converters.NullableValueToVisibilityConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Converters.NullableValueToVisibilityConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_34_NullableValueToVisibilityConverter;
                    xamlUserType.AddMemberName("Invert");
                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Converters.DefaultSortToIntConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Converters.DefaultSortToIntConverter), GetXamlTypeByName("ReflectionIT.Universal.Converters.EnumToIntConverter<Rummi.Models.DefaultSort>"));
                    xamlUserType.Activator = Activate_35_DefaultSortToIntConverter;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Universal.Converters.EnumToIntConverter<Rummi.Models.DefaultSort>":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Universal.Converters.EnumToIntConverter<global::Rummi.Models.DefaultSort>), GetXamlTypeByName("Object"));
                    AddToMapOfTypeToStandardName(typeof(global::ReflectionIT.Universal.Converters.EnumToIntConverter<global::Rummi.Models.DefaultSort>), "ReflectionIT.Universal.Converters.EnumToIntConverter<Rummi.Models.DefaultSort>");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Converters.FormatConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Converters.FormatConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_37_FormatConverter;
                    xamlUserType.AddMemberName("FormatString");
                    AddToMapOfTypeToStandardName(typeof(string), "String");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Converters.BoolToValueConverter":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Converters.BoolToValueConverter), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_38_BoolToValueConverter;
                    xamlUserType.AddMemberName("ValueFalse");
                    AddToMapOfTypeToStandardName(typeof(object), "Object");
                    xamlUserType.AddMemberName("ValueTrue");
                    AddToMapOfTypeToStandardName(typeof(object), "Object");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Windows.UI.Text.FontWeight":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Windows.UI.Text.FontWeight), GetXamlTypeByName("System.ValueType"));
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Controls.StatsControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Controls.StatsControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_40_StatsControl;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Flyouts.RulesFlyoutControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Flyouts.RulesFlyoutControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_41_RulesFlyoutControl;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Flyouts.RummiSettingsFlyoutControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Flyouts.RummiSettingsFlyoutControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_42_RummiSettingsFlyoutControl;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Flyouts.StatsFlyoutControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Flyouts.StatsFlyoutControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.UserControl"));
                    xamlUserType.Activator = Activate_43_StatsFlyoutControl;
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "ReflectionIT.Windows8.Helpers.GoToStateServices":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::ReflectionIT.Windows8.Helpers.GoToStateServices), GetXamlTypeByName("Object"));
                    xamlUserType.Activator = Activate_44_GoToStateServices;
                    xamlUserType.AddMemberName("Binding");
                    AddToMapOfTypeToStandardName(typeof(object), "Object");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Selectors.StoneDataTemplateSelector":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Selectors.StoneDataTemplateSelector), GetXamlTypeByName("Windows.UI.Xaml.Controls.DataTemplateSelector"));
                    xamlUserType.Activator = Activate_45_StoneDataTemplateSelector;
                    xamlUserType.AddMemberName("Joker");
                    xamlUserType.AddMemberName("NormalStone");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Selectors.VisualSetDataTemplateSelector":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Selectors.VisualSetDataTemplateSelector), GetXamlTypeByName("Windows.UI.Xaml.Controls.DataTemplateSelector"));
                    xamlUserType.Activator = Activate_46_VisualSetDataTemplateSelector;
                    xamlUserType.AddMemberName("VisualSet");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Microsoft.Advertising.WinRT.UI.AdControl), GetXamlTypeByName("Windows.UI.Xaml.Controls.Control"));
                    xamlUserType.Activator = Activate_47_AdControl;
                    xamlUserType.AddMemberName("UseStaticAnchor");
                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlUserType.AddMemberName("AdUnitId");
                    AddToMapOfTypeToStandardName(typeof(string), "String");
                    xamlUserType.AddMemberName("ApplicationId");
                    AddToMapOfTypeToStandardName(typeof(string), "String");
                    xamlUserType.AddMemberName("Latitude");
                    AddToMapOfTypeToStandardName(typeof(double), "Double");
                    xamlUserType.AddMemberName("Longitude");
                    AddToMapOfTypeToStandardName(typeof(double), "Double");
                    xamlUserType.AddMemberName("IsEngaged");
                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlUserType.AddMemberName("IsAutoRefreshEnabled");
                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlUserType.AddMemberName("IsPerformanceScrollingEnabled");
                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlUserType.AddMemberName("IsSuspended");
                    AddToMapOfTypeToStandardName(typeof(bool), "Boolean");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Pages.GamePage":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Pages.GamePage), GetXamlTypeByName("Windows.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = Activate_48_GamePage;
                    xamlUserType.AddMemberName("NavigationHelper");
                    xamlSystemBaseType = xamlUserType;
                    break;

                case "Rummi.Views.Pages.MasterPage":
                    xamlUserType = new XamlUserType(this, typeName, typeof(global::Rummi.Views.Pages.MasterPage), GetXamlTypeByName("Windows.UI.Xaml.Controls.Page"));
                    xamlUserType.Activator = Activate_49_MasterPage;
                    xamlUserType.AddMemberName("ContentFrame");
                    xamlSystemBaseType = xamlUserType;
                    break;
            }
            return xamlSystemBaseType;
        }

        object Activate_0_ButtonBaseServices() { return new global::Rummi.Helpers.ButtonBaseServices(); }
        object Activate_1_GameOverControl() { return new global::Rummi.Views.Controls.GameOverControl(); }
        object Activate_2_MenuControl() { return new global::Rummi.Views.Controls.MenuControl(); }
        object Activate_6_InvalidSetControl() { return new global::Rummi.Views.Controls.InvalidSetControl(); }
        object Activate_7_ScoreControl() { return new global::Rummi.Views.Controls.ScoreControl(); }
        object Activate_8_MenuPage() { return new global::Rummi.Views.Pages.MenuPage(); }
        object Activate_10_MainViewModel() { return new global::Rummi.ViewModels.MainViewModel(); }
        object Activate_12_Game() { return new global::Rummi.Models.Game(); }
        object Activate_24_Stats() { return new global::Rummi.Models.Stats.Stats(); }
        object Activate_25_ScoreConverter() { return new global::Rummi.Converters.ScoreConverter(); }
        object Activate_26_BackgroundImageConverter() { return new global::Rummi.Converters.BackgroundImageConverter(); }
        object Activate_27_StoneColorConverter() { return new global::Rummi.Converters.StoneColorConverter(); }
        object Activate_28_IsValidConverter() { return new global::Rummi.Converters.IsValidConverter(); }
        object Activate_29_AdControlColumnConverter() { return new global::Rummi.Converters.AdControlColumnConverter(); }
        object Activate_30_ButtonsColumnConverter() { return new global::Rummi.Converters.ButtonsColumnConverter(); }
        object Activate_31_ButtonsHorizontalAlignmentConverter() { return new global::Rummi.Converters.ButtonsHorizontalAlignmentConverter(); }
        object Activate_32_BoolToVisibilityConverter() { return new global::ReflectionIT.Windows8.Converters.BoolToVisibilityConverter(); }
        object Activate_33_NullableValueConverter() { return new global::ReflectionIT.Windows8.Converters.NullableValueConverter(); }
        object Activate_34_NullableValueToVisibilityConverter() { return new global::ReflectionIT.Windows8.Converters.NullableValueToVisibilityConverter(); }
        object Activate_35_DefaultSortToIntConverter() { return new global::Rummi.Converters.DefaultSortToIntConverter(); }
        object Activate_37_FormatConverter() { return new global::ReflectionIT.Windows8.Converters.FormatConverter(); }
        object Activate_38_BoolToValueConverter() { return new global::ReflectionIT.Windows8.Converters.BoolToValueConverter(); }
        object Activate_40_StatsControl() { return new global::Rummi.Views.Controls.StatsControl(); }
        object Activate_41_RulesFlyoutControl() { return new global::Rummi.Views.Flyouts.RulesFlyoutControl(); }
        object Activate_42_RummiSettingsFlyoutControl() { return new global::Rummi.Views.Flyouts.RummiSettingsFlyoutControl(); }
        object Activate_43_StatsFlyoutControl() { return new global::Rummi.Views.Flyouts.StatsFlyoutControl(); }
        object Activate_44_GoToStateServices() { return new global::ReflectionIT.Windows8.Helpers.GoToStateServices(); }
        object Activate_45_StoneDataTemplateSelector() { return new global::Rummi.Selectors.StoneDataTemplateSelector(); }
        object Activate_46_VisualSetDataTemplateSelector() { return new global::Rummi.Selectors.VisualSetDataTemplateSelector(); }
        object Activate_47_AdControl() { return new global::Microsoft.Advertising.WinRT.UI.AdControl(); }
        object Activate_48_GamePage() { return new global::Rummi.Views.Pages.GamePage(); }
        object Activate_49_MasterPage() { return new global::Rummi.Views.Pages.MasterPage(); }

        void AddToMapOfTypeToStandardName(System.Type t, String str)
        {
            if (!_xamlTypeToStandardName.ContainsKey(t))
            {
                _xamlTypeToStandardName.Add(t, str);
            }
        }

        List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> _otherProviders;
        List<Windows.UI.Xaml.Markup.IXamlMetadataProvider> OtherProviders
        {
            get
            {
                if((object)_otherProviders == null)
                {
                    _otherProviders = new List<Windows.UI.Xaml.Markup.IXamlMetadataProvider>();
                    Windows.UI.Xaml.Markup.IXamlMetadataProvider p;

                    p = (Windows.UI.Xaml.Markup.IXamlMetadataProvider)new global::Microsoft.Advertising.WinRT.UI.XamlAdControl_XamlTypeInfo.XamlMetaDataProvider();
                    _otherProviders.Add(p);
                    p = (Windows.UI.Xaml.Markup.IXamlMetadataProvider)new global::ReflectionIT.Windows8.ReflectionIT_Windows8_XamlTypeInfo.XamlMetaDataProvider();
                    _otherProviders.Add(p);
                }
                return _otherProviders;
            }
        }

        Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForName(string typeName)
        {
            Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            foreach(Windows.UI.Xaml.Markup.IXamlMetadataProvider p in OtherProviders)
            {
                xamlType = p.GetXamlType(typeName);
                if((object)xamlType != null)
                {
                    return xamlType;
                }
            }
            return null;
        }
        Windows.UI.Xaml.Markup.IXamlType CheckOtherMetadataProvidersForType(System.Type type)
        {
            Windows.UI.Xaml.Markup.IXamlType xamlType = null;
            foreach (Windows.UI.Xaml.Markup.IXamlMetadataProvider p in OtherProviders)
            {
                xamlType = p.GetXamlType(type);
                if ((object)xamlType != null)
                {
                    return xamlType;
                }
            }
            return null;
        }

        object get_0_ButtonBaseServices_PlayClickSound(object instance)
        {
            return global::Rummi.Helpers.ButtonBaseServices.GetPlayClickSound((global::Windows.UI.Xaml.DependencyObject)instance);
        }
        void set_0_ButtonBaseServices_PlayClickSound(object instance, object Value)
        {
            global::Rummi.Helpers.ButtonBaseServices.SetPlayClickSound((global::Windows.UI.Xaml.DependencyObject)instance, (bool)Value);
        }
        object get_1_MenuControl_MenuColorResume(object instance)
        {
            var that = (global::Rummi.Views.Controls.MenuControl)instance;
            return that.MenuColorResume;
        }
        object get_2_MenuControl_MenuColorEasy(object instance)
        {
            var that = (global::Rummi.Views.Controls.MenuControl)instance;
            return that.MenuColorEasy;
        }
        object get_3_MenuControl_MenuColorMedium(object instance)
        {
            var that = (global::Rummi.Views.Controls.MenuControl)instance;
            return that.MenuColorMedium;
        }
        object get_4_MenuControl_MenuColorHard(object instance)
        {
            var that = (global::Rummi.Views.Controls.MenuControl)instance;
            return that.MenuColorHard;
        }
        object get_5_MenuPage_NavigationHelper(object instance)
        {
            var that = (global::Rummi.Views.Pages.MenuPage)instance;
            return that.NavigationHelper;
        }
        object get_6_MenuPage_MenuColorResume(object instance)
        {
            var that = (global::Rummi.Views.Pages.MenuPage)instance;
            return that.MenuColorResume;
        }
        object get_7_MenuPage_MenuColorEasy(object instance)
        {
            var that = (global::Rummi.Views.Pages.MenuPage)instance;
            return that.MenuColorEasy;
        }
        object get_8_MenuPage_MenuColorMedium(object instance)
        {
            var that = (global::Rummi.Views.Pages.MenuPage)instance;
            return that.MenuColorMedium;
        }
        object get_9_MenuPage_MenuColorHard(object instance)
        {
            var that = (global::Rummi.Views.Pages.MenuPage)instance;
            return that.MenuColorHard;
        }
        object get_10_MainViewModel_Game(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.Game;
        }
        void set_10_MainViewModel_Game(object instance, object Value)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            that.Game = (global::Rummi.Models.Game)Value;
        }
        object get_11_MainViewModel_ShareCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.ShareCommand;
        }
        object get_12_MainViewModel_NewGameCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.NewGameCommand;
        }
        object get_13_MainViewModel_ResumeCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.ResumeCommand;
        }
        object get_14_MainViewModel_StartLevelCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.StartLevelCommand;
        }
        object get_15_MainViewModel_ShowMenuCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.ShowMenuCommand;
        }
        object get_16_MainViewModel_ReviewCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.ReviewCommand;
        }
        object get_17_MainViewModel_StatsCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.StatsCommand;
        }
        object get_18_MainViewModel_SupportCommand(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.SupportCommand;
        }
        object get_19_MainViewModel_PlaySounds(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.PlaySounds;
        }
        object get_20_MainViewModel_RightControls(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.RightControls;
        }
        object get_21_MainViewModel_ShowYourTurn(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.ShowYourTurn;
        }
        object get_22_MainViewModel_ShowEllipseInStone(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.ShowEllipseInStone;
        }
        object get_23_MainViewModel_BackgroundImageIndex(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.BackgroundImageIndex;
        }
        object get_24_MainViewModel_NumberOfComputerOpponents(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.NumberOfComputerOpponents;
        }
        object get_25_MainViewModel_AnimationSpeed(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.AnimationSpeed;
        }
        object get_26_MainViewModel_SoundVolume(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.SoundVolume;
        }
        object get_27_MainViewModel_StoneSize(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.StoneSize;
        }
        object get_28_MainViewModel_DefaultSort(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.DefaultSort;
        }
        object get_29_MainViewModel_ComputerPlayerNames(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.ComputerPlayerNames;
        }
        object get_30_SettingValue_Value(object instance)
        {
            var that = (global::ReflectionIT.Universal.Helpers.SettingValue<string>)instance;
            return that.Value;
        }
        void set_30_SettingValue_Value(object instance, object Value)
        {
            var that = (global::ReflectionIT.Universal.Helpers.SettingValue<string>)instance;
            that.Value = (string)Value;
        }
        object get_31_SettingValue_OnValueChanged(object instance)
        {
            var that = (global::ReflectionIT.Universal.Helpers.SettingValue<string>)instance;
            return that.OnValueChanged;
        }
        void set_31_SettingValue_OnValueChanged(object instance, object Value)
        {
            var that = (global::ReflectionIT.Universal.Helpers.SettingValue<string>)instance;
            that.OnValueChanged = (global::System.Action<string>)Value;
        }
        object get_32_MainViewModel_Stats(object instance)
        {
            var that = (global::Rummi.ViewModels.MainViewModel)instance;
            return that.Stats;
        }
        object get_33_StoneColorConverter_ColorScheme(object instance)
        {
            var that = (global::Rummi.Converters.StoneColorConverter)instance;
            return that.ColorScheme;
        }
        object get_34_BoolToVisibilityConverter_Invert(object instance)
        {
            var that = (global::ReflectionIT.Windows8.Converters.BoolToVisibilityConverter)instance;
            return that.Invert;
        }
        void set_34_BoolToVisibilityConverter_Invert(object instance, object Value)
        {
            var that = (global::ReflectionIT.Windows8.Converters.BoolToVisibilityConverter)instance;
            that.Invert = (bool)Value;
        }
        object get_35_NullableValueToVisibilityConverter_Invert(object instance)
        {
            var that = (global::ReflectionIT.Windows8.Converters.NullableValueToVisibilityConverter)instance;
            return that.Invert;
        }
        void set_35_NullableValueToVisibilityConverter_Invert(object instance, object Value)
        {
            var that = (global::ReflectionIT.Windows8.Converters.NullableValueToVisibilityConverter)instance;
            that.Invert = (bool)Value;
        }
        object get_36_FormatConverter_FormatString(object instance)
        {
            var that = (global::ReflectionIT.Windows8.Converters.FormatConverter)instance;
            return that.FormatString;
        }
        void set_36_FormatConverter_FormatString(object instance, object Value)
        {
            var that = (global::ReflectionIT.Windows8.Converters.FormatConverter)instance;
            that.FormatString = (string)Value;
        }
        object get_37_BoolToValueConverter_ValueFalse(object instance)
        {
            var that = (global::ReflectionIT.Windows8.Converters.BoolToValueConverter)instance;
            return that.ValueFalse;
        }
        void set_37_BoolToValueConverter_ValueFalse(object instance, object Value)
        {
            var that = (global::ReflectionIT.Windows8.Converters.BoolToValueConverter)instance;
            that.ValueFalse = Value;
        }
        object get_38_BoolToValueConverter_ValueTrue(object instance)
        {
            var that = (global::ReflectionIT.Windows8.Converters.BoolToValueConverter)instance;
            return that.ValueTrue;
        }
        void set_38_BoolToValueConverter_ValueTrue(object instance, object Value)
        {
            var that = (global::ReflectionIT.Windows8.Converters.BoolToValueConverter)instance;
            that.ValueTrue = Value;
        }
        object get_39_GoToStateServices_Binding(object instance)
        {
            return global::ReflectionIT.Windows8.Helpers.GoToStateServices.GetBinding((global::Windows.UI.Xaml.DependencyObject)instance);
        }
        void set_39_GoToStateServices_Binding(object instance, object Value)
        {
            global::ReflectionIT.Windows8.Helpers.GoToStateServices.SetBinding((global::Windows.UI.Xaml.DependencyObject)instance, Value);
        }
        object get_40_StoneDataTemplateSelector_Joker(object instance)
        {
            var that = (global::Rummi.Selectors.StoneDataTemplateSelector)instance;
            return that.Joker;
        }
        void set_40_StoneDataTemplateSelector_Joker(object instance, object Value)
        {
            var that = (global::Rummi.Selectors.StoneDataTemplateSelector)instance;
            that.Joker = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        object get_41_StoneDataTemplateSelector_NormalStone(object instance)
        {
            var that = (global::Rummi.Selectors.StoneDataTemplateSelector)instance;
            return that.NormalStone;
        }
        void set_41_StoneDataTemplateSelector_NormalStone(object instance, object Value)
        {
            var that = (global::Rummi.Selectors.StoneDataTemplateSelector)instance;
            that.NormalStone = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        object get_42_VisualSetDataTemplateSelector_VisualSet(object instance)
        {
            var that = (global::Rummi.Selectors.VisualSetDataTemplateSelector)instance;
            return that.VisualSet;
        }
        void set_42_VisualSetDataTemplateSelector_VisualSet(object instance, object Value)
        {
            var that = (global::Rummi.Selectors.VisualSetDataTemplateSelector)instance;
            that.VisualSet = (global::Windows.UI.Xaml.DataTemplate)Value;
        }
        object get_43_AdControl_UseStaticAnchor(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.UseStaticAnchor;
        }
        void set_43_AdControl_UseStaticAnchor(object instance, object Value)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            that.UseStaticAnchor = (bool)Value;
        }
        object get_44_AdControl_AdUnitId(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.AdUnitId;
        }
        void set_44_AdControl_AdUnitId(object instance, object Value)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            that.AdUnitId = (string)Value;
        }
        object get_45_AdControl_ApplicationId(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.ApplicationId;
        }
        void set_45_AdControl_ApplicationId(object instance, object Value)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            that.ApplicationId = (string)Value;
        }
        object get_46_AdControl_Latitude(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.Latitude;
        }
        void set_46_AdControl_Latitude(object instance, object Value)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            that.Latitude = (double)Value;
        }
        object get_47_AdControl_Longitude(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.Longitude;
        }
        void set_47_AdControl_Longitude(object instance, object Value)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            that.Longitude = (double)Value;
        }
        object get_48_AdControl_IsEngaged(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.IsEngaged;
        }
        object get_49_AdControl_IsAutoRefreshEnabled(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.IsAutoRefreshEnabled;
        }
        void set_49_AdControl_IsAutoRefreshEnabled(object instance, object Value)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            that.IsAutoRefreshEnabled = (bool)Value;
        }
        object get_50_AdControl_IsPerformanceScrollingEnabled(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.IsPerformanceScrollingEnabled;
        }
        void set_50_AdControl_IsPerformanceScrollingEnabled(object instance, object Value)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            that.IsPerformanceScrollingEnabled = (bool)Value;
        }
        object get_51_AdControl_IsSuspended(object instance)
        {
            var that = (global::Microsoft.Advertising.WinRT.UI.AdControl)instance;
            return that.IsSuspended;
        }
        object get_52_GamePage_NavigationHelper(object instance)
        {
            var that = (global::Rummi.Views.Pages.GamePage)instance;
            return that.NavigationHelper;
        }
        object get_53_MasterPage_ContentFrame(object instance)
        {
            var that = (global::Rummi.Views.Pages.MasterPage)instance;
            return that.ContentFrame;
        }
        Windows.UI.Xaml.Markup.IXamlMember CreateXamlMember(string longMemberName)
        {
            XamlMember xamlMember = null;

            switch (longMemberName)
            {
                case "Rummi.Helpers.ButtonBaseServices.PlayClickSound":
                    var type_0_ButtonBaseServices = (XamlUserType) GetXamlTypeByName("Rummi.Helpers.ButtonBaseServices");
                    xamlMember = new XamlMember(this, "PlayClickSound", "Boolean");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_0_ButtonBaseServices_PlayClickSound;
                    xamlMember.Setter = set_0_ButtonBaseServices_PlayClickSound;
                    break;

                case "Rummi.Views.Controls.MenuControl.MenuColorResume":
                    var type_1_MenuControl = (XamlUserType) GetXamlTypeByName("Rummi.Views.Controls.MenuControl");
                    xamlMember = new XamlMember(this, "MenuColorResume", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_1_MenuControl_MenuColorResume;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Controls.MenuControl.MenuColorEasy":
                    var type_2_MenuControl = (XamlUserType) GetXamlTypeByName("Rummi.Views.Controls.MenuControl");
                    xamlMember = new XamlMember(this, "MenuColorEasy", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_2_MenuControl_MenuColorEasy;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Controls.MenuControl.MenuColorMedium":
                    var type_3_MenuControl = (XamlUserType) GetXamlTypeByName("Rummi.Views.Controls.MenuControl");
                    xamlMember = new XamlMember(this, "MenuColorMedium", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_3_MenuControl_MenuColorMedium;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Controls.MenuControl.MenuColorHard":
                    var type_4_MenuControl = (XamlUserType) GetXamlTypeByName("Rummi.Views.Controls.MenuControl");
                    xamlMember = new XamlMember(this, "MenuColorHard", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_4_MenuControl_MenuColorHard;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Pages.MenuPage.NavigationHelper":
                    var type_5_MenuPage = (XamlUserType) GetXamlTypeByName("Rummi.Views.Pages.MenuPage");
                    xamlMember = new XamlMember(this, "NavigationHelper", "ReflectionIT.Windows8.Helpers.NavigationHelper");
                    xamlMember.Getter = get_5_MenuPage_NavigationHelper;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Pages.MenuPage.MenuColorResume":
                    var type_6_MenuPage = (XamlUserType) GetXamlTypeByName("Rummi.Views.Pages.MenuPage");
                    xamlMember = new XamlMember(this, "MenuColorResume", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_6_MenuPage_MenuColorResume;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Pages.MenuPage.MenuColorEasy":
                    var type_7_MenuPage = (XamlUserType) GetXamlTypeByName("Rummi.Views.Pages.MenuPage");
                    xamlMember = new XamlMember(this, "MenuColorEasy", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_7_MenuPage_MenuColorEasy;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Pages.MenuPage.MenuColorMedium":
                    var type_8_MenuPage = (XamlUserType) GetXamlTypeByName("Rummi.Views.Pages.MenuPage");
                    xamlMember = new XamlMember(this, "MenuColorMedium", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_8_MenuPage_MenuColorMedium;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Pages.MenuPage.MenuColorHard":
                    var type_9_MenuPage = (XamlUserType) GetXamlTypeByName("Rummi.Views.Pages.MenuPage");
                    xamlMember = new XamlMember(this, "MenuColorHard", "Rummi.Models.StoneColor");
                    xamlMember.Getter = get_9_MenuPage_MenuColorHard;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.Game":
                    var type_10_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "Game", "Rummi.Models.Game");
                    xamlMember.Getter = get_10_MainViewModel_Game;
                    xamlMember.Setter = set_10_MainViewModel_Game;
                    break;

                case "Rummi.ViewModels.MainViewModel.ShareCommand":
                    var type_11_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "ShareCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_11_MainViewModel_ShareCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.NewGameCommand":
                    var type_12_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "NewGameCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_12_MainViewModel_NewGameCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.ResumeCommand":
                    var type_13_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "ResumeCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_13_MainViewModel_ResumeCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.StartLevelCommand":
                    var type_14_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "StartLevelCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_14_MainViewModel_StartLevelCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.ShowMenuCommand":
                    var type_15_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "ShowMenuCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_15_MainViewModel_ShowMenuCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.ReviewCommand":
                    var type_16_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "ReviewCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_16_MainViewModel_ReviewCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.StatsCommand":
                    var type_17_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "StatsCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_17_MainViewModel_StatsCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.SupportCommand":
                    var type_18_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "SupportCommand", "System.Windows.Input.ICommand");
                    xamlMember.Getter = get_18_MainViewModel_SupportCommand;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.PlaySounds":
                    var type_19_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "PlaySounds", "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlMember.Getter = get_19_MainViewModel_PlaySounds;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.RightControls":
                    var type_20_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "RightControls", "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlMember.Getter = get_20_MainViewModel_RightControls;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.ShowYourTurn":
                    var type_21_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "ShowYourTurn", "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlMember.Getter = get_21_MainViewModel_ShowYourTurn;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.ShowEllipseInStone":
                    var type_22_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "ShowEllipseInStone", "ReflectionIT.Universal.Helpers.SettingValue<Boolean>");
                    xamlMember.Getter = get_22_MainViewModel_ShowEllipseInStone;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.BackgroundImageIndex":
                    var type_23_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "BackgroundImageIndex", "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlMember.Getter = get_23_MainViewModel_BackgroundImageIndex;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.NumberOfComputerOpponents":
                    var type_24_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "NumberOfComputerOpponents", "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlMember.Getter = get_24_MainViewModel_NumberOfComputerOpponents;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.AnimationSpeed":
                    var type_25_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "AnimationSpeed", "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlMember.Getter = get_25_MainViewModel_AnimationSpeed;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.SoundVolume":
                    var type_26_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "SoundVolume", "ReflectionIT.Universal.Helpers.SettingValue<Double>");
                    xamlMember.Getter = get_26_MainViewModel_SoundVolume;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.StoneSize":
                    var type_27_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "StoneSize", "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlMember.Getter = get_27_MainViewModel_StoneSize;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.DefaultSort":
                    var type_28_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "DefaultSort", "ReflectionIT.Universal.Helpers.SettingValue<Rummi.Models.DefaultSort>");
                    xamlMember.Getter = get_28_MainViewModel_DefaultSort;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.ViewModels.MainViewModel.ComputerPlayerNames":
                    var type_29_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "ComputerPlayerNames", "ReflectionIT.Universal.Helpers.SettingValue<String>[]");
                    xamlMember.Getter = get_29_MainViewModel_ComputerPlayerNames;
                    xamlMember.SetIsReadOnly();
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<String>.Value":
                    var type_30_SettingValue = (XamlUserType) GetXamlTypeByName("ReflectionIT.Universal.Helpers.SettingValue<String>");
                    xamlMember = new XamlMember(this, "Value", "String");
                    xamlMember.Getter = get_30_SettingValue_Value;
                    xamlMember.Setter = set_30_SettingValue_Value;
                    break;

                case "ReflectionIT.Universal.Helpers.SettingValue<String>.OnValueChanged":
                    var type_31_SettingValue = (XamlUserType) GetXamlTypeByName("ReflectionIT.Universal.Helpers.SettingValue<String>");
                    xamlMember = new XamlMember(this, "OnValueChanged", "System.Action<String>");
                    xamlMember.Getter = get_31_SettingValue_OnValueChanged;
                    xamlMember.Setter = set_31_SettingValue_OnValueChanged;
                    break;

                case "Rummi.ViewModels.MainViewModel.Stats":
                    var type_32_MainViewModel = (XamlUserType) GetXamlTypeByName("Rummi.ViewModels.MainViewModel");
                    xamlMember = new XamlMember(this, "Stats", "Rummi.Models.Stats.Stats");
                    xamlMember.Getter = get_32_MainViewModel_Stats;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Converters.StoneColorConverter.ColorScheme":
                    var type_33_StoneColorConverter = (XamlUserType) GetXamlTypeByName("Rummi.Converters.StoneColorConverter");
                    xamlMember = new XamlMember(this, "ColorScheme", "ReflectionIT.Universal.Helpers.SettingValue<Int32>");
                    xamlMember.Getter = get_33_StoneColorConverter_ColorScheme;
                    xamlMember.SetIsReadOnly();
                    break;

                case "ReflectionIT.Windows8.Converters.BoolToVisibilityConverter.Invert":
                    var type_34_BoolToVisibilityConverter = (XamlUserType) GetXamlTypeByName("ReflectionIT.Windows8.Converters.BoolToVisibilityConverter");
                    xamlMember = new XamlMember(this, "Invert", "Boolean");
                    xamlMember.Getter = get_34_BoolToVisibilityConverter_Invert;
                    xamlMember.Setter = set_34_BoolToVisibilityConverter_Invert;
                    break;

                case "ReflectionIT.Windows8.Converters.NullableValueToVisibilityConverter.Invert":
                    var type_35_NullableValueToVisibilityConverter = (XamlUserType) GetXamlTypeByName("ReflectionIT.Windows8.Converters.NullableValueToVisibilityConverter");
                    xamlMember = new XamlMember(this, "Invert", "Boolean");
                    xamlMember.Getter = get_35_NullableValueToVisibilityConverter_Invert;
                    xamlMember.Setter = set_35_NullableValueToVisibilityConverter_Invert;
                    break;

                case "ReflectionIT.Windows8.Converters.FormatConverter.FormatString":
                    var type_36_FormatConverter = (XamlUserType) GetXamlTypeByName("ReflectionIT.Windows8.Converters.FormatConverter");
                    xamlMember = new XamlMember(this, "FormatString", "String");
                    xamlMember.Getter = get_36_FormatConverter_FormatString;
                    xamlMember.Setter = set_36_FormatConverter_FormatString;
                    break;

                case "ReflectionIT.Windows8.Converters.BoolToValueConverter.ValueFalse":
                    var type_37_BoolToValueConverter = (XamlUserType) GetXamlTypeByName("ReflectionIT.Windows8.Converters.BoolToValueConverter");
                    xamlMember = new XamlMember(this, "ValueFalse", "Object");
                    xamlMember.Getter = get_37_BoolToValueConverter_ValueFalse;
                    xamlMember.Setter = set_37_BoolToValueConverter_ValueFalse;
                    break;

                case "ReflectionIT.Windows8.Converters.BoolToValueConverter.ValueTrue":
                    var type_38_BoolToValueConverter = (XamlUserType) GetXamlTypeByName("ReflectionIT.Windows8.Converters.BoolToValueConverter");
                    xamlMember = new XamlMember(this, "ValueTrue", "Object");
                    xamlMember.Getter = get_38_BoolToValueConverter_ValueTrue;
                    xamlMember.Setter = set_38_BoolToValueConverter_ValueTrue;
                    break;

                case "ReflectionIT.Windows8.Helpers.GoToStateServices.Binding":
                    var type_39_GoToStateServices = (XamlUserType) GetXamlTypeByName("ReflectionIT.Windows8.Helpers.GoToStateServices");
                    xamlMember = new XamlMember(this, "Binding", "Object");
                    xamlMember.SetTargetTypeName("Windows.UI.Xaml.DependencyObject");
                    xamlMember.SetIsAttachable();
                    xamlMember.Getter = get_39_GoToStateServices_Binding;
                    xamlMember.Setter = set_39_GoToStateServices_Binding;
                    break;

                case "Rummi.Selectors.StoneDataTemplateSelector.Joker":
                    var type_40_StoneDataTemplateSelector = (XamlUserType) GetXamlTypeByName("Rummi.Selectors.StoneDataTemplateSelector");
                    xamlMember = new XamlMember(this, "Joker", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.Getter = get_40_StoneDataTemplateSelector_Joker;
                    xamlMember.Setter = set_40_StoneDataTemplateSelector_Joker;
                    break;

                case "Rummi.Selectors.StoneDataTemplateSelector.NormalStone":
                    var type_41_StoneDataTemplateSelector = (XamlUserType) GetXamlTypeByName("Rummi.Selectors.StoneDataTemplateSelector");
                    xamlMember = new XamlMember(this, "NormalStone", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.Getter = get_41_StoneDataTemplateSelector_NormalStone;
                    xamlMember.Setter = set_41_StoneDataTemplateSelector_NormalStone;
                    break;

                case "Rummi.Selectors.VisualSetDataTemplateSelector.VisualSet":
                    var type_42_VisualSetDataTemplateSelector = (XamlUserType) GetXamlTypeByName("Rummi.Selectors.VisualSetDataTemplateSelector");
                    xamlMember = new XamlMember(this, "VisualSet", "Windows.UI.Xaml.DataTemplate");
                    xamlMember.Getter = get_42_VisualSetDataTemplateSelector_VisualSet;
                    xamlMember.Setter = set_42_VisualSetDataTemplateSelector_VisualSet;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.UseStaticAnchor":
                    var type_43_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "UseStaticAnchor", "Boolean");
                    xamlMember.Getter = get_43_AdControl_UseStaticAnchor;
                    xamlMember.Setter = set_43_AdControl_UseStaticAnchor;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.AdUnitId":
                    var type_44_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "AdUnitId", "String");
                    xamlMember.Getter = get_44_AdControl_AdUnitId;
                    xamlMember.Setter = set_44_AdControl_AdUnitId;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.ApplicationId":
                    var type_45_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "ApplicationId", "String");
                    xamlMember.Getter = get_45_AdControl_ApplicationId;
                    xamlMember.Setter = set_45_AdControl_ApplicationId;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.Latitude":
                    var type_46_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "Latitude", "Double");
                    xamlMember.Getter = get_46_AdControl_Latitude;
                    xamlMember.Setter = set_46_AdControl_Latitude;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.Longitude":
                    var type_47_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "Longitude", "Double");
                    xamlMember.Getter = get_47_AdControl_Longitude;
                    xamlMember.Setter = set_47_AdControl_Longitude;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.IsEngaged":
                    var type_48_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "IsEngaged", "Boolean");
                    xamlMember.Getter = get_48_AdControl_IsEngaged;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.IsAutoRefreshEnabled":
                    var type_49_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "IsAutoRefreshEnabled", "Boolean");
                    xamlMember.Getter = get_49_AdControl_IsAutoRefreshEnabled;
                    xamlMember.Setter = set_49_AdControl_IsAutoRefreshEnabled;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.IsPerformanceScrollingEnabled":
                    var type_50_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "IsPerformanceScrollingEnabled", "Boolean");
                    xamlMember.Getter = get_50_AdControl_IsPerformanceScrollingEnabled;
                    xamlMember.Setter = set_50_AdControl_IsPerformanceScrollingEnabled;
                    break;

                case "Microsoft.Advertising.WinRT.UI.AdControl.IsSuspended":
                    var type_51_AdControl = (XamlUserType) GetXamlTypeByName("Microsoft.Advertising.WinRT.UI.AdControl");
                    xamlMember = new XamlMember(this, "IsSuspended", "Boolean");
                    xamlMember.Getter = get_51_AdControl_IsSuspended;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Pages.GamePage.NavigationHelper":
                    var type_52_GamePage = (XamlUserType) GetXamlTypeByName("Rummi.Views.Pages.GamePage");
                    xamlMember = new XamlMember(this, "NavigationHelper", "ReflectionIT.Windows8.Helpers.NavigationHelper");
                    xamlMember.Getter = get_52_GamePage_NavigationHelper;
                    xamlMember.SetIsReadOnly();
                    break;

                case "Rummi.Views.Pages.MasterPage.ContentFrame":
                    var type_53_MasterPage = (XamlUserType) GetXamlTypeByName("Rummi.Views.Pages.MasterPage");
                    xamlMember = new XamlMember(this, "ContentFrame", "Windows.UI.Xaml.Controls.Frame");
                    xamlMember.Getter = get_53_MasterPage_ContentFrame;
                    xamlMember.SetIsReadOnly();
                    break;
            }
            return xamlMember;
        }
    }
}
