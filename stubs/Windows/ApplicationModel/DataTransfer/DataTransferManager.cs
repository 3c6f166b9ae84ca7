// Stand-in for Windows.ApplicationModel.DataTransfer's share source: ShowShareUI raises
// DataRequested and keeps the request, whose package holds the text and title shared.
using Windows.Foundation;

namespace Windows.ApplicationModel.DataTransfer
{
    public sealed class DataTransferManager
    {
        static readonly DataTransferManager current = new DataTransferManager();

        public static DataTransferManager GetForCurrentView() => current;

        public event TypedEventHandler<DataTransferManager, DataRequestedEventArgs> DataRequested;

        public static DataRequest LastRequest { get; private set; }

        /// <summary>
        /// Unlike the platform, no share pane opens here: the DataRequested handlers run at once on
        /// the caller's thread.
        /// </summary>
        public static void ShowShareUI()
        {
            var args = new DataRequestedEventArgs();
            LastRequest = args.Request;
            current.DataRequested?.Invoke(current, args);
        }
    }

    public sealed class DataRequestedEventArgs
    {
        public DataRequest Request { get; } = new DataRequest();
    }

    public sealed class DataRequest
    {
        public DataPackage Data { get; } = new DataPackage();

        public string FailureText { get; private set; }

        public void FailWithDisplayText(string value) => FailureText = value;
    }

    public sealed class DataPackage
    {
        public DataPackagePropertySet Properties { get; } = new DataPackagePropertySet();

        public string Text { get; private set; }

        public void SetText(string value) => Text = value;
    }

    public sealed class DataPackagePropertySet
    {
        public string Title { get; set; }
        public string Description { get; set; }
    }
}
