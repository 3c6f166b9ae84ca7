// Stand-in for Windows.UI.ApplicationSettings' settings charm: CommandsRequested, raised when the
// charm is shown (there is no charm here), collects the app's commands in its request.
using System.Collections.Generic;
using Windows.Foundation;
using Windows.UI.Popups;

namespace Windows.UI.ApplicationSettings
{
    public sealed class SettingsPane
    {
        static readonly SettingsPane current = new SettingsPane();

        /// <summary>
        /// Every call returns the same static pane, and nothing in this stub raises
        /// CommandsRequested.
        /// </summary>
        public static SettingsPane GetForCurrentView() => current;

        public event TypedEventHandler<SettingsPane, SettingsPaneCommandsRequestedEventArgs> CommandsRequested;
    }

    public sealed class SettingsPaneCommandsRequestedEventArgs
    {
        public SettingsPaneCommandsRequest Request { get; } = new SettingsPaneCommandsRequest();
    }

    public sealed class SettingsPaneCommandsRequest
    {
        public IList<SettingsCommand> ApplicationCommands { get; } = new List<SettingsCommand>();
    }

    public sealed class SettingsCommand : IUICommand
    {
        public SettingsCommand(object settingsCommandId, string label, UICommandInvokedHandler handler)
        {
            Id = settingsCommandId;
            Label = label;
            Invoked = handler;
        }

        public object Id { get; set; }
        public string Label { get; set; }
        public UICommandInvokedHandler Invoked { get; set; }
    }
}
