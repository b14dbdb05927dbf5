// Stand-in for Xamarin.Forms' Android platform (Forms.Init and its platform services), which needs Android: headless services on the host's main thread.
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
using AView = Android.Views.View;

namespace Xamarin.Forms
{
    public static class Forms
    {
        static Context context;

        [Obsolete("Context is obsolete as of version 2.5. Please use a local context instead.")]
        public static Context Context => context;
        public static bool IsInitialized { get; private set; }

        // Raised when a renderer has made the native view for an element.
        public static event EventHandler<ViewInitializedEventArgs> ViewInitialized;

        public static void Init(Context activity, Bundle bundle)
        {
            context = activity;
            if (IsInitialized) return;
            Device.PlatformServices = new AndroidPlatformServices();
            Device.Info = new AndroidDeviceInfo(activity);
            // The idiom is always Phone here, while Xamarin.Forms picks Tablet when the screen's
            // smallest width is at least 600 dp.
            Device.SetIdiom(TargetIdiom.Phone);
            DependencyService.Register<ISystemResourcesProvider, AndroidSystemResourcesProvider>();
            Registrar.RegisterAll(new[] { typeof(ExportRendererAttribute) });
            IsInitialized = true;
        }

        internal static void SendViewInitialized(VisualElement element, AView nativeView) =>
            ViewInitialized?.Invoke(element, new ViewInitializedEventArgs { View = element, NativeView = nativeView });
    }

    public class ViewInitializedEventArgs : EventArgs
    {
        public AView NativeView { get; internal set; }
        public VisualElement View { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class ExportRendererAttribute : HandlerAttribute
    {
        public ExportRendererAttribute(Type handler, Type target) : base(handler, target) { }
    }
}

namespace Xamarin.Forms.Platform.Android
{
    // The app's UI thread, which the host drives: post work to it, and wait until it is idle.
    public static class UiThread
    {
        public static void Post(Action action) => Looper.MainLooper.Post(action);
        public static void WaitIdle(int quietMs = 100) => Looper.MainLooper.WaitIdle(quietMs);
        public static bool IsCurrent => Looper.MainLooper.IsCurrentThread;
    }

    sealed class AndroidPlatformServices : IPlatformServices
    {
        public bool IsInvokeRequired => !Looper.MainLooper.IsCurrentThread;
        public string RuntimePlatform => Device.Android;
        /// <summary>
        /// The theme is always Light here, while Xamarin.Forms reads light or dark from the
        /// device's UI mode.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action) => Looper.MainLooper.Post(action);
        public Ticker CreateTicker() => new LooperTicker();
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => GetMD5Hash(input);

        public string GetMD5Hash(string input)
        {
            using (var md5 = MD5.Create())
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(input)).Select(b => b.ToString("x2")));
        }

        // Text sizes in device-independent units, fixed per named size.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 14;
                case NamedSize.Medium: return 17;
                case NamedSize.Large: return 22;
                case NamedSize.Body: return 16;
                case NamedSize.Header: return 96;
                case NamedSize.Title: return 24;
                case NamedSize.Subtitle: return 16;
                case NamedSize.Caption: return 12;
                default: return 14;
            }
        }

        public Color GetNamedColor(string name) => Color.Default;
        /// <summary>
        /// The cancellation token is ignored, and a failed HTTP status throws from HttpClient;
        /// Xamarin.Forms passes the token on and returns null for a failed status.
        /// </summary>
        public Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken) => new HttpClient().GetStreamAsync(uri);
        public IIsolatedStorageFile GetUserStoreForApplication() => new IsolatedStorageFile();
        /// <summary>
        /// The URI is only written to the console, while Xamarin.Forms starts a view intent to open
        /// it.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("open: " + uri);

        // The callback runs on the UI thread every interval for as long as it returns true.
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Looper.MainLooper.Post(() =>
            {
                if (!callback()) timer.Dispose();
                else timer.Change(interval, Timeout.InfiniteTimeSpan);
            }), null, interval, Timeout.InfiniteTimeSpan);
        }

        public void QuitApplication() => (Forms.Context as global::Android.App.Activity)?.FinishAffinity();

        // No text is drawn here: a view is as wide as its text at about half an em per character
        // (wrapped to the width given) and one line high per line; other views ask for nothing.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            var text = (view.GetType().GetProperty("Text")?.GetValue(view) as string) ?? (view as Picker)?.Title;
            if (text == null) return new SizeRequest(new Size(0, 0));
            var fontSize = view.GetType().GetProperty("FontSize")?.GetValue(view) as double? ?? 14;
            if (fontSize <= 0) fontSize = 14;
            // For example, a 40-character text at font size 14 is 280 wide; under a width
            // constraint of 100 it wraps to 3 lines, so it is 100 wide and 3 × 16.8 = 50.4 high.
            var width = text.Length * fontSize * 0.5;
            var lines = double.IsInfinity(widthConstraint) || width <= widthConstraint ? 1 : Math.Ceiling(width / widthConstraint);
            width = Math.Min(width, widthConstraint);
            var height = Math.Max(1, lines + text.Count(c => c == '\n')) * fontSize * 1.2;
            if (view is Button || view is Entry || view is Picker || view is DatePicker || view is TimePicker) height = Math.Max(height, 48);
            return new SizeRequest(new Size(width, height));
        }
    }

    // Drives animations: while enabled, a tick runs on the UI thread about 60 times a second.
    sealed class LooperTicker : Ticker
    {
        Timer timer;
        DateTime last;

        protected override void EnableTimer()
        {
            last = DateTime.UtcNow;
            timer = new Timer(_ => Looper.MainLooper.Post(Tick), null, 16, 16);
        }

        protected override void DisableTimer()
        {
            timer?.Dispose();
            timer = null;
        }

        void Tick()
        {
            if (timer == null) return;
            var now = DateTime.UtcNow;
            SendSignals((int)(now - last).TotalMilliseconds);
            last = now;
        }
    }

    sealed class AndroidDeviceInfo : DeviceInfo
    {
        public AndroidDeviceInfo(Context context)
        {
            var metrics = context.Resources.DisplayMetrics;
            ScalingFactor = metrics.Density;
            PixelScreenSize = new Size(metrics.WidthPixels, metrics.HeightPixels);
            ScaledScreenSize = new Size(metrics.WidthPixels / metrics.Density, metrics.HeightPixels / metrics.Density);
        }

        public override Size PixelScreenSize { get; }
        public override Size ScaledScreenSize { get; }
        public override double ScalingFactor { get; }
    }

    // The styles Device.Styles names, sized like the named sizes above.
    sealed class AndroidSystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources()
        {
            var styles = new ResourceDictionary();
            void Add(string key, double size) => styles[key] = new Style(typeof(Label)) { Setters = { new Setter { Property = Label.FontSizeProperty, Value = size } } };
            Add(Device.Styles.TitleStyleKey, 24);
            Add(Device.Styles.SubtitleStyleKey, 16);
            Add(Device.Styles.BodyStyleKey, 16);
            Add(Device.Styles.CaptionStyleKey, 12);
            Add(Device.Styles.ListItemTextStyleKey, 16);
            Add(Device.Styles.ListItemDetailTextStyleKey, 14);
            return styles;
        }
    }

    // Application storage: a folder under the user's home.
    sealed class IsolatedStorageFile : IIsolatedStorageFile
    {
        static readonly string Root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".isolated");
        static string Full(string path) => Path.Combine(Root, path);

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Full(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Full(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Full(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Full(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Full(path)));
            return Task.FromResult<Stream>(new FileStream(Full(path), mode, access, share));
        }
    }
}
