// Stand-in for Windows.UI.ViewManagement.ApplicationView: the window is never snapped here.
namespace Windows.UI.ViewManagement
{
    public sealed class ApplicationView
    {
        public static bool TryUnsnap() => true;
    }
}
