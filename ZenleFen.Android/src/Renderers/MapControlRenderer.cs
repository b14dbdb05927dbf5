/*
 * Renders a Xamarin.Forms MapControl on Google Maps for Android. It turns each LocationSearchModel
 * in the control's MapPageModel collection into a native marker and builds custom info-window
 * views for those markers. OnElementChanged requests the native map; OnMapReady then wires the
 * camera, info-window and collection-change handlers and draws the first markers, and OnMapLoaded
 * sets UI options and App.IsMapLoaded. Collection changes add, remove or rebuild markers, and each
 * model keeps its own Marker in MapIcon. Showing an info window records that pin's id and kind in
 * fields the click handlers read, and camera moves go out through MessagingCenter with a flag
 * saying whether to offer a redo-search button.
 */
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.Content.Res;
using System.ComponentModel;
using System;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Maps.Android;
using Xamarin.Forms.Platform.Android;
using Map = Xamarin.Forms.Maps.Map;
using ZenleFen.Views;
using Xamarin.Forms;
using System.Linq;
using ZenleFen.Models;
using Android.Widget;
using System.Collections.Specialized;
using ZenleFen.ViewModels;
using Android.App;
using PopupRoot = Android.App.Application;
using PopPage = Rg.Plugins.Popup.Pages.PopupPage;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using ZenleFen.Services;
using System.Timers;
using Android.Util;
using Android.OS;
using Android;
using Android.Views;
using View = Android.Views.View;
using ViewGroup = Android.Views.ViewGroup;
using AndroidX.Core.Graphics;
using ZenleFen.Resources;

[assembly: ExportRenderer(typeof(MapControl), typeof(ZenleFen.Android.Renderers.MapControlRenderer))]
namespace ZenleFen.Android.Renderers
{
    public class MapControlRenderer : MapRenderer, IOnMapReadyCallback, GoogleMap.IInfoWindowAdapter, GoogleMap.IOnMapLoadedCallback
    {
        /// <summary>
        /// Map handed over in OnMapReady; copied into the base NativeMap when that is still unset,
        /// so later code can use NativeMap either way.
        /// </summary>
        GoogleMap m_NativeMap;
        /// <summary>
        /// The Forms element as MapControl; its MapPageModel collection is the source of every
        /// marker drawn here.
        /// </summary>
        MapControl m_AlrarelMap;
        private AndroidMapIcons MapIcons;
        private MapSpan mapSpan;
        private LocationSearchModel SelectedAlrarel;
        private TextView Details;
        /// <summary>
        /// Id of the pin whose info window was built last; GetInfoWindow writes it and the
        /// info-window click handlers send it on.
        /// </summary>
        private string locationId;
        /// <summary>
        /// Kind of the pin whose info window was built last; the click handlers open details only
        /// when it is true.
        /// </summary>
        private bool isAlrarel;
        /// <summary>
        /// Set when an info window is built, so the next camera change does not offer a redo
        /// search; NativeMap_CameraChange clears it again.
        /// </summary>
        private bool isMarkerClicked;
        /// <summary>
        /// Set when the marker list is rebuilt, so the camera change that follows is not taken for
        /// a user move; NativeMap_CameraChange clears it.
        /// </summary>
        private bool isRestPins;
        private bool init = true;
        private float lastZoomLevel = 500;
        public MapControlRenderer(Context context) : base(context)
        {
            MapIcons = new AndroidMapIcons();
        }
        /// <summary>
        /// Runs when the renderer is bound to or unbound from a Forms map. References to an old
        /// element are dropped, and for a new element the native map is requested. GetMapAsync
        /// answers later through OnMapReady, which is where handlers and markers are set up.
        /// </summary>
        protected override void OnElementChanged(ElementChangedEventArgs<Map> e)
        {
            base.OnElementChanged(e);

            if (e.OldElement != null)
            {
                m_NativeMap = null;
                m_AlrarelMap = null;
            }

            if (e.NewElement != null)
            {
                m_AlrarelMap = (MapControl)e.NewElement;


                Control.GetMapAsync(this);

            }
            if (NativeMap != null)
            {
                NativeMap.MapClick -= googleMap_MapClick;
            }

        }

        private void OnInfoWindowClicked(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            try
            {
               

                // Only Alrarel locations open details; taps on other pins' popups do nothing.
                if (isAlrarel)
                {
                    MapCoordinates mapCoordinates = new MapCoordinates();
                    // locationId still holds the value that GetInfoWindow stored when this popup
                    // was built, so it names the pin whose window was tapped.
                    mapCoordinates.locationId = locationId;
                    ((MapControl)Element).SnapshotClicked(mapCoordinates);
                }
            }
            catch (Exception ex)
            {
                var error = ex.Message;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
            }

        }
        /// <summary>
        /// Long-pressing the popup does the same as a tap: for Alrarel pins it passes the stored
        /// locationId to SnapshotClicked, and errors are reported instead of thrown.
        /// </summary>
        private void OnInfoWindowLongClicked(object sender, GoogleMap.InfoWindowLongClickEventArgs e)
        {
            try
            {
                if (isAlrarel)
                {
                    MapCoordinates mapCoordinates = new MapCoordinates();
                    mapCoordinates.locationId = locationId;
                    ((MapControl)Element).SnapshotClicked(mapCoordinates);
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
            }

        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);
        }

        /// <summary>
        /// Runs after each camera move. It sends a MapCoordinates message on "ChangedLocation" and
        /// tells the page whether to offer a redo-search button.
        /// </summary>
        private void NativeMap_CameraChange(object sender, GoogleMap.CameraChangeEventArgs e)
        {
            // Distance from the camera target to the far-left corner of the visible region; half
            // of it is sent as the search radius. Example: a corner 10 miles from the centre gives
            // radiusWhileZooming 5.
            var cornerDistance = DistanceInMiles(e.Position.Target.Latitude, e.Position.Target.Longitude, NativeMap.Projection.VisibleRegion.FarLeft.Latitude, NativeMap.Projection.VisibleRegion.FarLeft.Longitude);
            MapCoordinates mapCoordinates = new MapCoordinates();
            mapCoordinates.radiusWhileZooming = cornerDistance * 0.5;

            if (m_AlrarelMap.MapPageModel != null && m_AlrarelMap.MapPageModel.Count != 0)
            {
                // The camera target is measured against the user's stored location and compared
                // with the Distance of the last model in the list. Moving farther out than that
                // offers a redo search, unless the move followed an info window or a pin rebuild.
                double distanceFromUserLocation = DistanceInMiles(e.Position.Target.Latitude, e.Position.Target.Longitude, App.LocationLatitude, App.LocationLongtude);
                var pin = m_AlrarelMap.MapPageModel.LastOrDefault();
                if (distanceFromUserLocation > pin.AlrarelPin.Distance && !isMarkerClicked && !isRestPins)
                {
                    mapCoordinates.latitudes = e.Position.Target.Latitude;
                    mapCoordinates.longitudes = e.Position.Target.Longitude;
                    mapCoordinates.isShowRedoSearchButton = true;
                }
                else
                {
                    // A move that stays inside the range, or that followed a marker or a rebuild,
                    // hides the button and clears both one-shot flags, so the next user move is
                    // judged normally.
                    mapCoordinates.isShowRedoSearchButton = false;
                    isMarkerClicked = false;
                    isRestPins = false;

                }
                MessagingCenter.Send(mapCoordinates, "ChangedLocation");
            }
            else if (App.IsMapLoaded && !isRestPins)
            {
                // With no markers listed, every camera move after the first map load offers a redo
                // search at the new target, except the move that follows a pin rebuild.
                mapCoordinates.latitudes = e.Position.Target.Latitude;
                mapCoordinates.longitudes = e.Position.Target.Longitude;
                mapCoordinates.isShowRedoSearchButton = true;
                MessagingCenter.Send(mapCoordinates, "ChangedLocation");
            }
            else
            {
                // Only the reset flag is cleared here; isMarkerClicked stays set until a move
                // takes the non-empty branch.
                isRestPins = false;
            }

            // Lets the Forms control react after each camera change when it has set a MapRefreshed
            // callback.
            if ((MapControl)Element != null && ((MapControl)Element).MapRefreshed != null)
            {
                ((MapControl)Element).MapRefreshed();
            }
        }
        /// <summary>
        /// Google Maps callback requested in OnElementChanged. It sets this renderer as the
        /// info-window adapter, so GetInfoWindow builds the popups. It then wires the event
        /// handlers and draws the current list. The SecurityException catch stops the callback from
        /// failing on location-permission errors.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            try
            {
                m_NativeMap = googleMap;

                if (NativeMap == null)
                {
                    NativeMap = m_NativeMap;
                }

                NativeMap.SetInfoWindowAdapter(this);

                if (m_AlrarelMap != null)
                {
                    // The blue-dot layer is enabled only when no permission request is pending; a
                    // missing permission surfaces as the SecurityException caught here.
                    if (!Constants.askLocationPermissions)
                    {
                        try
                        {
                            NativeMap.MyLocationEnabled = m_AlrarelMap.IsShowingUser;
                        }
                        catch (Java.Lang.SecurityException ex)
                        {
                            var msg = ex.Message;
                        }
                    }

                    // Setup listeners, data etc...

                    NativeMap.InfoWindowClick -= OnInfoWindowClicked;
                    NativeMap.InfoWindowLongClick -= OnInfoWindowLongClicked;
                    NativeMap.CameraChange -= NativeMap_CameraChange;

                    NativeMap.InfoWindowClick += OnInfoWindowClicked;
                    NativeMap.InfoWindowLongClick += OnInfoWindowLongClicked;

                    // OnMapLoaded runs once the map has finished loading; it sets App.IsMapLoaded,
                    // which the camera handler checks when the list is empty.
                    NativeMap.SetOnMapLoadedCallback(this);
                    NativeMap.CameraChange += NativeMap_CameraChange;

                    if (m_AlrarelMap?.MapPageModel != null)
                    {
                        // Same remove-then-add pattern, so collection changes reach
                        // Ryders_CollectionChanged exactly once.
                        m_AlrarelMap.MapPageModel.CollectionChanged -= Ryders_CollectionChanged;
                        m_AlrarelMap.MapPageModel.CollectionChanged += Ryders_CollectionChanged;
                        if (m_AlrarelMap.MapPageModel?.Count > 0)
                        {
                            // The map is cleared before redrawing, so markers from an earlier
                            // binding are not left beside the new ones.
                            ClearIcons();

                            foreach (LocationSearchModel location in m_AlrarelMap.MapPageModel)
                            {
                                AddIcon(location);
                            }
                        }
                    }

                }

                NativeMap.MapClick -= googleMap_MapClick;
                NativeMap.MapClick += googleMap_MapClick;
            }

            catch (Java.Lang.SecurityException ex)
            {
                var msg = ex.Message;
            }
        }

        /// <summary>
        /// Great-circle distance by the spherical law of cosines. The angle is turned into degrees,
        /// then into nautical miles at 60 per degree, then into statute miles at 1.1515 per
        /// nautical mile. Example: (0,0) to (0,1) gives acos(cos 1°) = 1°, so 1 × 60 × 1.1515 ≈
        /// 69.09 miles.
        /// </summary>
        public static double DistanceInMiles(double latSource, double lonSource, double latDestination, double lonDestination)
        {
            // Equal points return 0 at once, which avoids running the trigonometry on identical
            // inputs.
            if ((latSource == latDestination) && (lonSource == lonDestination))
            {
                return 0;
            }
            double theta = lonSource - lonDestination;
            double dist = Math.Sin(deg2rad(latSource)) * Math.Sin(deg2rad(latDestination)) + Math.Cos(deg2rad(latSource)) * Math.Cos(deg2rad(latDestination)) * Math.Cos(deg2rad(theta));
            dist = Math.Acos(dist);
            // Rounding can push the cosine a little outside [-1, 1], and Math.Acos then returns
            // NaN; that case is reported as zero distance.
            if (Double.IsNaN(dist))
                return 0;

            dist = rad2deg(dist);

            dist = dist * 60 * 1.1515;

            return dist;
        }
        private static double deg2rad(double deg)
        {
            return deg * Math.PI / 180.0;
        }

        private static double rad2deg(double rad)
        {
            return rad / Math.PI * 180.0;
        }

        private bool MoveToRegion(MapSpan span, double zoomLevel)
        {
            if (Control != null && NativeMap != null)
            {
                NativeMap.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(span.Center.Latitude, span.Center.Longitude), (float)zoomLevel));
            }
            return true;
        }
        void MoveToRegion(Xamarin.Forms.Maps.MapSpan span, bool animate)
        {
            if (NativeMap != null)
            {
                var map = NativeMap;
                if (map == null)
                    return;

                // clamp to world for safety
                span = span.ClampLatitude(85, -85);

                var ne = new LatLng(span.Center.Latitude + span.LatitudeDegrees / 2, span.Center.Longitude + span.LongitudeDegrees / 2);
                var sw = new LatLng(span.Center.Latitude - span.LatitudeDegrees / 2, span.Center.Longitude - span.LongitudeDegrees / 2);
                var update = CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(sw, ne), 0);

                try
                {
                    if (animate)
                    {
                        map.AnimateCamera(update);
                    }
                    else
                    {
                        map.MoveCamera(update);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds one native marker from a location model and stores it in the model's MapIcon,
        /// which RemoveIcon, UpdateIcon and marker lookups read later. The icon depends on two
        /// flags. Non-Alrarel pins with a fuel price get a rendered price badge and an empty title;
        /// other non-Alrarel pins get the diesel drawable. Alrarel pins with a price get a rendered
        /// badge and the title "price | label"; other Alrarel pins get the icon for their
        /// ImageState.
        /// </summary>
        public void AddIcon(LocationSearchModel pin)
        {
            // Covers calls that arrive before the base class has set NativeMap, using the map kept
            // from OnMapReady.
            if (this.NativeMap == null)
            {
                this.NativeMap = m_NativeMap;
            }

            var customPin = pin.AlrarelPin;

            // The inflated MapMarker view and its text field are used only by the Alrarel
            // fuel-price branch, where the price is drawn into the marker bitmap.
            var view = LayoutInflater.From(global::Android.App.Application.Context).Inflate(Resource.Layout.MapMarker, null);

            var textView = view.FindViewById<TextView>(Resource.Id.txtHScrollISName);
            textView.Typeface = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "HelveticaNeueLTStd-BdCn.otf");

            var markerOptions = new MarkerOptions();
            markerOptions.SetPosition(new LatLng(customPin.pin.Position.Latitude, customPin.pin.Position.Longitude));
            markerOptions.SetTitle(customPin.pin.Label);
            markerOptions.SetSnippet(customPin.pin.Address);
            if (!customPin.IsAlrarel)
            {

                if (customPin.IsAvailableFuelPrice)
                {
                    var fuelPriceView = LayoutInflater.From(global::Android.App.Application.Context).Inflate(Resource.Layout.FuelMarker, null);
                    var fuelPrice = fuelPriceView.FindViewById<TextView>(Resource.Id.txtHScrollISName);
                    fuelPrice.Typeface = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "HelveticaNeueLTStd-BdCn.otf");
                    fuelPrice.Text = customPin?.FuelPrice ?? "";
                    var text = string.Empty;
                    // Non-Alrarel fuel-price pins get an empty title. GetInfoWindow checks the
                    // trimmed title before recording a pin-view analytics event.
                    markerOptions.SetTitle(text);
                    // The badge view is drawn into a bitmap, because a marker icon takes an image
                    // and not a live view.
                    markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(CreateDrawableFromView((Activity)Context, fuelPriceView)));
                    GC.Collect();
                }
                else
                {
                    markerOptions.SetIcon(BitmapDescriptorFactory.FromResource(Resource.Drawable.dieselMarker));
                }
            }
            else if (customPin.IsAlrarel)
            {
                if (customPin.IsAvailableFuelPrice)
                {
                    textView.Text = customPin?.FuelPrice;
                    // Example: a price of "3.49" on a pin labelled "Depot" gives the title "3.49 |
                    // Depot".
                    var text = $"{textView.Text} | {customPin.pin.Label}";
                    markerOptions.SetTitle(text);
                    markerOptions.SetIcon(BitmapDescriptorFactory.FromBitmap(CreateDrawableFromView((Activity)Context, view)));
                    GC.Collect();
                }
                else
                {
                    markerOptions.SetIcon(MapIcons.GetMapIcon(pin.ImageState));
                }
                // A higher z-index draws Alrarel pins above every other pin.
                markerOptions.InvokeZIndex(100); //if pin is alrarel then show it above all pins
            }
            else
            {
                markerOptions.SetIcon(MapIcons.GetMapIcon(pin.ImageState));
            }
            // Title and address are copied onto the model so they are available without reading
            // the native marker.
            pin.MarkerTitle = customPin?.pin?.Label;
            pin.MarkerAddress = customPin?.pin?.Address;
            // The popup anchor is moved down from the anchor V value by 0.34 of the icon height.
            // With the default anchor (0.5, 1.0) it sits at (0.5, 0.66), so the info window
            // overlaps the lower part of the icon.
            markerOptions.InfoWindowAnchor(markerOptions.AnchorU, markerOptions.AnchorV - 0.34f);
            var marker = this.NativeMap.AddMarker(markerOptions);
            pin.MapIcon = marker;

        }
        /// <summary>
        /// GoogleMap.Clear removes every marker from the map at once. The models' MapIcon
        /// references then point at removed markers until AddIcon runs for them again.
        /// </summary>
        public void ClearIcons()
        {
            NativeMap.Clear();
        }

        /// <summary>
        /// Renders an inflated view into an ARGB_8888 bitmap of its measured size for use as a
        /// marker icon. The raw screen pixel counts carry no MeasureSpec mode bits, so they act as
        /// UNSPECIFIED specs and the view measures to the size it asks for.
        /// </summary>
        private Bitmap CreateDrawableFromView(Activity context, View view)
        {
            DisplayMetrics displayMetrics = new DisplayMetrics();
            context.WindowManager.DefaultDisplay.GetMetrics(displayMetrics);
            view.LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            view.Measure(displayMetrics.WidthPixels, displayMetrics.HeightPixels);
            view.Layout(0, 0, displayMetrics.WidthPixels, displayMetrics.HeightPixels);
            view.BuildDrawingCache();
            Bitmap bitmap = Bitmap.CreateBitmap(view.MeasuredWidth, view.MeasuredHeight,
                                                Bitmap.Config.Argb8888);

            Canvas canvas = new Canvas(bitmap);
            view.Draw(canvas);

            return bitmap;
        }

        /// <summary>
        /// Centres the camera on a position at the given zoom. The animation lasts 1 millisecond
        /// and has no callback, so the change looks immediate.
        /// </summary>
        public void Move(Xamarin.Forms.Maps.Position pos, int zoom)
        {
            if (Control != null && NativeMap != null)
            {
                NativeMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(pos.Latitude, pos.Longitude), zoom), 1, null);
            }
        }
        /// <summary>
        /// Converts a latitude and longitude into screen pixels through the current projection;
        /// NativeMap must already be set.
        /// </summary>
        public Xamarin.Forms.Point PositionToPoint(Xamarin.Forms.Maps.Position pos)
        {
            LatLng location = new LatLng(pos.Latitude, pos.Longitude);
            var p = NativeMap.Projection.ToScreenLocation(location);
            return new Xamarin.Forms.Point(p.X, p.Y);
        }
        /// <summary>
        /// Needs the Marker that AddIcon stored in MapIcon; a model with no marker there cannot be
        /// removed this way.
        /// </summary>
        public void RemoveIcon(LocationSearchModel pin)
        {
            Marker test = pin.MapIcon as Marker;
            test.Remove();
        }

        /// <summary>
        /// Swaps only the icon, chosen from the model's current ImageState; the position, title and
        /// anchor stay as AddIcon set them.
        /// </summary>
        public void UpdateIcon(LocationSearchModel pin)
        {
            Marker test = pin.MapIcon as Marker;
            test.SetIcon(MapIcons.GetMapIcon(pin.ImageState));
        }
        /// <summary>
        /// Keeps the markers in step with MapPageModel. Added items get markers, removed items lose
        /// theirs, and Replace or Reset rebuilds everything from the current list. A Move action is
        /// not in the switch and leaves markers as they are.
        /// </summary>
        void Ryders_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Each added location gets a native marker; AddIcon stores the Marker
                    // in MapIcon.
                    foreach (LocationSearchModel newItems in e.NewItems)
                    {
                        AddIcon(newItems);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (LocationSearchModel oldItems in e.OldItems)
                    {
                        // RemoveIcon casts MapIcon to Marker. AddIcon stores the Marker that
                        // AddMarker returns there.
                        RemoveIcon(oldItems);
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                // Clear (the view model's ClearAllAlrarelPins) resets the list: its markers go too.
                case NotifyCollectionChangedAction.Reset:
                    // A Replace marks the next camera change as coming from a pin reset, so it is
                    // not treated as a user move. All markers are cleared here and rebuilt from
                    // the current list.
                    isRestPins = true;
                    ClearIcons();
                    foreach (LocationSearchModel location in m_AlrarelMap.MapPageModel)
                    {
                        AddIcon(location);
                    }
                    break;
            }

        }
        void MarkerClick(object sender, GoogleMap.MarkerClickEventArgs e)
        {
            GoogleMap map = NativeMap;
            e.Handled = true;
            var marker = e.Marker;

            SelectedAlrarel = m_AlrarelMap.MapPageModel.FirstOrDefault(item => (item.MapIcon as Marker).Id == marker.Id);

            m_AlrarelMap.MapPageModelClickCommand.Execute(SelectedAlrarel);

        }

        /// <summary>
        /// GetInfoWindow supplies the whole popup view. Google Maps calls this method only when
        /// GetInfoWindow returns null, and a null here as well gives the default popup.
        /// </summary>
        public View GetInfoContents(Marker marker)
        {
            return null;
        }
        /// <summary>
        /// Finds the model whose pin position equals the marker's position exactly. When two pins
        /// share a spot, the first in the list wins; no match returns null.
        /// </summary>
        private CustomPin GetCustomPin(Marker annotation)
        {
            var position = new Xamarin.Forms.Maps.Position(annotation.Position.Latitude, annotation.Position.Longitude);

            if (m_AlrarelMap != null)
            {
                foreach (var pin in m_AlrarelMap.MapPageModel)
                {
                    if (pin.AlrarelPin.pin.Position == position)
                    {
                        return pin.AlrarelPin;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// Builds the popup for a tapped marker from the MapInfoWindow layout. It also stores the
        /// pin's locationId and kind for the click handlers and sets isMarkerClicked for the camera
        /// handler. When no model matches, the thrown exception is caught and reported, and the
        /// method returns null, which lets GetInfoContents and the default popup take over.
        /// </summary>
        public View GetInfoWindow(Marker marker)
        {

            var map = NativeMap;
            try
            {
                var inflater = global::Android.App.Application.Context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
                if (inflater != null)
                {
                    View view;

                    var customPin = GetCustomPin(marker);
                    if (customPin == null)
                    {
                        throw new Exception("Custom pin not found");
                    }
                    isMarkerClicked = true;
                    view = inflater.Inflate(Resource.Layout.MapInfoWindow, null);

                    var offer = view.FindViewById<ImageView>(Resource.Id.service);
                    var fuel = view.FindViewById<ImageView>(Resource.Id.rentals);
                    var suv = view.FindViewById<ImageView>(Resource.Id.suvRentals);
                    var diesel = view.FindViewById<ImageView>(Resource.Id.dot);
                    var title = view.FindViewById<TextView>(Resource.Id.txtInfoTitle);
                    var dieselPrice = view.FindViewById<TextView>(Resource.Id.fuelPrice);
                    Details = view.FindViewById<TextView>(Resource.Id.txtDetails);
                    Details.PaintFlags |= global::Android.Graphics.PaintFlags.UnderlineText;
                    Details.Click += Details_Click;
                    Details.Text = ResourceFile.Details;
                    // Each availability flag that is false removes its icon from the layout, so
                    // the icons that remain close up.
                    if (!customPin.IsRentalAvailable)
                    {
                        fuel.Visibility = global::Android.Views.ViewStates.Gone;
                    }
                    if (!customPin.IsFuelAvailable)
                    {
                        diesel.Visibility = global::Android.Views.ViewStates.Gone;
                    }
                    if (!customPin.IsServiceAvailable)
                    {
                        offer.Visibility = global::Android.Views.ViewStates.Gone;
                    }
                    if (!customPin.IsUVSAvailable)
                    {
                        suv.Visibility = global::Android.Views.ViewStates.Gone;
                    }
                    // Without diesel, the price title turns Invisible and keeps its space, while
                    // the date line is removed.
                    if (!customPin.IsDieselAvailable)
                    {
                        title.Visibility = global::Android.Views.ViewStates.Invisible;
                        dieselPrice.Visibility = global::Android.Views.ViewStates.Gone;
                    }
                    // These fields outlive this call; OnInfoWindowClicked reads them when the
                    // popup is tapped.
                    this.locationId = customPin.LocationId;

                    this.isAlrarel = customPin.IsAlrarel;

                    Details.SetTextSize(ComplexUnitType.Dip, 15F);
                    var typeFace1 = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "HelveticaNeueLTStd-BdCn.otf");
                    var typeFace2 = Typeface.CreateFromAsset(Xamarin.Forms.Forms.Context.Assets, "HelveticaNeueLTStd-Cn.otf");

                    var infoTitle = view.FindViewById<TextView>(Resource.Id.txtTitle);
                    infoTitle.Ellipsize = null;
                    infoTitle.SetTextSize(ComplexUnitType.Dip, 15F);
                    infoTitle.Typeface = typeFace1;
                    infoTitle.SetSingleLine(false);
                    infoTitle.SetMaxLines(100);
                    infoTitle.SetTypeface(infoTitle.Typeface, TypefaceStyle.Bold);

                    var infoSubText = view.FindViewById<TextView>(Resource.Id.txtSubTitle);
                    infoSubText.Ellipsize = null;
                    infoSubText.SetSingleLine(false);
                    infoSubText.SetMaxLines(100);
                    infoSubText.SetTextSize(ComplexUnitType.Dip, 15F);
                    infoSubText.Typeface = typeFace2;

                    title.Ellipsize = null;
                    title.SetTextSize(ComplexUnitType.Dip, 18F);
                    title.Typeface = typeFace1;
                    title.SetSingleLine(false);
                    title.SetMaxLines(100);
                    title.SetTypeface(infoTitle.Typeface, TypefaceStyle.Bold);

                    dieselPrice.Ellipsize = null;
                    dieselPrice.SetSingleLine(false);
                    dieselPrice.SetMaxLines(100);
                    dieselPrice.SetTextSize(ComplexUnitType.Dip, 10F);
                    dieselPrice.Typeface = typeFace2;
                    // The "Fuel as of" date line is shown only for non-Alrarel pins.
                    dieselPrice.Visibility = customPin.IsAlrarel ? ViewStates.Gone : ViewStates.Visible;

                    // The title text is the pin label and the subtitle is the marker snippet,
                    // which AddIcon set to the pin address.
                    if (infoTitle != null)
                    {

                        infoTitle.Text = customPin.pin.Label;
                    }
                    if (infoSubText != null)
                    {

                        infoSubText.Text = marker.Snippet;
                    }
                    if (title != null)
                    {
                        title.Text = customPin.dieselPrice;
                    }
                    if (dieselPrice != null && !customPin.IsAlrarel)
                    {
                        dieselPrice.Text = "Fuel as of " + customPin.effectiveDate;
                    }

                    // Title is empty for non-Alrarel fuel-badge pins, so those pin views are not
                    // tracked.
                    if (!string.IsNullOrEmpty(marker.Title.Trim()))
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Pin", $"Location_Pin_{customPin.pin.Label.Trim()}", 1);
                    }

                    // Alrarel pins keep the full service-icon layout. Every other pin falls
                    // through to the reduced layout below.
                    if (customPin.IsAlrarel)
                    {
                        return view;
                    }

                    #region custom info window for the non-alrarel pins
                    // key and details come from the same layout ids as dieselPrice and Details, so
                    // they are the same views. The settings below override the ones made above for
                    // non-Alrarel pins.
                    var key = view.FindViewById<TextView>(Resource.Id.fuelPrice);
                    var keyIcon = view.FindViewById<ImageView>(Resource.Id.imgKeyIcon);
                    var details = view.FindViewById<TextView>(Resource.Id.txtDetails);

                    // The diesel image is always shown here; its drawable and the price line's
                    // visibility depend on diesel being available.
                    diesel.SetImageResource(customPin.IsDieselAvailable ? Resource.Drawable.infoWindowCard : Resource.Drawable.marker_icon_primary_orange_medium);
                    key.Visibility = customPin.IsDieselAvailable ? ViewStates.Visible : ViewStates.Invisible;
                    key.SetPadding(0, 20, 0, 20);
                    keyIcon.Visibility = ViewStates.Gone;
                    details.Visibility = ViewStates.Gone;
                    offer.Visibility = ViewStates.Gone;
                    diesel.Visibility = ViewStates.Visible;
                    fuel.Visibility = ViewStates.Gone;
                    suv.Visibility = ViewStates.Gone;
                    var cardLogo = view.FindViewById<LinearLayout>(Resource.Id.linLayOptionsCardsPreviewTop);
                    cardLogo.SetBackgroundColor(global::Android.Graphics.Color.ParseColor("#9B9B9B"));
                    #endregion
                    return view;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
            }
            return null;
        }

        public void Details_Click(object sender, EventArgs e)
        {
        }
        private void googleMap_MapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
        }
        /// <summary>
        /// On disposal the handlers added in OnMapReady are removed, so the native map and the
        /// collection stop calling into this renderer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (NativeMap != null && m_AlrarelMap != null)
                {
                    NativeMap.MyLocationEnabled = m_AlrarelMap.IsShowingUser;
                    NativeMap.InfoWindowClick -= OnInfoWindowClicked;
                    NativeMap.InfoWindowLongClick -= OnInfoWindowLongClicked;
                    NativeMap.CameraChange -= NativeMap_CameraChange;
                    m_AlrarelMap.MapPageModel.CollectionChanged -= Ryders_CollectionChanged;
                }
            }
            base.Dispose(disposing);

        }
        /// <summary>
        /// Runs once the map has loaded. It turns off the blue dot, the map toolbar and the zoom
        /// buttons.
        /// </summary>
        public void OnMapLoaded()
        {
            if (NativeMap != null)
            {
                NativeMap.MyLocationEnabled = false;
                NativeMap.UiSettings.MapToolbarEnabled = false;
                NativeMap.UiSettings.ZoomControlsEnabled = false;

                // A camera target of exactly (0,0) means no position has been set yet, so the page
                // is asked for a default location.
                if (NativeMap.CameraPosition.Target.Latitude == 0 && NativeMap.CameraPosition.Target.Longitude == 0)
                {
                    MessagingCenter.Send(new MapCoordinates(), "SetDefaultLocation");
                }

            }
            // From now on the camera handler may offer a redo search even when the marker list is
            // empty.
            App.IsMapLoaded = true;

        }

    }

}
