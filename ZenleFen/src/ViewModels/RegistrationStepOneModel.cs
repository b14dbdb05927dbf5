/*
 * Holds the bindable state of the first registration step: business, first and last name, e-mail,
 * phone and zip, along with busy, enabled and radio-button state. Most of those fields come with a
 * border-color string, an error text and a visibility flag. Setters store the value and raise
 * PropertyChanged under the property's own name, with no equality check and no validation, so the
 * error fields change only when outside code sets them. Two fields start with values other than
 * their type default: the e-mail placeholder and the e-mail-enabled flag.
 */
using Xamarin.Forms;
using ZenleFen.Resources;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of registration step one: name, e-mail, phone and zip with their errors.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RegistrationStepOneModel : ObservableBase
    {
        string _businessName;
        public string BusinessName { get => _businessName; set { _businessName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Border colors are strings rather than Color values like DisabledColor, and each is null
        /// until assigned.
        /// </summary>
        string _businessNameBordercolor;
        public string BusinessNameBordercolor { get => _businessNameBordercolor; set { _businessNameBordercolor = value; RaisePropertyChanged(); } }
        Color _disabledColor;
        public Color DisabledColor { get => _disabledColor; set { _disabledColor = value; RaisePropertyChanged(); } }
        string _emailAddress;
        public string EmailAddress { get => _emailAddress; set { _emailAddress = value; RaisePropertyChanged(); } }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set { _emailBordercolor = value; RaisePropertyChanged(); } }
        string _emailError;
        public string EmailError { get => _emailError; set { _emailError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Read from ResourceFile.EmailText once, when the model is constructed. A different
        /// placeholder appears only when EmailPlaceholder is assigned again.
        /// </summary>
        string _emailPlaceholder = ResourceFile.EmailText;
        public string EmailPlaceholder { get => _emailPlaceholder; set { _emailPlaceholder = value; RaisePropertyChanged(); } }
        /// <summary>
        /// EntryFirstName and EntryUserPhone hold the Xamarin.Forms Entry controls themselves, not
        /// their text, so this model keeps references to view objects. Both are null until
        /// assigned.
        /// </summary>
        Entry _entryFirstName;
        public Entry EntryFirstName { get => _entryFirstName; set { _entryFirstName = value; RaisePropertyChanged(); } }
        Entry _entryUserPhone;
        public Entry EntryUserPhone { get => _entryUserPhone; set { _entryUserPhone = value; RaisePropertyChanged(); } }
        string _firstName;
        public string FirstName { get => _firstName; set { _firstName = value; RaisePropertyChanged(); } }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set { _firstNameBordercolor = value; RaisePropertyChanged(); } }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set { _firstNameError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsBusy and IsEnabled are independent flags, and setting one does not change the other.
        /// </summary>
        bool _isBusy;
        public bool IsBusy { get => _isBusy; set { _isBusy = value; RaisePropertyChanged(); } }
        // The form starts on "Yes" (email), as YesCommand sets it.
        bool _isEmailEnabled = true;
        public bool IsEmailEnabled { get => _isEmailEnabled; set { _isEmailEnabled = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Each Is...ErrorVisible flag is stored apart from its error text, so showing an error
        /// takes both the text and the flag. All flags start false.
        /// </summary>
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set { _isEmailErrorVisible = value; RaisePropertyChanged(); } }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set { _isEnabled = value; RaisePropertyChanged(); } }
        bool _isExistingUser;
        public bool IsExistingUser { get => _isExistingUser; set { _isExistingUser = value; RaisePropertyChanged(); } }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set { _isFirstNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isFocused;
        public bool IsFocused { get => _isFocused; set { _isFocused = value; RaisePropertyChanged(); } }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set { _isLastNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isPhoneErrorVisible;
        public bool IsPhoneErrorVisible { get => _isPhoneErrorVisible; set { _isPhoneErrorVisible = value; RaisePropertyChanged(); } }
        bool _isZipErrorVisible;
        public bool IsZipErrorVisible { get => _isZipErrorVisible; set { _isZipErrorVisible = value; RaisePropertyChanged(); } }
        string _lastName;
        public string LastName { get => _lastName; set { _lastName = value; RaisePropertyChanged(); } }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set { _lastNameBordercolor = value; RaisePropertyChanged(); } }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set { _lastNameError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// NoRadioButtonSelected and YesRadioButtonSelected are strings, not booleans, and nothing
        /// here ties them to IsEmailEnabled. They stay null until set.
        /// </summary>
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set { _noRadioButtonSelected = value; RaisePropertyChanged(); } }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The field is public, so writing phoneNumberBordercolor directly skips
        /// RaisePropertyChanged. Bound views update only when the value goes through
        /// PhoneNumberBordercolor.
        /// </summary>
        public string phoneNumberBordercolor;
        public string PhoneNumberBordercolor { get => phoneNumberBordercolor; set { phoneNumberBordercolor = value; RaisePropertyChanged(); } }
        string _phoneNumberError;
        public string PhoneNumberError { get => _phoneNumberError; set { _phoneNumberError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SelectedPhoneType is an int that starts at 0 until assigned.
        /// </summary>
        int _selectedPhoneType;
        public int SelectedPhoneType { get => _selectedPhoneType; set { _selectedPhoneType = value; RaisePropertyChanged(); } }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set { _yesRadioButtonSelected = value; RaisePropertyChanged(); } }
        string _zipCode;
        public string ZipCode { get => _zipCode; set { _zipCode = value; RaisePropertyChanged(); } }
        string _zipCodeBordercolor;
        public string ZipCodeBordercolor { get => _zipCodeBordercolor; set { _zipCodeBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ZipError is separate from IsZipErrorVisible and ZipCodeBordercolor. Like every field
        /// here, a null or empty value is stored without any check.
        /// </summary>
        string _zipError;
        public string ZipError { get => _zipError; set { _zipError = value; RaisePropertyChanged(); } }
    }
}
