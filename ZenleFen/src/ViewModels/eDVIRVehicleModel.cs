/*
 * Holds the bindable state of the eDVIR vehicle details step. It covers the vehicle search and
 * scanned vehicles, the attached trailer or tractor question, the mileage and PM answers, open and
 * prior defects with defer reasons, the driver's contact fields, and map coordinates. Every setter
 * stores its field and then calls RaisePropertyChanged, with no check for an unchanged value.
 * Unlike the other eDVIR models, every collection here starts as an empty instance, so a read
 * before assignment returns an empty collection rather than null; a setter can still store null.
 * Error flags, border colors and answers are separate properties that no setter keeps in step.
 */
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
        /// <summary>
        /// The appointment reference is null until assigned, and this class does not read it to
        /// fill any other property.
        /// </summary>
        UnitAppointment _appointment;
        public UnitAppointment Appointment { get => _appointment; set { _appointment = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A lone flag that is false until set.
        /// </summary>
        bool _barCodeImageIsVisible;
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set { _barCodeImageIsVisible = value; RaisePropertyChanged(); } }
        string _businessName;
        public string BusinessName { get => _businessName; set { _businessName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Border colors are strings, while NextButtonColor and SubmitButtonColor are Color values.
        /// This class converts neither.
        /// </summary>
        string _cellPhoneBordercolor;
        public string CellPhoneBordercolor { get => _cellPhoneBordercolor; set { _cellPhoneBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts as an empty List, so adding reasons to it raises nothing. Only assigning a new
        /// list goes through RaisePropertyChanged.
        /// </summary>
        List<DeferredReason> _deferReasons = new List<DeferredReason>();
        public List<DeferredReason> DeferReasons { get => _deferReasons; set { _deferReasons = value; RaisePropertyChanged(); } }
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set { _driverMailId = value; RaisePropertyChanged(); } }
        string _driverName;
        public string DriverName { get => _driverName; set { _driverName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts as an empty ObservableCollection, so code can add to it before any assignment.
        /// Those adds raise the collection's own events, not this property's.
        /// </summary>
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList = new ObservableCollection<ScannedVehicleInformation>();
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set { _driverVehicleInfoList = value; RaisePropertyChanged(); } }
        /// <summary>
        /// EldDefects is an ObservableCollection here but a List in the contact and inspection
        /// models, so moving it between them needs a conversion.
        /// </summary>
        ObservableCollection<EldDefect> _eldDefects = new ObservableCollection<EldDefect>();
        public ObservableCollection<EldDefect> EldDefects { get => _eldDefects; set { _eldDefects = value; RaisePropertyChanged(); } }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set { _emailBordercolor = value; RaisePropertyChanged(); } }
        string _firstName;
        public string FirstName { get => _firstName; set { _firstName = value; RaisePropertyChanged(); } }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set { _firstNameBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A plain property here. Unlike in eDVIRInspectionModel, assigning items does not set
        /// parent ids or split them into sections.
        /// </summary>
        ObservableCollection<InspectionItem> _inspectionItems = new ObservableCollection<InspectionItem>();
        public ObservableCollection<InspectionItem> InspectionItems { get => _inspectionItems; set { _inspectionItems = value; RaisePropertyChanged(); } }
        bool _isDefectHeaderVisible;
        public bool IsDefectHeaderVisible { get => _isDefectHeaderVisible; set { _isDefectHeaderVisible = value; RaisePropertyChanged(); } }
        bool _isDeferDefectPopUpVisible;
        public bool IsDeferDefectPopUpVisible { get => _isDeferDefectPopUpVisible; set { _isDeferDefectPopUpVisible = value; RaisePropertyChanged(); } }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set { _isEnabled = value; RaisePropertyChanged(); } }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set { _isFirstNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set { _isLastNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isMileageErrorVisible;
        public bool IsMileageErrorVisible { get => _isMileageErrorVisible; set { _isMileageErrorVisible = value; RaisePropertyChanged(); } }
        bool _isMilesStackVisible;
        public bool IsMilesStackVisible { get => _isMilesStackVisible; set { _isMilesStackVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Each error flag stands apart from the value it reports on; for example, setting
        /// IsMileageErrorVisible does not read Mileage.
        /// </summary>
        bool _isNoAllDefectsWereSelectedErrorVisible;
        public bool IsNoAllDefectsWereSelectedErrorVisible { get => _isNoAllDefectsWereSelectedErrorVisible; set { _isNoAllDefectsWereSelectedErrorVisible = value; RaisePropertyChanged(); } }
        bool _isPMErrorVisible;
        public bool IsPMErrorVisible { get => _isPMErrorVisible; set { _isPMErrorVisible = value; RaisePropertyChanged(); } }
        bool _isPMStackVisible;
        public bool IsPMStackVisible { get => _isPMStackVisible; set { _isPMStackVisible = value; RaisePropertyChanged(); } }
        bool _isPriorDefectsVisible;
        public bool IsPriorDefectsVisible { get => _isPriorDefectsVisible; set { _isPriorDefectsVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsShowTrailerOrTractorQuestion, TrailerOrTractorQuestion, PlaceHolderTrailerOrTractor
        /// and TrailerOrTractor are set independently, so showing the question does not fill in its
        /// text.
        /// </summary>
        bool _isShowTrailerOrTractorQuestion;
        public bool IsShowTrailerOrTractorQuestion { get => _isShowTrailerOrTractorQuestion; set { _isShowTrailerOrTractorQuestion = value; RaisePropertyChanged(); } }
        bool _isVehicleStackVisible;
        public bool IsVehicleStackVisible { get => _isVehicleStackVisible; set { _isVehicleStackVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts empty, so a count of 0 means either that no defects were loaded or that none were
        /// found; this class does not tell the two apart. IsPriorDefectsVisible and
        /// PriorDefectsText are not derived from it.
        /// </summary>
        ObservableCollection<Defect> _lastInspectionDefects = new ObservableCollection<Defect>();
        public ObservableCollection<Defect> LastInspectionDefects { get => _lastInspectionDefects; set { _lastInspectionDefects = value; RaisePropertyChanged(); } }
        string _lastName;
        public string LastName { get => _lastName; set { _lastName = value; RaisePropertyChanged(); } }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set { _lastNameBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Latitude and Longitude default to 0, which is a valid coordinate pair, so zero cannot be
        /// told apart from unset here.
        /// </summary>
        double _latitude;
        public double Latitude { get => _latitude; set { _latitude = value; RaisePropertyChanged(); } }
        ObservableCollection<ListofStates> _listofIssues = new ObservableCollection<ListofStates>();
        public ObservableCollection<ListofStates> ListofIssues { get => _listofIssues; set { _listofIssues = value; RaisePropertyChanged(); } }
        double _longitude;
        public double Longitude { get => _longitude; set { _longitude = value; RaisePropertyChanged(); } }
        /// <summary>
        /// MapPageModels starts empty and is separate from Latitude and Longitude; neither updates
        /// the other.
        /// </summary>
        ObservableCollection<MapCoordinates> _mapPageModels = new ObservableCollection<MapCoordinates>();
        public ObservableCollection<MapCoordinates> MapPageModels { get => _mapPageModels; set { _mapPageModels = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Mileage is text. Nothing here parses or checks it, so the caller must set
        /// MileageEntryBordercolor and IsMileageErrorVisible.
        /// </summary>
        string _mileage;
        public string Mileage { get => _mileage; set { _mileage = value; RaisePropertyChanged(); } }
        string _mileageEntryBordercolor;
        public string MileageEntryBordercolor { get => _mileageEntryBordercolor; set { _mileageEntryBordercolor = value; RaisePropertyChanged(); } }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set { _nextButtonColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The four yes/no strings store what the view binds for the PM and vehicle answers.
        /// Setting one does not clear its partner.
        /// </summary>
        string _noPMRadioButtonSelected;
        public string NoPMRadioButtonSelected { get => _noPMRadioButtonSelected; set { _noPMRadioButtonSelected = value; RaisePropertyChanged(); } }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set { _noRadioButtonSelected = value; RaisePropertyChanged(); } }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; RaisePropertyChanged(); } }
        string _placeHolderTrailerOrTractor;
        public string PlaceHolderTrailerOrTractor { get => _placeHolderTrailerOrTractor; set { _placeHolderTrailerOrTractor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// PMErrorMessage and IsPMErrorVisible are separate, so setting the text does not change
        /// the flag.
        /// </summary>
        string _pMErrorMessage;
        public string PMErrorMessage { get => _pMErrorMessage; set { _pMErrorMessage = value; RaisePropertyChanged(); } }
        string _priorDefectsText;
        public string PriorDefectsText { get => _priorDefectsText; set { _priorDefectsText = value; RaisePropertyChanged(); } }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SearchImage holds a string, not an image object. SearchVehicleText is likewise plain
        /// text, and no search runs when it changes.
        /// </summary>
        string _searchImage;
        public string SearchImage { get => _searchImage; set { _searchImage = value; RaisePropertyChanged(); } }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set { _searchVehicleText = value; RaisePropertyChanged(); } }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set { _showBusinessName = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set { _submitButtonColor = value; RaisePropertyChanged(); } }
        string _trailerOrTractor;
        public string TrailerOrTractor { get => _trailerOrTractor; set { _trailerOrTractor = value; RaisePropertyChanged(); } }
        string _trailerOrTractorQuestion;
        public string TrailerOrTractorQuestion { get => _trailerOrTractorQuestion; set { _trailerOrTractorQuestion = value; RaisePropertyChanged(); } }
        string _userCellPhone;
        public string UserCellPhone { get => _userCellPhone; set { _userCellPhone = value; RaisePropertyChanged(); } }
        string _userEmail;
        public string UserEmail { get => _userEmail; set { _userEmail = value; RaisePropertyChanged(); } }
        /// <summary>
        /// VehicleAttachedSelected starts false, so false on its own cannot be told apart from
        /// never answered. VehicleAttachedErrorVisible is the separate flag for the error.
        /// </summary>
        bool _vehicleAttachedErrorVisible;
        public bool VehicleAttachedErrorVisible { get => _vehicleAttachedErrorVisible; set { _vehicleAttachedErrorVisible = value; RaisePropertyChanged(); } }
        string _vehicleAttachedQuestion;
        public string VehicleAttachedQuestion { get => _vehicleAttachedQuestion; set { _vehicleAttachedQuestion = value; RaisePropertyChanged(); } }
        bool _vehicleAttachedSelected;
        public bool VehicleAttachedSelected { get => _vehicleAttachedSelected; set { _vehicleAttachedSelected = value; RaisePropertyChanged(); } }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set { _vehicleNumber = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The tasks are an ObservableCollection here but a List in the contact and inspection
        /// models, so passing them between the models needs a conversion.
        /// </summary>
        ObservableCollection<VehiclePMTask> _vehiclePMTasks = new ObservableCollection<VehiclePMTask>();
        public ObservableCollection<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set { _vehiclePMTasks = value; RaisePropertyChanged(); } }
        string _yesPMRadioButtonSelected;
        public string YesPMRadioButtonSelected { get => _yesPMRadioButtonSelected; set { _yesPMRadioButtonSelected = value; RaisePropertyChanged(); } }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set { _yesRadioButtonSelected = value; RaisePropertyChanged(); } }
    }
}
