/*
 * Shows a Google map for a Xamarin.Forms roadside assistance map element on Android and reports
 * where its camera points. Once an element is attached, the renderer asks for the native map
 * asynchronously. When the map is ready, it subscribes to the element's MapPageModel collection
 * and to camera moves, and draws the first coordinate with a custom pin. Camera events are ignored
 * until the map-loaded callback sets isMapLoaded. From then on, each move sends the camera target
 * through MessagingCenter and zooms back in if the zoom falls below 13. Dispose removes the
 * subscriptions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Collections.Specialized;

using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Locations;
using ZenleFen.Models;
using ZenleFen.Views;
using Xamarin.Forms;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(RoadSideAssistanceLocationMap), typeof(ZenleFen.Android.Renderers.RoadSideAssistanceMapRenderer))]
namespace ZenleFen.Android.Renderers
{
    public class RoadSideAssistanceMapRenderer : MapRenderer, IOnMapReadyCallback, GoogleMap.IOnMapLoadedCallback
    {
        private RoadSideAssistanceLocationMap m_AlrarelMap;
        private AndroidMapIcons MapIcons;
        private GoogleMap m_NativeMap;
        /// <summary>
        /// Gates camera-change handling. It is set in OnMapLoaded and cleared when the element
        /// detaches or the renderer is disposed.
        /// </summary>
        private bool isMapLoaded;

        public RoadSideAssistanceMapRenderer() : base()
        {
            this.MapIcons = new AndroidMapIcons();
        }

        protected override void OnElementChanged(Xamarin.Forms.Platform.Android.ElementChangedEventArgs<Xamarin.Forms.Maps.Map> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                // Dropping the old map and element means camera events are ignored until a new map
                // reports loaded.
                this.m_NativeMap = null;
                this.m_AlrarelMap = null;
                this.isMapLoaded = false;
            }

            if (e.NewElement != null)
            {
                this.m_AlrarelMap = (RoadSideAssistanceLocationMap)e.NewElement;
                // OnMapReady is called back later with the native map, so nothing is drawn before
                // then.
                this.Control.GetMapAsync(this);
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Keeps markers in step with MapPageModel. Remove and Reset both clear every marker on the
        /// map, and other actions such as Replace or Move do nothing.
        /// </summary>
        private void Ryders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (MapCoordinates item in e.NewItems)
                    {
                        AddIcon(item);
                    }
                    break;

                case NotifyCollectionChangedAction.Remove:
                    foreach (MapCoordinates item in e.OldItems)
                    {
                        RemoveIcon(item);
                    }
                    break;

                case NotifyCollectionChangedAction.Reset:
                    ClearIcons();
                    break;
            }
        }

        public void AddIcon(MapCoordinates pin)
        {
            // The base NativeMap may still be null here, so the map captured in OnMapReady is used
            // instead.
            if (NativeMap == null)
            {
                NativeMap = this.m_NativeMap;
            }

            MarkerOptions marker = new MarkerOptions();
            marker.SetPosition(new LatLng(pin.latitudes, pin.longitudes));
            marker.SetTitle(string.Empty);
            marker.SetSnippet(string.Empty);
            marker.SetIcon(BitmapDescriptorFactory.FromResource(ZenleFen.Android.Resource.Drawable.roadside_assistance_location_pin));

            NativeMap.AddMarker(marker);
        }

        public void RemoveIcon(MapCoordinates pin)
        {
            // Clear wipes the whole map, so every marker goes, whichever pin is passed.
            NativeMap.Clear();
        }

        public void ClearIcons()
        {
            NativeMap.Clear();
        }

        #region MapReadyCallback

        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {
                this.m_NativeMap = googleMap;

                if (NativeMap == null)
                {
                    NativeMap = this.m_NativeMap;
                }

                if (this.m_AlrarelMap != null)
                {
                    // The my-location layer is only switched on when the shared flag is false.
                    // Enabling it without location permission throws the SecurityException caught
                    // below.
                    if (!Constants.askLocationPermissions)
                    {
                        NativeMap.MyLocationEnabled = this.m_AlrarelMap.IsShowingUser;
                    }

                    // Removing the handler before adding it keeps one subscription even if
                    // OnMapReady runs more than once.
                    NativeMap.CameraChange -= NativeMap_CameraChange;
                    this.NativeMap?.SetOnMapLoadedCallback(this);
                    NativeMap.CameraChange += NativeMap_CameraChange;

                    this.m_AlrarelMap.MapPageModel.CollectionChanged -= Ryders_CollectionChanged;
                    this.m_AlrarelMap.MapPageModel.CollectionChanged += Ryders_CollectionChanged;

                    // Only the first coordinate is drawn, after earlier markers are cleared. For
                    // example, a collection of three items shows one pin.
                    if (this.m_AlrarelMap.MapPageModel?.Count > 0)
                    {
                        ClearIcons();
                        this.AddIcon(this.m_AlrarelMap.MapPageModel.FirstOrDefault());
                    }
                }
            }
            catch (Java.Lang.SecurityException e)
            {
                string message = e.Message;
            }
        }

        private void NativeMap_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            if (this.isMapLoaded)
            {
                double lat = e.Position.Target.Latitude;
                double longit = e.Position.Target.Longitude;

                MapCoordinates pin = new MapCoordinates();

                pin.latitudes = lat;
                pin.longitudes = longit;

                // Listeners get the camera centre, not a marker position. The pin drawn by AddIcon
                // does not move with the camera.
                MessagingCenter.Send<MapCoordinates>(pin, "RoadSideAssistanceLocationChanged");

                // Example: a camera at zoom 11 is animated to 13, while zoom 13 or more is left
                // alone.
                float min_zoom = 13f;
                if (e.Position.Zoom < min_zoom)
                {
                    this.NativeMap?.AnimateCamera(CameraUpdateFactory.ZoomTo(min_zoom));
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are only removed when both the map and the element are still set.
                if (this.NativeMap != null
                    && m_AlrarelMap != null)
                {
                    this.isMapLoaded = false;
                    this.NativeMap.MyLocationEnabled = false;
                    this.NativeMap.CameraChange -= NativeMap_CameraChange;
                    this.m_AlrarelMap.MapPageModel.CollectionChanged -= Ryders_CollectionChanged;
                }
            }

            base.Dispose(disposing);
        }
        public void OnMapLoaded()
        {
            if (this.NativeMap != null
                && m_AlrarelMap != null)
            {
                // From here camera changes are reported. My-location is turned off even if
                // OnMapReady enabled it, and gestures follow the element's IsScroll.
                this.isMapLoaded = true;

                this.NativeMap.MyLocationEnabled = false;
                this.NativeMap.UiSettings.MapToolbarEnabled = false;
                this.NativeMap.UiSettings.ZoomControlsEnabled = false;
                this.NativeMap.UiSettings.SetAllGesturesEnabled(this.m_AlrarelMap.IsScroll);

                // A camera target of exactly 0,0 sends LocationReset with a new, unset
                // MapCoordinates.
                if (this.NativeMap.CameraPosition.Target.Latitude == 00 
                    && this.NativeMap.CameraPosition.Target.Longitude == 00)
                {
                    MessagingCenter.Send<MapCoordinates>(new MapCoordinates(), "LocationReset");
                }
            }
        }

        public override bool OnInterceptTouchEvent(global::Android.Views.MotionEvent ev)
        {
            // Stops parent views from taking the touch stream, so drags pan the map instead of
            // scrolling an enclosing view.
            Parent.RequestDisallowInterceptTouchEvent(true);
            return base.OnInterceptTouchEvent(ev);
        }
        #endregion
    }
}
