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
        public string AccountManager { get => _accountManager; set => SetProperty(ref _accountManager, value); }
        InspectionHistory _allInspections;
        public InspectionHistory AllInspections { get => _allInspections; set => SetProperty(ref _allInspections, value); }
        CustomPin _alrarelPin;
        public CustomPin AlrarelPin { get => _alrarelPin; set => SetProperty(ref _alrarelPin, value); }
        string _alrarelVehicleNumber;
        public string AlrarelVehicleNumber { get => _alrarelVehicleNumber; set => SetProperty(ref _alrarelVehicleNumber, value); }
        string _alrarelVIN;
        public string AlrarelVIN { get => _alrarelVIN; set => SetProperty(ref _alrarelVIN, value); }
        string _appointmentText;
        public string AppointmentText { get => _appointmentText; set => SetProperty(ref _appointmentText, value); }
        string _axleCount;
        public string AxleCount { get => _axleCount; set => SetProperty(ref _axleCount, value); }
        string _city;
        public string City { get => _city; set => SetProperty(ref _city, value); }
        string _currentMileage;
        public string CurrentMileage { get => _currentMileage; set => SetProperty(ref _currentMileage, value); }
        string _cylinders;
        public string Cylinders { get => _cylinders; set => SetProperty(ref _cylinders, value); }
        DomicileLocation _domicilelocation;
        public DomicileLocation Domicilelocation { get => _domicilelocation; set => SetProperty(ref _domicilelocation, value); }
        ImageSource _eDVIRImage;
        public ImageSource eDVIRImage { get => _eDVIRImage; set => SetProperty(ref _eDVIRImage, value); }
        string _engineHP;
        public string EngineHP { get => _engineHP; set => SetProperty(ref _engineHP, value); }
        string _engineLife;
        public string EngineLife { get => _engineLife; set => SetProperty(ref _engineLife, value); }
        string _engineMake;
        public string EngineMake { get => _engineMake; set => SetProperty(ref _engineMake, value); }
        string _engineModel;
        public string EngineModel { get => _engineModel; set => SetProperty(ref _engineModel, value); }
        string _frontTireSize;
        public string FrontTireSize { get => _frontTireSize; set => SetProperty(ref _frontTireSize, value); }
        string _gearRatio;
        public string GearRatio { get => _gearRatio; set => SetProperty(ref _gearRatio, value); }
        string _gvw;
        public string Gvw { get => _gvw; set => SetProperty(ref _gvw, value); }
        string _headerText;
        public string HeaderText { get => _headerText; set => SetProperty(ref _headerText, value); }
        List<Inspection> _inspectionHistory;
        public List<Inspection> InspectionHistory { get => _inspectionHistory; set => SetProperty(ref _inspectionHistory, value); }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set => SetProperty(ref _isBodyVisible, value); }
        bool _iseDVIRVisible;
        public bool IseDVIRVisible { get => _iseDVIRVisible; set => SetProperty(ref _iseDVIRVisible, value); }
        bool _isFromeDVIR;
        public bool IsFromeDVIR { get => _isFromeDVIR; set => SetProperty(ref _isFromeDVIR, value); }
        bool _isLocationOn;
        public bool IsLocationOn { get => _isLocationOn; set => SetProperty(ref _isLocationOn, value); }
        bool _isNextAppointmentVisible;
        public bool IsNextAppointmentVisible { get => _isNextAppointmentVisible; set => SetProperty(ref _isNextAppointmentVisible, value); }
        bool _isScheduleServiceVisible;
        public bool IsScheduleServiceVisible { get => _isScheduleServiceVisible; set => SetProperty(ref _isScheduleServiceVisible, value); }
        bool _isServiceVisible;
        public bool IsServiceVisible { get => _isServiceVisible; set => SetProperty(ref _isServiceVisible, value); }
        bool _isVehcileInfoStackVisible;
        public bool IsVehcileInfoStackVisible { get => _isVehcileInfoStackVisible; set => SetProperty(ref _isVehcileInfoStackVisible, value); }
        string _lastServiceDate;
        public string LastServiceDate { get => _lastServiceDate; set => SetProperty(ref _lastServiceDate, value); }
        string _leaseExpirationDate;
        public string LeaseExpirationDate { get => _leaseExpirationDate; set => SetProperty(ref _leaseExpirationDate, value); }
        string _leaseTerm;
        public string LeaseTerm { get => _leaseTerm; set => SetProperty(ref _leaseTerm, value); }
        string _locationaddress;
        public string Locationaddress { get => _locationaddress; set => SetProperty(ref _locationaddress, value); }
        string _locationName;
        public string LocationName { get => _locationName; set => SetProperty(ref _locationName, value); }
        ObservableCollection<VehicleInfoModel> _mapPageModels;
        public ObservableCollection<VehicleInfoModel> MapPageModels { get => _mapPageModels; set => SetProperty(ref _mapPageModels, value); }
        Map _myMap;
        public Map MyMap { get => _myMap; set => SetProperty(ref _myMap, value); }
        string _nextAppointment;
        public string NextAppointment { get => _nextAppointment; set => SetProperty(ref _nextAppointment, value); }
        string _nextServiceDate;
        public string NextServiceDate { get => _nextServiceDate; set => SetProperty(ref _nextServiceDate, value); }
        string _rearTireSize;
        public string RearTireSize { get => _rearTireSize; set => SetProperty(ref _rearTireSize, value); }
        ImageSource _serviceImage;
        public ImageSource ServiceImage { get => _serviceImage; set => SetProperty(ref _serviceImage, value); }
        string _shopPhone;
        public string ShopPhone { get => _shopPhone; set => SetProperty(ref _shopPhone, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        string _street;
        public string Street { get => _street; set => SetProperty(ref _street, value); }
        string _suspensionMake;
        public string SuspensionMake { get => _suspensionMake; set => SetProperty(ref _suspensionMake, value); }
        string _suspensionModel;
        public string SuspensionModel { get => _suspensionModel; set => SetProperty(ref _suspensionModel, value); }
        string _suspensionType;
        public string SuspensionType { get => _suspensionType; set => SetProperty(ref _suspensionType, value); }
        string _tag;
        public string Tag { get => _tag; set => SetProperty(ref _tag, value); }
        string _tagExpiration;
        public string TagExpiration { get => _tagExpiration; set => SetProperty(ref _tagExpiration, value); }
        string _transmissionMake;
        public string TransmissionMake { get => _transmissionMake; set => SetProperty(ref _transmissionMake, value); }
        string _transmissionModel;
        public string TransmissionModel { get => _transmissionModel; set => SetProperty(ref _transmissionModel, value); }
        string _transmissionSpeed;
        public string TransmissionSpeed { get => _transmissionSpeed; set => SetProperty(ref _transmissionSpeed, value); }
        string _vehicleDetailsText;
        public string VehicleDetailsText { get => _vehicleDetailsText; set => SetProperty(ref _vehicleDetailsText, value); }
        ImageSource _vehicleInfoImage;
        public ImageSource VehicleInfoImage { get => _vehicleInfoImage; set => SetProperty(ref _vehicleInfoImage, value); }
        VehicleInformation _vehicleInformation;
        public VehicleInformation VehicleInformation { get => _vehicleInformation; set => SetProperty(ref _vehicleInformation, value); }
        string _vehicleName;
        public string VehicleName { get => _vehicleName; set => SetProperty(ref _vehicleName, value); }
        string _vehicleYearMakeModel;
        public string VehicleYearMakeModel { get => _vehicleYearMakeModel; set => SetProperty(ref _vehicleYearMakeModel, value); }
        ObservableCollection<WorkflowDate> _workflowDates;
        public ObservableCollection<WorkflowDate> WorkflowDates { get => _workflowDates; set => SetProperty(ref _workflowDates, value); }
        int _workflowStepActive;
        public int WorkflowStepActive { get => _workflowStepActive; set => SetProperty(ref _workflowStepActive, value); }
        ObservableCollection<WorkflowStep> _workflowSteps;
        public ObservableCollection<WorkflowStep> WorkflowSteps { get => _workflowSteps; set => SetProperty(ref _workflowSteps, value); }
    }
}
