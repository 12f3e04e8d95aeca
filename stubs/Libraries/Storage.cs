// Working replacement for PCLStorage (FileSystem.Current.LocalStorage) over System.IO: the local
// storage folder is FileSystem.RootPath, default AndroidHost.DataFolder/files (created on use).
// Also a stand-in for PCLCrypto, which src only imports: its one type here hands out .NET's RNG.
using System.IO;
using Xamarin.Forms.Platform.Android;

namespace PCLStorage
{
    public interface IFolder
    {
        string Name { get; }
        string Path { get; }
    }

    public interface IFileSystem
    {
        IFolder LocalStorage { get; }
        IFolder RoamingStorage { get; }
    }

    public static class FileSystem
    {
        static string s_root;

        /// <summary>LocalStorage's folder; default AndroidHost.DataFolder/files.</summary>
        public static string RootPath
        {
            get => s_root ?? System.IO.Path.Combine(AndroidHost.DataFolder, "files");
            set => s_root = value;
        }

        public static IFileSystem Current { get; } = new LocalFileSystem();

        sealed class LocalFileSystem : IFileSystem
        {
            public IFolder LocalStorage => new LocalFolder(RootPath);
            public IFolder RoamingStorage => LocalStorage;
        }

        sealed class LocalFolder : IFolder
        {
            public LocalFolder(string path)
            {
                Directory.CreateDirectory(path);
                Path = path;
            }

            public string Name => System.IO.Path.GetFileName(Path.TrimEnd(System.IO.Path.DirectorySeparatorChar));
            public string Path { get; }
        }
    }
}

namespace PCLCrypto
{
    /// <summary>src only has `using PCLCrypto;`; nothing of the library is called.</summary>
    public static class NetFxCrypto
    {
        public static System.Security.Cryptography.RandomNumberGenerator RandomNumberGenerator => System.Security.Cryptography.RandomNumberGenerator.Create();
    }
}
