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
        public string Base64String { get => _base64String; set => SetProperty(ref _base64String, value); }
        string _capturedImage;
        public string CapturedImage { get => _capturedImage; set => SetProperty(ref _capturedImage, value); }
        string _confirmationMessage;
        public string ConfirmationMessage { get => _confirmationMessage; set => SetProperty(ref _confirmationMessage, value); }
        DatePicker _datePicker;
        public DatePicker DatePicker { get => _datePicker; set => SetProperty(ref _datePicker, value); }
        string _dollar;
        public string Dollar { get => _dollar; set => SetProperty(ref _dollar, value); }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set => SetProperty(ref _editorBorderColor, value); }
        string _emailText;
        public string EmailText { get => _emailText; set => SetProperty(ref _emailText, value); }
        Thickness _entryDollarMargin;
        public Thickness EntryDollarMargin { get => _entryDollarMargin; set => SetProperty(ref _entryDollarMargin, value); }
        DateTime _fuelDate;
        public DateTime FuelDate { get => _fuelDate; set => SetProperty(ref _fuelDate, value); }
        string _fuelDatesubmit;
        public string FuelDatesubmit { get => _fuelDatesubmit; set => SetProperty(ref _fuelDatesubmit, value); }
        Image _fuelImage;
        public Image FuelImage { get => _fuelImage; set => SetProperty(ref _fuelImage, value); }
        string _gallons;
        public string Gallons { get => _gallons; set => SetProperty(ref _gallons, value); }
        string _gallonsText;
        public string GallonsText { get => _gallonsText; set => SetProperty(ref _gallonsText, value); }
        string _headerText;
        public string HeaderText { get => _headerText; set => SetProperty(ref _headerText, value); }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set => SetProperty(ref _isEmailVisible, value); }
        bool _isOCRCapturedDate;
        public bool IsOCRCapturedDate { get => _isOCRCapturedDate; set => SetProperty(ref _isOCRCapturedDate, value); }
        Thickness _labelDollarMargin;
        public Thickness LabelDollarMargin { get => _labelDollarMargin; set => SetProperty(ref _labelDollarMargin, value); }
        ObservableCollection<ListofStates> _listofStates;
        public ObservableCollection<ListofStates> ListofStates { get => _listofStates; set => SetProperty(ref _listofStates, value); }
        ObservableCollection<string> _listStates;
        public ObservableCollection<string> ListStates { get => _listStates; set => SetProperty(ref _listStates, value); }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set => SetProperty(ref _nextButtonColor, value); }
        string _perGal;
        public string PerGal { get => _perGal; set => SetProperty(ref _perGal, value); }
        string _price;
        public string Price { get => _price; set => SetProperty(ref _price, value); }
        string _pricePerGallonText;
        public string PricePerGallonText { get => _pricePerGallonText; set => SetProperty(ref _pricePerGallonText, value); }
        string _pricePlaceHolder;
        public string PricePlaceHolder { get => _pricePlaceHolder; set => SetProperty(ref _pricePlaceHolder, value); }
        string _receiptDate;
        public string ReceiptDate { get => _receiptDate; set => SetProperty(ref _receiptDate, value); }
        int _selectedIndex;
        public int SelectedIndex { get => _selectedIndex; set => SetProperty(ref _selectedIndex, value); }
        string _selectedLanguageName;
        public string SelectedLanguageName { get => _selectedLanguageName; set => SetProperty(ref _selectedLanguageName, value); }
        public string selectedState;
        public string SelectedState { get => selectedState; set => SetProperty(ref selectedState, value); }
        string _shareEmails;
        public string ShareEmails { get => _shareEmails; set => SetProperty(ref _shareEmails, value); }
        Color _shareTextColor;
        public Color ShareTextColor { get => _shareTextColor; set => SetProperty(ref _shareTextColor, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        bool _showCaptureButton;
        public bool ShowCaptureButton { get => _showCaptureButton; set => SetProperty(ref _showCaptureButton, value); }
        bool _showCapturedImage;
        public bool ShowCapturedImage { get => _showCapturedImage; set => SetProperty(ref _showCapturedImage, value); }
        bool _showConfirmation;
        public bool ShowConfirmation { get => _showConfirmation; set => SetProperty(ref _showConfirmation, value); }
        bool _showEnterEmailPopUp;
        public bool ShowEnterEmailPopUp { get => _showEnterEmailPopUp; set => SetProperty(ref _showEnterEmailPopUp, value); }
        bool _showRetakeButton;
        public bool ShowRetakeButton { get => _showRetakeButton; set => SetProperty(ref _showRetakeButton, value); }
        bool _showSelectState;
        public bool ShowSelectState { get => _showSelectState; set => SetProperty(ref _showSelectState, value); }
        int _stackLayoutTranslation;
        public int StackLayoutTranslation { get => _stackLayoutTranslation; set => SetProperty(ref _stackLayoutTranslation, value); }
        string _state;
        public string State { get => _state; set => SetProperty(ref _state, value); }
        Color _submitButtonColor;
        public Color SubmitButtonColor { get => _submitButtonColor; set => SetProperty(ref _submitButtonColor, value); }
        string _total;
        public string Total { get => _total; set => SetProperty(ref _total, value); }
        string _totalprice;
        public string Totalprice { get => _totalprice; set => SetProperty(ref _totalprice, value); }
        string _totalpriceperGallon;
        public string TotalpriceperGallon { get => _totalpriceperGallon; set => SetProperty(ref _totalpriceperGallon, value); }
        string _vehicleModel;
        public string VehicleModel { get => _vehicleModel; set => SetProperty(ref _vehicleModel, value); }
        string _vehicleNumber;
        public string VehicleNumber { get => _vehicleNumber; set => SetProperty(ref _vehicleNumber, value); }
        string _vehicleVIN;
        public string VehicleVIN { get => _vehicleVIN; set => SetProperty(ref _vehicleVIN, value); }
    }
}
