// Stand-in for Windows.UI.Xaml's Application and Window, with the host that runs the app on one
// thread: a queue worked through as the window's dispatcher would, until stdin ends and all is idle.
using System;
using System.Collections.Concurrent;
using System.Threading;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;
using Windows.Foundation;
using Windows.UI.Core;
using Windows.UI.Xaml.Controls;

namespace Windows.UI.Xaml
{
    public sealed class ApplicationInitializationCallbackParams { }

    public delegate void ApplicationInitializationCallback(ApplicationInitializationCallbackParams p);

    public sealed class UnhandledExceptionEventArgs
    {
        internal UnhandledExceptionEventArgs(Exception exception) { Exception = exception; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    public delegate void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e);

    public delegate void SuspendingEventHandler(object sender, SuspendingEventArgs e);

    public class Application
    {
        public Application() { Current = this; }

        public static Application Current { get; private set; }

        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();

        public event UnhandledExceptionEventHandler UnhandledException;
        public event SuspendingEventHandler Suspending;

        protected virtual void OnLaunched(LaunchActivatedEventArgs args) { }

        public static void LoadComponent(object component, Uri resourceLocator) => XamlLoader.Load(component, resourceLocator);

        public static void Start(ApplicationInitializationCallback callback)
        {
            var host = new Host();
            SynchronizationContext.SetSynchronizationContext(host);
            new Thread(() => { while (Console.In.ReadLine() != null) { } host.InputEnded = true; }) { IsBackground = true }.Start();
            host.Post(_ =>
            {
                callback(new ApplicationInitializationCallbackParams());
                Current.OnLaunched(new LaunchActivatedEventArgs());
            }, null);
            host.Run(1000, () => host.InputEnded);
            // Unlike Windows, which suspends an app on its own, the stub raises the window's
            // Deactivated and then Suspending once input ends and the queue is idle, and keeps
            // working the queue until the suspending deferral reports completion.
            var suspending = new SuspendingEventArgs();
            host.Post(_ =>
            {
                UIElement.Raise(CoreWindow.GetForCurrentThread(), "Activated", new WindowActivatedEventArgs(CoreWindowActivationState.Deactivated));
                Current.Suspending?.Invoke(Current, suspending);
            }, null);
            host.Run(50, () => suspending.SuspendingOperation.DeferralCompleted.IsCompleted);
        }

        sealed class Host : SynchronizationContext
        {
            readonly BlockingCollection<(SendOrPostCallback, object)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
            public volatile bool InputEnded;

            public override void Post(SendOrPostCallback d, object state) => _queue.Add((d, state));

            // Works through posted work until the queue has stayed empty for idleMs and done() holds.
            public void Run(int idleMs, Func<bool> done)
            {
                while (true)
                {
                    if (!_queue.TryTake(out var work, idleMs))
                    {
                        if (done())
                            return;
                        continue;
                    }
                    try { work.Item1(work.Item2); }
                    catch (Exception e)
                    {
                        var args = new UnhandledExceptionEventArgs(e);
                        try { Application.Current?.UnhandledException?.Invoke(Application.Current, args); }
                        catch (Exception inner) { e = inner; }
                        // An exception that no handler marks handled only goes to standard error
                        // and the loop goes on, whereas on Windows it ends the app.
                        if (!args.Handled)
                            Console.Error.WriteLine(e);
                    }
                }
            }
        }
    }

    public sealed class Window
    {
        UIElement _content;

        public static Window Current { get; } = new Window();

        /// <summary>
        /// Fixed here; on Windows, Bounds follows the real window's size.
        /// </summary>
        public Rect Bounds { get; } = new Rect(0, 0, 1366, 768);

        public UIElement Content
        {
            get => _content;
            set
            {
                _content = value;
                if (value is Page)
                    Console.WriteLine("Page: " + value.GetType().Name);
            }
        }

        public CoreDispatcher Dispatcher => CoreWindow.GetForCurrentThread().Dispatcher;

        /// <summary>
        /// Lays the content out at the window's size: it gets SizeChanged and then Loaded.
        /// </summary>
        public void Activate()
        {
            if (_content is FrameworkElement fe)
            {
                fe.ActualWidth = Bounds.Width;
                fe.ActualHeight = Bounds.Height;
                fe.Raise("SizeChanged", new SizeChangedEventArgs { NewSize = new Size(Bounds.Width, Bounds.Height) });
                fe.Raise("Loaded", new RoutedEventArgs());
            }
        }
    }
}
