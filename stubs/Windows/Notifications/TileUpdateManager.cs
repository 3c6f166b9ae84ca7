// Stand-in for Windows.UI.Notifications' tile updates: there is no Start screen here, so the
// updater keeps the last tile's XML.
using Windows.Data.Xml.Dom;

namespace Windows.UI.Notifications
{
    public static class TileUpdateManager
    {
        public static TileUpdater CreateTileUpdaterForApplication() => new TileUpdater();
    }

    public sealed class TileUpdater
    {
        public static string LastTileXml { get; private set; }

        public void Update(TileNotification notification) => LastTileXml = notification.Content.GetXml();
    }

    public sealed class TileNotification
    {
        public TileNotification(XmlDocument content) { Content = content; }

        public XmlDocument Content { get; }
    }
}
