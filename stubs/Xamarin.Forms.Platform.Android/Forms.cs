// Stand-in for Xamarin.Forms.Platform.Android's Forms.Init: installs a headless platform (no native views):
// Device.PlatformServices with main-thread work and timers posted to the activity's main loop, isolated storage
// in a folder, Device.Info, an ISystemResourcesProvider, and the [assembly: ExportRenderer] and [assembly: Dependency]
// registrations.
using System;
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
using Environment = System.Environment;

namespace Xamarin.Forms
{
    /// <summary>
    /// The idiom is fixed to Phone in this stub, whereas Forms on Android picks Tablet on wide
    /// screens.
    /// </summary>
    public static class Forms
    {
        internal static Context Context { get; private set; }

        public static void Init(Context activity, Bundle bundle)
        {
            Context = activity;
            Device.PlatformServices = new HeadlessPlatformServices(SynchronizationContext.Current);
            Device.Info = new HeadlessDeviceInfo(activity);
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, SystemResourcesProvider>();
            // Registers the renderers of the loaded assemblies and their [assembly: Dependency] types.
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            HeadlessPlatform.Init();
        }
    }

    class HeadlessPlatformServices : IPlatformServices
    {
        static readonly HttpClient Http = new HttpClient();
        readonly SynchronizationContext _main;
        readonly int _mainThread = Environment.CurrentManagedThreadId;

        public HeadlessPlatformServices(SynchronizationContext main) => _main = main ?? new SynchronizationContext();

        public bool IsInvokeRequired => Environment.CurrentManagedThreadId != _mainThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// This stub always gives Light, unlike Android, where the theme follows the device's night
        /// mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => _main.Post(_ => action(), null);

        public void StartTimer(TimeSpan interval, Func<bool> callback) =>
            Task.Delay(interval).ContinueWith(_ => BeginInvokeOnMainThread(() => { if (callback()) StartTimer(interval, callback); }));

        public Ticker CreateTicker() => new HeadlessTicker(this);

        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();

        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();

        /// <summary>
        /// This stub ignores targetElementType and useOldSizes, which Forms on Android consults, so
        /// each NamedSize has one size for every element.
        /// </summary>
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes) => size switch
        {
            NamedSize.Micro => 10, NamedSize.Small => 14, NamedSize.Medium => 17, NamedSize.Large => 22,
            NamedSize.Body => 16, NamedSize.Header => 96, NamedSize.Title => 24, NamedSize.Subtitle => 16,
            NamedSize.Caption => 12, _ => 14,
        };

        /// <summary>
        /// Every name gives Color.Default in this stub, unlike Android, which resolves its platform
        /// color names.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => Http.GetStreamAsync(uri, cancellationToken);

        public IIsolatedStorageFile GetUserStoreForApplication() =>
            new FolderStore(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "isolated"));

        public void OpenUriAction(Uri uri) => HeadlessPlatform.Print($"[open] {uri}");

        public void QuitApplication() => (_main as MainLoop)?.Quit();

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint) =>
            new SizeRequest(new Size(Math.Max(0, view.WidthRequest), Math.Max(0, view.HeightRequest)));
    }

    // Animation frames, about 60 a second, on the main loop.
    class HeadlessTicker : Ticker
    {
        readonly HeadlessPlatformServices _services;
        Timer _timer;

        public HeadlessTicker(HeadlessPlatformServices services) => _services = services;

        protected override void EnableTimer() => _timer = new Timer(_ => _services.BeginInvokeOnMainThread(() => SendSignals()), null, 16, 16);

        protected override void DisableTimer() => _timer?.Dispose();
    }

    class HeadlessDeviceInfo : DeviceInfo
    {
        readonly Size _pixels;
        readonly double _density;

        public HeadlessDeviceInfo(Context context)
        {
            var metrics = context.Resources.DisplayMetrics;
            _pixels = new Size(metrics.WidthPixels, metrics.HeightPixels);
            _density = metrics.Density;
            CurrentOrientation = DeviceOrientation.Portrait;
        }

        public override Size PixelScreenSize => _pixels;
        public override Size ScaledScreenSize => new Size(_pixels.Width / _density, _pixels.Height / _density);
        public override double ScalingFactor => _density;
    }

    // The app's isolated storage (Forms keeps its image cache there): a folder in the app's data.
    class FolderStore : IIsolatedStorageFile
    {
        readonly string _root;
        public FolderStore(string root) => _root = root;
        string At(string path) => Path.Combine(_root, path);
        public Task CreateDirectoryAsync(string path) => Task.FromResult(Directory.CreateDirectory(At(path)));
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(At(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(At(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(At(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share) => Task.FromResult<Stream>(new FileStream(At(path), mode, access, share));
    }

    class SystemResourcesProvider : ISystemResourcesProvider
    {
        /// <summary>
        /// This stub gives an empty dictionary, so the system styles that Forms on Android
        /// supplies, such as the body and title styles, are absent.
        /// </summary>
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
