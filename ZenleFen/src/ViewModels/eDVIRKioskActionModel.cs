/*
 * Holds the bindable state of the kiosk action page: the appointment, the vehicle and trailer
 * numbers, the current defects, the scanned vehicle list and the last Inspection. Each setter
 * stores its field and calls RaisePropertyChanged without checking for an unchanged value, and no
 * property updates another.
 */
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
        public UnitAppointment Appointment { get => _appointment; set { _appointment = value; RaisePropertyChanged(); } }
        ObservableCollection<Defect> _currentInspectionDefects;
        public ObservableCollection<Defect> CurrentInspectionDefects { get => _currentInspectionDefects; set { _currentInspectionDefects = value; RaisePropertyChanged(); } }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set { _driverVehicleInfoList = value; RaisePropertyChanged(); } }
        Inspection _lastInspection;
        public Inspection LastInspection { get => _lastInspection; set { _lastInspection = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The trailer and vehicle numbers are plain strings, null until assigned. This class does
        /// not take them from LastInspection or the vehicle list.
        /// </summary>
        string _trailerNumber;
        public string TrailerNumber { get => _trailerNumber; set { _trailerNumber = value; RaisePropertyChanged(); } }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set { _vehicleNumber = value; RaisePropertyChanged(); } }
    }
}
