using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the eDVIR vehicle details page: the vehicles, open defects, PM tasks and the driver.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class eDVIRVehicleModel : ObservableBase
    {
        UnitAppointment _appointment;
        public UnitAppointment Appointment { get => _appointment; set => SetProperty(ref _appointment, value); }
        bool _barCodeImageIsVisible;
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set => SetProperty(ref _barCodeImageIsVisible, value); }
        string _businessName;
        public string BusinessName { get => _businessName; set => SetProperty(ref _businessName, value); }
        string _cellPhoneBordercolor;
        public string CellPhoneBordercolor { get => _cellPhoneBordercolor; set => SetProperty(ref _cellPhoneBordercolor, value); }
        List<DeferredReason> _deferReasons;
        public List<DeferredReason> DeferReasons { get => _deferReasons; set => SetProperty(ref _deferReasons, value); }
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set => SetProperty(ref _driverMailId, value); }
        string _driverName;
        public string DriverName { get => _driverName; set => SetProperty(ref _driverName, value); }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set => SetProperty(ref _driverVehicleInfoList, value); }
        ObservableCollection<EldDefect> _eldDefects;
        public ObservableCollection<EldDefect> EldDefects { get => _eldDefects; set => SetProperty(ref _eldDefects, value); }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set => SetProperty(ref _emailBordercolor, value); }
        string _firstName;
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set => SetProperty(ref _firstNameBordercolor, value); }
        ObservableCollection<InspectionItem> _inspectionItems;
        public ObservableCollection<InspectionItem> InspectionItems { get => _inspectionItems; set => SetProperty(ref _inspectionItems, value); }
        bool _isDefectHeaderVisible;
        public bool IsDefectHeaderVisible { get => _isDefectHeaderVisible; set => SetProperty(ref _isDefectHeaderVisible, value); }
        bool _isDeferDefectPopUpVisible;
        public bool IsDeferDefectPopUpVisible { get => _isDeferDefectPopUpVisible; set => SetProperty(ref _isDeferDefectPopUpVisible, value); }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set => SetProperty(ref _isFirstNameErrorVisible, value); }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set => SetProperty(ref _isLastNameErrorVisible, value); }
        bool _isMileageErrorVisible;
        public bool IsMileageErrorVisible { get => _isMileageErrorVisible; set => SetProperty(ref _isMileageErrorVisible, value); }
        bool _isMilesStackVisible;
        public bool IsMilesStackVisible { get => _isMilesStackVisible; set => SetProperty(ref _isMilesStackVisible, value); }
        bool _isNoAllDefectsWereSelectedErrorVisible;
        public bool IsNoAllDefectsWereSelectedErrorVisible { get => _isNoAllDefectsWereSelectedErrorVisible; set => SetProperty(ref _isNoAllDefectsWereSelectedErrorVisible, value); }
        bool _isPMErrorVisible;
        public bool IsPMErrorVisible { get => _isPMErrorVisible; set => SetProperty(ref _isPMErrorVisible, value); }
        bool _isPMStackVisible;
        public bool IsPMStackVisible { get => _isPMStackVisible; set => SetProperty(ref _isPMStackVisible, value); }
        bool _isPriorDefectsVisible;
        public bool IsPriorDefectsVisible { get => _isPriorDefectsVisible; set => SetProperty(ref _isPriorDefectsVisible, value); }
        bool _isShowTrailerOrTractorQuestion;
        public bool IsShowTrailerOrTractorQuestion { get => _isShowTrailerOrTractorQuestion; set => SetProperty(ref _isShowTrailerOrTractorQuestion, value); }
        bool _isVehicleStackVisible;
        public bool IsVehicleStackVisible { get => _isVehicleStackVisible; set => SetProperty(ref _isVehicleStackVisible, value); }
        ObservableCollection<Defect> _lastInspectionDefects;
        public ObservableCollection<Defect> LastInspectionDefects { get => _lastInspectionDefects; set => SetProperty(ref _lastInspectionDefects, value); }
        string _lastName;
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set => SetProperty(ref _lastNameBordercolor, value); }
        double _latitude;
        public double Latitude { get => _latitude; set => SetProperty(ref _latitude, value); }
        ObservableCollection<ListofStates> _listofIssues;
        public ObservableCollection<ListofStates> ListofIssues { get => _listofIssues; set => SetProperty(ref _listofIssues, value); }
        double _longitude;
        public double Longitude { get => _longitude; set => SetProperty(ref _longitude, value); }
        ObservableCollection<MapCoordinates> _mapPageModels;
        public ObservableCollection<MapCoordinates> MapPageModels { get => _mapPageModels; set => SetProperty(ref _mapPageModels, value); }
        string _mileage;
        public string Mileage { get => _mileage; set => SetProperty(ref _mileage, value); }
        string _mileageEntryBordercolor;
        public string MileageEntryBordercolor { get => _mileageEntryBordercolor; set => SetProperty(ref _mileageEntryBordercolor, value); }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set => SetProperty(ref _nextButtonColor, value); }
        string _noPMRadioButtonSelected;
        public string NoPMRadioButtonSelected { get => _noPMRadioButtonSelected; set => SetProperty(ref _noPMRadioButtonSelected, value); }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set => SetProperty(ref _noRadioButtonSelected, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        string _placeHolderTrailerOrTractor;
        public string PlaceHolderTrailerOrTractor { get => _placeHolderTrailerOrTractor; set => SetProperty(ref _placeHolderTrailerOrTractor, value); }
        string _pMErrorMessage;
        public string PMErrorMessage { get => _pMErrorMessage; set => SetProperty(ref _pMErrorMessage, value); }
        string _priorDefectsText;
        public string PriorDefectsText { get => _priorDefectsText; set => SetProperty(ref _priorDefectsText, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        string _searchImage;
        public string SearchImage { get => _searchImage; set => SetProperty(ref _searchImage, value); }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set => SetProperty(ref _searchVehicleText, value); }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set => SetProperty(ref _showBusinessName, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set => SetProperty(ref _submitButtonColor, value); }
        string _trailerOrTractor;
        public string TrailerOrTractor { get => _trailerOrTractor; set => SetProperty(ref _trailerOrTractor, value); }
        string _trailerOrTractorQuestion;
        public string TrailerOrTractorQuestion { get => _trailerOrTractorQuestion; set => SetProperty(ref _trailerOrTractorQuestion, value); }
        string _userCellPhone;
        public string UserCellPhone { get => _userCellPhone; set => SetProperty(ref _userCellPhone, value); }
        string _userEmail;
        public string UserEmail { get => _userEmail; set => SetProperty(ref _userEmail, value); }
        bool _vehicleAttachedErrorVisible;
        public bool VehicleAttachedErrorVisible { get => _vehicleAttachedErrorVisible; set => SetProperty(ref _vehicleAttachedErrorVisible, value); }
        string _vehicleAttachedQuestion;
        public string VehicleAttachedQuestion { get => _vehicleAttachedQuestion; set => SetProperty(ref _vehicleAttachedQuestion, value); }
        bool _vehicleAttachedSelected;
        public bool VehicleAttachedSelected { get => _vehicleAttachedSelected; set => SetProperty(ref _vehicleAttachedSelected, value); }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set => SetProperty(ref _vehicleNumber, value); }
        ObservableCollection<VehiclePMTask> _vehiclePMTasks;
        public ObservableCollection<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set => SetProperty(ref _vehiclePMTasks, value); }
        string _yesPMRadioButtonSelected;
        public string YesPMRadioButtonSelected { get => _yesPMRadioButtonSelected; set => SetProperty(ref _yesPMRadioButtonSelected, value); }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set => SetProperty(ref _yesRadioButtonSelected, value); }
    }
}
