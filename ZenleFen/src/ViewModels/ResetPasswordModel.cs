/*
 * Holds the bindable state of a reset-password page: the entered e-mail, an error message with its
 * flag and border color, and an overlay flag. Each setter raises PropertyChanged under its
 * property name.
 */
using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the reset-password page: the e-mail entered and its error.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ResetPasswordModel : ObservableBase
    {
        string _entryBorderColor;
        public string EntryBorderColor { get => _entryBorderColor; set { _entryBorderColor = value; RaisePropertyChanged(); } }
        string _errorMessage;
        public string ErrorMessage { get => _errorMessage; set { _errorMessage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// IsNotValidEmail starts false and is not derived from UserEmail; outside code must set
        /// it.
        /// </summary>
        bool _isNotValidEmail;
        public bool IsNotValidEmail { get => _isNotValidEmail; set { _isNotValidEmail = value; RaisePropertyChanged(); } }
        bool _isOverlayVisible;
        public bool IsOverlayVisible { get => _isOverlayVisible; set { _isOverlayVisible = value; RaisePropertyChanged(); } }
        string _userEmail;
        public string UserEmail { get => _userEmail; set { _userEmail = value; RaisePropertyChanged(); } }
    }
}
