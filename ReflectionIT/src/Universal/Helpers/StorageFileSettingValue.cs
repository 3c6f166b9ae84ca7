/*
 * Keeps one typed setting in a file in the given folder by wrapping a LocalFileSettingValue<T>
 * and passing its value, loading and saving straight through to it. Callers use the static
 * CreateAndLoadAsync overloads. Each overload fills in missing arguments and forwards to the
 * six-argument one. That overload builds the object and awaits LoadAsync before returning, so
 * callers always get an instance that is already loaded. Change notices from the wrapped setting
 * are raised again from this object, so bindings on it stay current.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Windows.Storage;
using ReflectionIT.Windows8.Helpers;

namespace ReflectionIT.Universal.Helpers
{
  public class StorageFileSettingValue<T> : ObservableObject, ISettingValue<T>
  {
    /// <summary>
    /// Holds all the state; this class keeps no value of its own and only forwards to it.
    /// </summary>
    LocalFileSettingValue<T> _setting;

    public static async Task<StorageFileSettingValue<T>> CreateAndLoadAsync(StorageFolder folder, String filename, Lazy<T> defaultValue)
    {
      return await CreateAndLoadAsync(folder, filename, defaultValue, null);
    }

    
    public static async Task<StorageFileSettingValue<T>> CreateAndLoadAsync(StorageFolder folder, String filename, Lazy<T> defaultValue, Action<T> onValueChanged)
    {
      // The default conversion is JSON: a value is written as a JSON string, and a stored object
      // is turned back into text with ToString before being parsed as T.
      return await CreateAndLoadAsync(folder, filename, defaultValue, onValueChanged, 
        value => Newtonsoft.Json.JsonConvert.SerializeObject(value), 
        value => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value.ToString()));
    }
    

    public static async Task<StorageFileSettingValue<T>> CreateAndLoadAsync(StorageFolder folder, String filename, Lazy<T> defaultValue, Func<T, Object> serializer, Func<Object,T> deserializer)
    {
      return await CreateAndLoadAsync(folder, filename, defaultValue, null, serializer, deserializer);
    }

    public static async Task<StorageFileSettingValue<T>> CreateAndLoadAsync(StorageFolder folder, String filename, Lazy<T> defaultValue, Action<T> onValueChanged, Func<T, Object> serializer, Func<Object, T> deserializer)
    {
      // The constructors are private, so this is the only way to get an instance, and the await
      // below ensures the value is loaded first.
      var instance = new StorageFileSettingValue<T>(folder, filename, defaultValue, onValueChanged, serializer, deserializer);
      await instance.LoadAsync();
      return instance;
    }

    private StorageFileSettingValue(StorageFolder folder, String filename, Lazy<T> defaultValue)
      : this(folder, filename, defaultValue, null)
    {
    }

    
    private StorageFileSettingValue(StorageFolder folder, String filename, Lazy<T> defaultValue, Action<T> onValueChanged)
      : this(folder, filename, defaultValue, onValueChanged,
        value => Newtonsoft.Json.JsonConvert.SerializeObject(value),
        value => Newtonsoft.Json.JsonConvert.DeserializeObject<T>(value.ToString()))
    {
    }
    

    private StorageFileSettingValue(StorageFolder folder, String filename, Lazy<T> defaultValue, Func<T, Object> serializer, Func<Object, T> deserializer)
      : this(folder, filename, defaultValue, null, serializer, deserializer)
    {
    }


    private StorageFileSettingValue(StorageFolder folder, String filename, Lazy<T> defaultValue, Action<T> onValueChanged, Func<T, Object> serializer, Func<Object, T> deserializer)
    {
      _setting = new LocalFileSettingValue<T>(filename, defaultValue, onValueChanged, serializer, deserializer) { Folder = folder };
      // Every change the wrapped setting reports then reaches this object's listeners.
      _setting.PropertyChanged += _setting_PropertyChanged;
    }

    void _setting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // The name is passed on unchanged, so listeners see the same names the wrapped setting
      // raises.
      base.OnPropertyChanged(e.PropertyName);
    }

    /// <summary>
    /// DebuggerHidden keeps the debugger from stopping inside these one-line accessors.
    /// </summary>
    [DebuggerHidden]
    public T Value
    {
      get { return _setting.Value; }
      set { _setting.Value = value; }
    }

    protected async Task LoadAsync()
    {
      await _setting.LoadAsync();
    }

    public virtual void Save()
    {
      _setting.Save();
    }

    public async Task SaveAsync()
    {
      await _setting.SaveAsync();
    }

    public async Task SaveAsync(T value)
    {
      await _setting.SaveAsync(value);
    }
  }
}
