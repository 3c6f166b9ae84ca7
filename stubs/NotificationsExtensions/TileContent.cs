// Stands in for NotificationsExtensions.TileContent (the Windows 8 tile-content library): the two
// peek templates MainViewModel.UpdateTile fills, turned into tile notification XML.
using System.Linq;
using System.Xml.Linq;

namespace NotificationsExtensions.TileContent
{
    public enum TileBranding { Logo, Name, None }

    public class NotificationContentText
    {
        public string Text { get; set; }
    }

    public class NotificationContentImage
    {
        public string Src { get; set; }
        public string Alt { get; set; }
    }

    public static class TileContentFactory
    {
        public static TileWidePeekImage02 CreateTileWidePeekImage02() { return new TileWidePeekImage02(); }
        public static TileSquarePeekImageAndText01 CreateTileSquarePeekImageAndText01() { return new TileSquarePeekImageAndText01(); }
    }

    // Both templates hold one image, a heading and three body lines.
    public abstract class TileNotificationBase
    {
        private readonly string _template;
        protected TileNotificationBase(string template) { _template = template; }

        public NotificationContentImage Image { get; } = new NotificationContentImage();
        public NotificationContentText TextHeading { get; } = new NotificationContentText();
        public NotificationContentText TextBody1 { get; } = new NotificationContentText();
        public NotificationContentText TextBody2 { get; } = new NotificationContentText();
        public NotificationContentText TextBody3 { get; } = new NotificationContentText();
        public TileBranding Branding { get; set; }

        internal XElement GetBinding()
        {
            return new XElement("binding",
                new XAttribute("template", _template),
                Branding == TileBranding.Logo ? null : new XAttribute("branding", Branding.ToString().ToLowerInvariant()),
                new XElement("image", new XAttribute("id", 1), new XAttribute("src", Image.Src), new XAttribute("alt", Image.Alt)),
                new[] { TextHeading, TextBody1, TextBody2, TextBody3 }.Select((t, i) => new XElement("text", new XAttribute("id", i + 1), t.Text)));
        }
    }

    public class TileSquarePeekImageAndText01 : TileNotificationBase
    {
        public TileSquarePeekImageAndText01() : base("TileSquarePeekImageAndText01") { }
    }

    /// <summary>
    /// The library's wide peek template also has a fourth body line, TextBody4, which this stub
    /// leaves out.
    /// </summary>
    public class TileWidePeekImage02 : TileNotificationBase
    {
        public TileWidePeekImage02() : base("TileWidePeekImage02") { }

        public TileNotificationBase SquareContent { get; set; }

        public override string ToString()
        {
            return new XElement("tile", new XElement("visual", new XAttribute("version", 1), GetBinding(), SquareContent?.GetBinding()))
                .ToString(SaveOptions.DisableFormatting);
        }
    }
}
