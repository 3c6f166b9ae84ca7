/*
 * Feeds one resource to the caller's Processor callback, first from a cached copy in app local
 * storage (or, if that is absent or fails to process, the copy installed with the package), then
 * again from a fresh download of Url. Downloaded bytes are cached only after Processor accepts
 * them, so later runs start from the last good version. Errors are swallowed throughout.
 */
#region using Directives

using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.IO;
using System.Linq;

using Windows.Storage;
using Windows.ApplicationModel;

#endregion

namespace ReflectionIT.Windows8.Helpers {

  public class ResourceDownloadAndCacher {

    public string[] Folders { get; internal set; }
    public string FileName { get; internal set; }
    public string Url { get; internal set; }
    public Action<Stream> Processor { get; internal set; }

    public ResourceDownloadAndCacher(string[] folders, string fileName, string url, Action<Stream> processor) {
      this.Folders = folders;
      this.FileName = fileName;
      this.Url = url;
      this.Processor = processor;
    }


    public async Task StartAsync() {
      StorageFolder folder = await this.GetCacheFolderAsync();

      var files = await folder.GetFilesAsync();
      // The cached copy is looked up by FileName inside the same folder path that
      // GetCacheFolderAsync creates.
      StorageFile cachedFile = files.FirstOrDefault(this.IsCacheFile);
      if (cachedFile != null) {
        try {
          using (Stream cacheStream = await cachedFile.OpenStreamForReadAsync()) {
            this.Processor(cacheStream);
          }
        } catch {
          // Awaited, so the installed copy is processed before the download can replace it.
          await this.ProcessResourceAsync();
        }
      } else {
        await this.ProcessResourceAsync();
      }

      try {

        var handler = new HttpClientHandler();
        if (handler.SupportsAutomaticDecompression) {
          // Decompression is requested only where the handler supports it.
          handler.AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate;
        }
        using (HttpClient httpClient = new HttpClient(handler)) {

          using (Stream stream = await httpClient.GetStreamAsync(this.Url)) {
            using (MemoryStream memoryStream = new MemoryStream()) {
              // Buffering the body in memory lets the same bytes be processed first and then
              // written to the cache.
              stream.CopyTo(memoryStream);
              memoryStream.Position = 0;

              try {
                this.Processor(memoryStream);

                // This is reached only if Processor returned without throwing, so a download it
                // rejects never replaces the existing cached copy.
                StorageFile f = await folder.CreateFileAsync(FileName, CreationCollisionOption.ReplaceExisting);
                using (Stream cacheStream = await f.OpenStreamForWriteAsync()) {
                  // Processor may have read to the end, so the buffer is rewound before copying.
                  memoryStream.Position = 0;
                  memoryStream.CopyTo(cacheStream);
                }

              } catch {
              }
            }
          }
        }
      } catch {
      } 
    }

    #region ProcessResourceAsync

    private async Task ProcessResourceAsync() {

      try {
        // Folders {"Data","Feeds"} with FileName "news.xml" gives "Data\Feeds\news.xml", resolved
        // against the install folder.
        string path = string.Join("\\", this.Folders) + "\\" + this.FileName;
        StorageFile file = await Package.Current.InstalledLocation.GetFileAsync(path);
        using (Stream stream = await file.OpenStreamForReadAsync()) {
          this.Processor(stream);
        }
      } catch {
      }
    }

    #endregion

    #region GetCacheFolderAsync

    

    private async Task<StorageFolder> GetCacheFolderAsync() {

      // Each Folders entry becomes a nested subfolder of the local app folder, created on first
      // use.
      StorageFolder folder = Windows.Storage.ApplicationData.Current.LocalFolder;
      foreach (string subFolder in this.Folders) {
        folder = await folder.CreateFolderAsync(subFolder, CreationCollisionOption.OpenIfExists);
      }
      return folder;
    }

    #endregion

    /// <summary>
    /// The comparison uses string ==, so "Feed.xml" does not match "feed.xml".
    /// </summary>
    private bool IsCacheFile(StorageFile f) { return f.Name == FileName; }

  }
}
