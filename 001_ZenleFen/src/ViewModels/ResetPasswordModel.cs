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
        public string EntryBorderColor { get => _entryBorderColor; set => SetProperty(ref _entryBorderColor, value); }
        string _errorMessage;
        public string ErrorMessage { get => _errorMessage; set => SetProperty(ref _errorMessage, value); }
        bool _isNotValidEmail;
        public bool IsNotValidEmail { get => _isNotValidEmail; set => SetProperty(ref _isNotValidEmail, value); }
        bool _isOverlayVisible;
        public bool IsOverlayVisible { get => _isOverlayVisible; set => SetProperty(ref _isOverlayVisible, value); }
        string _userEmail;
        public string UserEmail { get => _userEmail; set => SetProperty(ref _userEmail, value); }
    }
}
