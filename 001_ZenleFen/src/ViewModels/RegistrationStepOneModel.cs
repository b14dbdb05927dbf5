using Xamarin.Forms;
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
        public string BusinessName { get => _businessName; set => SetProperty(ref _businessName, value); }
        string _businessNameBordercolor;
        public string BusinessNameBordercolor { get => _businessNameBordercolor; set => SetProperty(ref _businessNameBordercolor, value); }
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
        Entry _entryFirstName;
        public Entry EntryFirstName { get => _entryFirstName; set => SetProperty(ref _entryFirstName, value); }
        Entry _entryUserPhone;
        public Entry EntryUserPhone { get => _entryUserPhone; set => SetProperty(ref _entryUserPhone, value); }
        string _firstName;
        public string FirstName { get => _firstName; set => SetProperty(ref _firstName, value); }
        string _firstNameBordercolor;
        public string FirstNameBordercolor { get => _firstNameBordercolor; set => SetProperty(ref _firstNameBordercolor, value); }
        string _firstNameError;
        public string FirstNameError { get => _firstNameError; set => SetProperty(ref _firstNameError, value); }
        bool _isBusy;
        public bool IsBusy { get => _isBusy; set => SetProperty(ref _isBusy, value); }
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
        bool _isLastNameErrorVisible;
        public bool IsLastNameErrorVisible { get => _isLastNameErrorVisible; set => SetProperty(ref _isLastNameErrorVisible, value); }
        bool _isPhoneErrorVisible;
        public bool IsPhoneErrorVisible { get => _isPhoneErrorVisible; set => SetProperty(ref _isPhoneErrorVisible, value); }
        bool _isZipErrorVisible;
        public bool IsZipErrorVisible { get => _isZipErrorVisible; set => SetProperty(ref _isZipErrorVisible, value); }
        string _lastName;
        public string LastName { get => _lastName; set => SetProperty(ref _lastName, value); }
        string _lastNameBordercolor;
        public string LastNameBordercolor { get => _lastNameBordercolor; set => SetProperty(ref _lastNameBordercolor, value); }
        string _lastNameError;
        public string LastNameError { get => _lastNameError; set => SetProperty(ref _lastNameError, value); }
        string _noRadioButtonSelected;
        public string NoRadioButtonSelected { get => _noRadioButtonSelected; set => SetProperty(ref _noRadioButtonSelected, value); }
        string _phoneNumber;
        public string PhoneNumber { get => _phoneNumber; set => SetProperty(ref _phoneNumber, value); }
        public string phoneNumberBordercolor;
        public string PhoneNumberBordercolor { get => phoneNumberBordercolor; set => SetProperty(ref phoneNumberBordercolor, value); }
        string _phoneNumberError;
        public string PhoneNumberError { get => _phoneNumberError; set => SetProperty(ref _phoneNumberError, value); }
        RegistrationStepOneViewModel.PhoneType _selectedPhoneType;
        public RegistrationStepOneViewModel.PhoneType SelectedPhoneType { get => _selectedPhoneType; set => SetProperty(ref _selectedPhoneType, value); }
        string _yesRadioButtonSelected;
        public string YesRadioButtonSelected { get => _yesRadioButtonSelected; set => SetProperty(ref _yesRadioButtonSelected, value); }
        string _zipCode;
        public string ZipCode { get => _zipCode; set => SetProperty(ref _zipCode, value); }
        string _zipCodeBordercolor;
        public string ZipCodeBordercolor { get => _zipCodeBordercolor; set => SetProperty(ref _zipCodeBordercolor, value); }
        string _zipError;
        public string ZipError { get => _zipError; set => SetProperty(ref _zipError, value); }
    }
}
