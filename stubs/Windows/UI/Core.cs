// Stand-in for Windows.UI.Core (the window's dispatcher and key state) and Windows.System.VirtualKey.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.System;

namespace Windows.UI.Core
{
    public delegate void DispatchedHandler();

    public enum CoreDispatcherPriority { Idle = -2, Low = -1, Normal = 0, High = 1 }

    public enum CoreWindowActivationState { CodeActivated, Deactivated, PointerActivated }

    [Flags]
    public enum CoreVirtualKeyStates { None = 0, Down = 1, Locked = 2 }

    public sealed class CoreDispatcher
    {
        /// <summary>
        /// Posts the handler to the current SynchronizationContext (the host's queue), or runs it
        /// at once when there is none.
        /// </summary>
        public IAsyncAction RunAsync(CoreDispatcherPriority priority, DispatchedHandler agileCallback)
        {
            // The priority is ignored here, so work runs in posting order, whereas the real
            // dispatcher runs higher-priority work first.
            var done = new TaskCompletionSource<bool>();
            Post(() => { agileCallback(); done.SetResult(true); });
            return done.Task.AsAsyncAction();
        }

        internal static void Post(Action action)
        {
            var context = SynchronizationContext.Current;
            if (context != null)
                context.Post(_ => action(), null);
            else
                action();
        }
    }

    public sealed class WindowActivatedEventArgs
    {
        internal WindowActivatedEventArgs(CoreWindowActivationState state) { WindowActivationState = state; }
        public CoreWindowActivationState WindowActivationState { get; }
    }

    public sealed class CoreWindow
    {
        static readonly CoreWindow _current = new CoreWindow();

        /// <summary>
        /// The keys held down; only tests press any.
        /// </summary>
        internal readonly Dictionary<VirtualKey, CoreVirtualKeyStates> KeyStates = new Dictionary<VirtualKey, CoreVirtualKeyStates>();

        public static CoreWindow GetForCurrentThread() => _current;

        public CoreDispatcher Dispatcher { get; } = new CoreDispatcher();

        public event TypedEventHandler<CoreWindow, WindowActivatedEventArgs> Activated;

        public CoreVirtualKeyStates GetKeyState(VirtualKey virtualKey) =>
            KeyStates.TryGetValue(virtualKey, out var state) ? state : CoreVirtualKeyStates.None;
    }
}

namespace Windows.System
{
    /// <summary>
    /// Only these keys here, with the platform's values; Windows.System.VirtualKey names many more.
    /// </summary>
    public enum VirtualKey { None = 0, Control = 17, C = 67, P = 80, V = 86, Y = 89, Z = 90 }
}
