/*
 * Keeps a typed setting in the app's roaming settings container. The base class's Load and Save
 * read and write it there under Key, using the given converters.
 */
using System;
using Windows.Storage;

namespace ReflectionIT.Windows8.Helpers
{
    /// <summary>
    /// A typed setting kept in the roaming settings.
    /// </summary>
    public class RoamingSettingValue<T> : SettingValueBase<T>
    {
        public RoamingSettingValue(string key, Lazy<T> defaultValue, Action<T> onValueChanged, Func<T, object> serializer, Func<object, T> deserializer)
            : base(key, defaultValue, onValueChanged, serializer, deserializer)
        {
        }

        /// <summary>
        /// Fetched anew on each access, so nothing is cached here.
        /// </summary>
        protected override ApplicationDataContainer Container { get { return ApplicationData.Current.RoamingSettings; } }
    }
}
