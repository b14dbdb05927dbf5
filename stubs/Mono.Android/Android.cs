// Stand-in for small Android namespaces of Mono.Android (Android is the host, absent here): Manifest, Net, Provider, Util, Webkit.
using System.Collections.Generic;
using System.Linq;

namespace Android
{
    public class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        readonly System.Uri uri;
        readonly string text;
        Uri(string text) { this.text = text; uri = new System.Uri(text); }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public string Scheme => uri.Scheme;
        public string EncodedAuthority => uri.Authority;
        public IList<string> PathSegments => uri.AbsolutePath.Split('/').Where(s => s.Length > 0).ToList();
        public override string ToString() => text;
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public virtual bool IsConnectedOrConnecting { get; internal set; }
    }

    // Reports this machine's network; DEVICE_OFFLINE=1 means no network.
    public class ConnectivityManager : Java.Lang.Object
    {
        public virtual NetworkInfo ActiveNetworkInfo =>
            System.Environment.GetEnvironmentVariable("DEVICE_OFFLINE") == "1" || !System.Net.NetworkInformation.NetworkInterface.GetIsNetworkAvailable()
                ? null : new NetworkInfo { IsConnectedOrConnecting = true };
    }
}

namespace Android.Provider
{
    public class Settings : Java.Lang.Object
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    // The host's screen: a 1080x1920 phone at density 2.625 (420 dpi).
    public class DisplayMetrics : Java.Lang.Object
    {
        public float Density { get; set; } = 2.625f;
        public int DensityDpi { get; set; } = 420;
        public int HeightPixels { get; set; } = 1920;
        public int WidthPixels { get; set; } = 1080;
    }
}

namespace Android.Webkit
{
    // ZenleFen.Android imports this namespace but uses none of its types.
    public class WebView : Android.Views.View
    {
        public WebView(Android.Content.Context context) : base(context) { }
    }
}
