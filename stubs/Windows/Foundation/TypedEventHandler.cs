// Stand-in for Windows.Foundation's delegate and async operation types.
namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public interface IAsyncAction { }

    public interface IAsyncOperation<TResult> { }
}
