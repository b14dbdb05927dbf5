// Stand-in for Google Play services Maps (Xamarin.GooglePlayServices.Maps), which needs Android: a map that keeps its markers and camera, with no tiles drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Widget;
using AView = Android.Views.View;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class MapView : FrameLayout
    {
        GoogleMap map;
        public MapView(Context context) : base(context) { }

        // The map once it has been handed over; null before.
        public GoogleMap Map => map;

        // The map is handed over on the main thread, after the call returns.
        public void GetMapAsync(IOnMapReadyCallback callback) => Looper.MainLooper.Post(() => callback.OnMapReady(map = map ?? new GoogleMap()));
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal readonly Func<CameraPosition, CameraPosition> Apply;
        internal CameraUpdate(Func<CameraPosition, CameraPosition> apply) { Apply = apply; }
    }

    public class CameraUpdateFactory : Java.Lang.Object
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) => new CameraUpdate(_ => new CameraPosition(latLng, zoom));
        public static CameraUpdate ZoomTo(float zoom) => new CameraUpdate(c => new CameraPosition(c.Target, zoom));

        // Centres the bounds and zooms in as far as they still fit on the screen (less the padding).
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) => new CameraUpdate(_ =>
        {
            var center = new LatLng((bounds.Southwest.Latitude + bounds.Northeast.Latitude) / 2, (bounds.Southwest.Longitude + bounds.Northeast.Longitude) / 2);
            var screen = new DisplayMetrics();
            var sw = Projection.World(bounds.Southwest, 0);
            var ne = Projection.World(bounds.Northeast, 0);
            // The library fits the bounds into the map view's own size and throws if the map has
            // not been laid out yet; this stub measures the screen instead and never throws.
            var zoomX = Math.Log((screen.WidthPixels - 2 * padding) / screen.Density / Math.Max(Math.Abs(ne.X - sw.X), 1e-9), 2);
            var zoomY = Math.Log((screen.HeightPixels - 2 * padding) / screen.Density / Math.Max(Math.Abs(ne.Y - sw.Y), 1e-9), 2);
            return new CameraPosition(center, (float)Math.Max(2, Math.Min(21, Math.Min(zoomX, zoomY))));
        });
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool MapToolbarEnabled { get; set; } = true;
        public bool ZoomControlsEnabled { get; set; }
        public bool AllGesturesEnabled { get; private set; } = true;
        public void SetAllGesturesEnabled(bool enabled) => AllGesturesEnabled = enabled;
    }

    // Web Mercator on the host's screen, with the camera's target at the screen's centre.
    public class Projection : Java.Lang.Object
    {
        readonly CameraPosition camera;
        internal Projection(CameraPosition camera) { this.camera = camera; }

        // The point in dp on the world map at the zoom (256 dp wide at zoom 0).
        internal static (double X, double Y) World(LatLng p, float zoom)
        {
            var size = 256 * Math.Pow(2, zoom);
            var sin = Math.Sin(p.Latitude * Math.PI / 180);
            return ((p.Longitude + 180) / 360 * size, (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * size);
        }

        public Point ToScreenLocation(LatLng location)
        {
            var screen = new DisplayMetrics();
            var (x, y) = World(location, camera.Zoom);
            var (cx, cy) = World(camera.Target, camera.Zoom);
            return new Point((int)((x - cx) * screen.Density + screen.WidthPixels / 2), (int)((y - cy) * screen.Density + screen.HeightPixels / 2));
        }

        public LatLng FromScreenLocation(Point point)
        {
            var screen = new DisplayMetrics();
            var size = 256 * Math.Pow(2, camera.Zoom);
            var (cx, cy) = World(camera.Target, camera.Zoom);
            var x = cx + (point.X - screen.WidthPixels / 2) / screen.Density;
            var y = cy + (point.Y - screen.HeightPixels / 2) / screen.Density;
            var lat = Math.Atan(Math.Sinh(Math.PI * (1 - 2 * y / size))) * 180 / Math.PI;
            return new LatLng(lat, x / size * 360 - 180);
        }

        public VisibleRegion VisibleRegion
        {
            get
            {
                var screen = new DisplayMetrics();
                return new VisibleRegion(FromScreenLocation(new Point(0, 0)), FromScreenLocation(new Point(screen.WidthPixels, 0)),
                    FromScreenLocation(new Point(0, screen.HeightPixels)), FromScreenLocation(new Point(screen.WidthPixels, screen.HeightPixels)));
            }
        }
    }

    public class GoogleMap : Java.Lang.Object
    {
        readonly List<Marker> markers = new List<Marker>();
        int nextMarker;
        IInfoWindowAdapter infoWindowAdapter;

        internal GoogleMap() { }

        public CameraPosition CameraPosition { get; private set; } = new CameraPosition(new LatLng(0, 0), 2);
        public Projection Projection => new Projection(CameraPosition);
        public UiSettings UiSettings { get; } = new UiSettings();
        /// <summary>
        /// A plain flag in this stub; the library's setter throws a SecurityException unless the
        /// app holds a location permission.
        /// </summary>
        public bool MyLocationEnabled { get; set; }
        // The markers on the map, in the order they were added.
        public IReadOnlyList<Marker> Markers => markers;

        public event EventHandler<CameraChangeEventArgs> CameraChange;
        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;
        public event EventHandler<InfoWindowLongClickEventArgs> InfoWindowLongClick;
        public event EventHandler<MapClickEventArgs> MapClick;
        public event EventHandler<MarkerClickEventArgs> MarkerClick;

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, "m" + nextMarker++, options);
            markers.Add(marker);
            return marker;
        }

        internal void Remove(Marker marker) => markers.Remove(marker);
        public void Clear() => markers.Clear();

        // The camera moves at once (an animation ends where it would end) and listeners hear of it.
        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = update.Apply(CameraPosition);
            CameraChange?.Invoke(this, new CameraChangeEventArgs(CameraPosition));
        }

        public void AnimateCamera(CameraUpdate update) => MoveCamera(update);

        public void AnimateCamera(CameraUpdate update, int durationMs, ICancelableCallback callback)
        {
            MoveCamera(update);
            callback?.OnFinish();
        }

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => infoWindowAdapter = adapter;

        // Called once the map has loaded, on the main thread.
        public void SetOnMapLoadedCallback(IOnMapLoadedCallback callback)
        {
            if (callback != null) Looper.MainLooper.Post(callback.OnMapLoaded);
        }

        // What a tap on the map does: a marker's click listener, else its info window opens (the view
        // its adapter makes, or null); a tap elsewhere is a map click.
        public AView TapMarker(Marker marker)
        {
            // When the click is not handled, the library also moves the camera to the marker and,
            // with no adapter, shows a default window with the title and snippet; here the camera
            // stays put and no adapter gives null.
            var args = new MarkerClickEventArgs(marker);
            MarkerClick?.Invoke(this, args);
            return args.Handled ? null : infoWindowAdapter?.GetInfoWindow(marker) ?? infoWindowAdapter?.GetInfoContents(marker);
        }

        public void TapInfoWindow(Marker marker, bool longPress = false)
        {
            if (longPress) InfoWindowLongClick?.Invoke(this, new InfoWindowLongClickEventArgs(marker));
            else InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
        }

        public void TapMap(LatLng point) => MapClick?.Invoke(this, new MapClickEventArgs(point));

        public interface IInfoWindowAdapter : Android.Runtime.IJavaObject
        {
            AView GetInfoContents(Marker marker);
            AView GetInfoWindow(Marker marker);
        }

        public interface IOnMapLoadedCallback : Android.Runtime.IJavaObject
        {
            void OnMapLoaded();
        }

        public interface ICancelableCallback : Android.Runtime.IJavaObject
        {
            void OnCancel();
            void OnFinish();
        }

        public class CameraChangeEventArgs : EventArgs
        {
            public CameraChangeEventArgs(CameraPosition position) { Position = position; }
            public CameraPosition Position { get; }
        }

        public class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        public class InfoWindowLongClickEventArgs : EventArgs
        {
            public InfoWindowLongClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point) { Point = point; }
            public LatLng Point { get; }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
            public bool Handled { get; set; }
        }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// The library clamps latitude to -90..90 and wraps longitude into -180..180; this stub
        /// keeps both values as given.
        /// </summary>
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public readonly double Latitude;
        public readonly double Longitude;
        public override string ToString() => $"lat/lng: ({Latitude},{Longitude})";
    }

    public class LatLngBounds : Java.Lang.Object
    {
        /// <summary>
        /// The library throws when the northeast latitude is below the southwest one; this stub
        /// accepts any two corners.
        /// </summary>
        public LatLngBounds(LatLng southwest, LatLng northeast) { Southwest = southwest; Northeast = northeast; }
        public readonly LatLng Southwest;
        public readonly LatLng Northeast;
    }

    public class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom) { Target = target; Zoom = zoom; }
        public readonly LatLng Target;
        public readonly float Zoom;
    }

    public class VisibleRegion : Java.Lang.Object
    {
        public VisibleRegion(LatLng farLeft, LatLng farRight, LatLng nearLeft, LatLng nearRight) { FarLeft = farLeft; FarRight = farRight; NearLeft = nearLeft; NearRight = nearRight; }
        public readonly LatLng FarLeft;
        public readonly LatLng FarRight;
        public readonly LatLng NearLeft;
        public readonly LatLng NearRight;
    }

    // A marker picture: a bitmap, or a drawable resource of the app.
    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(Bitmap bitmap, int resourceId) { Bitmap = bitmap; ResourceId = resourceId; }
        public Bitmap Bitmap { get; }
        public int ResourceId { get; }
    }

    public class BitmapDescriptorFactory : Java.Lang.Object
    {
        public static BitmapDescriptor FromBitmap(Bitmap image) => new BitmapDescriptor(image, 0);
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(null, resourceId);
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public float ZIndex { get; private set; }
        public float AnchorU { get; } = 0.5f;
        public float AnchorV { get; } = 1f;
        public float InfoWindowAnchorU { get; private set; } = 0.5f;
        public float InfoWindowAnchorV { get; private set; }

        public MarkerOptions SetPosition(LatLng latlng) { Position = latlng; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor iconDescriptor) { Icon = iconDescriptor; return this; }
        public MarkerOptions InvokeZIndex(float zIndex) { ZIndex = zIndex; return this; }
        public MarkerOptions InfoWindowAnchor(float u, float v) { InfoWindowAnchorU = u; InfoWindowAnchorV = v; return this; }
    }

    public class Marker : Java.Lang.Object
    {
        readonly GoogleMap map;
        internal Marker(GoogleMap map, string id, MarkerOptions options)
        {
            this.map = map;
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
            Icon = options.Icon;
            ZIndex = options.ZIndex;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public BitmapDescriptor Icon { get; private set; }
        public float ZIndex { get; }
        public void SetIcon(BitmapDescriptor iconDescriptor) => Icon = iconDescriptor;
        public void Remove() => map.Remove(this);
    }
}
