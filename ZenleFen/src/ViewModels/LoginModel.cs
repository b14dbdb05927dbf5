/*
 * Holds the bindable entries, error texts, border colours and busy flag of the login form, along
 * with the signed-in UserInformation. Each setter calls RaisePropertyChanged on every assignment.
 */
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
        /// <summary>
        /// These two service properties and LocationSearchService below are evaluated on every
        /// read: the first two from ViewModelLocator.Locator, the third through
        /// Mvx.IoCProvider.Resolve. None of them is cached in a field.
        /// </summary>
        public MockServices.IDemoLocationSearchDatabaseMethods DemoLocationSearchDatabaseMethods => ViewModelLocator.Locator.DemoLocationsDatabaseMethods;
        public MockServices.IDemoUserDatabaseMethods DemoUserDatabaseMethods => ViewModelLocator.Locator.DemoUserDatabaseMethods;
        string _emailEntryBordercolor;
        public string EmailEntryBordercolor { get => _emailEntryBordercolor; set { _emailEntryBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The public field behind IsBusy. Assigning isBusy directly skips the change notification
        /// that the IsBusy setter raises.
        /// </summary>
        public bool isBusy;
        public bool IsBusy { get => isBusy; set { isBusy = value; RaisePropertyChanged(); } }
        bool _isEmailVisible;
        public bool IsEmailVisible { get => _isEmailVisible; set { _isEmailVisible = value; RaisePropertyChanged(); } }
        bool _isPasswordVisible;
        public bool IsPasswordVisible { get => _isPasswordVisible; set { _isPasswordVisible = value; RaisePropertyChanged(); } }
        string _lblEmailError;
        public string LblEmailError { get => _lblEmailError; set { _lblEmailError = value; RaisePropertyChanged(); } }
        string _lblPasswordError;
        public string LblPasswordError { get => _lblPasswordError; set { _lblPasswordError = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Resolve runs on every access, so whether callers get the same instance depends on how
        /// ILocationSearchService is registered in the MvvmCross container.
        /// </summary>
        public ILocationSearchService LocationSearchService => Mvx.IoCProvider.Resolve<ILocationSearchService>();
        string _message;
        public string Message { get => _message; set { _message = value; RaisePropertyChanged(); } }
        string _passwordEntryBordercolor;
        public string PasswordEntryBordercolor { get => _passwordEntryBordercolor; set { _passwordEntryBordercolor = value; RaisePropertyChanged(); } }
        string _txtEmail;
        public string TxtEmail { get => _txtEmail; set { _txtEmail = value; RaisePropertyChanged(); } }
        string _txtPassword;
        public string TxtPassword { get => _txtPassword; set { _txtPassword = value; RaisePropertyChanged(); } }
        UserInformation _userInformation;
        public UserInformation UserInformation { get => _userInformation; set { _userInformation = value; RaisePropertyChanged(); } }
    }
}
