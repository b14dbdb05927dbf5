/*
 * Holds the bindable state of the map search page and also serves as the item type for each
 * location on that map. The GeoLocation constructor fills only the per-location fields, while the
 * search text, filter flags, map altitude and pin collections are used on the page instance. Each
 * setter stores the value and then calls RaisePropertyChanged without comparing it to the old
 * value, so every assignment notifies, even when the value is equal. Page and item instances share
 * this class, so LocationSearchModelList and MapPageModels hold further LocationSearchModel
 * objects whose page-level fields stay at their defaults.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenleFen.Utils;
using ZenleFen.Models;
using ZenleFen.DBModels;
using ZenleFen.Views;
using ZenleFen.Utils.Enumerations;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the home map, and one location on it: the search, the filters, the pins and the
    /// location facts a pin shows.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LocationSearchModel : ObservableBase
    {
        object _mapIcon;
        public object MapIcon { get => _mapIcon; set { _mapIcon = value; RaisePropertyChanged(); } }
        string _imageState;
        public string ImageState { get => _imageState; set { _imageState = value; RaisePropertyChanged(); } }
        string _markerTitle;
        public string MarkerTitle { get => _markerTitle; set { _markerTitle = value; RaisePropertyChanged(); } }
        string _markerAddress;
        public string MarkerAddress { get => _markerAddress; set { _markerAddress = value; RaisePropertyChanged(); } }
        CustomPin _alrarelPin;
        public CustomPin AlrarelPin { get => _alrarelPin; set { _alrarelPin = value; RaisePropertyChanged(); } }
        string _city;
        public string City { get => _city; set { _city = value; RaisePropertyChanged(); } }
        string _currentLocationImage;
        public string CurrentLocationImage { get => _currentLocationImage; set { _currentLocationImage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Computed from ViewModelLocator.Locator on every read, with no backing field, so it never
        /// raises a change notification and returns whatever the locator holds at that moment.
        /// </summary>
        public MockServices.IDemoLocationSearchDatabaseMethods DemoLocationSearchDatabaseMethods => ViewModelLocator.Locator.DemoLocationsDatabaseMethods;
        bool _doesDBHasData;
        public bool DoesDBHasData { get => _doesDBHasData; set { _doesDBHasData = value; RaisePropertyChanged(); } }
        double _drivingDistance;
        public double DrivingDistance { get => _drivingDistance; set { _drivingDistance = value; RaisePropertyChanged(); } }
        FilterToggleEnum _filterToggleType;
        public FilterToggleEnum FilterToggleType { get => _filterToggleType; set { _filterToggleType = value; RaisePropertyChanged(); } }
        string _fuelPriceDateText;
        public string FuelPriceDateText { get => _fuelPriceDateText; set { _fuelPriceDateText = value; RaisePropertyChanged(); } }
        List<GeoLocation> _geoLocationList;
        /// <summary>
        /// A List&lt;GeoLocation&gt; raises no collection events, so adding to or removing from the
        /// existing list notifies nobody. Only assigning a new list through this setter raises a
        /// change.
        /// </summary>
        public List<GeoLocation> GeoLocationList { get => _geoLocationList; set { _geoLocationList = value; RaisePropertyChanged(); } }
        bool _isAlrarel;
        public bool IsAlrarel { get => _isAlrarel; set { _isAlrarel = value; RaisePropertyChanged(); } }
        bool _isAlrarelFuelIconVisible;
        public bool IsAlrarelFuelIconVisible { get => _isAlrarelFuelIconVisible; set { _isAlrarelFuelIconVisible = value; RaisePropertyChanged(); } }
        bool _isCurrentLocationTapped;
        public bool IsCurrentLocationTapped { get => _isCurrentLocationTapped; set { _isCurrentLocationTapped = value; RaisePropertyChanged(); } }
        bool _iSFilterVisibile;
        /// <summary>
        /// The filter visibility flags (this one, ISFuelFilterVisible, ISRentalFilterVisibile,
        /// ISServiceFilterVisibile, ISUsedTrucksFilterVisible) and FilterToggleType are independent
        /// properties. Nothing in this class keeps them consistent with each other.
        /// </summary>
        public bool ISFilterVisibile { get => _iSFilterVisibile; set { _iSFilterVisibile = value; RaisePropertyChanged(); } }
        bool _iSFuelFilterVisible;
        public bool ISFuelFilterVisible { get => _iSFuelFilterVisible; set { _iSFuelFilterVisible = value; RaisePropertyChanged(); } }
        bool _isLocationSearchComponentEnabled;
        public bool IsLocationSearchComponentEnabled { get => _isLocationSearchComponentEnabled; set { _isLocationSearchComponentEnabled = value; RaisePropertyChanged(); } }
        bool _isRedoSearch;
        public bool IsRedoSearch { get => _isRedoSearch; set { _isRedoSearch = value; RaisePropertyChanged(); } }
        bool _iSRentalFilterVisibile;
        public bool ISRentalFilterVisibile { get => _iSRentalFilterVisibile; set { _iSRentalFilterVisibile = value; RaisePropertyChanged(); } }
        bool _isSearched;
        public bool IsSearched { get => _isSearched; set { _isSearched = value; RaisePropertyChanged(); } }
        bool _iSServiceFilterVisibile;
        public bool ISServiceFilterVisibile { get => _iSServiceFilterVisibile; set { _iSServiceFilterVisibile = value; RaisePropertyChanged(); } }
        bool _iSUsedTrucksFilterVisible;
        public bool ISUsedTrucksFilterVisible { get => _iSUsedTrucksFilterVisible; set { _iSUsedTrucksFilterVisible = value; RaisePropertyChanged(); } }
        bool _isVehicleScanned;
        public bool IsVehicleScanned { get => _isVehicleScanned; set { _isVehicleScanned = value; RaisePropertyChanged(); } }
        bool _isVisibleFuelPriceDate;
        public bool IsVisibleFuelPriceDate { get => _isVisibleFuelPriceDate; set { _isVisibleFuelPriceDate = value; RaisePropertyChanged(); } }
        bool _isVisibleRedoSerach;
        public bool IsVisibleRedoSerach { get => _isVisibleRedoSerach; set { _isVisibleRedoSerach = value; RaisePropertyChanged(); } }
        bool _isVisibleRegisterSuccessPopUp;
        public bool IsVisibleRegisterSuccessPopUp { get => _isVisibleRegisterSuccessPopUp; set { _isVisibleRegisterSuccessPopUp = value; RaisePropertyChanged(); } }
        double _latitude;
        /// <summary>
        /// Latitude/Longitude, UserLocationLatitude/UserLocationLongitude and
        /// RedoSearchLocationLatitude/RedoSearchLocationLongitude are three separate coordinate
        /// pairs. None is derived from another here, so code that moves one must set the others
        /// itself. All are 0 until assigned.
        /// </summary>
        public double Latitude { get => _latitude; set { _latitude = value; RaisePropertyChanged(); } }
        bool _locationDiesel;
        public bool LocationDiesel { get => _locationDiesel; set { _locationDiesel = value; RaisePropertyChanged(); } }
        Fuel _locationFuel;
        public Fuel LocationFuel { get => _locationFuel; set { _locationFuel = value; RaisePropertyChanged(); } }
        int _locationId;
        public int LocationId { get => _locationId; set { _locationId = value; RaisePropertyChanged(); } }
        string _locationName;
        public string LocationName { get => _locationName; set { _locationName = value; RaisePropertyChanged(); } }
        Rental _locationRentals;
        public Rental LocationRentals { get => _locationRentals; set { _locationRentals = value; RaisePropertyChanged(); } }
        List<LocationSearchModel> _locationSearchModelList;
        /// <summary>
        /// As with GeoLocationList, List&lt;T&gt; gives no per-item notification, so the list must
        /// be replaced for listeners to see a change.
        /// </summary>
        public List<LocationSearchModel> LocationSearchModelList { get => _locationSearchModelList; set { _locationSearchModelList = value; RaisePropertyChanged(); } }
        Shop _locationShop;
        public Shop LocationShop { get => _locationShop; set { _locationShop = value; RaisePropertyChanged(); } }
        Models.UsedVehicleSales _locationUsedVehicleSales;
        public Models.UsedVehicleSales LocationUsedVehicleSales { get => _locationUsedVehicleSales; set { _locationUsedVehicleSales = value; RaisePropertyChanged(); } }
        double _longitude;
        public double Longitude { get => _longitude; set { _longitude = value; RaisePropertyChanged(); } }
        double _mapAltiude;
        /// <summary>
        /// MapAltiude and PreviousMapAltiude are separate values, and nothing here copies one into
        /// the other. Code that needs the old altitude must store it in PreviousMapAltiude before
        /// it overwrites this one.
        /// </summary>
        public double MapAltiude { get => _mapAltiude; set { _mapAltiude = value; RaisePropertyChanged(); } }
        ObservableCollection<LocationSearchModel> _mapPageModels;
        /// <summary>
        /// Unlike the List properties, an ObservableCollection raises CollectionChanged when items
        /// are added or removed in place, and this setter also notifies when the whole collection
        /// is replaced. It is null until assigned, so nothing can be added to it before that.
        /// </summary>
        public ObservableCollection<LocationSearchModel> MapPageModels { get => _mapPageModels; set { _mapPageModels = value; RaisePropertyChanged(); } }
        MapControl _myMap;
        /// <summary>
        /// Holds a reference to the MapControl view itself. It is null until something assigns it.
        /// </summary>
        public MapControl MyMap { get => _myMap; set { _myMap = value; RaisePropertyChanged(); } }
        double _previousMapAltiude;
        public double PreviousMapAltiude { get => _previousMapAltiude; set { _previousMapAltiude = value; RaisePropertyChanged(); } }
        double _radiusWhileZooming;
        public double RadiusWhileZooming { get => _radiusWhileZooming; set { _radiusWhileZooming = value; RaisePropertyChanged(); } }
        double _redoSearchLocationLatitude;
        public double RedoSearchLocationLatitude { get => _redoSearchLocationLatitude; set { _redoSearchLocationLatitude = value; RaisePropertyChanged(); } }
        double _redoSearchLocationLongitude;
        public double RedoSearchLocationLongitude { get => _redoSearchLocationLongitude; set { _redoSearchLocationLongitude = value; RaisePropertyChanged(); } }
        // The demo map opens on Florida (Initialize centres it there), so that is the name first searched.
        string _searchByLocationName = "Florida";
        public string SearchByLocationName { get => _searchByLocationName; set { _searchByLocationName = value; RaisePropertyChanged(); } }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        string _searchText;
        public string SearchText { get => _searchText; set { _searchText = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        string _state;
        public string State { get => _state; set { _state = value; RaisePropertyChanged(); } }
        string _street2;
        public string Street2 { get => _street2; set { _street2 = value; RaisePropertyChanged(); } }
        double _userLocationLatitude;
        public double UserLocationLatitude { get => _userLocationLatitude; set { _userLocationLatitude = value; RaisePropertyChanged(); } }
        double _userLocationLongitude;
        public double UserLocationLongitude { get => _userLocationLongitude; set { _userLocationLongitude = value; RaisePropertyChanged(); } }
        string _zip;
        public string Zip { get => _zip; set { _zip = value; RaisePropertyChanged(); } }

        /// <summary>
        /// Leaves every field at its default (null references, false, 0), except
        /// SearchByLocationName. Collections such as GeoLocationList, LocationSearchModelList and
        /// MapPageModels therefore start null.
        /// </summary>
        public LocationSearchModel()
        {
        }

        /// <summary>
        /// A location on the map, from the search result it stands for. The location sells diesel
        /// when it has a diesel price.
        /// </summary>
        public LocationSearchModel(GeoLocation location)
        {
            // Each assignment goes through the public setter, so each one raises
            // RaisePropertyChanged as it runs. A null location throws NullReferenceException at
            // this first read. Fields not set here, such as the filter flags, search text and map
            // state, keep their defaults on item instances.
            LocationId = location.LocationId;
            LocationName = location.LocationName;
            Street2 = location.Street2;
            City = location.City;
            State = location.State;
            Zip = location.Zip;
            Latitude = location.Latitude;
            Longitude = location.Longitude;
            DrivingDistance = location.DrivingDistance;
            IsAlrarel = location.IsAlrarel;
            // Fuel, LocationRentals, LocationShop and LocationUsedVehicleSales are assigned
            // exactly as the GeoLocation holds them. LocationDiesel below is the only value
            // computed rather than passed through.
            LocationFuel = location.Fuel;
            LocationRentals = location.LocationRentals;
            LocationShop = location.LocationShop;
            LocationUsedVehicleSales = location.LocationUsedVehicleSales;
            // A null Fuel gives false without reading the price, because && short-circuits. A
            // dieselUnitPrice of 0 or below also gives false, and a price such as 3.89 gives true.
            LocationDiesel = location.Fuel != null && location.Fuel.dieselUnitPrice > 0;
        }
    }
}
