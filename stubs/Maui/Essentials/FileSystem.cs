// Stand-in for .NET MAUI Essentials: Microsoft.Maui.Storage.FileSystem and FileResult.
// The app's folders come from env CALLETIA_DATA (default <LocalApplicationData>/CalleTia).
namespace Microsoft.Maui.Storage
{
    public static class FileSystem
    {
        static string Folder(string sub)
        {
            var root = Environment.GetEnvironmentVariable("CALLETIA_DATA");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "CalleTia");
            var dir = sub == null ? root : Path.Combine(root, sub);
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string AppDataDirectory => Folder(null);
        public static string CacheDirectory => Folder("cache");
    }

    /// <summary>A file the user chose or took (MediaPicker's result).</summary>
    public class FileResult
    {
        public FileResult(string fullPath) { FullPath = fullPath; }

        public string FullPath { get; }
        public string FileName => Path.GetFileName(FullPath);

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }
}
