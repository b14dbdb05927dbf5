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
        CustomPin _alrarelPin;
        public CustomPin AlrarelPin { get => _alrarelPin; set => SetProperty(ref _alrarelPin, value); }
        string _city;
        public string City { get => _city; set => SetProperty(ref _city, value); }
        string _currentLocationImage;
        public string CurrentLocationImage { get => _currentLocationImage; set => SetProperty(ref _currentLocationImage, value); }
        public MockServices.IDemoLocationSearchDatabaseMethods DemoLocationSearchDatabaseMethods => ViewModelLocator.Locator.DemoLocationsDatabaseMethods;
        bool _doesDBHasData;
        public bool DoesDBHasData { get => _doesDBHasData; set => SetProperty(ref _doesDBHasData, value); }
        double _drivingDistance;
        public double DrivingDistance { get => _drivingDistance; set => SetProperty(ref _drivingDistance, value); }
        FilterToggleEnum _filterToggleType;
        public FilterToggleEnum FilterToggleType { get => _filterToggleType; set => SetProperty(ref _filterToggleType, value); }
        string _fuelPriceDateText;
        public string FuelPriceDateText { get => _fuelPriceDateText; set => SetProperty(ref _fuelPriceDateText, value); }
        List<GeoLocation> _geoLocationList;
        public List<GeoLocation> GeoLocationList { get => _geoLocationList; set => SetProperty(ref _geoLocationList, value); }
        bool _isAlrarel;
        public bool IsAlrarel { get => _isAlrarel; set => SetProperty(ref _isAlrarel, value); }
        bool _isAlrarelFuelIconVisible;
        public bool IsAlrarelFuelIconVisible { get => _isAlrarelFuelIconVisible; set => SetProperty(ref _isAlrarelFuelIconVisible, value); }
        bool _isCurrentLocationTapped;
        public bool IsCurrentLocationTapped { get => _isCurrentLocationTapped; set => SetProperty(ref _isCurrentLocationTapped, value); }
        bool _iSFilterVisibile;
        public bool ISFilterVisibile { get => _iSFilterVisibile; set => SetProperty(ref _iSFilterVisibile, value); }
        bool _iSFuelFilterVisible;
        public bool ISFuelFilterVisible { get => _iSFuelFilterVisible; set => SetProperty(ref _iSFuelFilterVisible, value); }
        bool _isLocationSearchComponentEnabled;
        public bool IsLocationSearchComponentEnabled { get => _isLocationSearchComponentEnabled; set => SetProperty(ref _isLocationSearchComponentEnabled, value); }
        bool _isRedoSearch;
        public bool IsRedoSearch { get => _isRedoSearch; set => SetProperty(ref _isRedoSearch, value); }
        bool _iSRentalFilterVisibile;
        public bool ISRentalFilterVisibile { get => _iSRentalFilterVisibile; set => SetProperty(ref _iSRentalFilterVisibile, value); }
        bool _isSearched;
        public bool IsSearched { get => _isSearched; set => SetProperty(ref _isSearched, value); }
        bool _iSServiceFilterVisibile;
        public bool ISServiceFilterVisibile { get => _iSServiceFilterVisibile; set => SetProperty(ref _iSServiceFilterVisibile, value); }
        bool _iSUsedTrucksFilterVisible;
        public bool ISUsedTrucksFilterVisible { get => _iSUsedTrucksFilterVisible; set => SetProperty(ref _iSUsedTrucksFilterVisible, value); }
        bool _isVehicleScanned;
        public bool IsVehicleScanned { get => _isVehicleScanned; set => SetProperty(ref _isVehicleScanned, value); }
        bool _isVisibleFuelPriceDate;
        public bool IsVisibleFuelPriceDate { get => _isVisibleFuelPriceDate; set => SetProperty(ref _isVisibleFuelPriceDate, value); }
        bool _isVisibleRedoSerach;
        public bool IsVisibleRedoSerach { get => _isVisibleRedoSerach; set => SetProperty(ref _isVisibleRedoSerach, value); }
        bool _isVisibleRegisterSuccessPopUp;
        public bool IsVisibleRegisterSuccessPopUp { get => _isVisibleRegisterSuccessPopUp; set => SetProperty(ref _isVisibleRegisterSuccessPopUp, value); }
        double _latitude;
        public double Latitude { get => _latitude; set => SetProperty(ref _latitude, value); }
        bool _locationDiesel;
        public bool LocationDiesel { get => _locationDiesel; set => SetProperty(ref _locationDiesel, value); }
        Fuel _locationFuel;
        public Fuel LocationFuel { get => _locationFuel; set => SetProperty(ref _locationFuel, value); }
        int _locationId;
        public int LocationId { get => _locationId; set => SetProperty(ref _locationId, value); }
        string _locationName;
        public string LocationName { get => _locationName; set => SetProperty(ref _locationName, value); }
        Rental _locationRentals;
        public Rental LocationRentals { get => _locationRentals; set => SetProperty(ref _locationRentals, value); }
        List<LocationSearchModel> _locationSearchModelList;
        public List<LocationSearchModel> LocationSearchModelList { get => _locationSearchModelList; set => SetProperty(ref _locationSearchModelList, value); }
        Shop _locationShop;
        public Shop LocationShop { get => _locationShop; set => SetProperty(ref _locationShop, value); }
        Models.UsedVehicleSales _locationUsedVehicleSales;
        public Models.UsedVehicleSales LocationUsedVehicleSales { get => _locationUsedVehicleSales; set => SetProperty(ref _locationUsedVehicleSales, value); }
        double _longitude;
        public double Longitude { get => _longitude; set => SetProperty(ref _longitude, value); }
        double _mapAltiude;
        public double MapAltiude { get => _mapAltiude; set => SetProperty(ref _mapAltiude, value); }
        ObservableCollection<LocationSearchModel> _mapPageModels;
        public ObservableCollection<LocationSearchModel> MapPageModels { get => _mapPageModels; set => SetProperty(ref _mapPageModels, value); }
        MapControl _myMap;
        public MapControl MyMap { get => _myMap; set => SetProperty(ref _myMap, value); }
        double _previousMapAltiude;
        public double PreviousMapAltiude { get => _previousMapAltiude; set => SetProperty(ref _previousMapAltiude, value); }
        double _radiusWhileZooming;
        public double RadiusWhileZooming { get => _radiusWhileZooming; set => SetProperty(ref _radiusWhileZooming, value); }
        double _redoSearchLocationLatitude;
        public double RedoSearchLocationLatitude { get => _redoSearchLocationLatitude; set => SetProperty(ref _redoSearchLocationLatitude, value); }
        double _redoSearchLocationLongitude;
        public double RedoSearchLocationLongitude { get => _redoSearchLocationLongitude; set => SetProperty(ref _redoSearchLocationLongitude, value); }
        string _searchByLocationName;
        public string SearchByLocationName { get => _searchByLocationName; set => SetProperty(ref _searchByLocationName, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        string _searchText;
        public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        string _state;
        public string State { get => _state; set => SetProperty(ref _state, value); }
        string _street2;
        public string Street2 { get => _street2; set => SetProperty(ref _street2, value); }
        double _userLocationLatitude;
        public double UserLocationLatitude { get => _userLocationLatitude; set => SetProperty(ref _userLocationLatitude, value); }
        double _userLocationLongitude;
        public double UserLocationLongitude { get => _userLocationLongitude; set => SetProperty(ref _userLocationLongitude, value); }
        string _zip;
        public string Zip { get => _zip; set => SetProperty(ref _zip, value); }

        public LocationSearchModel()
        {
        }

        /// <summary>
        /// A location on the map, from the search result it stands for. The location sells diesel
        /// when it has a diesel price.
        /// </summary>
        public LocationSearchModel(GeoLocation location)
        {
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
            LocationFuel = location.Fuel;
            LocationRentals = location.LocationRentals;
            LocationShop = location.LocationShop;
            LocationUsedVehicleSales = location.LocationUsedVehicleSales;
            LocationDiesel = location.Fuel != null && location.Fuel.dieselUnitPrice > 0;
        }
    }
}
