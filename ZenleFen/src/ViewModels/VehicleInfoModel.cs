/*
 * Holds the bindable state for the vehicle info page: text for the vehicle, engine, transmission,
 * suspension, tires, lease and tag; the domicile address; service and appointment details;
 * inspection history; workflow steps and dates; images; section visibility flags; and the map with
 * the models shown on it. Each setter stores the value and then raises a change notice without
 * comparing to the old value, and no property derives from another. Every boolean flag starts
 * false, so each section it controls is hidden until a caller sets it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the vehicle info page, and the vehicle's domicile on its map: the vehicle details,
    /// its workflow and inspections.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VehicleInfoModel : ObservableBase
    {
        string _accountManager;
        public string AccountManager { get => _accountManager; set { _accountManager = value; RaisePropertyChanged(); } }
        /// <summary>
        /// AllInspections is typed InspectionHistory, while a separate property below is named
        /// InspectionHistory and holds a List of Inspection. C# tells the type from the property by
        /// context. The two values are independent, so filling one does not fill the other.
        /// </summary>
        InspectionHistory _allInspections;
        public InspectionHistory AllInspections { get => _allInspections; set { _allInspections = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The pin and the two identifiers beside it are kept apart from VehicleName and the other
        /// text fields; nothing here copies values between them.
        /// </summary>
        CustomPin _alrarelPin;
        public CustomPin AlrarelPin { get => _alrarelPin; set { _alrarelPin = value; RaisePropertyChanged(); } }
        string _alrarelVehicleNumber;
        public string AlrarelVehicleNumber { get => _alrarelVehicleNumber; set { _alrarelVehicleNumber = value; RaisePropertyChanged(); } }
        string _alrarelVIN;
        public string AlrarelVIN { get => _alrarelVIN; set { _alrarelVIN = value; RaisePropertyChanged(); } }
        string _appointmentText;
        public string AppointmentText { get => _appointmentText; set { _appointmentText = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Counts and measures such as AxleCount, Cylinders, CurrentMileage, EngineHP and Gvw are
        /// strings, so they reach the view exactly as given, with no parsing, units or range check
        /// here.
        /// </summary>
        string _axleCount;
        public string AxleCount { get => _axleCount; set { _axleCount = value; RaisePropertyChanged(); } }
        string _city;
        public string City { get => _city; set { _city = value; RaisePropertyChanged(); } }
        string _currentMileage;
        public string CurrentMileage { get => _currentMileage; set { _currentMileage = value; RaisePropertyChanged(); } }
        string _cylinders;
        public string Cylinders { get => _cylinders; set { _cylinders = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Domicilelocation is an object, while Locationaddress, LocationName, City and Street are
        /// separate strings. Setting the object does not fill those strings, so each must be set
        /// for its label to change.
        /// </summary>
        DomicileLocation _domicilelocation;
        public DomicileLocation Domicilelocation { get => _domicilelocation; set { _domicilelocation = value; RaisePropertyChanged(); } }
        /// <summary>
        /// This name starts with a lowercase e, as does the e inside IseDVIRVisible and
        /// IsFromeDVIR. Binding paths must match this spelling and case exactly, or the binding
        /// finds no property.
        /// </summary>
        ImageSource _eDVIRImage;
        public ImageSource eDVIRImage { get => _eDVIRImage; set { _eDVIRImage = value; RaisePropertyChanged(); } }
        string _engineHP;
        public string EngineHP { get => _engineHP; set { _engineHP = value; RaisePropertyChanged(); } }
        string _engineLife;
        public string EngineLife { get => _engineLife; set { _engineLife = value; RaisePropertyChanged(); } }
        string _engineMake;
        public string EngineMake { get => _engineMake; set { _engineMake = value; RaisePropertyChanged(); } }
        string _engineModel;
        public string EngineModel { get => _engineModel; set { _engineModel = value; RaisePropertyChanged(); } }
        string _frontTireSize;
        public string FrontTireSize { get => _frontTireSize; set { _frontTireSize = value; RaisePropertyChanged(); } }
        string _gearRatio;
        public string GearRatio { get => _gearRatio; set { _gearRatio = value; RaisePropertyChanged(); } }
        string _gvw;
        public string Gvw { get => _gvw; set { _gvw = value; RaisePropertyChanged(); } }
        string _headerText;
        public string HeaderText { get => _headerText; set { _headerText = value; RaisePropertyChanged(); } }
        List<Inspection> _inspectionHistory;
        public List<Inspection> InspectionHistory { get => _inspectionHistory; set { _inspectionHistory = value; RaisePropertyChanged(); } }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set { _isBodyVisible = value; RaisePropertyChanged(); } }
        bool _iseDVIRVisible;
        public bool IseDVIRVisible { get => _iseDVIRVisible; set { _iseDVIRVisible = value; RaisePropertyChanged(); } }
        bool _isFromeDVIR;
        public bool IsFromeDVIR { get => _isFromeDVIR; set { _isFromeDVIR = value; RaisePropertyChanged(); } }
        bool _isLocationOn;
        public bool IsLocationOn { get => _isLocationOn; set { _isLocationOn = value; RaisePropertyChanged(); } }
        bool _isNextAppointmentVisible;
        public bool IsNextAppointmentVisible { get => _isNextAppointmentVisible; set { _isNextAppointmentVisible = value; RaisePropertyChanged(); } }
        bool _isScheduleServiceVisible;
        public bool IsScheduleServiceVisible { get => _isScheduleServiceVisible; set { _isScheduleServiceVisible = value; RaisePropertyChanged(); } }
        bool _isServiceVisible;
        public bool IsServiceVisible { get => _isServiceVisible; set { _isServiceVisible = value; RaisePropertyChanged(); } }
        bool _isVehcileInfoStackVisible;
        public bool IsVehcileInfoStackVisible { get => _isVehcileInfoStackVisible; set { _isVehcileInfoStackVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// These dates are strings, so their format is whatever the setter supplies; nothing here
        /// compares LastServiceDate with NextServiceDate or checks any date against the present.
        /// </summary>
        string _lastServiceDate;
        public string LastServiceDate { get => _lastServiceDate; set { _lastServiceDate = value; RaisePropertyChanged(); } }
        string _leaseExpirationDate;
        public string LeaseExpirationDate { get => _leaseExpirationDate; set { _leaseExpirationDate = value; RaisePropertyChanged(); } }
        string _leaseTerm;
        public string LeaseTerm { get => _leaseTerm; set { _leaseTerm = value; RaisePropertyChanged(); } }
        string _locationaddress;
        public string Locationaddress { get => _locationaddress; set { _locationaddress = value; RaisePropertyChanged(); } }
        string _locationName;
        public string LocationName { get => _locationName; set { _locationName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Each entry is a whole VehicleInfoModel, so one model can hold others for the map. Each
        /// entry raises its own notices, while replacing this collection raises this model's
        /// notice.
        /// </summary>
        ObservableCollection<VehicleInfoModel> _mapPageModels;
        public ObservableCollection<VehicleInfoModel> MapPageModels { get => _mapPageModels; set { _mapPageModels = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds the Xamarin.Forms.Maps control itself, so the model keeps a reference to that view
        /// for as long as this property is set.
        /// </summary>
        Map _myMap;
        public Map MyMap { get => _myMap; set { _myMap = value; RaisePropertyChanged(); } }
        string _nextAppointment;
        public string NextAppointment { get => _nextAppointment; set { _nextAppointment = value; RaisePropertyChanged(); } }
        string _nextServiceDate;
        public string NextServiceDate { get => _nextServiceDate; set { _nextServiceDate = value; RaisePropertyChanged(); } }
        string _rearTireSize;
        public string RearTireSize { get => _rearTireSize; set { _rearTireSize = value; RaisePropertyChanged(); } }
        ImageSource _serviceImage;
        public ImageSource ServiceImage { get => _serviceImage; set { _serviceImage = value; RaisePropertyChanged(); } }
        string _shopPhone;
        public string ShopPhone { get => _shopPhone; set { _shopPhone = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        string _street;
        public string Street { get => _street; set { _street = value; RaisePropertyChanged(); } }
        string _suspensionMake;
        public string SuspensionMake { get => _suspensionMake; set { _suspensionMake = value; RaisePropertyChanged(); } }
        string _suspensionModel;
        public string SuspensionModel { get => _suspensionModel; set { _suspensionModel = value; RaisePropertyChanged(); } }
        string _suspensionType;
        public string SuspensionType { get => _suspensionType; set { _suspensionType = value; RaisePropertyChanged(); } }
        string _tag;
        public string Tag { get => _tag; set { _tag = value; RaisePropertyChanged(); } }
        string _tagExpiration;
        public string TagExpiration { get => _tagExpiration; set { _tagExpiration = value; RaisePropertyChanged(); } }
        string _transmissionMake;
        public string TransmissionMake { get => _transmissionMake; set { _transmissionMake = value; RaisePropertyChanged(); } }
        string _transmissionModel;
        public string TransmissionModel { get => _transmissionModel; set { _transmissionModel = value; RaisePropertyChanged(); } }
        string _transmissionSpeed;
        public string TransmissionSpeed { get => _transmissionSpeed; set { _transmissionSpeed = value; RaisePropertyChanged(); } }
        string _vehicleDetailsText;
        public string VehicleDetailsText { get => _vehicleDetailsText; set { _vehicleDetailsText = value; RaisePropertyChanged(); } }
        ImageSource _vehicleInfoImage;
        public ImageSource VehicleInfoImage { get => _vehicleInfoImage; set { _vehicleInfoImage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds the source object, while the many string properties hold display text; setting it
        /// does not copy its values into those strings.
        /// </summary>
        VehicleInformation _vehicleInformation;
        public VehicleInformation VehicleInformation { get => _vehicleInformation; set { _vehicleInformation = value; RaisePropertyChanged(); } }
        string _vehicleName;
        public string VehicleName { get => _vehicleName; set { _vehicleName = value; RaisePropertyChanged(); } }
        string _vehicleYearMakeModel;
        public string VehicleYearMakeModel { get => _vehicleYearMakeModel; set { _vehicleYearMakeModel = value; RaisePropertyChanged(); } }
        /// <summary>
        /// WorkflowDates and WorkflowSteps are separate collections; nothing here keeps their
        /// lengths equal or pairs entries by position.
        /// </summary>
        ObservableCollection<WorkflowDate> _workflowDates;
        public ObservableCollection<WorkflowDate> WorkflowDates { get => _workflowDates; set { _workflowDates = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts at 0, and nothing here checks it against the count of WorkflowSteps, so a value
        /// past the end is stored without error.
        /// </summary>
        int _workflowStepActive;
        public int WorkflowStepActive { get => _workflowStepActive; set { _workflowStepActive = value; RaisePropertyChanged(); } }
        ObservableCollection<WorkflowStep> _workflowSteps;
        public ObservableCollection<WorkflowStep> WorkflowSteps { get => _workflowSteps; set { _workflowSteps = value; RaisePropertyChanged(); } }
    }
}
