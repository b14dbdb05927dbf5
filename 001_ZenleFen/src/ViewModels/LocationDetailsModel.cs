using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;
using ZenleFen.DBModels;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the location details page: the location, its services, prices, hours and used
    /// vehicles.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LocationDetailsModel : ObservableBase
    {
        string _buttonText;
        public string ButtonText { get => _buttonText; set => SetProperty(ref _buttonText, value); }
        string _dEFPrice;
        public string DEFPrice { get => _dEFPrice; set => SetProperty(ref _dEFPrice, value); }
        public MockServices.IDemoUsedVehicleDatabaseMethods DemoUsedVehicleDatabaseMethods => ViewModelLocator.Locator.DemoUsedVehicleDatabaseMethods;
        string _dieselPrice;
        public string DieselPrice { get => _dieselPrice; set => SetProperty(ref _dieselPrice, value); }
        ImageSource _fuelImage;
        public ImageSource FuelImage { get => _fuelImage; set => SetProperty(ref _fuelImage, value); }
        GeoLocation _geolocations;
        public GeoLocation Geolocations { get => _geolocations; set => SetProperty(ref _geolocations, value); }
        bool _isButtonVisible;
        public bool IsButtonVisible { get => _isButtonVisible; set => SetProperty(ref _isButtonVisible, value); }
        bool _isCallUsVisible;
        public bool IsCallUsVisible { get => _isCallUsVisible; set => SetProperty(ref _isCallUsVisible, value); }
        bool _isDEFStackVisible;
        public bool IsDEFStackVisible { get => _isDEFStackVisible; set => SetProperty(ref _isDEFStackVisible, value); }
        bool _isDieselStackVisible;
        public bool IsDieselStackVisible { get => _isDieselStackVisible; set => SetProperty(ref _isDieselStackVisible, value); }
        bool _isFuelIconVisible;
        public bool IsFuelIconVisible { get => _isFuelIconVisible; set => SetProperty(ref _isFuelIconVisible, value); }
        bool _isFuelPriceVisible;
        public bool IsFuelPriceVisible { get => _isFuelPriceVisible; set => SetProperty(ref _isFuelPriceVisible, value); }
        bool _isLocationOn;
        public bool IsLocationOn { get => _isLocationOn; set => SetProperty(ref _isLocationOn, value); }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set => SetProperty(ref _isLoginInthisPage, value); }
        bool _isPhoneVisible;
        public bool IsPhoneVisible { get => _isPhoneVisible; set => SetProperty(ref _isPhoneVisible, value); }
        bool _isRentalIconVisible;
        public bool IsRentalIconVisible { get => _isRentalIconVisible; set => SetProperty(ref _isRentalIconVisible, value); }
        bool _isServiceIconVisible;
        public bool IsServiceIconVisible { get => _isServiceIconVisible; set => SetProperty(ref _isServiceIconVisible, value); }
        bool _isStackVisible;
        public bool IsStackVisible { get => _isStackVisible; set => SetProperty(ref _isStackVisible, value); }
        bool _isTextFuelVisible;
        public bool IsTextFuelVisible { get => _isTextFuelVisible; set => SetProperty(ref _isTextFuelVisible, value); }
        bool _isTextVisible;
        public bool IsTextVisible { get => _isTextVisible; set => SetProperty(ref _isTextVisible, value); }
        bool _isTruckIconVisible;
        public bool IsTruckIconVisible { get => _isTruckIconVisible; set => SetProperty(ref _isTruckIconVisible, value); }
        bool _isUsedVehicleVisible;
        public bool IsUsedVehicleVisible { get => _isUsedVehicleVisible; set => SetProperty(ref _isUsedVehicleVisible, value); }
        bool _isVisible;
        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }
        string _listViewTitle;
        public string ListViewTitle { get => _listViewTitle; set => SetProperty(ref _listViewTitle, value); }
        LocationFuel _locationFuel;
        public LocationFuel LocationFuel { get => _locationFuel; set => SetProperty(ref _locationFuel, value); }
        int _locationId;
        public int LocationId { get => _locationId; set => SetProperty(ref _locationId, value); }
        string _locationName;
        public string LocationName { get => _locationName; set => SetProperty(ref _locationName, value); }
        LocationRental _locationRental;
        public LocationRental LocationRental { get => _locationRental; set => SetProperty(ref _locationRental, value); }
        LocationShop _locationShop;
        public LocationShop LocationShop { get => _locationShop; set => SetProperty(ref _locationShop, value); }
        LocationUsedVehicleSales _locationUsedVehicleSale;
        public LocationUsedVehicleSales LocationUsedVehicleSale { get => _locationUsedVehicleSale; set => SetProperty(ref _locationUsedVehicleSale, value); }
        string _phone;
        public string Phone { get => _phone; set => SetProperty(ref _phone, value); }
        string _primaryPhoneNumber;
        public string PrimaryPhoneNumber { get => _primaryPhoneNumber; set => SetProperty(ref _primaryPhoneNumber, value); }
        ImageSource _rentalImage;
        public ImageSource RentalImage { get => _rentalImage; set => SetProperty(ref _rentalImage, value); }
        string _respectiveMobileNumber;
        public string RespectiveMobileNumber { get => _respectiveMobileNumber; set => SetProperty(ref _respectiveMobileNumber, value); }
        ImageSource _serviceImage;
        public ImageSource ServiceImage { get => _serviceImage; set => SetProperty(ref _serviceImage, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        string _street2;
        public string Street2 { get => _street2; set => SetProperty(ref _street2, value); }
        string _timings;
        public string Timings { get => _timings; set => SetProperty(ref _timings, value); }
        ImageSource _truckImage;
        public ImageSource TruckImage { get => _truckImage; set => SetProperty(ref _truckImage, value); }
        List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> _usedVehicle;
        public List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> UsedVehicle { get => _usedVehicle; set => SetProperty(ref _usedVehicle, value); }
        ObservableCollection<WeekTimings> _weekTimingsList;
        public ObservableCollection<WeekTimings> WeekTimingsList { get => _weekTimingsList; set => SetProperty(ref _weekTimingsList, value); }
    }
}
