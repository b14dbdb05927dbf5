/*
 * Holds the bindable state of the fuel-receipt form. That covers the captured receipt image in
 * several forms, the entered gallons, price and total, the receipt date, the vehicle fields, the
 * state pickers and the e-mail share pop-up, plus the colours, margins and visibility flags the
 * view uses. Each setter stores the value and calls RaisePropertyChanged with no equality check,
 * so every assignment notifies. The class contains no logic; capture, validation and submission
 * happen in whatever code writes these properties.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the log-fuel-receipt form: the captured receipt, its values and the share form.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LogFuelReceiptModel : ObservableBase
    {
        string _base64String;
        /// <summary>
        /// Base64String, CapturedImage and FuelImage are independent holders for the receipt
        /// picture. Setting one does not update the others.
        /// </summary>
        public string Base64String { get => _base64String; set { _base64String = value; RaisePropertyChanged(); } }
        string _capturedImage;
        public string CapturedImage { get => _capturedImage; set { _capturedImage = value; RaisePropertyChanged(); } }
        string _confirmationMessage;
        public string ConfirmationMessage { get => _confirmationMessage; set { _confirmationMessage = value; RaisePropertyChanged(); } }
        DatePicker _datePicker;
        /// <summary>
        /// DatePicker and FuelImage hold Xamarin.Forms view objects rather than plain values, so
        /// this model keeps references to controls. Both are null until assigned.
        /// </summary>
        public DatePicker DatePicker { get => _datePicker; set { _datePicker = value; RaisePropertyChanged(); } }
        string _dollar;
        public string Dollar { get => _dollar; set { _dollar = value; RaisePropertyChanged(); } }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set { _editorBorderColor = value; RaisePropertyChanged(); } }
        string _emailText = string.Empty;
        /// <summary>
        /// EmailText, Gallons, Price, ShareEmails and Total start as string.Empty, so reading them
        /// before any input gives an empty string. The other string properties here start null.
        /// </summary>
        public string EmailText { get => _emailText; set { _emailText = value; RaisePropertyChanged(); } }
        Thickness _entryDollarMargin;
        /// <summary>
        /// Thickness is a struct, so EntryDollarMargin and LabelDollarMargin hold a zero margin on
        /// all four sides until set.
        /// </summary>
        public Thickness EntryDollarMargin { get => _entryDollarMargin; set { _entryDollarMargin = value; RaisePropertyChanged(); } }
        DateTime _fuelDate;
        /// <summary>
        /// Starts at DateTime.MinValue, the default for a DateTime field. FuelDatesubmit and
        /// ReceiptDate are separate strings and are not derived from it here.
        /// </summary>
        public DateTime FuelDate { get => _fuelDate; set { _fuelDate = value; RaisePropertyChanged(); } }
        string _fuelDatesubmit;
        public string FuelDatesubmit { get => _fuelDatesubmit; set { _fuelDatesubmit = value; RaisePropertyChanged(); } }
        Image _fuelImage;
        public Image FuelImage { get => _fuelImage; set { _fuelImage = value; RaisePropertyChanged(); } }
        string _gallons = string.Empty;
        /// <summary>
        /// Gallons/GallonsText, Price/PricePerGallonText/PerGal and
        /// Total/Totalprice/TotalpriceperGallon are all independent strings. No property here
        /// computes one from another, so code that changes a quantity must also update the related
        /// text.
        /// </summary>
        public string Gallons { get => _gallons; set { _gallons = value; RaisePropertyChanged(); } }
        string _gallonsText;
        public string GallonsText { get => _gallonsText; set { _gallonsText = value; RaisePropertyChanged(); } }
        string _headerText;
        public string HeaderText { get => _headerText; set { _headerText = value; RaisePropertyChanged(); } }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set { _isEmailVisible = value; RaisePropertyChanged(); } }
        bool _isOCRCapturedDate;
        public bool IsOCRCapturedDate { get => _isOCRCapturedDate; set { _isOCRCapturedDate = value; RaisePropertyChanged(); } }
        Thickness _labelDollarMargin;
        public Thickness LabelDollarMargin { get => _labelDollarMargin; set { _labelDollarMargin = value; RaisePropertyChanged(); } }
        ObservableCollection<ListofStates> _listofStates;
        /// <summary>
        /// The property has the same name as its element type ListofStates, and C# still resolves
        /// the generic argument to the type. This collection and ListStates are separate, nothing
        /// keeps them in step, and both are null until assigned.
        /// </summary>
        public ObservableCollection<ListofStates> ListofStates { get => _listofStates; set { _listofStates = value; RaisePropertyChanged(); } }
        ObservableCollection<string> _listStates;
        public ObservableCollection<string> ListStates { get => _listStates; set { _listStates = value; RaisePropertyChanged(); } }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set { _nextButtonColor = value; RaisePropertyChanged(); } }
        string _perGal;
        public string PerGal { get => _perGal; set { _perGal = value; RaisePropertyChanged(); } }
        string _price = string.Empty;
        public string Price { get => _price; set { _price = value; RaisePropertyChanged(); } }
        string _pricePerGallonText;
        public string PricePerGallonText { get => _pricePerGallonText; set { _pricePerGallonText = value; RaisePropertyChanged(); } }
        string _pricePlaceHolder;
        public string PricePlaceHolder { get => _pricePlaceHolder; set { _pricePlaceHolder = value; RaisePropertyChanged(); } }
        string _receiptDate;
        public string ReceiptDate { get => _receiptDate; set { _receiptDate = value; RaisePropertyChanged(); } }
        int _selectedIndex;
        /// <summary>
        /// Starts at 0, the int default, not -1.
        /// </summary>
        public int SelectedIndex { get => _selectedIndex; set { _selectedIndex = value; RaisePropertyChanged(); } }
        string _selectedLanguageName;
        public string SelectedLanguageName { get => _selectedLanguageName; set { _selectedLanguageName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The public field behind SelectedState. Writing selectedState directly changes the value
        /// without calling RaisePropertyChanged; only the property setter notifies.
        /// </summary>
        public string selectedState;
        public string SelectedState { get => selectedState; set { selectedState = value; RaisePropertyChanged(); } }
        string _shareEmails = string.Empty;
        public string ShareEmails { get => _shareEmails; set { _shareEmails = value; RaisePropertyChanged(); } }
        Color _shareTextColor;
        public Color ShareTextColor { get => _shareTextColor; set { _shareTextColor = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        bool _showCaptureButton;
        public bool ShowCaptureButton { get => _showCaptureButton; set { _showCaptureButton = value; RaisePropertyChanged(); } }
        bool _showCapturedImage;
        public bool ShowCapturedImage { get => _showCapturedImage; set { _showCapturedImage = value; RaisePropertyChanged(); } }
        bool _showConfirmation;
        public bool ShowConfirmation { get => _showConfirmation; set { _showConfirmation = value; RaisePropertyChanged(); } }
        bool _showEnterEmailPopUp;
        public bool ShowEnterEmailPopUp { get => _showEnterEmailPopUp; set { _showEnterEmailPopUp = value; RaisePropertyChanged(); } }
        bool _showRetakeButton;
        public bool ShowRetakeButton { get => _showRetakeButton; set { _showRetakeButton = value; RaisePropertyChanged(); } }
        bool _showSelectState;
        public bool ShowSelectState { get => _showSelectState; set { _showSelectState = value; RaisePropertyChanged(); } }
        double _stackLayoutTranslation;
        public double StackLayoutTranslation { get => _stackLayoutTranslation; set { _stackLayoutTranslation = value; RaisePropertyChanged(); } }
        string _state;
        /// <summary>
        /// State and SelectedState are separate values, and nothing here copies one into the other.
        /// </summary>
        public string State { get => _state; set { _state = value; RaisePropertyChanged(); } }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set { _submitButtonColor = value; RaisePropertyChanged(); } }
        string _total = string.Empty;
        public string Total { get => _total; set { _total = value; RaisePropertyChanged(); } }
        string _totalprice;
        public string Totalprice { get => _totalprice; set { _totalprice = value; RaisePropertyChanged(); } }
        string _totalpriceperGallon;
        public string TotalpriceperGallon { get => _totalpriceperGallon; set { _totalpriceperGallon = value; RaisePropertyChanged(); } }
        string _vehicleModel;
        public string VehicleModel { get => _vehicleModel; set { _vehicleModel = value; RaisePropertyChanged(); } }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set { _vehicleNumber = value; RaisePropertyChanged(); } }
        string _vehicleVIN;
        public string VehicleVIN { get => _vehicleVIN; set { _vehicleVIN = value; RaisePropertyChanged(); } }
    }
}
