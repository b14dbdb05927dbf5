using Xamarin.Forms;
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the expedited registration form that eDVIR offers to drivers without an account.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ExpeditedRegistrationModel : ObservableBase
    {
        string _confirmPassword;
        public string ConfirmPassword { get => _confirmPassword; set => SetProperty(ref _confirmPassword, value); }
        string _confirmPasswordEntryBordercolor;
        public string ConfirmPasswordEntryBordercolor { get => _confirmPasswordEntryBordercolor; set => SetProperty(ref _confirmPasswordEntryBordercolor, value); }
        string _confirmPasswordErrorMessage;
        public string ConfirmPasswordErrorMessage { get => _confirmPasswordErrorMessage; set => SetProperty(ref _confirmPasswordErrorMessage, value); }
        Color _disabledColor;
        public Color DisabledColor { get => _disabledColor; set => SetProperty(ref _disabledColor, value); }
        string _emailAddress;
        public string EmailAddress { get => _emailAddress; set => SetProperty(ref _emailAddress, value); }
        string _emailBordercolor;
        public string EmailBordercolor { get => _emailBordercolor; set => SetProperty(ref _emailBordercolor, value); }
        string _emailError;
        public string EmailError { get => _emailError; set => SetProperty(ref _emailError, value); }
        string _emailPlaceholder;
        public string EmailPlaceholder { get => _emailPlaceholder; set => SetProperty(ref _emailPlaceholder, value); }
        string _entryConfirmPasswordText;
        public string EntryConfirmPasswordText { get => _entryConfirmPasswordText; set => SetProperty(ref _entryConfirmPasswordText, value); }
        Entry _entryFirstName;
        public Entry EntryFirstName { get => _entryFirstName; set => SetProperty(ref _entryFirstName, value); }
        string _entryPasswordText;
        public string EntryPasswordText { get => _entryPasswordText; set => SetProperty(ref _entryPasswordText, value); }
        Entry _entryUserPhone;
        public Entry EntryUserPhone { get => _entryUserPhone; set => SetProperty(ref _entryUserPhone, value); }
        string _firstName;
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set => SetProperty(ref _firstNameBordercolor, value); }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set => SetProperty(ref _firstNameError, value); }
        string _fsRegisterErrorReport;
        public string FsRegisterErrorReport { get => _fsRegisterErrorReport; set => SetProperty(ref _fsRegisterErrorReport, value); }
        bool _isBusy;
        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
        bool _isConfirmPasswordErrorVisible;
        public bool IsConfirmPasswordErrorVisible { get => _isConfirmPasswordErrorVisible; set => SetProperty(ref _isConfirmPasswordErrorVisible, value); }
        bool _isCustomPassword;
        public bool IsCustomPassword { get => _isCustomPassword; set => SetProperty(ref _isCustomPassword, value); }
        bool _isEmailEnabled;
        public bool IsEmailEnabled { get => _isEmailEnabled; set => SetProperty(ref _isEmailEnabled, value); }
        bool _isEmailErrorVisible;
        public bool IsEmailErrorVisible { get => _isEmailErrorVisible; set => SetProperty(ref _isEmailErrorVisible, value); }
        bool _isEnabled;
        public bool IsEnabled { get => _isEnabled; set => SetProperty(ref _isEnabled, value); }
        bool _isExistingUser;
        public bool IsExistingUser { get => _isExistingUser; set => SetProperty(ref _isExistingUser, value); }
        bool _isFirstNameErrorVisible;
        public bool IsFirstNameErrorVisible { get => _isFirstNameErrorVisible; set => SetProperty(ref _isFirstNameErrorVisible, value); }
        bool _isFocused;
        public bool IsFocused { get => _isFocused; set => SetProperty(ref _isFocused, value); }
        bool _iSlabelResponsestatusVisible;
        public bool ISlabelResponsestatusVisible { get => _iSlabelResponsestatusVisible; set => SetProperty(ref _iSlabelResponsestatusVisible, value); }
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set => SetProperty(ref _isLastNameErrorVisible, value); }
        bool _isPasswordErrorVisible;
        public bool IsPasswordErrorVisible { get => _isPasswordErrorVisible; set => SetProperty(ref _isPasswordErrorVisible, value); }
        bool _isPasswordVisible;
        public bool IsPasswordVisible { get => _isPasswordVisible; set => SetProperty(ref _isPasswordVisible, value); }
        bool _isPhoneErrorVisible;
        public bool IsPhoneErrorVisible { get => _isPhoneErrorVisible; set => SetProperty(ref _isPhoneErrorVisible, value); }
        bool _isSkipVisible;
        public bool IsSkipVisible { get => _isSkipVisible; set => SetProperty(ref _isSkipVisible, value); }
        string _lastName;
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set => SetProperty(ref _lastNameBordercolor, value); }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set => SetProperty(ref _lastNameError, value); }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set => SetProperty(ref _noRadioButtonSelected, value); }
        string _password;
        public string Password { get => _password; set => SetProperty(ref _password, value); }
        string _passwordEntryBordercolor;
        public string PasswordEntryBordercolor { get => _passwordEntryBordercolor; set => SetProperty(ref _passwordEntryBordercolor, value); }
        string _passwordErrorMessage;
        public string PasswordErrorMessage { get => _passwordErrorMessage; set => SetProperty(ref _passwordErrorMessage, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        string _phoneNumberBordercolor;
        public string PhoneNumberBordercolor { get => _phoneNumberBordercolor; set => SetProperty(ref _phoneNumberBordercolor, value); }
        string _phoneNumberError;
        public string PhoneNumberError { get => _phoneNumberError; set => SetProperty(ref _phoneNumberError, value); }
        string _responseStatus;
        public string ResponseStatus { get => _responseStatus; set => SetProperty(ref _responseStatus, value); }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set => SetProperty(ref _yesRadioButtonSelected, value); }
    }
}
