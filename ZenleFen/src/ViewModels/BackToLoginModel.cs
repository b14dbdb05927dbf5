using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the page shown after a password reset or user-id reminder, which leads back to login.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class BackToLoginModel : ObservableBase
    {
        string _headerText;
        public string HeaderText { get => _headerText; set { _headerText = value; RaisePropertyChanged(); } }
        // ResetPassword passes no flag; ForgotUserID sets it to false.
        bool _passwordReset = true;
        public bool PasswordReset { get => _passwordReset; set { _passwordReset = value; RaisePropertyChanged(); } }
        string _userEmail;
        public string UserEmail { get => _userEmail; set { _userEmail = value; RaisePropertyChanged(); } }
    }
}
