/*
 * Holds bindable state for the fleet vehicle list and turns the chosen display type and search
 * text into a page query string. The setters store a value and call RaisePropertyChanged without
 * comparing. Setting SelectedVinType or SearchVehicleText therefore only records them and builds
 * no query. GetPageQuery reads those two properties at call time and fills ResourceFile.PageQuery
 * with an order clause and a filter. ShowHeader and ShowLeftColumn start true and the other flags
 * start false.
 */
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
        public bool ShowShareGroupPopUp { get => _showShareGroupPopUp; set { _showShareGroupPopUp = value; RaisePropertyChanged(); } }
        UnitAppointment _appointment;
        public UnitAppointment Appointment { get => _appointment; set { _appointment = value; RaisePropertyChanged(); } }
        bool _barCodeImageIsVisible;
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set { _barCodeImageIsVisible = value; RaisePropertyChanged(); } }
        int _defaultIndex;
        /// <summary>
        /// DefaultIndex, SelectedIndex, SelectIndex, SelectedPickerDateTypeIndex and
        /// SelectedVinTypeIndex are independent integers starting at 0. None is kept in step with
        /// SelectedVinType or SelectedDateType here.
        /// </summary>
        public int DefaultIndex { get => _defaultIndex; set { _defaultIndex = value; RaisePropertyChanged(); } }
        /// <summary>
        /// EldDefects, VehiclePMTasks and the string lists are plain Lists, so in-place changes
        /// raise no notification. InspectionItems, LastInspectionDefects and the schedule lists are
        /// observable and do raise collection events.
        /// </summary>
        List<EldDefect> _eldDefects;
        public List<EldDefect> EldDefects { get => _eldDefects; set { _eldDefects = value; RaisePropertyChanged(); } }
        Color _emailDisabledColor;
        public Color EmailDisabledColor { get => _emailDisabledColor; set { _emailDisabledColor = value; RaisePropertyChanged(); } }

        /// <summary>
        /// The page query of the first vehicle request, sorted by the selected display type and then
        /// location. A search of three or more characters looks in every display field; otherwise only
        /// vehicles with the selected field set are asked for. The filter is one term, so a group
        /// condition can be added to it with AND.
        /// </summary>
        public string GetPageQuery()
        {
            // Keys are the localized display names, so SelectedVinType must equal one of these
            // resource strings exactly (the default comparer is ordinal and case-sensitive) to
            // pick a field. If two of the resource texts were equal, the initializer's Add would
            // throw ArgumentException. The values are also the full set of fields a search looks
            // in.
            var searchFields = new Dictionary<string, string>()
            {
                { ResourceFile.VINText, "UnitSummary.VehicleVin" },
                { ResourceFile.VehicleNumberText, "UnitSummary.UnitNumber" },
                { ResourceFile.VehicleNameText, "UnitSummary.CustomerUnitNumber" },
                { ResourceFile.VehicleTagText, "UnitDetail.VehicleLicenseTag" }
            };
            // The null test comes first because ContainsKey throws on a null key. A null or
            // unknown type leaves field null, for example before any type is chosen.
            string field = SelectedVinType != null && searchFields.ContainsKey(SelectedVinType) ? searchFields[SelectedVinType] : null;
            // With the vehicle number type this gives "UnitSummary.UnitNumber ASC,
            // UnitSummary.locationName ASC". With no field the first part is empty and the result
            // is ", UnitSummary.locationName ASC", separator included.
            string orderBy = $"{(field != null ? field + " ASC" : string.Empty)}, UnitSummary.locationName ASC";
            string filter = string.Empty;
            // The length test uses the trimmed text before quotes are removed. So "a''" counts as
            // three characters and searches for "a". Whitespace-only or two-character input falls
            // through to the field filter.
            if (!string.IsNullOrEmpty(SearchVehicleText) && SearchVehicleText.Trim().Length >= 3)
            {
                // Single quotes are dropped because the text is placed inside a '...' literal
                // below; "AB'12" becomes "AB12".
                string searchText = SearchVehicleText.Trim().Replace("'", string.Empty);
                // Each field becomes one term, such as (UnitSummary.VehicleVin!= null AND
                // UnitSummary.VehicleVin.ToLower().Contains('ab12'.ToLower())). The terms are
                // joined with OR and wrapped in one outer pair of parentheses, so the whole filter
                // stays a single term. Lower-casing both sides makes the match case-insensitive,
                // and each term tests for null before lower-casing.
                filter = "(" + string.Join(" OR ", searchFields.Values.Select(f => $"({f}!= null AND {f}.ToLower().Contains('{searchText}'.ToLower()))")) + ")";
            }
            else if (field != null)
            {
                // Without a usable search, only rows whose selected field is not an empty string
                // are asked for, for example "UnitSummary.VehicleVin!=''". With neither a search
                // nor a type, filter stays empty.
                filter = $"{field}!=''";
            }
            // ResourceFile.PageQuery is used as a composite format string: orderBy goes into {0}
            // and filter into {1}.
            return string.Format(ResourceFile.PageQuery, orderBy, filter);
        }
        int _groupId;
        public int GroupId { get => _groupId; set { _groupId = value; RaisePropertyChanged(); } }
        string _groupName;
        public string GroupName { get => _groupName; set { _groupName = value; RaisePropertyChanged(); } }
        bool _hasPreviousInspections;
        public bool HasPreviousInspections { get => _hasPreviousInspections; set { _hasPreviousInspections = value; RaisePropertyChanged(); } }
        bool _hideShareEmailInput;
        public bool HideShareEmailInput { get => _hideShareEmailInput; set { _hideShareEmailInput = value; RaisePropertyChanged(); } }
        bool _hideSharePhoneInput;
        public bool HideSharePhoneInput { get => _hideSharePhoneInput; set { _hideSharePhoneInput = value; RaisePropertyChanged(); } }
        ObservableCollection<InspectionItem> _inspectionItems;
        public ObservableCollection<InspectionItem> InspectionItems { get => _inspectionItems; set { _inspectionItems = value; RaisePropertyChanged(); } }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set { _isLoginInthisPage = value; RaisePropertyChanged(); } }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set { _isNoDataFound = value; RaisePropertyChanged(); } }
        bool _isShareGroupLayoutVisible;
        public bool IsShareGroupLayoutVisible { get => _isShareGroupLayoutVisible; set { _isShareGroupLayoutVisible = value; RaisePropertyChanged(); } }
        bool _isVisibleMyGroupsButton;
        public bool IsVisibleMyGroupsButton { get => _isVisibleMyGroupsButton; set { _isVisibleMyGroupsButton = value; RaisePropertyChanged(); } }
        bool _isVisibleMyScanButton;
        public bool IsVisibleMyScanButton { get => _isVisibleMyScanButton; set { _isVisibleMyScanButton = value; RaisePropertyChanged(); } }
        Inspection _lastInspection;
        public Inspection LastInspection { get => _lastInspection; set { _lastInspection = value; RaisePropertyChanged(); } }
        ObservableCollection<Defect> _lastInspectionDefects;
        public ObservableCollection<Defect> LastInspectionDefects { get => _lastInspectionDefects; set { _lastInspectionDefects = value; RaisePropertyChanged(); } }
        List<string> _listDateType;
        public List<string> ListDateType { get => _listDateType; set { _listDateType = value; RaisePropertyChanged(); } }
        List<string> _listLocationName;
        public List<string> ListLocationName { get => _listLocationName; set { _listLocationName = value; RaisePropertyChanged(); } }
        Thickness _listmargin;
        public Thickness Listmargin { get => _listmargin; set { _listmargin = value; RaisePropertyChanged(); } }
        double _listViewHeight;
        public double ListViewHeight { get => _listViewHeight; set { _listViewHeight = value; RaisePropertyChanged(); } }
        List<string> _listVinType;
        public List<string> ListVinType { get => _listVinType; set { _listVinType = value; RaisePropertyChanged(); } }
        Color _phoneDisabledColor;
        public Color PhoneDisabledColor { get => _phoneDisabledColor; set { _phoneDisabledColor = value; RaisePropertyChanged(); } }
        FuelReceiptResults _receipts;
        public FuelReceiptResults Receipts { get => _receipts; set { _receipts = value; RaisePropertyChanged(); } }
        string _role;
        public string Role { get => _role; set { _role = value; RaisePropertyChanged(); } }
        ObservableCollection<VehicleInformation> _scheduleServiceList;
        /// <summary>
        /// ScheduleServiceList and ScheduleServiceSortList are separate collections; nothing here
        /// keeps them in step.
        /// </summary>
        public ObservableCollection<VehicleInformation> ScheduleServiceList { get => _scheduleServiceList; set { _scheduleServiceList = value; RaisePropertyChanged(); } }
        ObservableCollection<VehicleInformation> _scheduleServiceSortList;
        public ObservableCollection<VehicleInformation> ScheduleServiceSortList { get => _scheduleServiceSortList; set { _scheduleServiceSortList = value; RaisePropertyChanged(); } }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        string _searchImage;
        public string SearchImage { get => _searchImage; set { _searchImage = value; RaisePropertyChanged(); } }
        Rectangle _searchLayoutBounds;
        public Rectangle SearchLayoutBounds { get => _searchLayoutBounds; set { _searchLayoutBounds = value; RaisePropertyChanged(); } }
        string _searchVehicleText;
        /// <summary>
        /// Read by GetPageQuery; setting it only notifies and does not rebuild the query.
        /// </summary>
        public string SearchVehicleText { get => _searchVehicleText; set { _searchVehicleText = value; RaisePropertyChanged(); } }
        string _selectedDateType;
        public string SelectedDateType { get => _selectedDateType; set { _selectedDateType = value; RaisePropertyChanged(); } }
        int _selectedIndex;
        public int SelectedIndex { get => _selectedIndex; set { _selectedIndex = value; RaisePropertyChanged(); } }
        int _selectedPickerDateTypeIndex;
        public int SelectedPickerDateTypeIndex { get => _selectedPickerDateTypeIndex; set { _selectedPickerDateTypeIndex = value; RaisePropertyChanged(); } }
        string _selectedVinType;
        /// <summary>
        /// GetPageQuery maps this text, not SelectedVinTypeIndex, to a field.
        /// </summary>
        public string SelectedVinType { get => _selectedVinType; set { _selectedVinType = value; RaisePropertyChanged(); } }
        int _selectedVinTypeIndex;
        public int SelectedVinTypeIndex { get => _selectedVinTypeIndex; set { _selectedVinTypeIndex = value; RaisePropertyChanged(); } }
        int _selectIndex;
        public int SelectIndex { get => _selectIndex; set { _selectIndex = value; RaisePropertyChanged(); } }
        string _shareEmail;
        public string ShareEmail { get => _shareEmail; set { _shareEmail = value; RaisePropertyChanged(); } }
        Color _shareGroupButtonColor;
        public Color ShareGroupButtonColor { get => _shareGroupButtonColor; set { _shareGroupButtonColor = value; RaisePropertyChanged(); } }
        string _shareGroupQuestion;
        public string ShareGroupQuestion { get => _shareGroupQuestion; set { _shareGroupQuestion = value; RaisePropertyChanged(); } }
        string _sharePhone;
        public string SharePhone { get => _sharePhone; set { _sharePhone = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        // The fleet page opens at the top of its list, where the header and search show; scrolling up hides them.
        bool _showHeader = true;
        public bool ShowHeader { get => _showHeader; set { _showHeader = value; RaisePropertyChanged(); } }
        bool _showLeftColumn = true;
        public bool ShowLeftColumn { get => _showLeftColumn; set { _showLeftColumn = value; RaisePropertyChanged(); } }
        UnitInformation _unitInfo;
        public UnitInformation UnitInfo { get => _unitInfo; set { _unitInfo = value; RaisePropertyChanged(); } }
        List<VehiclePMTask> _vehiclePMTasks;
        public List<VehiclePMTask> VehiclePMTasks { get => _vehiclePMTasks; set { _vehiclePMTasks = value; RaisePropertyChanged(); } }
    }
}
