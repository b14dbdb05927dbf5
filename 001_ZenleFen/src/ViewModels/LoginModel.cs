using ZenleFen.Utils;
using ZenleFen.DBModels;
using MvvmCross;
using ZenleFen.ZalvoLix;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the login page and overlay: the entries, their errors and the signed-in user.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LoginModel : ObservableBase
    {
        public MockServices.IDemoLocationSearchDatabaseMethods DemoLocationSearchDatabaseMethods => ViewModelLocator.Locator.DemoLocationsDatabaseMethods;
        public MockServices.IDemoUserDatabaseMethods DemoUserDatabaseMethods => ViewModelLocator.Locator.DemoUserDatabaseMethods;
        string _emailEntryBordercolor;
        public string EmailEntryBordercolor { get => _emailEntryBordercolor; set => SetProperty(ref _emailEntryBordercolor, value); }
        public bool isBusy;
        public bool IsBusy { get => isBusy; set => SetProperty(ref isBusy, value); }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set => SetProperty(ref _isEmailVisible, value); }
        bool _isPasswordVisible;
        public bool IsPasswordVisible { get => _isPasswordVisible; set => SetProperty(ref _isPasswordVisible, value); }
        string _lblEmailError;
        public string LblEmailError { get => _lblEmailError; set => SetProperty(ref _lblEmailError, value); }
        string _lblPasswordError;
        public string LblPasswordError { get => _lblPasswordError; set => SetProperty(ref _lblPasswordError, value); }
        public ILocationSearchService LocationSearchService => Mvx.IoCProvider.Resolve<ILocationSearchService>();
        string _message;
        public string Message { get => _message; set => SetProperty(ref _message, value); }
        string _passwordEntryBordercolor;
        public string PasswordEntryBordercolor { get => _passwordEntryBordercolor; set => SetProperty(ref _passwordEntryBordercolor, value); }
        string _txtEmail;
        public string TxtEmail { get => _txtEmail; set => SetProperty(ref _txtEmail, value); }
        string _txtPassword;
        public string TxtPassword { get => _txtPassword; set => SetProperty(ref _txtPassword, value); }
        UserInformation _userInformation;
        public UserInformation UserInformation { get => _userInformation; set => SetProperty(ref _userInformation, value); }
    }
}
