/*
 * Holds the bindable state of the inspection being filled in and splits its items into sections.
 * Assigning InspectionItems is the one setter that does work beyond notifying. It links each
 * item's positions and complaints to the item's id, then rebuilds the FrontEngine, Coupling, InCab
 * and Trailer lists by item Type. The other settable properties only store their value and notify.
 */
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
        public UnitAppointment Appointment { get => _appointment; set { _appointment = value; RaisePropertyChanged(); } }
        List<Item> _coupling;
        public List<Item> Coupling { get => _coupling; set { _coupling = value; RaisePropertyChanged(); } }
        ObservableCollection<Defect> _currentInspectionDefects;
        public ObservableCollection<Defect> CurrentInspectionDefects { get => _currentInspectionDefects; set { _currentInspectionDefects = value; RaisePropertyChanged(); } }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set { _driverVehicleInfoList = value; RaisePropertyChanged(); } }
        List<EldDefect> _eldDefects;
        public List<EldDefect> EldDefects { get => _eldDefects; set { _eldDefects = value; RaisePropertyChanged(); } }
        List<Item> _frontEngine;
        public List<Item> FrontEngine { get => _frontEngine; set { _frontEngine = value; RaisePropertyChanged(); } }
        List<Item> _inCab;
        public List<Item> InCab { get => _inCab; set { _inCab = value; RaisePropertyChanged(); } }
        ObservableCollection<InspectionItem> _inspectionItems;
        /// <summary>
        /// Setting the items also fills the four section lists, each item in the list of its Type,
        /// and points the item's positions and complaints back at it.
        /// </summary>
        public ObservableCollection<InspectionItem> InspectionItems
        {
            get => _inspectionItems;
            // Later changes to the assigned collection, such as Add, do not rerun this setter.
            // Items added that way get no parent ids and join no section list.
            set
            {
                _inspectionItems = value;
                // This is raised before the loop and before the section lists are rebuilt, so a
                // handler for InspectionItems still reads the previous section lists.
                RaisePropertyChanged();
                // A null collection is replaced by an empty one only for this loop, so null skips
                // the loop without throwing.
                foreach (var item in value ?? new ObservableCollection<InspectionItem>())
                {
                    // The ?. operator skips items whose positions or complaints are null. For
                    // example, an item with id 7 and two positions leaves both positions with
                    // parentId 7.
                    item.positions?.ForEach(p => p.parentId = item.id);
                    item.complaints?.ForEach(c => c.parentId = item.id);
                }
                // Each of these four lines sets a property and raises its own notification, in
                // this order. A null collection makes all four lists null. An item whose Type is
                // none of the four stays in InspectionItems but appears in no section list.
                FrontEngine = value?.Where(i => i.Type == eDVIRType.FrontAndEngine).ToList<Item>();
                Coupling = value?.Where(i => i.Type == eDVIRType.Coupling).ToList<Item>();
                InCab = value?.Where(i => i.Type == eDVIRType.InCab).ToList<Item>();
                Trailer = value?.Where(i => i.Type == eDVIRType.Trailer).ToList<Item>();
            }
        }

        /// <summary>
        /// Computed on each read, with no backing field. A null Trailer gives null &gt; 0, which is
        /// false, and an empty list is also false; one or more trailer items gives true.
        /// </summary>
        public bool IsTrailerTabVisible => Trailer?.Count > 0;
        ObservableCollection<Defect> _lastInspectionDefects;
        public ObservableCollection<Defect> LastInspectionDefects { get => _lastInspectionDefects; set { _lastInspectionDefects = value; RaisePropertyChanged(); } }
        string _mileage;
        public string Mileage { get => _mileage; set { _mileage = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set { _submitButtonColor = value; RaisePropertyChanged(); } }
        List<Item> _trailer;
        public List<Item> Trailer { get => _trailer; set { _trailer = value; RaisePropertyChanged(); } }
        bool _useUpcomingAppointment;
        public bool UseUpcomingAppointment { get => _useUpcomingAppointment; set { _useUpcomingAppointment = value; RaisePropertyChanged(); } }
        List<VehiclePMTask> _vehiclePMTasks;
        public List<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set { _vehiclePMTasks = value; RaisePropertyChanged(); } }
    }
}
