// Stand-in for Windows.Storage's folders, files and FileIO over System.IO; every operation
// finishes at once. Names may use backslashes, as package paths do.
using System;
using System.Collections.Generic;
using System.IO;
using IOPath = System.IO.Path;
using System.Linq;
using Windows.Foundation;
using static System.Runtime.InteropServices.WindowsRuntime.AsyncInfo;

namespace Windows.Storage
{
    /// <summary>
    /// Only two members here; the platform enum also has GenerateUniqueName and FailIfExists.
    /// </summary>
    public enum CreationCollisionOption
    {
        ReplaceExisting = 1,
        OpenIfExists = 3,
    }

    public interface IStorageItem
    {
        string Name { get; }
        string Path { get; }
    }

    public sealed class StorageFile : IStorageItem
    {
        internal StorageFile(string path) { Path = path; }

        public string Name => IOPath.GetFileName(Path);
        public string Path { get; }
    }

    public sealed class StorageFolder : IStorageItem
    {
        StorageFolder(string path) { Path = path; }

        internal static StorageFolder Create(string path) => new StorageFolder(Directory.CreateDirectory(path).FullName);

        public string Name => IOPath.GetFileName(Path);
        public string Path { get; }

        string Combine(string name) => IOPath.Combine(Path, name.Replace('\\', '/'));

        public IAsyncOperation<StorageFile> CreateFileAsync(string desiredName, CreationCollisionOption options) => Done(() =>
        {
            var file = Combine(desiredName);
            new FileStream(file, options == CreationCollisionOption.ReplaceExisting ? FileMode.Create : FileMode.OpenOrCreate).Dispose();
            return new StorageFile(file);
        });

        public IAsyncOperation<StorageFolder> CreateFolderAsync(string desiredName, CreationCollisionOption options) => Done(() =>
        {
            var folder = Combine(desiredName);
            if (options == CreationCollisionOption.ReplaceExisting && Directory.Exists(folder))
                Directory.Delete(folder, true);
            return Create(folder);
        });

        public IAsyncOperation<StorageFile> GetFileAsync(string name) => Done(() =>
            File.Exists(Combine(name)) ? new StorageFile(Combine(name)) : throw new FileNotFoundException("File not found.", Combine(name)));

        public IAsyncOperation<IStorageItem> TryGetItemAsync(string name) => Done<IStorageItem>(() =>
            File.Exists(Combine(name)) ? new StorageFile(Combine(name)) : Directory.Exists(Combine(name)) ? new StorageFolder(Combine(name)) : null);

        public IAsyncOperation<IReadOnlyList<StorageFile>> GetFilesAsync() => Done<IReadOnlyList<StorageFile>>(() =>
            Directory.GetFiles(Path).Select(f => new StorageFile(f)).ToList());
    }

    public static class FileIO
    {
        public static IAsyncOperation<string> ReadTextAsync(StorageFile file) => Done(() => File.ReadAllText(file.Path));

        public static IAsyncAction WriteTextAsync(StorageFile file, string contents) => Done(() => File.WriteAllText(file.Path, contents));
    }
}

namespace System.IO
{
    // Stand-in for System.Runtime.WindowsRuntime's WindowsRuntimeStorageExtensions.
    public static class WindowsRuntimeStorageExtensions
    {
        public static Threading.Tasks.Task<Stream> OpenStreamForReadAsync(this global::Windows.Storage.StorageFile file) =>
            Threading.Tasks.Task.FromResult<Stream>(File.OpenRead(file.Path));

        public static Threading.Tasks.Task<Stream> OpenStreamForWriteAsync(this global::Windows.Storage.StorageFile file) =>
            Threading.Tasks.Task.FromResult<Stream>(new FileStream(file.Path, FileMode.OpenOrCreate, FileAccess.ReadWrite));
    }
}
