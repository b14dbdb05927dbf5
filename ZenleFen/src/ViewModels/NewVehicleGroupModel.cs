/*
 * Holds the bindable state of a page that builds or edits a vehicle group: the vehicles offered,
 * search text, selection lists and indexes, and the vehicles to add and delete. Every setter
 * assigns its field and then raises PropertyChanged with the property name, without comparing
 * values. Collections and strings start null, and integers start at 0, until something sets them.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the new or edited vehicle group: the vehicles to pick from and the picked ones.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NewVehicleGroupModel : ObservableBase
    {
        /// <summary>
        /// AddVehicles and DeleteVehicles are plain List&lt;T&gt;, so adding to or removing from
        /// them raises nothing. Bound views see a change only when a new list is assigned to the
        /// property.
        /// </summary>
        List<AddVehicles> _addVehicles;
        public List<AddVehicles> AddVehicles { get => _addVehicles; set { _addVehicles = value; RaisePropertyChanged(); } }
        List<DeleteVehicles> _deleteVehicles;
        public List<DeleteVehicles> DeleteVehicles { get => _deleteVehicles; set { _deleteVehicles = value; RaisePropertyChanged(); } }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set { _isNoDataFound = value; RaisePropertyChanged(); } }
        List<string> _listLocationName;
        public List<string> ListLocationName { get => _listLocationName; set { _listLocationName = value; RaisePropertyChanged(); } }
        List<string> _listVinType;
        public List<string> ListVinType { get => _listVinType; set { _listVinType = value; RaisePropertyChanged(); } }
        string _newGroupNameText;
        public string NewGroupNameText { get => _newGroupNameText; set { _newGroupNameText = value; RaisePropertyChanged(); } }
        /// <summary>
        /// NewVehicleList, ScheduleServiceList and ScheduleServiceSortList are three independent
        /// collections. Assigning one does not change the others, and each is null until set.
        /// </summary>
        ObservableCollection<VehicleInformation> _newVehicleList;
        public ObservableCollection<VehicleInformation> NewVehicleList { get => _newVehicleList; set { _newVehicleList = value; RaisePropertyChanged(); } }
        ObservableCollection<VehicleInformation> _scheduleServiceList;
        public ObservableCollection<VehicleInformation> ScheduleServiceList { get => _scheduleServiceList; set { _scheduleServiceList = value; RaisePropertyChanged(); } }
        ObservableCollection<VehicleInformation> _scheduleServiceSortList;
        public ObservableCollection<VehicleInformation> ScheduleServiceSortList { get => _scheduleServiceSortList; set { _scheduleServiceSortList = value; RaisePropertyChanged(); } }
        string _searchImage;
        public string SearchImage { get => _searchImage; set { _searchImage = value; RaisePropertyChanged(); } }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set { _searchVehicleText = value; RaisePropertyChanged(); } }
        string _selectedDateType;
        public string SelectedDateType { get => _selectedDateType; set { _selectedDateType = value; RaisePropertyChanged(); } }
        int _selectedIndex;
        public int SelectedIndex { get => _selectedIndex; set { _selectedIndex = value; RaisePropertyChanged(); } }
        int _selectedPickerDateTypeIndex;
        public int SelectedPickerDateTypeIndex { get => _selectedPickerDateTypeIndex; set { _selectedPickerDateTypeIndex = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SelectedVinType and SelectedVinTypeIndex are separate fields with no link in this class,
        /// so keeping them in step with each other and with ListVinType is left to the code that
        /// sets them.
        /// </summary>
        string _selectedVinType;
        public string SelectedVinType { get => _selectedVinType; set { _selectedVinType = value; RaisePropertyChanged(); } }
        int _selectedVinTypeIndex;
        public int SelectedVinTypeIndex { get => _selectedVinTypeIndex; set { _selectedVinTypeIndex = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The field is public, so writing showBusyIndicator directly changes the value without
        /// raising PropertyChanged. Only assignments through ShowBusyIndicator update bound views.
        /// </summary>
        public bool showBusyIndicator;
        public bool ShowBusyIndicator { get => showBusyIndicator; set { showBusyIndicator = value; RaisePropertyChanged(); } }
        bool _showLeftColumn;
        public bool ShowLeftColumn { get => _showLeftColumn; set { _showLeftColumn = value; RaisePropertyChanged(); } }
        UnitInformation _unitInfo;
        public UnitInformation UnitInfo { get => _unitInfo; set { _unitInfo = value; RaisePropertyChanged(); } }
    }
}
