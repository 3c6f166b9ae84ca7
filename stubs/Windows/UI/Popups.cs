// Stand-in for Windows.UI.Popups: a MessageDialog is answered at once, as if the user took its
// default command, and shown as one line on standard output.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Windows.Foundation;

namespace Windows.UI.Popups
{
    public delegate void UICommandInvokedHandler(IUICommand command);

    public interface IUICommand
    {
        UICommandInvokedHandler Invoked { get; set; }
        string Label { get; set; }
    }

    public sealed class UICommand : IUICommand
    {
        public UICommand(string label, UICommandInvokedHandler action)
        {
            Label = label;
            Invoked = action;
        }
        public UICommandInvokedHandler Invoked { get; set; }
        public string Label { get; set; }
    }

    public sealed class MessageDialog
    {
        public MessageDialog(string content) : this(content, "") { }
        public MessageDialog(string content, string title)
        {
            Content = content;
            Title = title;
        }

        public string Content { get; set; }
        public string Title { get; set; }
        public IList<IUICommand> Commands { get; } = new List<IUICommand>();
        public uint DefaultCommandIndex { get; set; }
        public uint CancelCommandIndex { get; set; } = uint.MaxValue;

        public IAsyncOperation<IUICommand> ShowAsync()
        {
            Console.WriteLine("Dialog: " + Title + ": " + Content);
            // CancelCommandIndex goes unread; a default index past the end picks the first
            // command, and an empty list gives a Close command with no handler.
            var command = Commands.Count == 0 ? new UICommand("Close", null)
                : Commands[DefaultCommandIndex < Commands.Count ? (int)DefaultCommandIndex : 0];
            command.Invoked?.Invoke(command);
            return Task.FromResult(command).AsAsyncOperation();
        }
    }
}
