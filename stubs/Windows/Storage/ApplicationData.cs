// Stand-in for Windows.Storage.ApplicationData: the app's folders and settings, kept under a data
// root on disk (WINRT_DATA_ROOT, else ~/.local/share/winrt-stub/<entry app>).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using Windows.Foundation.Collections;

namespace Windows.Storage
{
    public sealed class ApplicationData
    {
        static ApplicationData current;

        public static ApplicationData Current => current ??= new ApplicationData();

        ApplicationData()
        {
            string root = Environment.GetEnvironmentVariable("WINRT_DATA_ROOT") ?? Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "winrt-stub", Assembly.GetEntryAssembly()?.GetName().Name ?? "app");
            LocalFolder = StorageFolder.Create(Path.Combine(root, "LocalState"));
            // Both roaming members are plain local directories here and never sync, unlike
            // Windows, which roams them between a user's devices.
            RoamingFolder = StorageFolder.Create(Path.Combine(root, "RoamingState"));
            LocalSettings = new ApplicationDataContainer(LocalFolder);
            RoamingSettings = new ApplicationDataContainer(RoamingFolder);
        }

        public StorageFolder LocalFolder { get; }
        public StorageFolder RoamingFolder { get; }
        public ApplicationDataContainer LocalSettings { get; }
        public ApplicationDataContainer RoamingSettings { get; }
    }

    public sealed class ApplicationDataContainer
    {
        internal ApplicationDataContainer(StorageFolder folder)
        {
            Values = new Settings(Path.Combine(folder.Path, "settings.json"));
        }

        public IPropertySet Values { get; }

        // Each value is kept as [type code, invariant text], and the file is rewritten on every change.
        sealed class Settings : Dictionary<string, object>, IPropertySet, IDictionary<string, object>
        {
            readonly string file;

            public Settings(string file)
            {
                this.file = file;
                if (File.Exists(file))
                    foreach (var item in JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(file)))
                        base[item.Key] = Convert.ChangeType(item.Value[1], Enum.Parse<TypeCode>(item.Value[0]), CultureInfo.InvariantCulture);
            }

            /// <summary>
            /// Only this indexer writes the file; Add, Remove and Clear come from Dictionary and
            /// change memory alone, while Windows keeps every change to its settings.
            /// </summary>
            public new object this[string key]
            {
                get => base[key];
                set { base[key] = value; Write(); }
            }

            void Write()
            {
                var items = new Dictionary<string, string[]>();
                foreach (var item in this)
                    items[item.Key] = new[] { Convert.GetTypeCode(item.Value).ToString(), Convert.ToString(item.Value, CultureInfo.InvariantCulture) };
                File.WriteAllText(file, JsonSerializer.Serialize(items));
            }
        }
    }
}
