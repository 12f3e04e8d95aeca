// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: installs what Xamarin.Forms core needs to run
// here (Device.PlatformServices over the MainLoop, Device.Info from the display metrics, an
// ISystemResourcesProvider, the renderer registrations) and hooks Forms' dialogs to AndroidHost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Platform.Android;

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static bool IsInitialized { get; private set; }

        /// <summary>The context Init was called with.</summary>
        public static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            if (IsInitialized)
                return;

            var loop = MainLoop.Current;
            if (!loop.IsBound)
                loop.BindToCurrentThread();

            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo();
            var metrics = (activity?.Resources ?? global::Android.Content.Res.Resources.System).DisplayMetrics;
            double smallestDp = Math.Min(metrics.WidthPixels, metrics.HeightPixels) / metrics.Density;
            Device.SetIdiom(smallestDp >= 600 ? TargetIdiom.Tablet : TargetIdiom.Phone);
            // This stub always sets left-to-right; Forms on Android takes the direction from the
            // configuration's layout direction.
            Device.SetFlowDirection(FlowDirection.LeftToRight);

            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute), typeof(ExportCellAttribute), typeof(ExportImageSourceHandlerAttribute) });

            AndroidHost.HookDialogs();
            IsInitialized = true;
        }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// This stub returns an empty dictionary, so Forms' device styles such as the title and
        /// body styles are not defined, unlike Forms on Android, which fills them.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        static global::Android.Util.DisplayMetrics Metrics => global::Android.Content.Res.Resources.System.DisplayMetrics;

        public AndroidDeviceInfo()
        {
            // This stub sets the orientation only once, from the metrics at construction; Forms on
            // Android updates it when the configuration changes.
            CurrentOrientation = Metrics.WidthPixels >= Metrics.HeightPixels ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => new Size(Metrics.WidthPixels, Metrics.HeightPixels);
        public override Size ScaledScreenSize => new Size(Metrics.WidthPixels / Metrics.Density, Metrics.HeightPixels / Metrics.Density);
        public override double ScalingFactor => Metrics.Density;
    }

    /// <summary>A Forms ticker (animations) driven by a 16 ms MainLoop timer.</summary>
    sealed class MainLoopTicker : Ticker
    {
        bool _enabled;

        protected override void EnableTimer()
        {
            if (_enabled) return;
            _enabled = true;
            MainLoop.Current.StartTimer(TimeSpan.FromMilliseconds(16), () =>
            {
                if (_enabled) SendSignals();
                return _enabled;
            });
        }

        protected override void DisableTimer() { _enabled = false; }
    }

    sealed class IsolatedStorageFile : IIsolatedStorageFile
    {
        readonly string _root;
        public IsolatedStorageFile(string root) { _root = root; }
        string P(string path) => Path.Combine(_root, path);

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(P(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(P(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(P(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(P(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
            => Task.FromResult<Stream>(new FileStream(P(path), mode, access, share));
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        static readonly HttpClient s_http = new HttpClient();

        public bool IsInvokeRequired => !MainLoop.Current.IsMainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// This stub always reports Light; Forms on Android reads the night mode from the UI
        /// configuration.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => MainLoop.Current.Post(action);
        public void StartTimer(TimeSpan interval, Func<bool> callback) => MainLoop.Current.StartTimer(interval, callback);
        public Ticker CreateTicker() => new MainLoopTicker();

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToArray();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            var bytes = MD5.HashData(Encoding.UTF8.GetBytes(input));
            return string.Concat(bytes.Select(b => b.ToString("x2")));
        }

        /// <summary>Text sizes in dp, close to Android's defaults.</summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Caption: return 12;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                default: return 14;
            }
        }

        /// <summary>
        /// This stub gives Color.Default for every name; Forms on Android maps the platform's named
        /// colors to Android color resources.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            var response = await s_http.GetAsync(uri, cancellationToken).ConfigureAwait(false);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync().ConfigureAwait(false);
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            string root = Path.Combine(AndroidHost.DataFolder, "isolated");
            Directory.CreateDirectory(root);
            return new IsolatedStorageFile(root);
        }

        public void OpenUriAction(Uri uri) => AndroidHost.OpenUri(uri);
        public void QuitApplication() => AndroidHost.Quit();

        /// <summary>Rough measure of a native view in dp: text length × font size, or a fixed 40 dp row.</summary>
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => Platform.EstimateSize(view, widthConstraint, heightConstraint);
    }
}
