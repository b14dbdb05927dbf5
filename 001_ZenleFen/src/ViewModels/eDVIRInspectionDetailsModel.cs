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
        string _emailPopUpHeader;
        public string EmailPopUpHeader { get => _emailPopUpHeader; set => SetProperty(ref _emailPopUpHeader, value); }
        string _businessName;
        public string BusinessName { get => _businessName; set => SetProperty(ref _businessName, value); }
        string _companyName;
        public string CompanyName { get => _companyName; set => SetProperty(ref _companyName, value); }
        Editor _customEditor;
        public Editor CustomEditor { get => _customEditor; set => SetProperty(ref _customEditor, value); }
        string _dateOfInspection;
        public string DateOfInspection { get => _dateOfInspection; set => SetProperty(ref _dateOfInspection, value); }
        string _driverMailId;
        public string DriverMailId { get => _driverMailId; set => SetProperty(ref _driverMailId, value); }
        string _driverName;
        public string DriverName { get => _driverName; set => SetProperty(ref _driverName, value); }
        ObservableCollection<ScannedVehicleInformation> _driverVehicleInfoList;
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList { get => _driverVehicleInfoList; set => SetProperty(ref _driverVehicleInfoList, value); }
        Color _editorBorderColor;
        public Color EditorBorderColor { get => _editorBorderColor; set => SetProperty(ref _editorBorderColor, value); }
        string _emailText;
        public string EmailText { get => _emailText; set => SetProperty(ref _emailText, value); }
        Inspection _inspection;
        public Inspection Inspection { get => _inspection; set => SetProperty(ref _inspection, value); }
        ObservableCollection<Defect> _inspectionDefects;
        public ObservableCollection<Defect> InspectionDefects { get => _inspectionDefects; set => SetProperty(ref _inspectionDefects, value); }
        int _inspectionId;
        public int InspectionId { get => _inspectionId; set => SetProperty(ref _inspectionId, value); }
        ObservableCollection<InspectionItem> _inspectionItems;
        public ObservableCollection<InspectionItem> InspectionItems { get => _inspectionItems; set => SetProperty(ref _inspectionItems, value); }
        bool _isBodyVisible;
        public bool IsBodyVisible { get => _isBodyVisible; set => SetProperty(ref _isBodyVisible, value); }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set => SetProperty(ref _isEmailVisible, value); }
        string _locationName;
        public string LocationName { get => _locationName; set => SetProperty(ref _locationName, value); }
        string _mileage;
        public string Mileage { get => _mileage; set => SetProperty(ref _mileage, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        string _shopStreetAddress;
        public string ShopStreetAddress { get => _shopStreetAddress; set => SetProperty(ref _shopStreetAddress, value); }
        bool _showBusinessName;
        public bool ShowBusinessName { get => _showBusinessName; set => SetProperty(ref _showBusinessName, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        bool _showEnterEmailPopUp;
        public bool ShowEnterEmailPopUp { get => _showEnterEmailPopUp; set => SetProperty(ref _showEnterEmailPopUp, value); }
    }
}
