/*
 * Holds the bindable state of a vehicle's defect history screen. It covers the defect lists in raw
 * and grouped form, the filter choices and date range, layout values, and the defer dialog. Each
 * property stores its field and then calls RaisePropertyChanged, with no equality check. No
 * property is derived from another. Filtering or grouping DefectsList into GroupedDefectsList, and
 * updating IsNoDataFound to match, must therefore be done by the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;
using ZenleFen.Helpers.Grouping;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the defect history of a vehicle: the defects, filters and the defer dialog.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class eDVIRDefectsModel : ObservableBase
    {
        /// <summary>
        /// CurrentDefectsList and DefectsList are separate List fields, and assigning one leaves
        /// the other untouched. Adding to either raises nothing, because List has no change events.
        /// </summary>
        List<Defect> _currentDefectsList;
        public List<Defect> CurrentDefectsList { get => _currentDefectsList; set { _currentDefectsList = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds an Editor control itself, and is null until assigned.
        /// </summary>
        Editor _customEditor;
        public Editor CustomEditor { get => _customEditor; set { _customEditor = value; RaisePropertyChanged(); } }
        int _defaultIndex;
        public int DefaultIndex { get => _defaultIndex; set { _defaultIndex = value; RaisePropertyChanged(); } }
        /// <summary>
        /// This Defects object and the DefectsList below are independent; this class never builds
        /// one from the other.
        /// </summary>
        Defects _defects;
        public Defects Defects { get => _defects; set { _defects = value; RaisePropertyChanged(); } }
        List<Defect> _defectsList;
        public List<Defect> DefectsList { get => _defectsList; set { _defectsList = value; RaisePropertyChanged(); } }
        List<DeferredReason> _deferReasons;
        public List<DeferredReason> DeferReasons { get => _deferReasons; set { _deferReasons = value; RaisePropertyChanged(); } }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set { _editorBorderColor = value; RaisePropertyChanged(); } }
        bool _filterButtonIsVisible;
        public bool FilterButtonIsVisible { get => _filterButtonIsVisible; set { _filterButtonIsVisible = value; RaisePropertyChanged(); } }
        bool _filterDatesIsVisible;
        public bool FilterDatesIsVisible { get => _filterDatesIsVisible; set { _filterDatesIsVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// FirstDate and SecondDate both start at DateTime.MinValue until assigned. Nothing here
        /// checks that FirstDate is not after SecondDate.
        /// </summary>
        DateTime _firstDate;
        public DateTime FirstDate { get => _firstDate; set { _firstDate = value; RaisePropertyChanged(); } }
        /// <summary>
        /// This is the only collection in the class that is an ObservableCollection, so it alone
        /// reports item adds and removals through its own events.
        /// </summary>
        ObservableCollection<Grouping> _groupedDefectsList;
        public ObservableCollection<Grouping> GroupedDefectsList { get => _groupedDefectsList; set { _groupedDefectsList = value; RaisePropertyChanged(); } }
        Color _headerColor;
        public Color HeaderColor { get => _headerColor; set { _headerColor = value; RaisePropertyChanged(); } }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set { _isBodyVisible = value; RaisePropertyChanged(); } }
        bool _isDeferDefectPopUpVisible;
        public bool IsDeferDefectPopUpVisible { get => _isDeferDefectPopUpVisible; set { _isDeferDefectPopUpVisible = value; RaisePropertyChanged(); } }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set { _isNoDataFound = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ListDate, ListIssue and ListStatus are plain string lists. The selected-filter strings
        /// below are stored separately and are never checked against them.
        /// </summary>
        List<string> _listDate;
        public List<string> ListDate { get => _listDate; set { _listDate = value; RaisePropertyChanged(); } }
        List<string> _listIssue;
        public List<string> ListIssue { get => _listIssue; set { _listIssue = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Thickness defaults to zero on all sides until assigned.
        /// </summary>
        Thickness _listmargin;
        public Thickness Listmargin { get => _listmargin; set { _listmargin = value; RaisePropertyChanged(); } }
        List<string> _listStatus;
        public List<string> ListStatus { get => _listStatus; set { _listStatus = value; RaisePropertyChanged(); } }
        /// <summary>
        /// An int height that stays 0 until assigned; this class does not compute it from the size
        /// of any list.
        /// </summary>
        int _listViewHeight;
        public int ListViewHeight { get => _listViewHeight; set { _listViewHeight = value; RaisePropertyChanged(); } }
        bool _overlayDateIsVisible;
        public bool OverlayDateIsVisible { get => _overlayDateIsVisible; set { _overlayDateIsVisible = value; RaisePropertyChanged(); } }
        DateTime _secondDate;
        public DateTime SecondDate { get => _secondDate; set { _secondDate = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The four filter selections are free strings and are null until assigned.
        /// </summary>
        string _selectedDateType;
        public string SelectedDateType { get => _selectedDateType; set { _selectedDateType = value; RaisePropertyChanged(); } }
        string _selectedStatusType;
        public string SelectedStatusType { get => _selectedStatusType; set { _selectedStatusType = value; RaisePropertyChanged(); } }
        string _selectedTotalType;
        public string SelectedTotalType { get => _selectedTotalType; set { _selectedTotalType = value; RaisePropertyChanged(); } }
        string _selectedVinType;
        public string SelectedVinType { get => _selectedVinType; set { _selectedVinType = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        bool _showImage;
        public bool ShowImage { get => _showImage; set { _showImage = value; RaisePropertyChanged(); } }
        bool _showLeftColumn;
        public bool ShowLeftColumn { get => _showLeftColumn; set { _showLeftColumn = value; RaisePropertyChanged(); } }
        string _textDate;
        public string TextDate { get => _textDate; set { _textDate = value; RaisePropertyChanged(); } }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set { _vehicleNumber = value; RaisePropertyChanged(); } }
    }
}
