// Stand-in for Windows.Data.Xml.Dom.XmlDocument over System.Xml.
namespace Windows.Data.Xml.Dom
{
    /// <summary>
    /// Offers only loading XML and reading it back.
    /// </summary>
    public sealed class XmlDocument
    {
        readonly global::System.Xml.XmlDocument document = new global::System.Xml.XmlDocument();

        public void LoadXml(string xml) => document.LoadXml(xml);

        public string GetXml() => document.OuterXml;
    }
}
