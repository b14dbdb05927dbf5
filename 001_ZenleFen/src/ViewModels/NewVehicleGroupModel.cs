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
        List<AddVehicles> _addVehicles;
        public List<AddVehicles> AddVehicles { get => _addVehicles; set => SetProperty(ref _addVehicles, value); }
        List<DeleteVehicles> _deleteVehicles;
        public List<DeleteVehicles> DeleteVehicles { get => _deleteVehicles; set => SetProperty(ref _deleteVehicles, value); }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set => SetProperty(ref _isNoDataFound, value); }
        List<string> _listLocationName;
        public List<string> ListLocationName { get => _listLocationName; set => SetProperty(ref _listLocationName, value); }
        List<string> _listVinType;
        public List<string> ListVinType { get => _listVinType; set => SetProperty(ref _listVinType, value); }
        string _newGroupNameText;
        public string NewGroupNameText { get => _newGroupNameText; set => SetProperty(ref _newGroupNameText, value); }
        ObservableCollection<VehicleInformation> _newVehicleList;
        public ObservableCollection<VehicleInformation> NewVehicleList { get => _newVehicleList; set => SetProperty(ref _newVehicleList, value); }
        ObservableCollection<VehicleInformation> _scheduleServiceList;
        public ObservableCollection<VehicleInformation> ScheduleServiceList { get => _scheduleServiceList; set => SetProperty(ref _scheduleServiceList, value); }
        ObservableCollection<VehicleInformation> _scheduleServiceSortList;
        public ObservableCollection<VehicleInformation> ScheduleServiceSortList { get => _scheduleServiceSortList; set => SetProperty(ref _scheduleServiceSortList, value); }
        string _searchImage;
        public string SearchImage { get => _searchImage; set => SetProperty(ref _searchImage, value); }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set => SetProperty(ref _searchVehicleText, value); }
        string _selectedDateType;
        public string SelectedDateType { get => _selectedDateType; set => SetProperty(ref _selectedDateType, value); }
        int _selectedIndex;
        public int SelectedIndex { get => _selectedIndex; set => SetProperty(ref _selectedIndex, value); }
        int _selectedPickerDateTypeIndex;
        public int SelectedPickerDateTypeIndex { get => _selectedPickerDateTypeIndex; set => SetProperty(ref _selectedPickerDateTypeIndex, value); }
        string _selectedVinType;
        public string SelectedVinType { get => _selectedVinType; set => SetProperty(ref _selectedVinType, value); }
        int _selectedVinTypeIndex;
        public int SelectedVinTypeIndex { get => _selectedVinTypeIndex; set => SetProperty(ref _selectedVinTypeIndex, value); }
        public bool showBusyIndicator;
        public bool ShowBusyIndicator { get => showBusyIndicator; set => SetProperty(ref showBusyIndicator, value); }
        bool _showLeftColumn;
        public bool ShowLeftColumn { get => _showLeftColumn; set => SetProperty(ref _showLeftColumn, value); }
        UnitInformation _unitInfo;
        public UnitInformation UnitInfo { get => _unitInfo; set => SetProperty(ref _unitInfo, value); }
    }
}
