// Stand-in for Windows.System.Launcher: there is no browser or mail client here, so it keeps the
// URI it was asked to open and reports success.
using System;
using Windows.Foundation;
using static System.Runtime.InteropServices.WindowsRuntime.AsyncInfo;

namespace Windows.System
{
    public static class Launcher
    {
        public static Uri LastUri { get; private set; }

        public static IAsyncOperation<bool> LaunchUriAsync(Uri uri)
        {
            LastUri = uri;
            return Done(() => true);
        }
    }
}
