using System.Collections.ObjectModel;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the kiosk action page: the vehicle, its trailer and last inspection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class eDVIRKioskActionModel : ObservableBase
    {
        UnitAppointment _appointment;
        public UnitAppointment Appointment { get => _appointment; set => SetProperty(ref _appointment, value); }
        ObservableCollection<Defect> _currentInspectionDefects;
        public ObservableCollection<Defect> CurrentInspectionDefects { get => _currentInspectionDefects; set => SetProperty(ref _currentInspectionDefects, value); }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set => SetProperty(ref _driverVehicleInfoList, value); }
        Inspection _lastInspection;
        public Inspection LastInspection { get => _lastInspection; set => SetProperty(ref _lastInspection, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        string _trailerNumber;
        public string TrailerNumber { get => _trailerNumber; set => SetProperty(ref _trailerNumber, value); }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set => SetProperty(ref _vehicleNumber, value); }
    }
}
