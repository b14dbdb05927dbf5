using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;
using System.Linq;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the inspection itself: the items per section and the defects found.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class eDVIRInspectionModel : ObservableBase
    {
        UnitAppointment _appointment;
        public UnitAppointment Appointment { get => _appointment; set => SetProperty(ref _appointment, value); }
        List<Item> _coupling;
        public List<Item> Coupling { get => _coupling; set => SetProperty(ref _coupling, value); }
        ObservableCollection<Defect> _currentInspectionDefects;
        public ObservableCollection<Defect> CurrentInspectionDefects { get => _currentInspectionDefects; set => SetProperty(ref _currentInspectionDefects, value); }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set => SetProperty(ref _driverVehicleInfoList, value); }
        List<EldDefect> _eldDefects;
        public List<EldDefect> EldDefects { get => _eldDefects; set => SetProperty(ref _eldDefects, value); }
        List<Item> _frontEngine;
        public List<Item> FrontEngine { get => _frontEngine; set => SetProperty(ref _frontEngine, value); }
        List<Item> _inCab;
        public List<Item> InCab { get => _inCab; set => SetProperty(ref _inCab, value); }
        ObservableCollection<InspectionItem> _inspectionItems;
        /// <summary>
        /// Setting the items also fills the four section lists, each item in the list of its Type,
        /// and points the item's positions and complaints back at it.
        /// </summary>
        public ObservableCollection<InspectionItem> InspectionItems
        {
            get => _inspectionItems;
            set
            {
                SetProperty(ref _inspectionItems, value);
                foreach (var item in value ?? new ObservableCollection<InspectionItem>())
                {
                    item.positions?.ForEach(p => p.parentId = item.id);
                    item.complaints?.ForEach(c => c.parentId = item.id);
                }
                FrontEngine = value?.Where(i => i.Type == eDVIRType.FrontAndEngine).ToList<Item>();
                Coupling = value?.Where(i => i.Type == eDVIRType.Coupling).ToList<Item>();
                InCab = value?.Where(i => i.Type == eDVIRType.InCab).ToList<Item>();
                Trailer = value?.Where(i => i.Type == eDVIRType.Trailer).ToList<Item>();
            }
        }

        public bool IsTrailerTabVisible => Trailer?.Count > 0;
        ObservableCollection<Defect> _lastInspectionDefects;
        public ObservableCollection<Defect> LastInspectionDefects { get => _lastInspectionDefects; set => SetProperty(ref _lastInspectionDefects, value); }
        string _mileage;
        public string Mileage { get => _mileage; set => SetProperty(ref _mileage, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set => SetProperty(ref _submitButtonColor, value); }
        List<Item> _trailer;
        public List<Item> Trailer { get => _trailer; set => SetProperty(ref _trailer, value); }
        bool _useUpcomingAppointment;
        public bool UseUpcomingAppointment { get => _useUpcomingAppointment; set => SetProperty(ref _useUpcomingAppointment, value); }
        List<VehiclePMTask> _vehiclePMTasks;
        public List<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set => SetProperty(ref _vehiclePMTasks, value); }
    }
}
