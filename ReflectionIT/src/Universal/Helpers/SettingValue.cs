using System;
using Windows.Storage;
using ReflectionIT.Windows8.Helpers;

namespace ReflectionIT.Universal.Helpers
{
  /// <summary>
  /// A typed setting kept under key in the given container. OnValueChanged runs once at creation
  /// with the stored or default value, and after every change.
  /// </summary>
  public class SettingValue<T> : SettingValueBase<T>, ISettingValue<T>
  {
    private readonly ApplicationDataContainer _container;

    public SettingValue(ApplicationDataContainer container, string key, T defaultValue, Action<T> onValueChanged = null)
      : this(container, key, new Lazy<T>(() => defaultValue), onValueChanged, null, null)
    {
    }

    public SettingValue(ApplicationDataContainer container, string key, Lazy<T> defaultValue, Func<T, object> serializer, Func<object, T> deserializer)
      : this(container, key, defaultValue, null, serializer, deserializer)
    {
    }

    public SettingValue(ApplicationDataContainer container, string key, Lazy<T> defaultValue, Action<T> onValueChanged, Func<T, object> serializer, Func<object, T> deserializer)
      : base(key, defaultValue, onValueChanged, serializer, deserializer)
    {
      _container = container;
      OnValueChanged?.Invoke(Value);
    }

    protected override ApplicationDataContainer Container { get { return _container; } }
  }
}
