/*
 * Holds the bindable state of a single inspection's detail page. It covers the Inspection with its
 * items and defects, the driver, shop and location text, and the email popup used to share it.
 * Every setter stores the value and then calls RaisePropertyChanged, without comparing it against
 * the old value. The Inspection object and the separate InspectionId, InspectionItems and
 * InspectionDefects properties are not linked, so setting Inspection does not fill the others.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the inspection details page: the inspection, its defects and the share form.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class eDVIRInspectionDetailsModel : ObservableBase
    {
        /// <summary>
        /// EmailPopUpHeader, EmailText and ShowEnterEmailPopUp are separate properties, so showing
        /// the popup does not reset the text or the header.
        /// </summary>
        string _emailPopUpHeader;
        public string EmailPopUpHeader { get => _emailPopUpHeader; set { _emailPopUpHeader = value; RaisePropertyChanged(); } }
        string _businessName;
        public string BusinessName { get => _businessName; set { _businessName = value; RaisePropertyChanged(); } }
        string _companyName;
        public string CompanyName { get => _companyName; set { _companyName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds an Editor control instance, and is null until assigned.
        /// </summary>
        Editor _customEditor;
        public Editor CustomEditor { get => _customEditor; set { _customEditor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The inspection date is held as a string, so this class does no date formatting or
        /// parsing.
        /// </summary>
        string _dateOfInspection;
        public string DateOfInspection { get => _dateOfInspection; set { _dateOfInspection = value; RaisePropertyChanged(); } }
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set { _driverMailId = value; RaisePropertyChanged(); } }
        string _driverName;
        public string DriverName { get => _driverName; set { _driverName = value; RaisePropertyChanged(); } }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set { _driverVehicleInfoList = value; RaisePropertyChanged(); } }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set { _editorBorderColor = value; RaisePropertyChanged(); } }
        string _emailText;
        public string EmailText { get => _emailText; set { _emailText = value; RaisePropertyChanged(); } }
        Inspection _inspection;
        public Inspection Inspection { get => _inspection; set { _inspection = value; RaisePropertyChanged(); } }
        ObservableCollection<Defect> _inspectionDefects;
        public ObservableCollection<Defect> InspectionDefects { get => _inspectionDefects; set { _inspectionDefects = value; RaisePropertyChanged(); } }
        /// <summary>
        /// An int that stays 0 until assigned, independent of the Inspection object above.
        /// </summary>
        int _inspectionId;
        public int InspectionId { get => _inspectionId; set { _inspectionId = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A plain property here. Unlike in eDVIRInspectionModel, setting it does not split items
        /// into sections or set parent ids.
        /// </summary>
        ObservableCollection<InspectionItem> _inspectionItems;
        public ObservableCollection<InspectionItem> InspectionItems { get => _inspectionItems; set { _inspectionItems = value; RaisePropertyChanged(); } }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set { _isBodyVisible = value; RaisePropertyChanged(); } }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set { _isEmailVisible = value; RaisePropertyChanged(); } }
        string _locationName;
        public string LocationName { get => _locationName; set { _locationName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Mileage and PhoneNumber are kept as text.
        /// </summary>
        string _mileage;
        public string Mileage { get => _mileage; set { _mileage = value; RaisePropertyChanged(); } }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The address, location and company values are plain strings, null until assigned.
        /// </summary>
        string _shopStreetAddress;
        public string ShopStreetAddress { get => _shopStreetAddress; set { _shopStreetAddress = value; RaisePropertyChanged(); } }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set { _showBusinessName = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        /// <summary>
        /// All flags start false, so the body and the popup begin hidden until set.
        /// </summary>
        bool _showEnterEmailPopUp;
        public bool ShowEnterEmailPopUp { get => _showEnterEmailPopUp; set { _showEnterEmailPopUp = value; RaisePropertyChanged(); } }
    }
}
