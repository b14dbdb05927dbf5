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
        IEnumerable<Defect> _currentDefectsList;
        public IEnumerable<Defect> CurrentDefectsList { get => _currentDefectsList; set => SetProperty(ref _currentDefectsList, value); }
        Editor _customEditor;
        public Editor CustomEditor { get => _customEditor; set => SetProperty(ref _customEditor, value); }
        int _defaultIndex;
        public int DefaultIndex { get => _defaultIndex; set => SetProperty(ref _defaultIndex, value); }
        Defects _defects;
        public Defects Defects { get => _defects; set => SetProperty(ref _defects, value); }
        List<Defect> _defectsList;
        public List<Defect> DefectsList { get => _defectsList; set => SetProperty(ref _defectsList, value); }
        List<DeferredReason> _deferReasons;
        public List<DeferredReason> DeferReasons { get => _deferReasons; set => SetProperty(ref _deferReasons, value); }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set => SetProperty(ref _editorBorderColor, value); }
        bool _filterButtonIsVisible;
        public bool FilterButtonIsVisible { get => _filterButtonIsVisible; set => SetProperty(ref _filterButtonIsVisible, value); }
        bool _filterDatesIsVisible;
        public bool FilterDatesIsVisible { get => _filterDatesIsVisible; set => SetProperty(ref _filterDatesIsVisible, value); }
        DateTime _firstDate;
        public DateTime FirstDate { get => _firstDate; set => SetProperty(ref _firstDate, value); }
        ObservableCollection<Grouping> _groupedDefectsList;
        public ObservableCollection<Grouping> GroupedDefectsList { get => _groupedDefectsList; set => SetProperty(ref _groupedDefectsList, value); }
        Color _headerColor;
        public Color HeaderColor { get => _headerColor; set => SetProperty(ref _headerColor, value); }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set => SetProperty(ref _isBodyVisible, value); }
        bool _isDeferDefectPopUpVisible;
        public bool IsDeferDefectPopUpVisible { get => _isDeferDefectPopUpVisible; set => SetProperty(ref _isDeferDefectPopUpVisible, value); }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set => SetProperty(ref _isNoDataFound, value); }
        List<string> _listDate;
        public List<string> ListDate { get => _listDate; set => SetProperty(ref _listDate, value); }
        List<string> _listIssue;
        public List<string> ListIssue { get => _listIssue; set => SetProperty(ref _listIssue, value); }
        Thickness _listmargin;
        public Thickness Listmargin { get => _listmargin; set => SetProperty(ref _listmargin, value); }
        List<string> _listStatus;
        public List<string> ListStatus { get => _listStatus; set => SetProperty(ref _listStatus, value); }
        int _listViewHeight;
        public int ListViewHeight { get => _listViewHeight; set => SetProperty(ref _listViewHeight, value); }
        bool _overlayDateIsVisible;
        public bool OverlayDateIsVisible { get => _overlayDateIsVisible; set => SetProperty(ref _overlayDateIsVisible, value); }
        DateTime _secondDate;
        public DateTime SecondDate { get => _secondDate; set => SetProperty(ref _secondDate, value); }
        string _selectedDateType;
        public string SelectedDateType { get => _selectedDateType; set => SetProperty(ref _selectedDateType, value); }
        string _selectedStatusType;
        public string SelectedStatusType { get => _selectedStatusType; set => SetProperty(ref _selectedStatusType, value); }
        string _selectedTotalType;
        public string SelectedTotalType { get => _selectedTotalType; set => SetProperty(ref _selectedTotalType, value); }
        string _selectedVinType;
        public string SelectedVinType { get => _selectedVinType; set => SetProperty(ref _selectedVinType, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        bool _showImage;
        public bool ShowImage { get => _showImage; set => SetProperty(ref _showImage, value); }
        bool _showLeftColumn;
        public bool ShowLeftColumn { get => _showLeftColumn; set => SetProperty(ref _showLeftColumn, value); }
        string _textDate;
        public string TextDate { get => _textDate; set => SetProperty(ref _textDate, value); }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set => SetProperty(ref _vehicleNumber, value); }
    }
}
