using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using System.Xml.Linq;
using Newtonsoft.Json;
using Rummi.Models.Json;
using Rummi.ViewModels;
using Rummi.Views.Pages;
using Windows.ApplicationModel.Activation;
using Windows.Storage;
using Windows.UI.ApplicationSettings;
using Xunit;

namespace Rummi.Tests
{
    /// <summary>
    /// The app's launch and call steps: launching the app as the host does, calling private
    /// handlers, waiting for async outcomes, capturing output and an HTTP receiver on loopback.
    /// </summary>
    static class AppSteps
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>
        /// Creates the app and runs OnLaunched; waits until RootFrame_Loaded shows MenuPage.
        /// </summary>
        internal static (App app, MasterPage root) Launch()
        {
            Rummi.Models.Game.Columns = 25;
            Rummi.Models.Game.Rows = 20;
            var app = new App();
            Call(app, "OnLaunched", new LaunchActivatedEventArgs());
            var root = (MasterPage)Windows.UI.Xaml.Window.Current.Content;
            WaitFor(() => root.ContentFrame.Content is MenuPage);
            return (app, root);
        }

        /// <summary>
        /// The app with no page shown: its view model loaded and a level started from it.
        /// </summary>
        internal static MainViewModel Play(string level, int opponents = 0)
        {
            var vm = new App().ViewModel;
            vm.InitAsync().GetAwaiter().GetResult();
            vm.NumberOfComputerOpponents.Value = opponents;
            vm.StartLevelCommand.Execute(level);
            return vm;
        }

        internal static object Call(object target, string method, params object[] args) =>
            target.GetType().GetMethod(method, Any).Invoke(target, args);

        internal static T Field<T>(object target, string name)
        {
            var type = target.GetType();
            while (type.GetField(name, Any) == null)
                type = type.BaseType;
            return (T)type.GetField(name, Any).GetValue(target);
        }

        /// <summary>
        /// The handler that target registered on source's event, as the event would call it.
        /// </summary>
        internal static Delegate Handler(object source, string eventName, object target) =>
            Field<Delegate>(source, eventName).GetInvocationList().Single(d => d.Target == target);

        /// <summary>
        /// The commands the app puts in the settings pane, through its registered handler.
        /// </summary>
        internal static System.Collections.Generic.IList<SettingsCommand> SettingsCommands(App app)
        {
            var args = new SettingsPaneCommandsRequestedEventArgs();
            Handler(SettingsPane.GetForCurrentView(), "CommandsRequested", app).DynamicInvoke(SettingsPane.GetForCurrentView(), args);
            return args.Request.ApplicationCommands;
        }

        /// <summary>
        /// The command that GamePage.xaml binds to the button with the x:Uid, resolved from the
        /// page's view model as the binding does, through the button's own DataContext binding.
        /// </summary>
        internal static ICommand BoundCommand(MainViewModel vm, string uid)
        {
            var button = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Views", "Pages", "GamePage.xaml")).Descendants()
                .Single(e => (string)e.Attribute(XName.Get("Uid", "http://schemas.microsoft.com/winfx/2006/xaml")) == uid);
            object source = vm;
            foreach (var binding in new[] { "DataContext", "Command" }.Select(a => (string)button.Attribute(a)).Where(b => b != null))
                foreach (var name in binding.Substring("{Binding ".Length).TrimEnd('}').Split('.'))
                    source = source.GetType().GetProperty(name).GetValue(source);
            return (ICommand)source;
        }

        /// <summary>
        /// Runs the action with a queue standing in for the window's dispatcher as the
        /// SynchronizationContext, then the work it posted there.
        /// </summary>
        internal static void Dispatch(Action action)
        {
            var queue = new Queue();
            SynchronizationContext.SetSynchronizationContext(queue);
            try { action(); }
            finally { SynchronizationContext.SetSynchronizationContext(null); }
            queue.Work.ForEach(work => work());
        }

        class Queue : SynchronizationContext
        {
            public readonly System.Collections.Generic.List<Action> Work = new System.Collections.Generic.List<Action>();
            public override void Post(SendOrPostCallback d, object state) => Work.Add(() => d(state));
        }

        internal static void WaitFor(Func<bool> outcome)
        {
            for (var i = 0; i < 2000 && !outcome(); i++)
                Thread.Sleep(10);
            Assert.True(outcome());
        }

        /// <summary>
        /// Runs the action with standard output captured, until what it wrote meets until if given.
        /// </summary>
        internal static string Output(Action action, Func<string, bool> until = null)
        {
            var old = Console.Out;
            var sw = new StringWriter();
            Console.SetOut(TextWriter.Synchronized(sw));
            try
            {
                action();
                if (until != null)
                    WaitFor(() => until(sw.ToString()));
            }
            finally { Console.SetOut(old); }
            return sw.ToString();
        }

        /// <summary>
        /// Writes the saved game the app reads at start, or removes it.
        /// </summary>
        internal static void SaveGame(JsonGame game)
        {
            var path = Path.Combine(ApplicationData.Current.RoamingFolder.Path, "CurrentGameX.json.txt");
            if (game == null)
                File.Delete(path);
            else
                File.WriteAllText(path, JsonConvert.SerializeObject(game));
        }

        /// <summary>
        /// Answers count HTTP requests on 127.0.0.1, each with the body given, and returns them as
        /// text (request line, headers and body).
        /// </summary>
        internal static (int port, Task<string[]> requests) Receive(int count, string body)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            return (port, Task.Run(() =>
            {
                var requests = new string[count];
                for (var i = 0; i < count; i++)
                    using (var client = listener.AcceptTcpClient())
                    {
                        var stream = client.GetStream();
                        var text = "";
                        var buffer = new byte[65536];
                        while (!text.Contains("\r\n\r\n") || Encoding.UTF8.GetByteCount(text.Substring(text.IndexOf("\r\n\r\n") + 4)) < Length(text))
                            text += Encoding.UTF8.GetString(buffer, 0, stream.Read(buffer));
                        stream.Write(Encoding.UTF8.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {Encoding.UTF8.GetByteCount(body)}\r\nConnection: close\r\n\r\n{body}"));
                        requests[i] = text;
                    }
                listener.Stop();
                return requests;
            }));
        }

        static int Length(string head)
        {
            var line = head.Split("\r\n").FirstOrDefault(l => l.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase));
            return line == null ? 0 : int.Parse(line.Substring(15).Trim());
        }
    }
}
