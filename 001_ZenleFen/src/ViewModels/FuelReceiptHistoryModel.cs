using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the fuel-receipt history and receipt-details pages: the receipts, filters and the
    /// share form.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FuelReceiptHistoryModel : ObservableBase
    {
        string _emailPopUpHeader;
        public string EmailPopUpHeader { get => _emailPopUpHeader; set => SetProperty(ref _emailPopUpHeader, value); }
        Result _currentReceipt;
        public Result CurrentReceipt { get => _currentReceipt; set => SetProperty(ref _currentReceipt, value); }
        ObservableCollection<Result> _currentReceiptHistoryList;
        public ObservableCollection<Result> CurrentReceiptHistoryList { get => _currentReceiptHistoryList; set => SetProperty(ref _currentReceiptHistoryList, value); }
        ImageSource _currentReceiptImage;
        public ImageSource CurrentReceiptImage { get => _currentReceiptImage; set => SetProperty(ref _currentReceiptImage, value); }
        Editor _customEditor;
        public Editor CustomEditor { get => _customEditor; set => SetProperty(ref _customEditor, value); }
        int _defaultIndex;
        public int DefaultIndex { get => _defaultIndex; set => SetProperty(ref _defaultIndex, value); }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set => SetProperty(ref _editorBorderColor, value); }
        string _emailText;
        public string EmailText { get => _emailText; set => SetProperty(ref _emailText, value); }
        bool _filterButtonIsVisible;
        public bool FilterButtonIsVisible { get => _filterButtonIsVisible; set => SetProperty(ref _filterButtonIsVisible, value); }
        bool _filterDatesIsVisible;
        public bool FilterDatesIsVisible { get => _filterDatesIsVisible; set => SetProperty(ref _filterDatesIsVisible, value); }
        DateTime _firstDate;
        public DateTime FirstDate { get => _firstDate; set => SetProperty(ref _firstDate, value); }
        Color _headerColor;
        public Color HeaderColor { get => _headerColor; set => SetProperty(ref _headerColor, value); }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set => SetProperty(ref _isBodyVisible, value); }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set => SetProperty(ref _isEmailVisible, value); }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set => SetProperty(ref _isNoDataFound, value); }
        List<string> _listDate;
        public List<string> ListDate { get => _listDate; set => SetProperty(ref _listDate, value); }
        Thickness _listmargin;
        public Thickness Listmargin { get => _listmargin; set => SetProperty(ref _listmargin, value); }
        List<string> _listTotal;
        public List<string> ListTotal { get => _listTotal; set => SetProperty(ref _listTotal, value); }
        double _listViewHeight;
        public double ListViewHeight { get => _listViewHeight; set => SetProperty(ref _listViewHeight, value); }
        List<string> _listVinType;
        public List<string> ListVinType { get => _listVinType; set => SetProperty(ref _listVinType, value); }
        bool _overlayDateIsVisible;
        public bool OverlayDateIsVisible { get => _overlayDateIsVisible; set => SetProperty(ref _overlayDateIsVisible, value); }
        ObservableCollection<Result> _receiptHistoryList;
        public ObservableCollection<Result> ReceiptHistoryList { get => _receiptHistoryList; set => SetProperty(ref _receiptHistoryList, value); }
        List<Result> _receiptList;
        public List<Result> ReceiptList { get => _receiptList; set => SetProperty(ref _receiptList, value); }
        FuelReceiptResults _receipts;
        public FuelReceiptResults Receipts { get => _receipts; set => SetProperty(ref _receipts, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        Rectangle _searchEntryLayoutBounds;
        public Rectangle SearchEntryLayoutBounds { get => _searchEntryLayoutBounds; set => SetProperty(ref _searchEntryLayoutBounds, value); }
        string _searchImage;
        public string SearchImage { get => _searchImage; set => SetProperty(ref _searchImage, value); }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set => SetProperty(ref _searchVehicleText, value); }
        DateTime _secondDate;
        public DateTime SecondDate { get => _secondDate; set => SetProperty(ref _secondDate, value); }
        string _selectedDateType;
        public string SelectedDateType { get => _selectedDateType; set => SetProperty(ref _selectedDateType, value); }
        string _selectedTotalType;
        public string SelectedTotalType { get => _selectedTotalType; set => SetProperty(ref _selectedTotalType, value); }
        string _selectedVinType;
        public string SelectedVinType { get => _selectedVinType; set => SetProperty(ref _selectedVinType, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        bool _showEnterEmailPopUp;
        public bool ShowEnterEmailPopUp { get => _showEnterEmailPopUp; set => SetProperty(ref _showEnterEmailPopUp, value); }
        bool _showImage;
        public bool ShowImage { get => _showImage; set => SetProperty(ref _showImage, value); }
        bool _showLeftColumn;
        public bool ShowLeftColumn { get => _showLeftColumn; set => SetProperty(ref _showLeftColumn, value); }
        string _textDate;
        public string TextDate { get => _textDate; set => SetProperty(ref _textDate, value); }
    }
}
