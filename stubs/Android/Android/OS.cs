// Stand-in for Mono.Android's Android.OS (Bundle, PersistableBundle, Build.VERSION.SdkInt,
// Environment.ExternalStorageDirectory), Java.IO.File, Android.Runtime.ResourceIdManager,
// Android.Manifest.Permission and Android.Provider.Settings.
using System.IO;
using Xamarin.Forms.Platform.Android;

namespace Android.OS
{
    public class BaseBundle { }
    public class Bundle : BaseBundle { }
    public class PersistableBundle : BaseBundle { }

    public enum BuildVersionCodes
    {
        JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18, Kitkat = 19, Lollipop = 21, LollipopMr1 = 22,
        M = 23, N = 24, NMr1 = 25, O = 26, OMr1 = 27, P = 28, Q = 29, R = 30,
    }

    public class Build
    {
        public class VERSION
        {
            /// <summary>Settable by the host; default Q (29).</summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.Q;
        }
    }

    public static class Environment
    {
        /// <summary>AndroidHost.ExternalStorageDirectory (the data folder's "sdcard"), created on demand.</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                Directory.CreateDirectory(AndroidHost.ExternalStorageDirectory);
                return new Java.IO.File(AndroidHost.ExternalStorageDirectory);
            }
        }
    }
}

namespace Java.IO
{
    public class File
    {
        public File(string path) { Path = path; }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);
        public bool Exists() => System.IO.File.Exists(Path) || Directory.Exists(Path);
        public bool IsDirectory => Directory.Exists(Path);
        public override string ToString() => Path;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>Ids are the generated constants here; nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    public sealed class Manifest
    {
        public sealed class Permission
        {
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
        }
    }
}

namespace Android.Provider
{
    /// <summary>Only imported with `using static`; nothing of it is used.</summary>
    public sealed class Settings { }
}
