/*
 * Holds bindable state for the receipt list and a single receipt's view: the fetched
 * FuelReceiptResults, several receipt lists, the receipt and image being shown, date, total and
 * vehicle filters with their pick lists and selections, search-bar layout, list sizing and the
 * e-mail share pop-up. Every setter stores the value and calls RaisePropertyChanged without
 * comparing or validating. No field has an initializer, so collections start null, dates start at
 * DateTime.MinValue, and numbers start at zero until a caller fills them.
 */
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
        public string EmailPopUpHeader { get => _emailPopUpHeader; set { _emailPopUpHeader = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A single Result kept apart from the lists below: assigning it neither adds it to nor
        /// selects it from any list.
        /// </summary>
        Result _currentReceipt;
        public Result CurrentReceipt { get => _currentReceipt; set { _currentReceipt = value; RaisePropertyChanged(); } }
        /// <summary>
        /// CurrentReceiptHistoryList and ReceiptHistoryList are ObservableCollection&lt;Result&gt;,
        /// while ReceiptList is a List&lt;Result&gt;. Only the first two notify on item adds and
        /// removes, and replacing any of the three raises a property change.
        /// </summary>
        ObservableCollection<Result> _currentReceiptHistoryList;
        public ObservableCollection<Result> CurrentReceiptHistoryList { get => _currentReceiptHistoryList; set { _currentReceiptHistoryList = value; RaisePropertyChanged(); } }
        ImageSource _currentReceiptImage;
        public ImageSource CurrentReceiptImage { get => _currentReceiptImage; set { _currentReceiptImage = value; RaisePropertyChanged(); } }
        Editor _customEditor;
        public Editor CustomEditor { get => _customEditor; set { _customEditor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts at 0, and nothing here checks it against the length of any list.
        /// </summary>
        int _defaultIndex;
        public int DefaultIndex { get => _defaultIndex; set { _defaultIndex = value; RaisePropertyChanged(); } }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set { _editorBorderColor = value; RaisePropertyChanged(); } }
        string _emailText;
        public string EmailText { get => _emailText; set { _emailText = value; RaisePropertyChanged(); } }
        bool _filterButtonIsVisible;
        public bool FilterButtonIsVisible { get => _filterButtonIsVisible; set { _filterButtonIsVisible = value; RaisePropertyChanged(); } }
        bool _filterDatesIsVisible;
        public bool FilterDatesIsVisible { get => _filterDatesIsVisible; set { _filterDatesIsVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// FirstDate and SecondDate start at DateTime.MinValue. No order between them is enforced,
        /// so SecondDate may be set earlier than FirstDate.
        /// </summary>
        DateTime _firstDate;
        public DateTime FirstDate { get => _firstDate; set { _firstDate = value; RaisePropertyChanged(); } }
        Color _headerColor;
        public Color HeaderColor { get => _headerColor; set { _headerColor = value; RaisePropertyChanged(); } }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set { _isBodyVisible = value; RaisePropertyChanged(); } }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set { _isEmailVisible = value; RaisePropertyChanged(); } }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set { _isNoDataFound = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ListDate, ListTotal and ListVinType are plain List&lt;string&gt;. Changing their items
        /// in place raises no notification, so bindings see a change only when the property is
        /// reassigned.
        /// </summary>
        List<string> _listDate;
        public List<string> ListDate { get => _listDate; set { _listDate = value; RaisePropertyChanged(); } }
        Thickness _listmargin;
        public Thickness Listmargin { get => _listmargin; set { _listmargin = value; RaisePropertyChanged(); } }
        List<string> _listTotal;
        public List<string> ListTotal { get => _listTotal; set { _listTotal = value; RaisePropertyChanged(); } }
        double _listViewHeight;
        public double ListViewHeight { get => _listViewHeight; set { _listViewHeight = value; RaisePropertyChanged(); } }
        List<string> _listVinType;
        public List<string> ListVinType { get => _listVinType; set { _listVinType = value; RaisePropertyChanged(); } }
        bool _overlayDateIsVisible;
        public bool OverlayDateIsVisible { get => _overlayDateIsVisible; set { _overlayDateIsVisible = value; RaisePropertyChanged(); } }
        ObservableCollection<Result> _receiptHistoryList;
        public ObservableCollection<Result> ReceiptHistoryList { get => _receiptHistoryList; set { _receiptHistoryList = value; RaisePropertyChanged(); } }
        List<Result> _receiptList;
        public List<Result> ReceiptList { get => _receiptList; set { _receiptList = value; RaisePropertyChanged(); } }
        FuelReceiptResults _receipts;
        public FuelReceiptResults Receipts { get => _receipts; set { _receipts = value; RaisePropertyChanged(); } }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A Xamarin.Forms Rectangle that starts with every field zero. Nothing here relates it to
        /// SearchEntryBordercolor or SearchImage.
        /// </summary>
        Rectangle _searchEntryLayoutBounds;
        public Rectangle SearchEntryLayoutBounds { get => _searchEntryLayoutBounds; set { _searchEntryLayoutBounds = value; RaisePropertyChanged(); } }
        string _searchImage;
        public string SearchImage { get => _searchImage; set { _searchImage = value; RaisePropertyChanged(); } }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set { _searchVehicleText = value; RaisePropertyChanged(); } }
        DateTime _secondDate;
        public DateTime SecondDate { get => _secondDate; set { _secondDate = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SelectedDateType, SelectedTotalType and SelectedVinType are strings that are not checked
        /// against ListDate, ListTotal or ListVinType, so a selection may name an entry missing
        /// from its list.
        /// </summary>
        string _selectedDateType;
        public string SelectedDateType { get => _selectedDateType; set { _selectedDateType = value; RaisePropertyChanged(); } }
        string _selectedTotalType;
        public string SelectedTotalType { get => _selectedTotalType; set { _selectedTotalType = value; RaisePropertyChanged(); } }
        string _selectedVinType;
        public string SelectedVinType { get => _selectedVinType; set { _selectedVinType = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ShowEnterEmailPopUp, ShowImage, ShowLeftColumn and the other flags here all start false
        /// and are independent of one another.
        /// </summary>
        bool _showEnterEmailPopUp;
        public bool ShowEnterEmailPopUp { get => _showEnterEmailPopUp; set { _showEnterEmailPopUp = value; RaisePropertyChanged(); } }
        bool _showImage;
        public bool ShowImage { get => _showImage; set { _showImage = value; RaisePropertyChanged(); } }
        bool _showLeftColumn;
        public bool ShowLeftColumn { get => _showLeftColumn; set { _showLeftColumn = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A string kept apart from FirstDate and SecondDate, so setting the dates does not update
        /// it.
        /// </summary>
        string _textDate;
        public string TextDate { get => _textDate; set { _textDate = value; RaisePropertyChanged(); } }
    }
}
