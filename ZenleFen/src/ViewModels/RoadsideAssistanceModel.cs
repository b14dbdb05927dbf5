/*
 * Holds the bindable state of a roadside assistance flow: the driver's vehicles, faulty and
 * non-faulty units, the chosen issue, driver and contact fields with errors, search text, button
 * colors and text, and a map with coordinates. Every setter stores its value and raises
 * PropertyChanged with the name supplied by CallerMemberName, with no equality check or
 * validation. Only SelectedIssue starts with a value other than its type default. Collections and
 * strings start null, flags start false, and coordinates start at 0.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ZenleFen.Utils;
using ZenleFen.Models;
using ZenleFen.Resources;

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
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set { _barCodeImageIsVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// BusinessName and ShowBusinessName are independent, so setting the name does not make it
        /// visible.
        /// </summary>
        string _businessName;
        public string BusinessName { get => _businessName; set { _businessName = value; RaisePropertyChanged(); } }
        string _caseId;
        public string CaseId { get => _caseId; set { _caseId = value; RaisePropertyChanged(); } }
        string _cellPhoneBordercolor;
        public string CellPhoneBordercolor { get => _cellPhoneBordercolor; set { _cellPhoneBordercolor = value; RaisePropertyChanged(); } }
        string _cellPhoneError;
        public string CellPhoneError { get => _cellPhoneError; set { _cellPhoneError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// DriverName, FirstName and LastName are separate fields, and DriverName is not built from
        /// the other two here.
        /// </summary>
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set { _driverMailId = value; RaisePropertyChanged(); } }
        string _driverName;
        public string DriverName { get => _driverName; set { _driverName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// DriverVehicleInfoList is an ObservableCollection, so adds and removes reach bound views
        /// through CollectionChanged. FaultyUnit and NonFaultyUnits are plain lists and update
        /// views only when a new list is assigned.
        /// </summary>
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set { _driverVehicleInfoList = value; RaisePropertyChanged(); } }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set { _emailBordercolor = value; RaisePropertyChanged(); } }
        string _emailError;
        public string EmailError { get => _emailError; set { _emailError = value; RaisePropertyChanged(); } }
        List<FaultyUnit> _faultyUnit;
        public List<FaultyUnit> FaultyUnit { get => _faultyUnit; set { _faultyUnit = value; RaisePropertyChanged(); } }
        string _firstName;
        public string FirstName { get => _firstName; set { _firstName = value; RaisePropertyChanged(); } }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set { _firstNameBordercolor = value; RaisePropertyChanged(); } }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set { _firstNameError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Each Is...ErrorVisible flag is independent of its error text and border color, and all
        /// start false.
        /// </summary>
        bool _isCellPhoneErrorVisible;
        public bool IsCellPhoneErrorVisible { get => _isCellPhoneErrorVisible; set { _isCellPhoneErrorVisible = value; RaisePropertyChanged(); } }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set { _isEmailErrorVisible = value; RaisePropertyChanged(); } }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set { _isEnabled = value; RaisePropertyChanged(); } }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set { _isFirstNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set { _isLastNameErrorVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsShowTrailerOrTractorQuestion, TrailerOrTractorQuestion, TrailerOrTractor and
        /// PlaceHolderTrailerOrTractor are stored separately, so showing the question does not set
        /// its text.
        /// </summary>
        bool _isShowTrailerOrTractorQuestion;
        public bool IsShowTrailerOrTractorQuestion { get => _isShowTrailerOrTractorQuestion; set { _isShowTrailerOrTractorQuestion = value; RaisePropertyChanged(); } }
        bool _isVehicleStackVisible;
        public bool IsVehicleStackVisible { get => _isVehicleStackVisible; set { _isVehicleStackVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsVehicleStackVisible and IsVisibleUserInfo are independent flags, and both are false
        /// until set.
        /// </summary>
        bool _isVisibleUserInfo;
        public bool IsVisibleUserInfo { get => _isVisibleUserInfo; set { _isVisibleUserInfo = value; RaisePropertyChanged(); } }
        string _lastName;
        public string LastName { get => _lastName; set { _lastName = value; RaisePropertyChanged(); } }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set { _lastNameBordercolor = value; RaisePropertyChanged(); } }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set { _lastNameError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Latitude and Longitude each start at 0.0. Because 0,0 is a real coordinate, code reading
        /// them cannot tell an unset value from that location.
        /// </summary>
        double _latitude;
        public double Latitude { get => _latitude; set { _latitude = value; RaisePropertyChanged(); } }
        ObservableCollection<ListofStates> _listofIssues;
        public ObservableCollection<ListofStates> ListofIssues { get => _listofIssues; set { _listofIssues = value; RaisePropertyChanged(); } }
        /// <summary>
        /// LocationMap holds a Xamarin.Forms.Maps Map control itself, so this model keeps a
        /// reference to a view object. Setting Latitude or Longitude here does not move it.
        /// </summary>
        Map _locationMap;
        public Map LocationMap { get => _locationMap; set { _locationMap = value; RaisePropertyChanged(); } }
        double _longitude;
        public double Longitude { get => _longitude; set { _longitude = value; RaisePropertyChanged(); } }
        /// <summary>
        /// MapPageModels is a collection of MapCoordinates kept apart from Latitude, Longitude and
        /// LocationMap, and nothing here keeps them in step.
        /// </summary>
        ObservableCollection<MapCoordinates> _mapPageModels;
        public ObservableCollection<MapCoordinates> MapPageModels { get => _mapPageModels; set { _mapPageModels = value; RaisePropertyChanged(); } }
        /// <summary>
        /// NextButtonColor and SubmitButtonColor hold Color values, unlike the border colors, which
        /// are strings.
        /// </summary>
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set { _nextButtonColor = value; RaisePropertyChanged(); } }
        List<NonFaultyUnit> _nonFaultyUnits;
        public List<NonFaultyUnit> NonFaultyUnits { get => _nonFaultyUnits; set { _nonFaultyUnits = value; RaisePropertyChanged(); } }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set { _noRadioButtonSelected = value; RaisePropertyChanged(); } }
        /// <summary>
        /// PhoneNumber and UserCellPhone are two separate strings, and storing one does not fill
        /// the other.
        /// </summary>
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; RaisePropertyChanged(); } }
        string _placeHolderTrailerOrTractor;
        public string PlaceHolderTrailerOrTractor { get => _placeHolderTrailerOrTractor; set { _placeHolderTrailerOrTractor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SearchText and SearchVehicleText are two separate strings, with no link here to
        /// SearchImage or SearchEntryBordercolor.
        /// </summary>
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        string _searchImage;
        public string SearchImage { get => _searchImage; set { _searchImage = value; RaisePropertyChanged(); } }
        string _searchText;
        public string SearchText { get => _searchText; set { _searchText = value; RaisePropertyChanged(); } }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set { _searchVehicleText = value; RaisePropertyChanged(); } }
        // No issue chosen yet: the text the view model compares with.
        string _selectedIssue = ResourceFile.TellUsIssueText;
        public string SelectedIssue { get => _selectedIssue; set { _selectedIssue = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SelectedIssueType is separate from SelectedIssue and starts null rather than with the
        /// resource text.
        /// </summary>
        string _selectedIssueType;
        public string SelectedIssueType { get => _selectedIssueType; set { _selectedIssueType = value; RaisePropertyChanged(); } }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set { _showBusinessName = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ShowReasonText and ShowSelectIssueList are plain flags that start false, and neither is
        /// derived from SelectedIssue.
        /// </summary>
        bool _showReasonText;
        public bool ShowReasonText { get => _showReasonText; set { _showReasonText = value; RaisePropertyChanged(); } }
        bool _showSelectIssueList;
        public bool ShowSelectIssueList { get => _showSelectIssueList; set { _showSelectIssueList = value; RaisePropertyChanged(); } }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set { _submitButtonColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SubmitButtonText starts null until assigned.
        /// </summary>
        string _submitButtonText;
        public string SubmitButtonText { get => _submitButtonText; set { _submitButtonText = value; RaisePropertyChanged(); } }
        string _trailerOrTractor;
        public string TrailerOrTractor { get => _trailerOrTractor; set { _trailerOrTractor = value; RaisePropertyChanged(); } }
        string _trailerOrTractorQuestion;
        public string TrailerOrTractorQuestion { get => _trailerOrTractorQuestion; set { _trailerOrTractorQuestion = value; RaisePropertyChanged(); } }
        string _truckIcon;
        public string TruckIcon { get => _truckIcon; set { _truckIcon = value; RaisePropertyChanged(); } }
        /// <summary>
        /// UserEmail, DriverMailId and the e-mail error fields are stored separately, and this
        /// class does not check any address.
        /// </summary>
        string _userCellPhone;
        public string UserCellPhone { get => _userCellPhone; set { _userCellPhone = value; RaisePropertyChanged(); } }
        string _userEmail;
        public string UserEmail { get => _userEmail; set { _userEmail = value; RaisePropertyChanged(); } }
        /// <summary>
        /// VehicleNumber starts null and is independent of the search text and the vehicle list.
        /// </summary>
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set { _vehicleNumber = value; RaisePropertyChanged(); } }
        /// <summary>
        /// NoRadioButtonSelected and YesRadioButtonSelected are strings, not flags, and nothing
        /// here links the two.
        /// </summary>
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set { _yesRadioButtonSelected = value; RaisePropertyChanged(); } }
    }
}
