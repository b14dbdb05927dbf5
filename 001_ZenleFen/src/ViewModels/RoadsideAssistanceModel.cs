using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the roadside assistance flow: the vehicles, the issue, the driver contact and the
    /// map.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RoadsideAssistanceModel : ObservableBase
    {
        bool _barCodeImageIsVisible;
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set => SetProperty(ref _barCodeImageIsVisible, value); }
        string _businessName;
        public string BusinessName { get => _businessName; set => SetProperty(ref _businessName, value); }
        string _caseId;
        public string CaseId { get => _caseId; set => SetProperty(ref _caseId, value); }
        string _cellPhoneBordercolor;
        public string CellPhoneBordercolor { get => _cellPhoneBordercolor; set => SetProperty(ref _cellPhoneBordercolor, value); }
        string _cellPhoneError;
        public string CellPhoneError { get => _cellPhoneError; set => SetProperty(ref _cellPhoneError, value); }
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set => SetProperty(ref _driverMailId, value); }
        string _driverName;
        public string DriverName { get => _driverName; set => SetProperty(ref _driverName, value); }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set => SetProperty(ref _driverVehicleInfoList, value); }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set => SetProperty(ref _emailBordercolor, value); }
        string _emailError;
        public string EmailError { get => _emailError; set => SetProperty(ref _emailError, value); }
        List<FaultyUnit> _faultyUnit;
        public List<FaultyUnit> FaultyUnit { get => _faultyUnit; set => SetProperty(ref _faultyUnit, value); }
        string _firstName;
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set => SetProperty(ref _firstNameBordercolor, value); }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set => SetProperty(ref _firstNameError, value); }
        bool _isCellPhoneErrorVisible;
        public bool IsCellPhoneErrorVisible { get => _isCellPhoneErrorVisible; set => SetProperty(ref _isCellPhoneErrorVisible, value); }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set => SetProperty(ref _isEmailErrorVisible, value); }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set => SetProperty(ref _isFirstNameErrorVisible, value); }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set => SetProperty(ref _isLastNameErrorVisible, value); }
        bool _isShowTrailerOrTractorQuestion;
        public bool IsShowTrailerOrTractorQuestion { get => _isShowTrailerOrTractorQuestion; set => SetProperty(ref _isShowTrailerOrTractorQuestion, value); }
        bool _isVehicleStackVisible;
        public bool IsVehicleStackVisible { get => _isVehicleStackVisible; set => SetProperty(ref _isVehicleStackVisible, value); }
        bool _isVisibleUserInfo;
        public bool IsVisibleUserInfo { get => _isVisibleUserInfo; set => SetProperty(ref _isVisibleUserInfo, value); }
        string _lastName;
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set => SetProperty(ref _lastNameBordercolor, value); }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set => SetProperty(ref _lastNameError, value); }
        double _latitude;
        public double Latitude { get => _latitude; set => SetProperty(ref _latitude, value); }
        ObservableCollection<ListofStates> _listofIssues;
        public ObservableCollection<ListofStates> ListofIssues { get => _listofIssues; set => SetProperty(ref _listofIssues, value); }
        Map _locationMap;
        public Map LocationMap { get => _locationMap; set => SetProperty(ref _locationMap, value); }
        double _longitude;
        public double Longitude { get => _longitude; set => SetProperty(ref _longitude, value); }
        ObservableCollection<MapCoordinates> _mapPageModels;
        public ObservableCollection<MapCoordinates> MapPageModels { get => _mapPageModels; set => SetProperty(ref _mapPageModels, value); }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set => SetProperty(ref _nextButtonColor, value); }
        List<NonFaultyUnit> _nonFaultyUnits;
        public List<NonFaultyUnit> NonFaultyUnits { get => _nonFaultyUnits; set => SetProperty(ref _nonFaultyUnits, value); }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set => SetProperty(ref _noRadioButtonSelected, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        string _placeHolderTrailerOrTractor;
        public string PlaceHolderTrailerOrTractor { get => _placeHolderTrailerOrTractor; set => SetProperty(ref _placeHolderTrailerOrTractor, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        string _searchImage;
        public string SearchImage { get => _searchImage; set => SetProperty(ref _searchImage, value); }
        string _searchText;
        public string SearchText { get => _searchText; set => SetProperty(ref _searchText, value); }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set => SetProperty(ref _searchVehicleText, value); }
        string _selectedIssue;
        public string SelectedIssue { get => _selectedIssue; set => SetProperty(ref _selectedIssue, value); }
        string _selectedIssueType;
        public string SelectedIssueType { get => _selectedIssueType; set => SetProperty(ref _selectedIssueType, value); }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set => SetProperty(ref _showBusinessName, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        bool _showReasonText;
        public bool ShowReasonText { get => _showReasonText; set => SetProperty(ref _showReasonText, value); }
        bool _showSelectIssueList;
        public bool ShowSelectIssueList { get => _showSelectIssueList; set => SetProperty(ref _showSelectIssueList, value); }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set => SetProperty(ref _submitButtonColor, value); }
        string _submitButtonText;
        public string SubmitButtonText { get => _submitButtonText; set => SetProperty(ref _submitButtonText, value); }
        string _trailerOrTractor;
        public string TrailerOrTractor { get => _trailerOrTractor; set => SetProperty(ref _trailerOrTractor, value); }
        string _trailerOrTractorQuestion;
        public string TrailerOrTractorQuestion { get => _trailerOrTractorQuestion; set => SetProperty(ref _trailerOrTractorQuestion, value); }
        string _truckIcon;
        public string TruckIcon { get => _truckIcon; set => SetProperty(ref _truckIcon, value); }
        string _userCellPhone;
        public string UserCellPhone { get => _userCellPhone; set => SetProperty(ref _userCellPhone, value); }
        string _userEmail;
        public string UserEmail { get => _userEmail; set => SetProperty(ref _userEmail, value); }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set => SetProperty(ref _vehicleNumber, value); }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set => SetProperty(ref _yesRadioButtonSelected, value); }
    }
}
