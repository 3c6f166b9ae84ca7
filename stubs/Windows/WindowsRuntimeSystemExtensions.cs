// Stand-in for System.Runtime.WindowsRuntime's WindowsRuntimeSystemExtensions: makes the
// Windows.Foundation async types awaitable over a Task, and Tasks into those types.
// AsyncInfo below, in the namespace the app imports, makes finished ones for the stand-ins.
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Windows.Foundation;

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        sealed class TaskAsync<T> : IAsyncAction, IAsyncOperation<T>
        {
            public Task<T> Task;
        }

        public static IAsyncAction AsAsyncAction(this Task source) =>
            new TaskAsync<bool> { Task = source.ContinueWith(t => { t.GetAwaiter().GetResult(); return true; }, TaskContinuationOptions.ExecuteSynchronously) };

        public static IAsyncOperation<T> AsAsyncOperation<T>(this Task<T> source) => new TaskAsync<T> { Task = source };

        public static Task AsTask(this IAsyncAction source) => ((TaskAsync<bool>)source).Task;

        public static Task<T> AsTask<T>(this IAsyncOperation<T> source) => ((TaskAsync<T>)source).Task;

        public static TaskAwaiter GetAwaiter(this IAsyncAction source) => source.AsTask().GetAwaiter();

        public static TaskAwaiter<T> GetAwaiter<T>(this IAsyncOperation<T> source) => source.AsTask().GetAwaiter();
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    // For the stand-ins: runs work at once and hands back its result, or its exception, as a
    // finished operation.
    internal static class AsyncInfo
    {
        internal static IAsyncOperation<T> Done<T>(Func<T> work)
        {
            try { return Task.FromResult(work()).AsAsyncOperation(); }
            catch (Exception e) { return Task.FromException<T>(e).AsAsyncOperation(); }
        }

        internal static IAsyncAction Done(Action work) => (IAsyncAction)Done(() => { work(); return true; });
    }
}
