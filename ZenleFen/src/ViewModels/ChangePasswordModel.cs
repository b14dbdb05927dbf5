/*
 * Holds bindable state for the change-password form: the new and confirmed password texts, a
 * border colour string, error message and visibility flag for each entry, a response status line
 * with its own flag, a busy flag, and the GetUserProfile object being updated. Each setter assigns
 * the field and calls RaisePropertyChanged unconditionally. No setter validates or compares
 * values, so matching the two passwords and choosing which errors show is left to whoever sets
 * these properties.
 */
using ZenleFen.Utils;
using ZenleFen.ServiceModels;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the change-password form: the entries, their errors and the profile being updated.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ChangePasswordModel : ObservableBase
    {
        string _changePasswordHeaderText;
        public string ChangePasswordHeaderText { get => _changePasswordHeaderText; set { _changePasswordHeaderText = value; RaisePropertyChanged(); } }
        /// <summary>
        /// ConfirmPassword and EntryConfirmPasswordText are separate fields, and writing one never
        /// updates the other.
        /// </summary>
        string _confirmPassword;
        public string ConfirmPassword { get => _confirmPassword; set { _confirmPassword = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Border colours are kept as strings, not Color values, so whatever sets them must supply
        /// a string form that the binding accepts.
        /// </summary>
        string _confirmPasswordEntryBordercolor;
        public string ConfirmPasswordEntryBordercolor { get => _confirmPasswordEntryBordercolor; set { _confirmPasswordEntryBordercolor = value; RaisePropertyChanged(); } }
        string _confirmPasswordErrorMessage;
        public string ConfirmPasswordErrorMessage { get => _confirmPasswordErrorMessage; set { _confirmPasswordErrorMessage = value; RaisePropertyChanged(); } }
        string _entryConfirmPasswordText;
        public string EntryConfirmPasswordText { get => _entryConfirmPasswordText; set { _entryConfirmPasswordText = value; RaisePropertyChanged(); } }
        string _entryPasswordText;
        public string EntryPasswordText { get => _entryPasswordText; set { _entryPasswordText = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts null until a caller assigns a profile, so reading its members before then throws.
        /// </summary>
        GetUserProfile _getUserProfile;
        public GetUserProfile GetUserProfile { get => _getUserProfile; set { _getUserProfile = value; RaisePropertyChanged(); } }
        bool _isConfirmPasswordErrorVisible;
        public bool IsConfirmPasswordErrorVisible { get => _isConfirmPasswordErrorVisible; set { _isConfirmPasswordErrorVisible = value; RaisePropertyChanged(); } }
        bool _iSlabelResponsestatusVisible;
        public bool ISlabelResponsestatusVisible { get => _iSlabelResponsestatusVisible; set { _iSlabelResponsestatusVisible = value; RaisePropertyChanged(); } }
        bool _isPasswordErrorVisible;
        public bool IsPasswordErrorVisible { get => _isPasswordErrorVisible; set { _isPasswordErrorVisible = value; RaisePropertyChanged(); } }
        string _password;
        public string Password { get => _password; set { _password = value; RaisePropertyChanged(); } }
        string _passwordEntryBordercolor;
        public string PasswordEntryBordercolor { get => _passwordEntryBordercolor; set { _passwordEntryBordercolor = value; RaisePropertyChanged(); } }
        string _passwordErrorMessage;
        public string PasswordErrorMessage { get => _passwordErrorMessage; set { _passwordErrorMessage = value; RaisePropertyChanged(); } }
        string _responseStatus;
        public string ResponseStatus { get => _responseStatus; set { _responseStatus = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts false, so the form is not busy until a caller sets it.
        /// </summary>
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
    }
}
