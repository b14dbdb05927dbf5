// Stand-in for Xamarin.Forms.Maps' Android renderer, which needs Android and Play services: a Forms Map shown by the Play services map stand-in.
using System;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(Map), typeof(Xamarin.Forms.Maps.Android.MapRenderer))]

namespace Xamarin.Forms.Maps.Android
{
    public class MapRenderer : ViewRenderer<Map, MapView>
    {
        [Obsolete("This constructor is obsolete as of version 2.5. Please use MapRenderer(Context) instead.")]
        public MapRenderer() : base(Forms.Context) { }
        public MapRenderer(Context context) : base(context) { }

        // The Play services map, once the map view has handed it over.
        protected GoogleMap NativeMap { get; set; }

        protected override MapView CreateNativeControl() => new MapView(Context);
    }
}

namespace Xamarin
{
    public static class FormsMaps
    {
        public static bool IsInitialized { get; private set; }

        // Forms.Init registers the map renderer with the others; this only marks maps ready.
        public static void Init(Activity activity, Bundle bundle) => IsInitialized = true;
    }
}
