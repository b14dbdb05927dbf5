/*
 * Holds bindable state for choosing roles and account numbers during registration and profile
 * management, and has no logic of its own. Each settable property stores its value in a private
 * backing field and then calls RaisePropertyChanged. There is no equality check, so assigning an
 * unchanged value still notifies. The two database-method properties are computed reads from
 * ViewModelLocator.Locator and are not stored. Booleans start false, references start null and
 * colors start at the Color default, except _isSuccess, which starts true.
 */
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
        /// <summary>
        /// Resolved from the shared locator on each read instead of being cached, so it reflects
        /// whatever the locator holds at that moment. It has no setter and raises no change
        /// notification.
        /// </summary>
        public MockServices.IDemoUserDatabaseMethods DemoUserDatabaseMethods => ViewModelLocator.Locator.DemoUserDatabaseMethods;
        /// <summary>
        /// Driver, Fleet, Other and Rental each have a background color, a check image name and a
        /// text color; the rental text color is named RenterTextColor. The four sets are
        /// independent and no setter here updates another, so changing how one role looks means
        /// setting each of its three properties.
        /// </summary>
        Color _driverBackgroundColor;
        public Color DriverBackgroundColor { get => _driverBackgroundColor; set { _driverBackgroundColor = value; RaisePropertyChanged(); } }
        string _driverCheckImage;
        public string DriverCheckImage { get => _driverCheckImage; set { _driverCheckImage = value; RaisePropertyChanged(); } }
        Color _driverTextColor;
        public Color DriverTextColor { get => _driverTextColor; set { _driverTextColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Held as a string rather than a Color, unlike the role colors above. It is separate from
        /// LesseeEditEntryBordercolor and EntryBordercolor, and setting one leaves the others
        /// unchanged.
        /// </summary>
        string _editLesseeEntryBordercolor;
        public string EditLesseeEntryBordercolor { get => _editLesseeEntryBordercolor; set { _editLesseeEntryBordercolor = value; RaisePropertyChanged(); } }
        string _emailAddress;
        public string EmailAddress { get => _emailAddress; set { _emailAddress = value; RaisePropertyChanged(); } }
        string _enterNumber;
        public string EnterNumber { get => _enterNumber; set { _enterNumber = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Separate from ManageProfileEntitlements; assigning one does not touch the other.
        /// </summary>
        Entitlements _entitlements;
        public Entitlements Entitlements { get => _entitlements; set { _entitlements = value; RaisePropertyChanged(); } }
        string _entryBordercolor;
        public string EntryBordercolor { get => _entryBordercolor; set { _entryBordercolor = value; RaisePropertyChanged(); } }
        string _errorMessage;
        public string ErrorMessage { get => _errorMessage; set { _errorMessage = value; RaisePropertyChanged(); } }
        Color _fleetBackgroundColor;
        public Color FleetBackgroundColor { get => _fleetBackgroundColor; set { _fleetBackgroundColor = value; RaisePropertyChanged(); } }
        string _fleetCheckImage;
        public string FleetCheckImage { get => _fleetCheckImage; set { _fleetCheckImage = value; RaisePropertyChanged(); } }
        Color _fleetTextColor;
        public Color FleetTextColor { get => _fleetTextColor; set { _fleetTextColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A plain flag: nothing in this class blocks or queues work while it is true.
        /// </summary>
        bool _isBusy;
        public bool IsBusy { get => _isBusy; set { _isBusy = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The per-role answered and visible flags, together with IsQuestionAnswered and
        /// IsQuestionVisible, are independent booleans. This class keeps no rule between them, for
        /// example that an answered question must also be visible.
        /// </summary>
        bool _isDriverQuestionAnswered;
        public bool IsDriverQuestionAnswered { get => _isDriverQuestionAnswered; set { _isDriverQuestionAnswered = value; RaisePropertyChanged(); } }
        bool _isDriverQuestionVisible;
        public bool IsDriverQuestionVisible { get => _isDriverQuestionVisible; set { _isDriverQuestionVisible = value; RaisePropertyChanged(); } }
        bool _isDriverSelected;
        public bool IsDriverSelected { get => _isDriverSelected; set { _isDriverSelected = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsEdit, IsEditEnable, IsEditFleet, IsEditOther and IsEditTextBoxVisible are likewise
        /// unrelated here; setting one never changes another.
        /// </summary>
        bool _isEdit;
        public bool IsEdit { get => _isEdit; set { _isEdit = value; RaisePropertyChanged(); } }
        bool _isEditedLesseeErrorVisible;
        public bool IsEditedLesseeErrorVisible { get => _isEditedLesseeErrorVisible; set { _isEditedLesseeErrorVisible = value; RaisePropertyChanged(); } }
        bool _isEditEnable;
        public bool IsEditEnable { get => _isEditEnable; set { _isEditEnable = value; RaisePropertyChanged(); } }
        bool _isEditFleet;
        public bool IsEditFleet { get => _isEditFleet; set { _isEditFleet = value; RaisePropertyChanged(); } }
        bool _isEditOther;
        public bool IsEditOther { get => _isEditOther; set { _isEditOther = value; RaisePropertyChanged(); } }
        bool _isEditTextBoxVisible;
        public bool IsEditTextBoxVisible { get => _isEditTextBoxVisible; set { _isEditTextBoxVisible = value; RaisePropertyChanged(); } }
        bool _isEntryVisible;
        public bool IsEntryVisible { get => _isEntryVisible; set { _isEntryVisible = value; RaisePropertyChanged(); } }
        bool _isErrorMessageVisibile;
        public bool IsErrorMessageVisibile { get => _isErrorMessageVisibile; set { _isErrorMessageVisibile = value; RaisePropertyChanged(); } }
        bool _isFleetListVisible;
        public bool IsFleetListVisible { get => _isFleetListVisible; set { _isFleetListVisible = value; RaisePropertyChanged(); } }
        bool _isFleetQuestionAnswered;
        public bool IsFleetQuestionAnswered { get => _isFleetQuestionAnswered; set { _isFleetQuestionAnswered = value; RaisePropertyChanged(); } }
        bool _isFleetVisible;
        public bool IsFleetVisible { get => _isFleetVisible; set { _isFleetVisible = value; RaisePropertyChanged(); } }
        bool _isFromManageProfile;
        public bool IsFromManageProfile { get => _isFromManageProfile; set { _isFromManageProfile = value; RaisePropertyChanged(); } }
        bool _isListVisible;
        public bool IsListVisible { get => _isListVisible; set { _isListVisible = value; RaisePropertyChanged(); } }
        bool _isManageProfileLabel;
        public bool IsManageProfileLabel { get => _isManageProfileLabel; set { _isManageProfileLabel = value; RaisePropertyChanged(); } }
        bool _isOthersQuestionAnswered;
        public bool IsOthersQuestionAnswered { get => _isOthersQuestionAnswered; set { _isOthersQuestionAnswered = value; RaisePropertyChanged(); } }
        bool _isOthersVisible;
        public bool IsOthersVisible { get => _isOthersVisible; set { _isOthersVisible = value; RaisePropertyChanged(); } }
        bool _isQuestionAnswered;
        public bool IsQuestionAnswered { get => _isQuestionAnswered; set { _isQuestionAnswered = value; RaisePropertyChanged(); } }
        bool _isQuestionVisible;
        public bool IsQuestionVisible { get => _isQuestionVisible; set { _isQuestionVisible = value; RaisePropertyChanged(); } }
        bool _isRentalAccount;
        public bool IsRentalAccount { get => _isRentalAccount; set { _isRentalAccount = value; RaisePropertyChanged(); } }
        bool _isRentalListVisible;
        public bool IsRentalListVisible { get => _isRentalListVisible; set { _isRentalListVisible = value; RaisePropertyChanged(); } }
        bool _isRentalsQuestionAnswered;
        public bool IsRentalsQuestionAnswered { get => _isRentalsQuestionAnswered; set { _isRentalsQuestionAnswered = value; RaisePropertyChanged(); } }
        bool _isRentalVisible;
        public bool IsRentalVisible { get => _isRentalVisible; set { _isRentalVisible = value; RaisePropertyChanged(); } }
        // True until a number fails validation: with no number to check (the "No" answer) submit goes on.
        bool _isSuccess = true;
        public bool IsSuccess { get => _isSuccess; set { _isSuccess = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The backing field is public. Code that writes it directly stores the value without
        /// RaisePropertyChanged, so bound views keep showing the old value; writing through
        /// LesseeEditEntryBordercolor notifies.
        /// </summary>
        public string lesseeEditEntryBordercolor;
        public string LesseeEditEntryBordercolor { get => lesseeEditEntryBordercolor; set { lesseeEditEntryBordercolor = value; RaisePropertyChanged(); } }
        string _lesseeErrorMessageInEdit;
        public string LesseeErrorMessageInEdit { get => _lesseeErrorMessageInEdit; set { _lesseeErrorMessageInEdit = value; RaisePropertyChanged(); } }
        /// <summary>
        /// LesseeList, LesseeNumbers and TempLesseeAndAcountList are plain List&lt;string&gt;.
        /// Adding or removing items in place raises no notification; only assigning a new list
        /// through the setter does.
        /// </summary>
        List<string> _lesseeList;
        public List<string> LesseeList { get => _lesseeList; set { _lesseeList = value; RaisePropertyChanged(); } }
        List<string> _lesseeNumbers;
        public List<string> LesseeNumbers { get => _lesseeNumbers; set { _lesseeNumbers = value; RaisePropertyChanged(); } }
        Entitlements _manageProfileEntitlements;
        public Entitlements ManageProfileEntitlements { get => _manageProfileEntitlements; set { _manageProfileEntitlements = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The yes and no radio images are ImageSource values, while the role check images are
        /// strings. The two kinds are set separately.
        /// </summary>
        ImageSource _noRadioButtonSelected;
        public ImageSource NoRadioButtonSelected { get => _noRadioButtonSelected; set { _noRadioButtonSelected = value; RaisePropertyChanged(); } }
        Color _otherBackgroundColor;
        public Color OtherBackgroundColor { get => _otherBackgroundColor; set { _otherBackgroundColor = value; RaisePropertyChanged(); } }
        string _otherCheckImage;
        public string OtherCheckImage { get => _otherCheckImage; set { _otherCheckImage = value; RaisePropertyChanged(); } }
        Color _otherTextColor;
        public Color OtherTextColor { get => _otherTextColor; set { _otherTextColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ReadUserProfile, UpdateUserProfileRequest, UserProfile and UserProfileResponse are four
        /// separate slots. Nothing in this class copies data between them, so each holds only what
        /// was last assigned to it.
        /// </summary>
        ReadUserProfile _readUserProfile;
        public ReadUserProfile ReadUserProfile { get => _readUserProfile; set { _readUserProfile = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Unlike the lessee lists, this is an ObservableCollection. Add, Remove and Clear on it
        /// raise collection-changed events, and replacing the whole collection also raises a
        /// property change.
        /// </summary>
        ObservableCollection<string> _rentalAccountNumbers;
        public ObservableCollection<string> RentalAccountNumbers { get => _rentalAccountNumbers; set { _rentalAccountNumbers = value; RaisePropertyChanged(); } }
        Color _rentalBackgroundColor;
        public Color RentalBackgroundColor { get => _rentalBackgroundColor; set { _rentalBackgroundColor = value; RaisePropertyChanged(); } }
        string _rentalCheckImage;
        public string RentalCheckImage { get => _rentalCheckImage; set { _rentalCheckImage = value; RaisePropertyChanged(); } }
        Color _renterTextColor;
        public Color RenterTextColor { get => _renterTextColor; set { _renterTextColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds the step-one model as given; this class reads nothing from it.
        /// </summary>
        RegistrationStepOneModel _stepOneModel;
        public RegistrationStepOneModel StepOneModel { get => _stepOneModel; set { _stepOneModel = value; RaisePropertyChanged(); } }
        List<string> _tempLesseeAndAcountList;
        public List<string> TempLesseeAndAcountList { get => _tempLesseeAndAcountList; set { _tempLesseeAndAcountList = value; RaisePropertyChanged(); } }
        string _transactionId;
        public string TransactionId { get => _transactionId; set { _transactionId = value; RaisePropertyChanged(); } }
        UpdateUserProfile _updateUserProfileRequest;
        public UpdateUserProfile UpdateUserProfileRequest { get => _updateUserProfileRequest; set { _updateUserProfileRequest = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Like DemoUserDatabaseMethods, looked up from the locator on every read and never stored.
        /// </summary>
        public IUserDatabaseMethods UserDatabaseMethods => ViewModelLocator.Locator.UserDatabaseMethods;
        ServiceModels.UserProfile _userProfile;
        public ServiceModels.UserProfile UserProfile { get => _userProfile; set { _userProfile = value; RaisePropertyChanged(); } }
        GetUserProfile _userProfileResponse;
        public GetUserProfile UserProfileResponse { get => _userProfileResponse; set { _userProfileResponse = value; RaisePropertyChanged(); } }
        ImageSource _yesRadioButtonSelected;
        public ImageSource YesRadioButtonSelected { get => _yesRadioButtonSelected; set { _yesRadioButtonSelected = value; RaisePropertyChanged(); } }
    }
}
