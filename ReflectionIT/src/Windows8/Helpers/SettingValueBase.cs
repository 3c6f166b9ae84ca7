using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Storage;

namespace ReflectionIT.Windows8.Helpers
{
    /// <summary>
    /// A typed value stored under Key, read on first use and written on every change. By default
    /// it lives in Container, converted by Serializer and Deserializer (plain values when none are
    /// given); the default value is built only when nothing is stored.
    /// </summary>
    public abstract class SettingValueBase<T> : ObservableObject
    {
        protected T _value;
        protected bool _hasValue;
        protected Lazy<T> _defaultValue;

        protected SettingValueBase(string key, Lazy<T> defaultValue, Action<T> onValueChanged = null, Func<T, object> serializer = null, Func<object, T> deserializer = null)
        {
            Key = key;
            _defaultValue = defaultValue;
            OnValueChanged = onValueChanged;
            Serializer = serializer ?? (value => value);
            Deserializer = deserializer ?? (value => (T)value);
        }

        protected string Key { get; private set; }

        protected Func<T, object> Serializer { get; private set; }

        protected Func<object, T> Deserializer { get; private set; }

        /// <summary>
        /// Called with the new value after each change.
        /// </summary>
        public Action<T> OnValueChanged { get; set; }

        protected abstract ApplicationDataContainer Container { get; }

        public T Value
        {
            get
            {
                if (!_hasValue)
                {
                    Load();
                    _hasValue = true;
                }
                return _value;
            }
            set
            {
                if (EqualityComparer<T>.Default.Equals(Value, value))
                    return;
                _value = value;
                Save();
                OnPropertyChanged("Value");
                OnValueChanged?.Invoke(value);
            }
        }

        public virtual void Load()
        {
            object stored;
            _value = Container.Values.TryGetValue(Key, out stored) ? Deserializer(stored) : _defaultValue.Value;
        }

        public virtual void Save()
        {
            Container.Values[Key] = Serializer(Value);
        }

        protected virtual Task<StorageFile> GetValueFileAsync()
        {
            return Task.FromResult<StorageFile>(null);
        }

        protected virtual Task<StorageFile> CreateValueFileAsync()
        {
            return Task.FromResult<StorageFile>(null);
        }
    }
}
