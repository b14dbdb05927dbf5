using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.ServiceModels;
using ZenleFen.DBServices;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of role selection (registration step two and manage profile): roles, accounts and the
    /// profile to save.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RoleSelectionModel : ObservableBase
    {
        public MockServices.IDemoUserDatabaseMethods DemoUserDatabaseMethods => ViewModelLocator.Locator.DemoUserDatabaseMethods;
        Color _driverBackgroundColor;
        public Color DriverBackgroundColor { get => _driverBackgroundColor; set => SetProperty(ref _driverBackgroundColor, value); }
        string _driverCheckImage;
        public string DriverCheckImage { get => _driverCheckImage; set => SetProperty(ref _driverCheckImage, value); }
        Color _driverTextColor;
        public Color DriverTextColor { get => _driverTextColor; set => SetProperty(ref _driverTextColor, value); }
        string _editLesseeEntryBordercolor;
        public string EditLesseeEntryBordercolor { get => _editLesseeEntryBordercolor; set => SetProperty(ref _editLesseeEntryBordercolor, value); }
        string _emailAddress;
        public string EmailAddress { get => _emailAddress; set => SetProperty(ref _emailAddress, value); }
        string _enterNumber;
        public string EnterNumber { get => _enterNumber; set => SetProperty(ref _enterNumber, value); }
        Entitlements _entitlements;
        public Entitlements Entitlements { get => _entitlements; set => SetProperty(ref _entitlements, value); }
        string _entryBordercolor;
        public string EntryBordercolor { get => _entryBordercolor; set => SetProperty(ref _entryBordercolor, value); }
        string _errorMessage;
        public string ErrorMessage { get => _errorMessage; set => SetProperty(ref _errorMessage, value); }
        Color _fleetBackgroundColor;
        public Color FleetBackgroundColor { get => _fleetBackgroundColor; set => SetProperty(ref _fleetBackgroundColor, value); }
        string _fleetCheckImage;
        public string FleetCheckImage { get => _fleetCheckImage; set => SetProperty(ref _fleetCheckImage, value); }
        Color _fleetTextColor;
        public Color FleetTextColor { get => _fleetTextColor; set => SetProperty(ref _fleetTextColor, value); }
        bool _isBusy;
        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        bool _isDriverQuestionAnswered;
        public bool IsDriverQuestionAnswered { get => _isDriverQuestionAnswered; set => SetProperty(ref _isDriverQuestionAnswered, value); }
        bool _isDriverQuestionVisible;
        public bool IsDriverQuestionVisible { get => _isDriverQuestionVisible; set => SetProperty(ref _isDriverQuestionVisible, value); }
        bool _isDriverSelected;
        public bool IsDriverSelected { get => _isDriverSelected; set => SetProperty(ref _isDriverSelected, value); }
        bool _isEdit;
        public bool IsEdit { get => _isEdit; set => SetProperty(ref _isEdit, value); }
        bool _isEditedLesseeErrorVisible;
        public bool IsEditedLesseeErrorVisible { get => _isEditedLesseeErrorVisible; set => SetProperty(ref _isEditedLesseeErrorVisible, value); }
        bool _isEditEnable;
        public bool IsEditEnable { get => _isEditEnable; set => SetProperty(ref _isEditEnable, value); }
        bool _isEditFleet;
        public bool IsEditFleet { get => _isEditFleet; set => SetProperty(ref _isEditFleet, value); }
        bool _isEditOther;
        public bool IsEditOther { get => _isEditOther; set => SetProperty(ref _isEditOther, value); }
        bool _isEditTextBoxVisible;
        public bool IsEditTextBoxVisible { get => _isEditTextBoxVisible; set => SetProperty(ref _isEditTextBoxVisible, value); }
        bool _isEntryVisible;
        public bool IsEntryVisible { get => _isEntryVisible; set => SetProperty(ref _isEntryVisible, value); }
        bool _isErrorMessageVisibile;
        public bool IsErrorMessageVisibile { get => _isErrorMessageVisibile; set => SetProperty(ref _isErrorMessageVisibile, value); }
        bool _isFleetListVisible;
        public bool IsFleetListVisible { get => _isFleetListVisible; set => SetProperty(ref _isFleetListVisible, value); }
        bool _isFleetQuestionAnswered;
        public bool IsFleetQuestionAnswered { get => _isFleetQuestionAnswered; set => SetProperty(ref _isFleetQuestionAnswered, value); }
        bool _isFleetVisible;
        public bool IsFleetVisible { get => _isFleetVisible; set => SetProperty(ref _isFleetVisible, value); }
        bool _isFromManageProfile;
        public bool IsFromManageProfile { get => _isFromManageProfile; set => SetProperty(ref _isFromManageProfile, value); }
        bool _isListVisible;
        public bool IsListVisible { get => _isListVisible; set => SetProperty(ref _isListVisible, value); }
        bool _isManageProfileLabel;
        public bool IsManageProfileLabel { get => _isManageProfileLabel; set => SetProperty(ref _isManageProfileLabel, value); }
        bool _isOthersQuestionAnswered;
        public bool IsOthersQuestionAnswered { get => _isOthersQuestionAnswered; set => SetProperty(ref _isOthersQuestionAnswered, value); }
        bool _isOthersVisible;
        public bool IsOthersVisible { get => _isOthersVisible; set => SetProperty(ref _isOthersVisible, value); }
        bool _isQuestionAnswered;
        public bool IsQuestionAnswered { get => _isQuestionAnswered; set => SetProperty(ref _isQuestionAnswered, value); }
        bool _isQuestionVisible;
        public bool IsQuestionVisible { get => _isQuestionVisible; set => SetProperty(ref _isQuestionVisible, value); }
        bool _isRentalAccount;
        public bool IsRentalAccount { get => _isRentalAccount; set => SetProperty(ref _isRentalAccount, value); }
        bool _isRentalListVisible;
        public bool IsRentalListVisible { get => _isRentalListVisible; set => SetProperty(ref _isRentalListVisible, value); }
        bool _isRentalsQuestionAnswered;
        public bool IsRentalsQuestionAnswered { get => _isRentalsQuestionAnswered; set => SetProperty(ref _isRentalsQuestionAnswered, value); }
        bool _isRentalVisible;
        public bool IsRentalVisible { get => _isRentalVisible; set => SetProperty(ref _isRentalVisible, value); }
        bool _isSuccess;
        public bool IsSuccess { get => _isSuccess; set => SetProperty(ref _isSuccess, value); }
        public string lesseeEditEntryBordercolor;
        public string LesseeEditEntryBordercolor { get => lesseeEditEntryBordercolor; set => SetProperty(ref lesseeEditEntryBordercolor, value); }
        string _lesseeErrorMessageInEdit;
        public string LesseeErrorMessageInEdit { get => _lesseeErrorMessageInEdit; set => SetProperty(ref _lesseeErrorMessageInEdit, value); }
        List<string> _lesseeList;
        public List<string> LesseeList { get => _lesseeList; set => SetProperty(ref _lesseeList, value); }
        List<string> _lesseeNumbers;
        public List<string> LesseeNumbers { get => _lesseeNumbers; set => SetProperty(ref _lesseeNumbers, value); }
        Entitlements _manageProfileEntitlements;
        public Entitlements ManageProfileEntitlements { get => _manageProfileEntitlements; set => SetProperty(ref _manageProfileEntitlements, value); }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set => SetProperty(ref _noRadioButtonSelected, value); }
        Color _otherBackgroundColor;
        public Color OtherBackgroundColor { get => _otherBackgroundColor; set => SetProperty(ref _otherBackgroundColor, value); }
        string _otherCheckImage;
        public string OtherCheckImage { get => _otherCheckImage; set => SetProperty(ref _otherCheckImage, value); }
        Color _otherTextColor;
        public Color OtherTextColor { get => _otherTextColor; set => SetProperty(ref _otherTextColor, value); }
        ReadUserProfile _readUserProfile;
        public ReadUserProfile ReadUserProfile { get => _readUserProfile; set => SetProperty(ref _readUserProfile, value); }
        ObservableCollection<string> _rentalAccountNumbers;
        public ObservableCollection<string> RentalAccountNumbers { get => _rentalAccountNumbers; set => SetProperty(ref _rentalAccountNumbers, value); }
        Color _rentalBackgroundColor;
        public Color RentalBackgroundColor { get => _rentalBackgroundColor; set => SetProperty(ref _rentalBackgroundColor, value); }
        string _rentalCheckImage;
        public string RentalCheckImage { get => _rentalCheckImage; set => SetProperty(ref _rentalCheckImage, value); }
        Color _renterTextColor;
        public Color RenterTextColor { get => _renterTextColor; set => SetProperty(ref _renterTextColor, value); }
        RegistrationStepOneModel _stepOneModel;
        public RegistrationStepOneModel StepOneModel { get => _stepOneModel; set => SetProperty(ref _stepOneModel, value); }
        List<string> _tempLesseeAndAcountList;
        public List<string> TempLesseeAndAcountList { get => _tempLesseeAndAcountList; set => SetProperty(ref _tempLesseeAndAcountList, value); }
        string _transactionId;
        public string TransactionId { get => _transactionId; set => SetProperty(ref _transactionId, value); }
        UpdateUserProfile _updateUserProfileRequest;
        public UpdateUserProfile UpdateUserProfileRequest { get => _updateUserProfileRequest; set => SetProperty(ref _updateUserProfileRequest, value); }
        public IUserDatabaseMethods UserDatabaseMethods => ViewModelLocator.Locator.UserDatabaseMethods;
        ServiceModels.UserProfile _userProfile;
        public ServiceModels.UserProfile UserProfile { get => _userProfile; set => SetProperty(ref _userProfile, value); }
        GetUserProfile _userProfileResponse;
        public GetUserProfile UserProfileResponse { get => _userProfileResponse; set => SetProperty(ref _userProfileResponse, value); }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set => SetProperty(ref _yesRadioButtonSelected, value); }
    }
}
