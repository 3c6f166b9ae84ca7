/*
 * Contract for an object that holds one readable and writable value of type T.
 */
namespace ReflectionIT.Universal.Helpers {
    public interface ISettingValue<T> {
        T Value { get; set; }
    }
}
