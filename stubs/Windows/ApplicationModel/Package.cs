// Stand-in for Windows.ApplicationModel's Package, PackageId, PackageVersion and DesignMode: the
// package identity comes from the Package.appxmanifest beside the app.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml.Linq;
using Windows.Storage;
using Windows.System;

namespace Windows.ApplicationModel
{
    public static class DesignMode
    {
        /// <summary>
        /// Always false here, whereas the platform gives true while code runs inside the XAML
        /// designer.
        /// </summary>
        public static bool DesignModeEnabled => false;
    }

    public struct PackageVersion
    {
        public ushort Major;
        public ushort Minor;
        public ushort Build;
        public ushort Revision;
    }

    public sealed class PackageId
    {
        public string Name { get; internal set; }
        public PackageVersion Version { get; internal set; }
        public ProcessorArchitecture Architecture { get; internal set; }
        public string ResourceId { get; internal set; }
        public string Publisher { get; internal set; }
        public string PublisherId { get; internal set; }
        public string FullName { get; internal set; }
        public string FamilyName { get; internal set; }
    }

    public sealed class Package
    {
        static Package current;

        public static Package Current => current ??= new Package();

        Package()
        {
            InstalledLocation = StorageFolder.Create(AppContext.BaseDirectory);
            var doc = XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Package.appxmanifest"));
            var identity = doc.Descendants().First(e => e.Name.LocalName == "Identity");
            var v = Version.Parse((string)identity.Attribute("Version"));
            var id = new PackageId
            {
                Name = (string)identity.Attribute("Name"),
                Version = new PackageVersion { Major = (ushort)v.Major, Minor = (ushort)v.Minor, Build = (ushort)v.Build, Revision = (ushort)v.Revision },
                Architecture = Enum.Parse<ProcessorArchitecture>((string)identity.Attribute("ProcessorArchitecture") ?? "Neutral", true),
                ResourceId = (string)identity.Attribute("ResourceId") ?? "",
                Publisher = (string)identity.Attribute("Publisher"),
                PublisherId = GetPublisherId((string)identity.Attribute("Publisher")),
            };
            id.FullName = $"{id.Name}_{v}_{id.Architecture.ToString().ToLowerInvariant()}_{id.ResourceId}_{id.PublisherId}";
            id.FamilyName = $"{id.Name}_{id.PublisherId}";
            Id = id;
            IsFramework = doc.Descendants().Any(e => e.Name.LocalName == "Framework" && e.Value.Trim() == "true");
        }

        // The publisher id: the first 64 bits of SHA-256 over the UTF-16 publisher name, padded to 65 bits and
        // written as 13 characters of Crockford's base32.
        static string GetPublisherId(string publisher)
        {
            var bits = string.Concat(SHA256.HashData(Encoding.Unicode.GetBytes(publisher)).Take(8).Select(b => Convert.ToString(b, 2).PadLeft(8, '0'))) + "0";
            return string.Concat(Enumerable.Range(0, 13).Select(i => "0123456789abcdefghjkmnpqrstvwxyz"[Convert.ToInt32(bits.Substring(i * 5, 5), 2)]));
        }

        public PackageId Id { get; }
        public StorageFolder InstalledLocation { get; }
        public bool IsFramework { get; }
    }
}
