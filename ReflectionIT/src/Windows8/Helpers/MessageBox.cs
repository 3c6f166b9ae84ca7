using System;
using System.Threading.Tasks;
using Windows.UI.Popups;

namespace ReflectionIT.Windows8.Helpers {
    /// <summary>
    /// Shows text in a MessageDialog with the buttons asked for (OK, OK Cancel or Yes No), the
    /// first as default and the last as cancel, and returns the one chosen.
    /// </summary>
    public static class MessageBox {
        public static async Task<MessageBoxResult> ShowAsync(string text, string caption, MessageBoxButton button) {
            var md = new MessageDialog(text, caption);
            foreach (var b in new[] { MessageBoxButton.OK, MessageBoxButton.Cancel, MessageBoxButton.Yes, MessageBoxButton.No }) {
                if ((button & b) == b) {
                    md.Commands.Add(new UICommand(b.ToString(), null));
                }
            }
            md.DefaultCommandIndex = 0;
            md.CancelCommandIndex = (uint)md.Commands.Count - 1;
            var command = await md.ShowAsync();
            return Enum.Parse<MessageBoxResult>(command.Label);
        }
    }
}
