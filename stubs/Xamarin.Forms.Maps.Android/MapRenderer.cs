// Stand-in for Xamarin.Forms.Maps' Android renderer, which needs Android and Play services: a Forms Map shown by the Play services map stand-in.
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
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

        GoogleMap nativeMap;

        // The Play services map, once the map view has handed it over; it starts on the region the map shows.
        protected GoogleMap NativeMap { get => nativeMap; set { nativeMap = value; ShowRegion(); } }

        // The native camera follows the region the map is moved to (MoveToRegion).
        protected override void OnElementPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
            if (e.PropertyName == nameof(Map.VisibleRegion))
                ShowRegion();
        }

        void ShowRegion()
        {
            var region = Element?.VisibleRegion;
            if (region != null && nativeMap != null)
                nativeMap.MoveCamera(CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(
                    new LatLng(region.Center.Latitude - region.LatitudeDegrees / 2, region.Center.Longitude - region.LongitudeDegrees / 2),
                    new LatLng(region.Center.Latitude + region.LatitudeDegrees / 2, region.Center.Longitude + region.LongitudeDegrees / 2)), 0));
        }

        protected override MapView CreateNativeControl() => new MapView(Context);
    }
}
