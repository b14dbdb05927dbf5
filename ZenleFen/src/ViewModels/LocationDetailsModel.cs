/*
 * Holds bindable state for the location details page: the location's id, name, phone numbers,
 * address line and hours, its fuel, rental, shop and used-vehicle-sale records, fuel and DEF
 * prices, service icons, weekly hours, a list of used vehicles, and many visibility flags. Every
 * stored property's setter assigns the field and calls RaisePropertyChanged on each assignment.
 * DemoUsedVehicleDatabaseMethods is the exception: it stores nothing and reads
 * ViewModelLocator.Locator on each access.
 */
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
        /// <summary>
        /// ButtonText and IsButtonVisible are set separately, so text can be assigned while the
        /// button stays hidden.
        /// </summary>
        string _buttonText;
        public string ButtonText { get => _buttonText; set { _buttonText = value; RaisePropertyChanged(); } }
        /// <summary>
        /// DEFPrice and DieselPrice are strings, so any number formatting happens before
        /// assignment. IsDEFStackVisible and IsDieselStackVisible are not derived from them.
        /// </summary>
        string _dEFPrice;
        public string DEFPrice { get => _dEFPrice; set { _dEFPrice = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Expression-bodied getter with no backing field and no setter. Each read goes through
        /// ViewModelLocator.Locator, so it reflects whatever that locator returns at that moment
        /// and never raises a change notification.
        /// </summary>
        public MockServices.IDemoUsedVehicleDatabaseMethods DemoUsedVehicleDatabaseMethods => ViewModelLocator.Locator.DemoUsedVehicleDatabaseMethods;
        string _dieselPrice;
        public string DieselPrice { get => _dieselPrice; set { _dieselPrice = value; RaisePropertyChanged(); } }
        /// <summary>
        /// FuelImage, RentalImage, ServiceImage and TruckImage are ImageSource values that start
        /// null. Each has a matching Is…IconVisible flag that is set on its own.
        /// </summary>
        ImageSource _fuelImage;
        public ImageSource FuelImage { get => _fuelImage; set { _fuelImage = value; RaisePropertyChanged(); } }
        GeoLocation _geolocations;
        public GeoLocation Geolocations { get => _geolocations; set { _geolocations = value; RaisePropertyChanged(); } }
        bool _isButtonVisible;
        public bool IsButtonVisible { get => _isButtonVisible; set { _isButtonVisible = value; RaisePropertyChanged(); } }
        bool _isCallUsVisible;
        public bool IsCallUsVisible { get => _isCallUsVisible; set { _isCallUsVisible = value; RaisePropertyChanged(); } }
        bool _isDEFStackVisible;
        public bool IsDEFStackVisible { get => _isDEFStackVisible; set { _isDEFStackVisible = value; RaisePropertyChanged(); } }
        bool _isDieselStackVisible;
        public bool IsDieselStackVisible { get => _isDieselStackVisible; set { _isDieselStackVisible = value; RaisePropertyChanged(); } }
        bool _isFuelIconVisible;
        public bool IsFuelIconVisible { get => _isFuelIconVisible; set { _isFuelIconVisible = value; RaisePropertyChanged(); } }
        bool _isFuelPriceVisible;
        public bool IsFuelPriceVisible { get => _isFuelPriceVisible; set { _isFuelPriceVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsLocationOn and IsLoginInthisPage start false like every flag here, and none of the
        /// flags is derived from another property.
        /// </summary>
        bool _isLocationOn;
        public bool IsLocationOn { get => _isLocationOn; set { _isLocationOn = value; RaisePropertyChanged(); } }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set { _isLoginInthisPage = value; RaisePropertyChanged(); } }
        bool _isPhoneVisible;
        public bool IsPhoneVisible { get => _isPhoneVisible; set { _isPhoneVisible = value; RaisePropertyChanged(); } }
        bool _isRentalIconVisible;
        public bool IsRentalIconVisible { get => _isRentalIconVisible; set { _isRentalIconVisible = value; RaisePropertyChanged(); } }
        bool _isServiceIconVisible;
        public bool IsServiceIconVisible { get => _isServiceIconVisible; set { _isServiceIconVisible = value; RaisePropertyChanged(); } }
        bool _isStackVisible;
        public bool IsStackVisible { get => _isStackVisible; set { _isStackVisible = value; RaisePropertyChanged(); } }
        bool _isTextFuelVisible;
        public bool IsTextFuelVisible { get => _isTextFuelVisible; set { _isTextFuelVisible = value; RaisePropertyChanged(); } }
        bool _isTextVisible;
        public bool IsTextVisible { get => _isTextVisible; set { _isTextVisible = value; RaisePropertyChanged(); } }
        bool _isTruckIconVisible;
        public bool IsTruckIconVisible { get => _isTruckIconVisible; set { _isTruckIconVisible = value; RaisePropertyChanged(); } }
        bool _isUsedVehicleVisible;
        public bool IsUsedVehicleVisible { get => _isUsedVehicleVisible; set { _isUsedVehicleVisible = value; RaisePropertyChanged(); } }
        bool _isVisible;
        public bool IsVisible { get => _isVisible; set { _isVisible = value; RaisePropertyChanged(); } }
        string _listViewTitle;
        public string ListViewTitle { get => _listViewTitle; set { _listViewTitle = value; RaisePropertyChanged(); } }
        /// <summary>
        /// LocationFuel, LocationRental, LocationShop and LocationUsedVehicleSale start null and
        /// are not linked to the matching visibility flags.
        /// </summary>
        LocationFuel _locationFuel;
        public LocationFuel LocationFuel { get => _locationFuel; set { _locationFuel = value; RaisePropertyChanged(); } }
        /// <summary>
        /// An int starting at 0, while CustomPin keeps its LocationId as a string, so a value
        /// moving between the two must be converted.
        /// </summary>
        int _locationId;
        public int LocationId { get => _locationId; set { _locationId = value; RaisePropertyChanged(); } }
        string _locationName;
        public string LocationName { get => _locationName; set { _locationName = value; RaisePropertyChanged(); } }
        LocationRental _locationRental;
        public LocationRental LocationRental { get => _locationRental; set { _locationRental = value; RaisePropertyChanged(); } }
        LocationShop _locationShop;
        public LocationShop LocationShop { get => _locationShop; set { _locationShop = value; RaisePropertyChanged(); } }
        LocationUsedVehicleSales _locationUsedVehicleSale;
        public LocationUsedVehicleSales LocationUsedVehicleSale { get => _locationUsedVehicleSale; set { _locationUsedVehicleSale = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Phone, PrimaryPhoneNumber and RespectiveMobileNumber are three independent strings, and
        /// setting one does not fill the others. IsPhoneVisible and IsCallUsVisible are also
        /// separate from all three.
        /// </summary>
        string _phone;
        public string Phone { get => _phone; set { _phone = value; RaisePropertyChanged(); } }
        string _primaryPhoneNumber;
        public string PrimaryPhoneNumber { get => _primaryPhoneNumber; set { _primaryPhoneNumber = value; RaisePropertyChanged(); } }
        ImageSource _rentalImage;
        public ImageSource RentalImage { get => _rentalImage; set { _rentalImage = value; RaisePropertyChanged(); } }
        string _respectiveMobileNumber;
        public string RespectiveMobileNumber { get => _respectiveMobileNumber; set { _respectiveMobileNumber = value; RaisePropertyChanged(); } }
        ImageSource _serviceImage;
        public ImageSource ServiceImage { get => _serviceImage; set { _serviceImage = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        string _street2;
        public string Street2 { get => _street2; set { _street2 = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Timings is one string, while WeekTimingsList holds WeekTimings entries, and setting one
        /// does not update the other.
        /// </summary>
        string _timings;
        public string Timings { get => _timings; set { _timings = value; RaisePropertyChanged(); } }
        ImageSource _truckImage;
        public ImageSource TruckImage { get => _truckImage; set { _truckImage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Uses the fully qualified ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales type. It is a
        /// plain List, so adding items in place raises no notification, unlike WeekTimingsList,
        /// which is an ObservableCollection.
        /// </summary>
        List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> _usedVehicle;
        public List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> UsedVehicle { get => _usedVehicle; set { _usedVehicle = value; RaisePropertyChanged(); } }
        ObservableCollection<WeekTimings> _weekTimingsList;
        public ObservableCollection<WeekTimings> WeekTimingsList { get => _weekTimingsList; set { _weekTimingsList = value; RaisePropertyChanged(); } }
    }
}
