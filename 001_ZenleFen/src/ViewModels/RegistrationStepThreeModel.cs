using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of registration step three: the password entries and the registration result.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RegistrationStepThreeModel : ObservableBase
    {
        string _confirmPassword;
        public string ConfirmPassword { get => _confirmPassword; set => SetProperty(ref _confirmPassword, value); }
        string _confirmPasswordEntryBordercolor;
        public string ConfirmPasswordEntryBordercolor { get => _confirmPasswordEntryBordercolor; set => SetProperty(ref _confirmPasswordEntryBordercolor, value); }
        string _confirmPasswordErrorMessage;
        public string ConfirmPasswordErrorMessage { get => _confirmPasswordErrorMessage; set => SetProperty(ref _confirmPasswordErrorMessage, value); }
        string _entryConfirmPasswordText;
        public string EntryConfirmPasswordText { get => _entryConfirmPasswordText; set => SetProperty(ref _entryConfirmPasswordText, value); }
        string _entryPasswordText;
        public string EntryPasswordText { get => _entryPasswordText; set => SetProperty(ref _entryPasswordText, value); }
        string _fsRegisterErrorReport;
        public string FsRegisterErrorReport { get => _fsRegisterErrorReport; set => SetProperty(ref _fsRegisterErrorReport, value); }
        bool _isConfirmPasswordErrorVisible;
        public bool IsConfirmPasswordErrorVisible { get => _isConfirmPasswordErrorVisible; set => SetProperty(ref _isConfirmPasswordErrorVisible, value); }
        bool _iSlabelResponsestatusVisible;
        public bool ISlabelResponsestatusVisible { get => _iSlabelResponsestatusVisible; set => SetProperty(ref _iSlabelResponsestatusVisible, value); }
        bool _isPasswordErrorVisible;
        public bool IsPasswordErrorVisible { get => _isPasswordErrorVisible; set => SetProperty(ref _isPasswordErrorVisible, value); }
        string _password;
        public string Password { get => _password; set => SetProperty(ref _password, value); }
        string _passwordEntryBordercolor;
        public string PasswordEntryBordercolor { get => _passwordEntryBordercolor; set => SetProperty(ref _passwordEntryBordercolor, value); }
        string _passwordErrorMessage;
        public string PasswordErrorMessage { get => _passwordErrorMessage; set => SetProperty(ref _passwordErrorMessage, value); }
        string _registrationStepThreeHeaderText;
        public string RegistrationStepThreeHeaderText { get => _registrationStepThreeHeaderText; set => SetProperty(ref _registrationStepThreeHeaderText, value); }
        string _responseStatus;
        public string ResponseStatus { get => _responseStatus; set => SetProperty(ref _responseStatus, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        RoleSelectionModel _stepTwoModel;
        public RoleSelectionModel StepTwoModel { get => _stepTwoModel; set => SetProperty(ref _stepTwoModel, value); }
    }
}
