/*
 * Keeps a setting as text in a file named by Key inside Folder, using the base class's Serializer
 * and Deserializer, so Container returns null. Load and Save block on the storage calls, while
 * LoadAsync and SaveAsync await them. Both loads fall back to the lazily created default when
 * reading or deserializing fails. SaveAsync(T) writes the file first and only then updates the
 * held value and raises notifications.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.Storage;
using Newtonsoft.Json;

namespace ReflectionIT.Windows8.Helpers
{
    /// <summary>
    /// Stores a value in a file in the local application folder, or in Folder when one is given.
    /// </summary>
    public class LocalFileSettingValue<T> : SettingValueBase<T> 
    {       
        public LocalFileSettingValue(string filename, Lazy<T> defaultValue)
            : base(filename, defaultValue)
        {
        }

        public LocalFileSettingValue(string filename, Lazy<T> defaultValue, Action<T> onValueChanged)
            : base(filename, defaultValue, onValueChanged)
        {
        }

        public LocalFileSettingValue(string filename, Lazy<T> defaultValue, Func<T, object> serializer, Func<object, T> deserializer)
            : this(filename, defaultValue, null, serializer, deserializer)
        {
        }

        public LocalFileSettingValue(string filename, Lazy<T> defaultValue, Action<T> onValueChanged, Func<T, object> serializer, Func<object, T> deserializer)
            : base(filename, defaultValue, onValueChanged, serializer, deserializer)
        {
        }

        /// <summary>
        /// Defaults to the app's local folder; the internal setter lets this assembly redirect it,
        /// which must happen before any load or save.
        /// </summary>
        internal StorageFolder Folder { get; set; } = ApplicationData.Current.LocalFolder;

        protected async override Task<StorageFile> GetValueFileAsync()
        {
            // Yields null when no item has that name, and the as cast also yields null when Key
            // names a folder.
            return await Folder.TryGetItemAsync(Key) as StorageFile;
        }

        protected async override Task<StorageFile> CreateValueFileAsync()
        {
            // ReplaceExisting overwrites the previous file so it holds only the latest serialized
            // value.
            return await Folder.CreateFileAsync(Key, CreationCollisionOption.ReplaceExisting);
        }

        protected override ApplicationDataContainer Container { get { return null; } }

        public override void Load()
        {
            try
            {
                // GetFileAsync throws for a missing file, and the catch turns that into the
                // default value.
                StorageFile item = Folder.GetFileAsync(Key).AsTask().Result;               
                string valueAsJson = FileIO.ReadTextAsync(item).AsTask().Result;
                _value = Deserializer(valueAsJson);
            }
            catch
            {
                _value = _defaultValue.Value;
            }
        }

        public virtual async Task LoadAsync()
        {
            try
            {
                StorageFile item = await Folder.TryGetItemAsync(Key) as StorageFile;
                // A missing file is normal here and just selects the default without an exception.
                if (item == null)
                {
                    _value = _defaultValue.Value;
                }
                else
                {
                    string valueAsJson = await FileIO.ReadTextAsync(item);
                    _value = Deserializer(valueAsJson);
                }
            }
            catch
            {
                _value = _defaultValue.Value;
            }
            finally
            {
                // Marks the value as loaded whether it came from the file or the default.
                _hasValue = true;
            }
        }

        public override void Save()
        {
            // Serializing happens outside the try, so serializer errors reach the caller while
            // storage errors are swallowed.
            string valueAsJson = Serializer(Value).ToString();
            try
            {
                StorageFile item = Folder.CreateFileAsync(Key, CreationCollisionOption.ReplaceExisting).AsTask().Result;
                FileIO.WriteTextAsync(item, valueAsJson).AsTask().Wait();
            }
            catch
            {
            }            
        }

        public async Task SaveAsync()
        {
            // Here storage errors propagate to whoever awaits the task.
            string valueAsJson = Serializer(Value).ToString();
            StorageFile item = await Folder.CreateFileAsync(Key, CreationCollisionOption.ReplaceExisting);
            await FileIO.WriteTextAsync(item, valueAsJson);
        }

        public async Task SaveAsync(T value)
        {
            string valueAsJson = Serializer(value).ToString();
            StorageFile item = await Folder.CreateFileAsync(Key, CreationCollisionOption.ReplaceExisting);
            await FileIO.WriteTextAsync(item, valueAsJson);
            // The file is rewritten even for an equal value, but state and notifications change
            // only when the value differs.
            if (!EqualityComparer<T>.Default.Equals(_value, value))
            {
                _hasValue = true;
                _value = value;
                // In the designer the value is stored, but neither PropertyChanged nor the
                // callback runs.
                if (!DesignMode.DesignModeEnabled)
                {
                    OnPropertyChanged("Value");
                    OnValueChanged?.Invoke(value);
                }
            }
        }       
    }
}
