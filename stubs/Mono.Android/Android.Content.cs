// Stand-in for Android.Content in Mono.Android (Android is the host, absent here): contexts, intents, packages, resources.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Content.PM;
using Android.Content.Res;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraStream = "android.intent.extra.STREAM";

        readonly List<KeyValuePair<string, string>> extras = new List<KeyValuePair<string, string>>();

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Type = type; }

        public string Action { get; }
        // The class of the activity or service that the intent names.
        public Type Type { get; }
        public virtual Android.Net.Uri Data { get; private set; }
        public ActivityFlags Flags { get; private set; }
        public virtual Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public virtual Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public virtual Intent PutExtra(string name, string value) { extras.Add(new KeyValuePair<string, string>(name, value)); return this; }
        public virtual Intent PutExtra(string name, string[] value) => PutExtra(name, string.Join(",", value));
        public virtual Intent PutExtra(string name, Android.Net.Uri value) => PutExtra(name, value.ToString());
        // The action, the class, the data and each extra as name=value.
        public override string ToString() => string.Join(" ", new[] { Action, Type?.FullName, Data?.ToString() }.Where(s => s != null).Concat(extras.Select(e => e.Key + "=" + e.Value)));
    }

    public class Context : Java.Lang.Object
    {
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string LocationService = "location";
        public const string PrintService = "print";

        // Where the app hands an intent to Android: kind is "startActivity", "startService",
        // "stopService" or "finish" (an activity closing). The host replaces this.
        public static Action<string, Intent> Host = (kind, intent) => Console.WriteLine($"{kind}: {intent}");

        public virtual Context ApplicationContext => Android.App.Application.Context;
        public virtual AssetManager Assets { get; } = new AssetManager();
        public virtual Resources Resources { get; } = new Resources();
        // The package is named after the app's assembly, as the manifest's package is.
        public virtual string PackageName => AppAssembly.GetName().Name.ToLowerInvariant();
        public virtual PackageManager PackageManager => new PackageManager(AppAssembly);

        internal Assembly AppAssembly => (Android.App.Application.Context ?? this).GetType().Assembly;

        public virtual object GetSystemService(string name)
        {
            switch (name)
            {
                case ConnectivityService: return new Android.Net.ConnectivityManager();
                case LayoutInflaterService: return Android.Views.LayoutInflater.From(this);
                case LocationService: return new Android.Locations.LocationManager();
                case PrintService: return new Android.Print.PrintManager();
                default: return null;
            }
        }

        public virtual void StartActivity(Intent intent) => Host("startActivity", intent);
        public virtual ComponentName StartService(Intent service) { Host("startService", service); return new ComponentName(PackageName, service.Type?.FullName); }
        public virtual bool StopService(Intent name) { Host("stopService", name); return true; }
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { Handle = javaReference; }
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        FullUser = 13,
    }

    [Flags]
    public enum PackageInfoFlags
    {
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        internal Assembly App;

        // android:versionCode of the manifest the app carries (AndroidManifest.xml, as the Android build packages it).
        public int VersionCode
        {
            get
            {
                using (var manifest = App.GetManifestResourceStream("AndroidManifest.xml"))
                    return int.Parse(System.Xml.Linq.XDocument.Load(manifest).Root.Attribute(System.Xml.Linq.XName.Get("versionCode", "http://schemas.android.com/apk/res/android")).Value);
            }
        }
    }

    public class PackageManager : Java.Lang.Object
    {
        readonly Assembly app;
        internal PackageManager(Assembly app) { this.app = app; }

        // The version is the app assembly's, as the build writes it into the manifest.
        public virtual PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags) => new PackageInfo
        {
            PackageName = packageName,
            VersionName = app.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? app.GetName().Version.ToString(3),
            App = app,
        };

        // Installed by the host, not by a store.
        public virtual string GetInstallerPackageName(string packageName) => null;
    }
}

namespace Android.Content.Res
{
    // The app has no assets folder here; assets are named only.
    public class AssetManager : Java.Lang.Object
    {
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(Android.Graphics.Color color) { DefaultColor = color; }
        public Android.Graphics.Color DefaultColor { get; }
        public static ColorStateList ValueOf(Android.Graphics.Color color) => new ColorStateList(color);
    }

    public class Resources : Java.Lang.Object
    {
        public virtual Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();

        // The id of the app's resource of that type ("drawable", "layout", "id" ...) and name; 0 if there is none.
        public virtual int GetIdentifier(string name, string defType, string defPackage)
        {
            var kind = char.ToUpperInvariant(defType[0]) + defType.Substring(1);
            var found = Find(kind, f => f.Name == name);
            return found == null ? 0 : (int)found.Value.Item2.GetNestedType(kind).GetField(name).GetValue(null);
        }

        // Looks through the loaded assemblies for the app's generated Resource class with an id
        // of that kind (its nested class: Layout, Id, Drawable ...) that matches.
        internal static (Assembly, Type, string)? Find(string kind, Func<FieldInfo, bool> match)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic))
            {
                Type[] types;
                try { types = assembly.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var resource in types.Where(t => t.Name == "Resource" && t.GetNestedType(kind) != null))
                {
                    var field = resource.GetNestedType(kind).GetFields().FirstOrDefault(f => f.IsLiteral && match(f));
                    if (field != null)
                        return (assembly, resource, field.Name);
                }
            }
            return null;
        }
    }
}
