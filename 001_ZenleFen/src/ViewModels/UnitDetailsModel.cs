using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;
using System.Linq;
using ZenleFen.Resources;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the fleet list (View Fleet, groups, fuel receipts, eDVIR vehicle selection): the
    /// vehicles, filters and sharing.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UnitDetailsModel : ObservableBase
    {
        bool _showShareGroupPopUp;
        public bool ShowShareGroupPopUp { get => _showShareGroupPopUp; set => SetProperty(ref _showShareGroupPopUp, value); }
        UnitAppointment _appointment;
        public UnitAppointment Appointment { get => _appointment; set => SetProperty(ref _appointment, value); }
        bool _barCodeImageIsVisible;
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set => SetProperty(ref _barCodeImageIsVisible, value); }
        int _defaultIndex;
        public int DefaultIndex { get => _defaultIndex; set => SetProperty(ref _defaultIndex, value); }
        List<EldDefect> _eldDefects;
        public List<EldDefect> EldDefects { get => _eldDefects; set => SetProperty(ref _eldDefects, value); }
        Color _emailDisabledColor;
        public Color EmailDisabledColor { get => _emailDisabledColor; set => SetProperty(ref _emailDisabledColor, value); }

        /// <summary>
        /// The page query of the first vehicle request, sorted by the selected display type and then
        /// location. A search of three or more characters looks in every display field; otherwise only
        /// vehicles with the selected field set are asked for.
        /// </summary>
        public string GetPageQuery()
        {
            var searchFields = new Dictionary<string, string>()
            {
                { ResourceFile.VINText, "UnitSummary.VehicleVin" },
                { ResourceFile.VehicleNumberText, "UnitSummary.UnitNumber" },
                { ResourceFile.VehicleNameText, "UnitSummary.CustomerUnitNumber" },
                { ResourceFile.VehicleTagText, "UnitDetail.VehicleLicenseTag" }
            };
            string field = SelectedVinType != null && searchFields.ContainsKey(SelectedVinType) ? searchFields[SelectedVinType] : null;
            string orderBy = $"{(field != null ? field + " ASC" : string.Empty)}, UnitSummary.locationName ASC";
            string filter = string.Empty;
            if (!string.IsNullOrEmpty(SearchVehicleText) && SearchVehicleText.Trim().Length >= 3)
            {
                string searchText = SearchVehicleText.Trim().Replace("'", string.Empty);
                filter = string.Join(" OR ", searchFields.Values.Select(f => $"({f}!= null AND {f}.ToLower().Contains('{searchText}'.ToLower()))"));
            }
            else if (field != null)
            {
                filter = $"{field}!=''";
            }
            return string.Format(ResourceFile.PageQuery, orderBy, filter);
        }
        int _groupId;
        public int GroupId { get => _groupId; set => SetProperty(ref _groupId, value); }
        string _groupName;
        public string GroupName { get => _groupName; set => SetProperty(ref _groupName, value); }
        bool _hasPreviousInspections;
        public bool HasPreviousInspections { get => _hasPreviousInspections; set => SetProperty(ref _hasPreviousInspections, value); }
        bool _hideShareEmailInput;
        public bool HideShareEmailInput { get => _hideShareEmailInput; set => SetProperty(ref _hideShareEmailInput, value); }
        bool _hideSharePhoneInput;
        public bool HideSharePhoneInput { get => _hideSharePhoneInput; set => SetProperty(ref _hideSharePhoneInput, value); }
        ObservableCollection<InspectionItem> _inspectionItems;
        public ObservableCollection<InspectionItem> InspectionItems { get => _inspectionItems; set => SetProperty(ref _inspectionItems, value); }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set => SetProperty(ref _isLoginInthisPage, value); }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set => SetProperty(ref _isNoDataFound, value); }
        bool _isShareGroupLayoutVisible;
        public bool IsShareGroupLayoutVisible { get => _isShareGroupLayoutVisible; set => SetProperty(ref _isShareGroupLayoutVisible, value); }
        bool _isVisibleMyGroupsButton;
        public bool IsVisibleMyGroupsButton { get => _isVisibleMyGroupsButton; set => SetProperty(ref _isVisibleMyGroupsButton, value); }
        bool _isVisibleMyScanButton;
        public bool IsVisibleMyScanButton { get => _isVisibleMyScanButton; set => SetProperty(ref _isVisibleMyScanButton, value); }
        Inspection _lastInspection;
        public Inspection LastInspection { get => _lastInspection; set => SetProperty(ref _lastInspection, value); }
        ObservableCollection<Defect> _lastInspectionDefects;
        public ObservableCollection<Defect> LastInspectionDefects { get => _lastInspectionDefects; set => SetProperty(ref _lastInspectionDefects, value); }
        List<string> _listDateType;
        public List<string> ListDateType { get => _listDateType; set => SetProperty(ref _listDateType, value); }
        List<string> _listLocationName;
        public List<string> ListLocationName { get => _listLocationName; set => SetProperty(ref _listLocationName, value); }
        Thickness _listmargin;
        public Thickness Listmargin { get => _listmargin; set => SetProperty(ref _listmargin, value); }
        double _listViewHeight;
        public double ListViewHeight { get => _listViewHeight; set => SetProperty(ref _listViewHeight, value); }
        List<string> _listVinType;
        public List<string> ListVinType { get => _listVinType; set => SetProperty(ref _listVinType, value); }
        Color _phoneDisabledColor;
        public Color PhoneDisabledColor { get => _phoneDisabledColor; set => SetProperty(ref _phoneDisabledColor, value); }
        FuelReceiptResults _receipts;
        public FuelReceiptResults Receipts { get => _receipts; set => SetProperty(ref _receipts, value); }
        string _role;
        public string Role { get => _role; set => SetProperty(ref _role, value); }
        ObservableCollection<VehicleInformation> _scheduleServiceList;
        public ObservableCollection<VehicleInformation> ScheduleServiceList { get => _scheduleServiceList; set => SetProperty(ref _scheduleServiceList, value); }
        ObservableCollection<VehicleInformation> _scheduleServiceSortList;
        public ObservableCollection<VehicleInformation> ScheduleServiceSortList { get => _scheduleServiceSortList; set => SetProperty(ref _scheduleServiceSortList, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        string _searchImage;
        public string SearchImage { get => _searchImage; set => SetProperty(ref _searchImage, value); }
        Rectangle _searchLayoutBounds;
        public Rectangle SearchLayoutBounds { get => _searchLayoutBounds; set => SetProperty(ref _searchLayoutBounds, value); }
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
        int _selectIndex;
        public int SelectIndex { get => _selectIndex; set => SetProperty(ref _selectIndex, value); }
        string _shareEmail;
        public string ShareEmail { get => _shareEmail; set => SetProperty(ref _shareEmail, value); }
        Color _shareGroupButtonColor;
        public Color ShareGroupButtonColor { get => _shareGroupButtonColor; set => SetProperty(ref _shareGroupButtonColor, value); }
        string _shareGroupQuestion;
        public string ShareGroupQuestion { get => _shareGroupQuestion; set => SetProperty(ref _shareGroupQuestion, value); }
        string _sharePhone;
        public string SharePhone { get => _sharePhone; set => SetProperty(ref _sharePhone, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        bool _showHeader;
        public bool ShowHeader { get => _showHeader; set => SetProperty(ref _showHeader, value); }
        bool _showLeftColumn;
        public bool ShowLeftColumn { get => _showLeftColumn; set => SetProperty(ref _showLeftColumn, value); }
        UnitInformation _unitInfo;
        public UnitInformation UnitInfo { get => _unitInfo; set => SetProperty(ref _unitInfo, value); }
        List<VehiclePMTask> _vehiclePMTasks;
        public List<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set => SetProperty(ref _vehiclePMTasks, value); }
    }
}
