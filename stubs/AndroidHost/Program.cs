// Stand-in for the Android device that runs ZenleFen (there is no Android here): start-up from the manifest, the app's lifecycle, intents, and the input loop.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Runtime;
using Xamarin.Forms.Platform.Android;

namespace AndroidHost
{
    static class Program
    {
        const string Usage = "usage: AndroidHost [--location LAT,LNG] [--offline] [--camera FILE] [--uri URI] [--data DIR]";
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly TaskCompletionSource<bool> finished = new TaskCompletionSource<bool>();
        static readonly Dictionary<Type, Service> services = new Dictionary<Type, Service>();
        static int startId;

        public static Activity Activity { get; private set; }

        static int Main(string[] args)
        {
            // Device state comes from the options, set before the app reads any of it.
            string uri = null;
            for (int i = 0; i < args.Length; i++)
            {
                var value = i + 1 < args.Length ? args[i + 1] : null;
                switch (args[i])
                {
                    case "--offline": Environment.SetEnvironmentVariable("DEVICE_OFFLINE", "1"); continue;
                    case "--location" when value != null: Environment.SetEnvironmentVariable("DEVICE_LOCATION", value); break;
                    case "--camera" when value != null: Environment.SetEnvironmentVariable("DEVICE_CAMERA_FILE", Path.GetFullPath(value)); break;
                    case "--uri" when value != null: uri = value; break;
                    // The app keeps its files under the home folder (SQLite in Documents, PCLStorage
                    // in .local/share); a fresh folder here is a freshly installed app.
                    case "--data" when value != null:
                        Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(value));
                        Environment.SetEnvironmentVariable("XDG_DATA_HOME", null);
                        break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
                i++;
            }

            // Android gives the app its own files folder; here that is the home's Documents folder
            // (SpecialFolder.Personal, where the app keeps its SQLite file) and the local data folder.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify));

            var manifest = XDocument.Load(Path.Combine(FindRepoRoot(), "ZenleFen.Android", "Properties", "AndroidManifest.xml"));
            var application = manifest.Root.Element("application");
            var launcher = application.Elements("activity").First(a => a.Elements("intent-filter").Any(f =>
                f.Elements("action").Any(x => (string)x.Attribute(AndroidNs + "name") == "android.intent.action.MAIN") &&
                f.Elements("category").Any(x => (string)x.Attribute(AndroidNs + "name") == "android.intent.category.LAUNCHER")));
            var appAssembly = Assembly.Load("ZenleFen.Android");
            var applicationType = appAssembly.GetType((string)application.Attribute(AndroidNs + "name"), true);
            var activityType = appAssembly.GetType((string)launcher.Attribute(AndroidNs + "name"), true);

            Context.Host = OnIntent;
            HttpWatch.Start();
            Screen.Start();

            // Android starts the process with the application, then the launcher activity; each
            // lifecycle call is its own message on the main thread.
            UiThread.Post(() => ((Application)Create(applicationType)).OnCreate());
            UiThread.Post(() =>
            {
                Activity = (Activity)Create(activityType);
                Activity.Intent = uri == null ? new Intent("android.intent.action.MAIN") : new Intent("android.intent.action.VIEW", Android.Net.Uri.Parse(uri));
                Activity.PerformCreate(null);
            });
            UiThread.Post(() => Activity.PerformStart());
            UiThread.Post(() => Activity.PerformResume());
            Settle();
            Screen.Print();

            while (!finished.Task.IsCompleted)
            {
                var read = Task.Run(Console.ReadLine);
                Task.WaitAny(read, finished.Task);
                if (finished.Task.IsCompleted || read.Result == null)
                    break;
                var line = read.Result.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                    continue;
                Console.WriteLine("> " + line);
                if (line == "quit")
                    break;
                if (Commands.Run(line))
                {
                    Settle();
                    Screen.Print();
                }
            }

            if (finished.Task.IsCompleted)
                Console.WriteLine("finished");
            // The activity goes away: Android pauses, stops and destroys it.
            UiThread.Post(() => Activity?.PerformPause());
            UiThread.Post(() => Activity?.PerformStop());
            UiThread.Post(() => Activity?.PerformDestroy());
            Settle();
            return 0;
        }

        // Waits until the app has nothing left to do for now: no HTTP request in flight and the UI
        // thread quiet for a while (awaits resuming there count in).
        public static void Settle()
        {
            do
            {
                while (HttpWatch.InFlight > 0)
                    Thread.Sleep(10);
                UiThread.WaitIdle(300);
            }
            while (HttpWatch.InFlight > 0);
        }

        // Runs the function on the UI thread and returns its result. What the app throws there
        // goes to the UI thread's own handling (FATAL EXCEPTION), and the result is then the default.
        public static T OnUi<T>(Func<T> function)
        {
            var done = new TaskCompletionSource<T>();
            UiThread.Post(() =>
            {
                try { done.SetResult(function()); }
                finally { done.TrySetResult(default); }
            });
            return done.Task.Result;
        }

        // The folder that holds ZenleFen.Android, found upwards from here or from the program.
        static string FindRepoRoot()
        {
            foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
                    if (Directory.Exists(Path.Combine(dir.FullName, "ZenleFen.Android")))
                        return dir.FullName;
            throw new DirectoryNotFoundException("no folder above holds ZenleFen.Android");
        }

        // Android creates components through their (IntPtr, JniHandleOwnership) constructor when
        // they have no default one.
        static object Create(Type type)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            return type.GetConstructor(flags, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(type, true)
                : Activator.CreateInstance(type, flags, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
        }

        // What the app hands to Android.
        static void OnIntent(string kind, Intent intent)
        {
            switch (kind)
            {
                case "startActivity":
                    Console.WriteLine("open: " + intent);
                    break;
                // Services run on the main thread: created once, then each start is a command.
                case "startService":
                    UiThread.Post(() =>
                    {
                        if (!services.TryGetValue(intent.Type, out var service))
                        {
                            services[intent.Type] = service = (Service)Create(intent.Type);
                            service.OnCreate();
                        }
                        service.OnStartCommand(intent, 0, ++startId);
                    });
                    break;
                case "stopService":
                    UiThread.Post(() =>
                    {
                        if (services.Remove(intent.Type, out var service))
                            service.OnDestroy();
                    });
                    break;
                case "finish":
                    finished.TrySetResult(true);
                    break;
            }
        }
    }

    // Counts the app's HTTP requests in flight, from the diagnostics that HttpClient reports.
    sealed class HttpWatch : IObserver<System.Diagnostics.DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        static int inFlight;
        public static int InFlight => Volatile.Read(ref inFlight);

        public static void Start() => System.Diagnostics.DiagnosticListener.AllListeners.Subscribe(new HttpWatch());

        public void OnNext(System.Diagnostics.DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref inFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") Interlocked.Decrement(ref inFlight);
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }
}
