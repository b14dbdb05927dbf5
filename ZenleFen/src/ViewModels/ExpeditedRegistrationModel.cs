/*
 * Holds bindable state for the expedited registration form: first name, last name, phone, e-mail
 * and password entries with their error display, radio-button texts, busy, focus and enabled
 * flags, and a response status line. Every setter stores the value and calls RaisePropertyChanged,
 * with no validation or equality check. Three fields have initializers: the e-mail placeholder
 * takes ResourceFile.EmailText, and IsEmailEnabled and IsPasswordVisible start true. Every other
 * member starts at its type's default.
 */
using Xamarin.Forms;
using ZenleFen.Resources;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the expedited registration form that eDVIR offers to drivers without an account.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ExpeditedRegistrationModel : ObservableBase
    {
        /// <summary>
        /// ConfirmPassword and EntryConfirmPasswordText are stored separately, as are Password and
        /// EntryPasswordText, and setting one never changes its pair.
        /// </summary>
        string _confirmPassword;
        public string ConfirmPassword { get => _confirmPassword; set { _confirmPassword = value; RaisePropertyChanged(); } }
        string _confirmPasswordEntryBordercolor;
        public string ConfirmPasswordEntryBordercolor { get => _confirmPasswordEntryBordercolor; set { _confirmPasswordEntryBordercolor = value; RaisePropertyChanged(); } }
        string _confirmPasswordErrorMessage;
        public string ConfirmPasswordErrorMessage { get => _confirmPasswordErrorMessage; set { _confirmPasswordErrorMessage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts as default(Color) rather than any named colour until a caller assigns one.
        /// </summary>
        Color _disabledColor;
        public Color DisabledColor { get => _disabledColor; set { _disabledColor = value; RaisePropertyChanged(); } }
        string _emailAddress;
        public string EmailAddress { get => _emailAddress; set { _emailAddress = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Each checked field has three parts: a border colour string, a message and an
        /// Is…ErrorVisible flag. They are set separately, so a message can be assigned while its
        /// flag stays false.
        /// </summary>
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set { _emailBordercolor = value; RaisePropertyChanged(); } }
        string _emailError;
        public string EmailError { get => _emailError; set { _emailError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The placeholder is read from ResourceFile.EmailText when the model is constructed. A
        /// later change to that resource does not reach an existing model unless EmailPlaceholder
        /// is reassigned.
        /// </summary>
        string _emailPlaceholder = ResourceFile.EmailText;
        public string EmailPlaceholder { get => _emailPlaceholder; set { _emailPlaceholder = value; RaisePropertyChanged(); } }
        string _entryConfirmPasswordText;
        public string EntryConfirmPasswordText { get => _entryConfirmPasswordText; set { _entryConfirmPasswordText = value; RaisePropertyChanged(); } }
        /// <summary>
        /// EntryFirstName and EntryUserPhone hold Entry controls rather than text, so this model
        /// keeps references to view objects.
        /// </summary>
        Entry _entryFirstName;
        public Entry EntryFirstName { get => _entryFirstName; set { _entryFirstName = value; RaisePropertyChanged(); } }
        string _entryPasswordText;
        public string EntryPasswordText { get => _entryPasswordText; set { _entryPasswordText = value; RaisePropertyChanged(); } }
        Entry _entryUserPhone;
        public Entry EntryUserPhone { get => _entryUserPhone; set { _entryUserPhone = value; RaisePropertyChanged(); } }
        string _firstName;
        public string FirstName { get => _firstName; set { _firstName = value; RaisePropertyChanged(); } }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set { _firstNameBordercolor = value; RaisePropertyChanged(); } }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set { _firstNameError = value; RaisePropertyChanged(); } }
        string _fsRegisterErrorReport;
        public string FsRegisterErrorReport { get => _fsRegisterErrorReport; set { _fsRegisterErrorReport = value; RaisePropertyChanged(); } }
        bool _isBusy;
        public bool IsBusy { get => _isBusy; set { _isBusy = value; RaisePropertyChanged(); } }
        bool _isConfirmPasswordErrorVisible;
        public bool IsConfirmPasswordErrorVisible { get => _isConfirmPasswordErrorVisible; set { _isConfirmPasswordErrorVisible = value; RaisePropertyChanged(); } }
        bool _isCustomPassword;
        public bool IsCustomPassword { get => _isCustomPassword; set { _isCustomPassword = value; RaisePropertyChanged(); } }
        // The form starts on "Yes" (email), as YesCommand sets it.
        bool _isEmailEnabled = true;
        public bool IsEmailEnabled { get => _isEmailEnabled; set { _isEmailEnabled = value; RaisePropertyChanged(); } }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set { _isEmailErrorVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts false, so anything bound to it reads false until a caller sets it.
        /// </summary>
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set { _isEnabled = value; RaisePropertyChanged(); } }
        bool _isExistingUser;
        public bool IsExistingUser { get => _isExistingUser; set { _isExistingUser = value; RaisePropertyChanged(); } }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set { _isFirstNameErrorVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A plain flag: setting it raises a change notification but does not itself move focus to
        /// any control.
        /// </summary>
        bool _isFocused;
        public bool IsFocused { get => _isFocused; set { _isFocused = value; RaisePropertyChanged(); } }
        bool _iSlabelResponsestatusVisible;
        public bool ISlabelResponsestatusVisible { get => _iSlabelResponsestatusVisible; set { _iSlabelResponsestatusVisible = value; RaisePropertyChanged(); } }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set { _isLastNameErrorVisible = value; RaisePropertyChanged(); } }
        bool _isPasswordErrorVisible;
        public bool IsPasswordErrorVisible { get => _isPasswordErrorVisible; set { _isPasswordErrorVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts true, unlike every other visibility flag in this model, each of which starts
        /// false.
        /// </summary>
        bool _isPasswordVisible = true;
        public bool IsPasswordVisible { get => _isPasswordVisible; set { _isPasswordVisible = value; RaisePropertyChanged(); } }
        bool _isPhoneErrorVisible;
        public bool IsPhoneErrorVisible { get => _isPhoneErrorVisible; set { _isPhoneErrorVisible = value; RaisePropertyChanged(); } }
        bool _isSkipVisible;
        public bool IsSkipVisible { get => _isSkipVisible; set { _isSkipVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// LastName has a border colour, error text and visibility flag like FirstName, but no
        /// Entry control reference of its own.
        /// </summary>
        string _lastName;
        public string LastName { get => _lastName; set { _lastName = value; RaisePropertyChanged(); } }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set { _lastNameBordercolor = value; RaisePropertyChanged(); } }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set { _lastNameError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// NoRadioButtonSelected and YesRadioButtonSelected are strings, not booleans, and start
        /// null. Nothing here keeps them consistent with each other or with IsEmailEnabled.
        /// </summary>
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set { _noRadioButtonSelected = value; RaisePropertyChanged(); } }
        string _password;
        public string Password { get => _password; set { _password = value; RaisePropertyChanged(); } }
        string _passwordEntryBordercolor;
        public string PasswordEntryBordercolor { get => _passwordEntryBordercolor; set { _passwordEntryBordercolor = value; RaisePropertyChanged(); } }
        string _passwordErrorMessage;
        public string PasswordErrorMessage { get => _passwordErrorMessage; set { _passwordErrorMessage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// A free string: this model applies no format or length rule to the phone number.
        /// </summary>
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set { _phoneNumber = value; RaisePropertyChanged(); } }
        string _phoneNumberBordercolor;
        public string PhoneNumberBordercolor { get => _phoneNumberBordercolor; set { _phoneNumberBordercolor = value; RaisePropertyChanged(); } }
        string _phoneNumberError;
        public string PhoneNumberError { get => _phoneNumberError; set { _phoneNumberError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ResponseStatus and ISlabelResponsestatusVisible are independent, so setting a status
        /// text does not make it visible.
        /// </summary>
        string _responseStatus;
        public string ResponseStatus { get => _responseStatus; set { _responseStatus = value; RaisePropertyChanged(); } }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set { _yesRadioButtonSelected = value; RaisePropertyChanged(); } }
    }
}
