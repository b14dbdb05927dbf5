/*
 * Runs the login screen. It checks the entered user ID, which is either an email address (anything
 * containing "@") or a phone number, and the password, then signs in through the user service or,
 * when CheckEnvironment is true, through the demo database on the model. A successful sign-in
 * stores the profile and role flags through manageUserService. It then routes to role selection,
 * to the location lookup, or back to the page under the login page by reloading that page's state.
 * After sign-in, a driver-only account with no scanned vehicle can be offered a barcode scan. The
 * submit path awaits ValidateUser before reading the saved user info.
 */
#region NameSpaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using ZenleFen.Resources;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using ZenleFen.Utils;
using ZenleFen.Interfaces;
using MvvmCross.Navigation;
using MvvmCross.Logging;
using MvvmCross;
using MvvmCross.Forms.Views;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using ZenleFen.Views;
using FFImageLoading.Forms.Args;
using Rg.Plugins.Popup.Events;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Services;
using static ZenleFen.Utils.PermissionHelperSpeed;
using ZenleFen.Models;
using ZenleFen.APIHelper;
using Plugin.Connectivity;
using Xamarin.Forms.Internals;
using FFImageLoading;
#endregion

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Viewmodel class for Login page.
    /// </summary>
	[ExcludeFromCodeCoverage]
    public class LoginViewModel : BaseViewModel<LoginModel>
	{
        #region Private variable declaration

        /// <summary>
        /// Signs the user in, validates email format and saves the transaction ID and user info; in
        /// this class a true result from EmailValidation is treated as an invalid address.
        /// </summary>
        private readonly IManageUserService manageUserService;
        private readonly IUserDatabaseMethods userDatabaseMethods;
        /// <summary>
        /// MvvmCross navigation used for every view-model navigation here, including the barcode
        /// scan that returns a ScannedVehicle result.
        /// </summary>
        private MvvmCross.Navigation.IMvxNavigationService NavigationService;
        private Xamarin.Forms.INavigation navigation;
        private readonly IFuelDetailsService fuelDetailsService;
        /// <summary>
        /// Holds the last location lookup result from NavigateToLocationDetailsPage, read right
        /// after it is assigned.
        /// </summary>
        private DriverDetails driverDetails;
        private readonly IDialog dialog;
        private ILocationSearchService locationSearch;
        /// <summary>
        /// Callback passed to the "not found" confirm dialog in ValidateUser; the constructor
        /// subscribes OnOkActionResult to it.
        /// </summary>
        private Action<bool> onOkAction;
        IMvxCommand deleteCommand;
        #endregion
        IMvxCommand registerCommand;
        IMvxCommand submitCommand;
        IMvxCommand forgotPasswordCommand;
        IMvxCommand forgotUserIDCommand;
        IMvxCommand goToLoginTappedCommand;

        /// <summary>
        /// Delete Command
        /// </summary>
        public IMvxCommand DeleteCommand
        {
            // The command is created on first read and cached in its field, so later reads return
            // the same instance; the other command properties below follow the same pattern.
            get
            {
                deleteCommand = deleteCommand ?? new MvxCommand(DeleteClicked);
                return deleteCommand;
            }
        }


        public IMvxCommand RegisterCommand
        {
            get
            {
                registerCommand = registerCommand ?? new MvxCommand(RegisterClicked);
                return registerCommand;
            }
        }

        /// <summary>
        /// Gets the submit command.
        /// </summary>
        /// <value>The submit command.</value>
        public IMvxCommand SubmitCommand
        {
            get
            {
                submitCommand = submitCommand ?? new MvxCommand(SubmitClicked);
                return submitCommand;
            }
        }


        /// <summary>
        /// Forgot Password Command
        /// </summary>
        public IMvxCommand ForgotPasswordCommand
        {
            get
            {
                forgotPasswordCommand = forgotPasswordCommand ?? new MvxCommand(ForgotPasswordClicked);
                return forgotPasswordCommand;
            }
        }


        /// <summary>
        /// Forgots the user identifier command.
        /// </summary>
        /// <value>The forgot user identifier command.</value>
        public IMvxCommand ForgotUserIDCommand
        {
            get
            {
                forgotUserIDCommand = forgotUserIDCommand ?? new MvxCommand(ForgotUserIDClicked);
                return forgotUserIDCommand;
            }
        }


        /// <summary>
        /// Go to login Command
        /// </summary>
        public IMvxCommand GoToLoginTappedCommand
        {
            get
            {
                goToLoginTappedCommand = goToLoginTappedCommand ?? new MvxCommand(GoToLoginClicked);
                return goToLoginTappedCommand;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        [ExcludeFromCodeCoverage]
		public LoginViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IMvxLogProvider logProvider, IFuelDetailsService fuelDetailsService, ILocationSearchService locationSearch, IMvxNavigationService navigationService) : base(logProvider, navigationService)
		{
            // Counts failed sign-ins since the page last appeared; ValidateUser increments it on
            // each failed response and reports it once a sign-in succeeds.
            failureAttempts = 0;
            this.dialog = dialog;
			this.userDatabaseMethods = userDatabaseMethods;
			this.manageUserService = manageUserService;
            this.NavigationService = navigationService;
            this.fuelDetailsService = fuelDetailsService;
            this.locationSearch = locationSearch;
            Model = new LoginModel();
            Model.UserInformation = new UserInformation();
            // Both entry borders start with the white resource colour; SubmitClicked turns them
            // red to mark a missing or invalid field.
            Model.EmailEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            Model.PasswordEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            // Clears any roles chosen in an earlier registration or role-selection pass so they do
            // not carry into this sign-in.
            if (Application.Current != null)
                Application.Current.Properties["UserSelectedRoles"] = null;
            // Wires the two answers of the "not found" dialog: confirm starts registration and
            // cancel clears the fields.
            onOkAction += OnOkActionResult;
        }
        /// <summary>
        /// Reset to zero in the constructor, in OnAppearing and after each successful sign-in.
        /// </summary>
        public int failureAttempts;
        #region Event
        /// <summary>
        /// Receives the answer from the confirm dialog shown when sign-in returns status 404.
        /// </summary>
        private void OnOkActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                RegisterClicked();
            }
            else
            {
                GoToLoginClicked();
            }
        }

        /// <summary>
        /// Sets the navigation used by the page.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(Xamarin.Forms.INavigation navigation)
        {
            this.navigation = navigation;
        }

        #region ForgotPasswordClicked
        /// <summary>
        /// Method to check the behaviour button click called from the XAML.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ForgotPasswordClicked()
        {
            // The busy flag is cleared right after the navigation call starts, because the
            // navigation is not awaited here.
            try //// Navigate to Reset Password page.
            {
                Model.IsBusy = true;
                // The check looks at the top of the detail page's stack, so a cast failure when
                // the main page is not a MasterDetailPage falls to the catch below.
                var navStackCount = ((MasterDetailPage)Application.Current?.MainPage).Detail.Navigation.NavigationStack;
                // Navigates when the stack is empty or when the top page is not already the reset
                // page, so repeated taps do not stack duplicate pages.
                if (navStackCount.Count == 0)
                    NavigationService.Navigate<ResetPasswordViewModel>(null, CancellationToken.None);
                else if (navStackCount[navStackCount.Count - 1].GetType() != typeof(ZenleFen.Views.ResetPassword))
                    NavigationService.Navigate<ResetPasswordViewModel>(null, CancellationToken.None);
                Model.IsBusy = false;
            }
            catch (Exception ex)
            {
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion

        #region GoToLoginClicked
        /// <summary>
        /// Method to check the go to login button click called from the XAML.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void GoToLoginClicked()
        {
            // Called when the user cancels the "not found" dialog, leaving an empty form.
            Model.TxtEmail = string.Empty;
            Model.TxtPassword = string.Empty;
        }
        #endregion

        #region ForgotUserIDClicked
        /// <summary>
        /// Method to check the behaviour button click called from the XAML.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ForgotUserIDClicked()
        {
            try //// Navigate to Forgot User ID page.
            {
                Model.IsBusy = true;
                // Same duplicate guard as ForgotPasswordClicked, checked against the
                // forgot-user-ID page.
                var navStackCount = ((MasterDetailPage)Application.Current?.MainPage).Detail.Navigation.NavigationStack;
                if (navStackCount.Count == 0)
                    NavigationService.Navigate<ForgotUserIDViewModel>(null, CancellationToken.None);
                else if (navStackCount[navStackCount.Count - 1].GetType() != typeof(ZenleFen.Views.ForgotUserID))
                    NavigationService.Navigate<ForgotUserIDViewModel>(null, CancellationToken.None);
                Model.IsBusy = false;
            }
            catch (Exception ex)
            {
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        #endregion

        #region RegisterClicked
        /// <summary>
        /// Method for register button click action.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async void RegisterClicked()
        {
            try
            {
                // Dropping earlier role choices keeps a fresh registration from reusing them.
                Application.Current.Properties["UserSelectedRoles"] = null;
                Model.IsBusy = true;

                // The fields are cleared only after the registration page has been navigated to,
                // so a failed navigation leaves the entries as they were.
                await NavigationService.Navigate<RegistrationStepOneViewModel>(null, CancellationToken.None);
                Model.TxtEmail = string.Empty;
                Model.TxtPassword = string.Empty;
                Model.IsBusy = false;
            }
            catch (Exception ex)
            {
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion

        #region DeleteClicked
        /// <summary>
        /// Method for delete button click action; opens the location search page.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DeleteClicked()
        {
            // Pushes the location search page straight onto the detail page's Xamarin navigation
            // instead of going through the MvvmCross service, skipping the push when that page is
            // already on top.
            Model.IsBusy = true;
            var navStackCount = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack;
            // An empty stack or a different top page both lead to the push; the push is not
            // awaited, so the busy flag clears at once.
            if (navStackCount.Count == 0)
                ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new LocationSearch());

            else if (navStackCount[(navStackCount.Count) - 1].GetType() != typeof(ZenleFen.Views.LocationSearch))
                ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.PushAsync(new LocationSearch());

            Model.IsBusy = false;
        }
        #endregion

        #region Get Mac Address

        /// <summary>
        /// Method to return Mac Address.
        /// </summary>
        public string GetMacAddress()
        {
            // Without a running Application there is no platform service to ask, so an empty
            // string is returned.
            if (Application.Current != null)
            {
                // The platform implementation of IAppVersionProvider supplies the address, which
                // is upper-cased before the empty check.
                var versionNumber = DependencyService.Get<ZenleFen.Utils.Interfaces.IAppVersionProvider>().MacAddress.ToUpper();
                return !string.IsNullOrEmpty(versionNumber) ? versionNumber : string.Empty;
            }

            return string.Empty;
        }
        #endregion

        #region SubmitClicked
        /// <summary>
        /// Method to check the submit button click called from the XAML.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void SubmitClicked()
        {
            try
            {
                // The empty-ID branch marks only the ID field in red, resets the password field to
                // white and hides the password error, so only one error shows at a time.
                if (string.IsNullOrEmpty(Model.TxtEmail))
                {
                    Model.EmailEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    // Switches a blank value between null and empty, so the property receives a
                    // new value while staying blank.
                    Model.TxtEmail = Model.TxtEmail == null ? string.Empty : null;
                    Model.LblEmailError = ResourceFile.EmptyUserIdError;
                    Model.IsEmailVisible = true;
                    Model.PasswordEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                    Model.IsPasswordVisible = false;
                }
                else
                {
                    // An ID containing "@" goes through the email path; any other ID is treated as
                    // a phone number in the else branch further down.
                    if (Model.TxtEmail.Contains("@"))
                    {
                        // Sign-in goes ahead only when EmailValidation returns false; a true
                        // result shows the invalid-email label instead.
                        if (!manageUserService.EmailValidation(Model.TxtEmail))
                        {
                            if (string.IsNullOrEmpty(Model.TxtPassword))
                            {
                                Model.PasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                                Model.IsPasswordVisible = true;
                                Model.LblPasswordError = ResourceFile.EmptyPasswordError;
                            }
                            else
                            {
                                // IsBusy is set before the connectivity check, and the offline
                                // branch clears it again before showing the network alert.
                                Model.IsBusy = true;

                                if (ZenleFen.Utils.Connectivity.IsConnected)
                                {
                                    // ValidateUser is awaited so the user info read below reflects
                                    // the sign-in result.
                                    await ValidateUser(Model.TxtEmail, Model.TxtPassword);
                                    // Reads back the user info that ValidateUser saved, so the
                                    // role flags checked below come from this sign-in.
                                    var userInfo = userDatabaseMethods.GetUserInfo();

                                    bool scanAlertResult = false;
                                    // On Android the scan prompt is shown here, before the
                                    // main-thread dispatch. iOS shows it inside the dispatched
                                    // block, and both paths store the answer in scanAlertResult.
                                    if (Device.RuntimePlatform == Device.Android)
                                    {
                                        // The outer check covers a driver with no shared accounts,
                                        // no lessee, no scanned vehicle and a scanned-vehicle
                                        // expiry in the past. It does not test the other role
                                        // flags, which the inner check adds after the vehicle
                                        // details are fetched.
                                        if (userInfo?.IsDriver == true && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                        {
                                            Model.isBusy = true;
                                            await locationSearch.GetScannedVehicleDetails();
                                            Model.isBusy = false;
                                            // The inner check repeats the test with every role
                                            // flag, so a driver who also holds another role never
                                            // sees the prompt.
                                            if (userInfo != null && userInfo.IsDriver && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                            {
                                                var alertResult = await dialog.Alert("", "Greatly enhance your ZenleFen experience by simply scanning your vehicle's Alrarel or Manufacturer VIN barcode.\n\n • View vehicle details \n\n • Access today's maintenance appointment\n\n •Customize your roadside assistance experience.", "Scan Now", "Cancel").ConfigureAwait(true);
                                                scanAlertResult = alertResult;
                                            }
                                        }
                                    }
                                    // Everything after this line runs as a queued main-thread
                                    // block, so SubmitClicked returns without waiting for the
                                    // permission request or the scan.
                                    Device.BeginInvokeOnMainThread(async () =>
                                    {
                                        if (Device.RuntimePlatform == Device.iOS)
                                        {
                                            if (userInfo?.IsDriver == true && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                            {
                                                Model.isBusy = true;
                                                await locationSearch.GetScannedVehicleDetails();
                                                Model.isBusy = false;
                                                if (userInfo != null && userInfo.IsDriver && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                                {
                                                    scanAlertResult = await dialog.Alert("", "Greatly enhance your ZenleFen experience by simply scanning your vehicle's Alrarel or Manufacturer VIN barcode.\n\n • View vehicle details \n\n • Access today's maintenance appointment\n\n •Customize your roadside assistance experience.", "Scan Now", "Cancel").ConfigureAwait(true);
                                                }
                                            }
                                        }
                                        // The scan is offered only to a driver-only account
                                        // without a scanned vehicle. This gate does not check the
                                        // expiry date, so it still depends on the user having
                                        // answered "Scan Now" above.
                                        if (userInfo != null && userInfo.IsDriver && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsVehicleScanned)
                                        {
                                            if (scanAlertResult)
                                            {
                                                // The status starts as Disabled. If
                                                // CheckCameraPermissions already reports access, no
                                                // request is made and the check below accepts the
                                                // existing access.
                                                PermissionStatus requestedPermissionStatus = PermissionStatus.Disabled;
                                                bool cameraPermission = await PermissionHelperSpeed.CheckCameraPermissions();
                                                if (!cameraPermission)
                                                {
                                                    requestedPermissionStatus = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                                                }
                                                // The scanner opens when access was already present
                                                // or the permission request in this call returned Granted.
                                                if (cameraPermission || requestedPermissionStatus == (PermissionStatus.Granted))
                                                {
                                                    // IsFromDriverScan marks the scan as started from
                                                    // the driver login flow for the barcode view model.
                                                    BarCodeScanModel model = new BarCodeScanModel();
                                                    model.IsFromDriverScan = true;
                                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Scan", "Scan_Initiate", "Scan_Initiate_AfterLogin", 1);
                                                    // Waits for the scan page to close and return a
                                                    // ScannedVehicle; a null result means nothing was
                                                    // scanned and nothing is saved.
                                                    var result = await NavigationService.Navigate<BarCodeScanViewModel, BarCodeScanModel, ScannedVehicle>(model);
                                                    if (result != null)
                                                    {
                                                        // Only a non-empty validation result marks the
                                                        // vehicle as scanned and is stored in
                                                        // ScannedVehicle; anything else is logged as an
                                                        // invalid scan.
                                                        string validateResponse = await ValidateVin(result.vehicle);
                                                        if (!string.IsNullOrEmpty(validateResponse))
                                                        {
                                                            // Setting IsVehicleScanned and saving keeps this
                                                            // account out of the scan prompt on later sign-ins,
                                                            // because every check above requires it to be false.
                                                            userInfo.IsVehicleScanned = true;
                                                            userInfo.ScannedVehicle = validateResponse;
                                                            userDatabaseMethods.SaveUserInfo(userInfo);
                                                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Valid", 1);
                                                        }
                                                        else
                                                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                                    }
                                                }
                                            }
                                        }
                                    });
                                }
                                else
                                {
                                    // Offline sign-in never reaches ValidateUser; the network
                                    // alert is shown and the busy flag is cleared.
                                    Model.IsBusy = false;
                                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                                }
                            }
                        }
                        else
                        {
                            // Shows the invalid-format label without changing the border colour;
                            // EmailUnFocused sets the red border for the same case.
                            Model.IsEmailVisible = true;
                            Model.LblEmailError = ResourceFile.InvalidEmaiError;
                        }
                    }
                    else
                    {
                        // Phone path: an empty password marks only the password field.
                        if (string.IsNullOrEmpty(Model.TxtPassword))
                        {
                            Model.PasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                            Model.LblPasswordError = ResourceFile.EmptyPasswordError;
                            Model.IsPasswordVisible = true;
                        }
                        else
                        {
                            Model.IsBusy = true;

                            if (ZenleFen.Utils.Connectivity.IsConnected)
                            {
                                // A "+1" prefix triggers normalisation. Example: "+1 555-234-5678"
                                // loses "+1" and is trimmed to "555-234-5678", then loses its
                                // dashes to become "5552345678", which is the value written back
                                // to the entry and sent to sign-in.
                                if (Model.TxtEmail.IndexOf("+1", StringComparison.Ordinal) >= 0)
                                {
                                    // Because TxtEmail itself is rewritten, the entry shows the
                                    // normalised number after submit.
                                    Model.TxtEmail = Model.TxtEmail.Replace("+1", "").Trim();
                                    Model.TxtEmail = Model.TxtEmail.Replace("-", "").Trim();
                                    if (Model.TxtEmail.StartsWith("1"))
                                    {
                                        Model.TxtEmail = Model.TxtEmail.Replace("1", "").Trim();
                                    }
                                }
                                // Sign-in uses the normalised number. It is awaited, the
                                // same as on the email path.
                                await ValidateUser(Model.TxtEmail, Model.TxtPassword);
                                // As on the email path, the role flags come from the info saved
                                // during this sign-in.
                                var userInfo = userDatabaseMethods.GetUserInfo();

                                bool scanAlertResult = false;
                                // Same Android-first scan prompt as the email path, with the same
                                // two-stage role check.
                                if (Device.RuntimePlatform == Device.Android)
                                {
                                    if (userInfo?.IsDriver == true && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                    {
                                        Model.isBusy = true;
                                        await locationSearch.GetScannedVehicleDetails();
                                        Model.isBusy = false;
                                        if (userInfo != null && userInfo.IsDriver && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                        {
                                            var alertResult = await dialog.Alert("", "Greatly enhance your ZenleFen experience by simply scanning your vehicle's Alrarel or Manufacturer VIN barcode.\n\n • View vehicle details \n\n • Access today's maintenance appointment\n\n •Customize your roadside assistance experience.", "Scan Now", "Cancel").ConfigureAwait(true);
                                            scanAlertResult = alertResult;
                                        }
                                    }
                                }
                                // Same main-thread continuation as the email path, except that a
                                // scanned code is checked with ValidateVin_Skip.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    if (Device.RuntimePlatform == Device.iOS)
                                    {
                                        if (userInfo?.IsDriver == true && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                        {
                                            Model.isBusy = true;
                                            await locationSearch.GetScannedVehicleDetails();
                                            Model.isBusy = false;
                                            // On this iOS path the inner check after fetching
                                            // vehicle details does not repeat the Others,
                                            // Customer, FleetManager and Renter tests that the
                                            // outer check made.
                                            if (userInfo != null && userInfo.IsDriver && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                                            {
                                                scanAlertResult = await dialog.Alert("", "Greatly enhance your ZenleFen experience by simply scanning your vehicle's Alrarel or Manufacturer VIN barcode.\n\n • View vehicle details \n\n • Access today's maintenance appointment\n\n •Customize your roadside assistance experience.", "Scan Now", "Cancel").ConfigureAwait(true);
                                            }
                                        }
                                    }

                                    // Same driver-only gate as the email path before camera
                                    // permission is requested.
                                    if (userInfo != null && userInfo.IsDriver && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsVehicleScanned)
                                    {
                                        if (scanAlertResult)
                                        {
                                            PermissionStatus requestedPermissionStatus = PermissionStatus.Disabled;
                                            bool cameraPermission = await PermissionHelperSpeed.CheckCameraPermissions();
                                            if (!cameraPermission)
                                            {
                                                requestedPermissionStatus = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                                            }
                                            if (cameraPermission || requestedPermissionStatus == (PermissionStatus.Granted))
                                            {
                                                BarCodeScanModel model = new BarCodeScanModel();
                                                model.IsFromDriverScan = true;
                                                ViewModelLocator.AnalyticsService.TrackEventInformation("Scan", "Scan_Initiate", "Scan_Initiate_AfterLogin", 1);
                                                var result = await NavigationService.Navigate<BarCodeScanViewModel, BarCodeScanModel, ScannedVehicle>(model);
                                                if (result != null)
                                                {
                                                    // ValidateVin_Skip builds the same length-based
                                                    // query as ValidateVin.
                                                    string validateResponse = await ValidateVin_Skip(result.vehicle);
                                                    if (!string.IsNullOrEmpty(validateResponse))
                                                    {
                                                        userInfo.IsVehicleScanned = true;
                                                        userInfo.ScannedVehicle = validateResponse;
                                                        userDatabaseMethods.SaveUserInfo(userInfo);
                                                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Valid", 1);
                                                    }
                                                    else
                                                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                                }
                                            }
                                        }
                                    }
                                });
                            }
                            else
                            {
                                Model.IsBusy = false;
                                Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // ValidateUser disables the master-detail swipe gesture while it runs, so it is
                // switched back on here in case an exception left it off.
                EnableMasterDetailPageGesture(true);
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }



        #endregion

        ///Validate User SignIn
        public async Task ValidateUser(string email, string password)
        {
            try
            {
                // Turns off the side-menu swipe while the sign-in call is in flight; both the
                // normal end and the catch turn it back on.
                EnableMasterDetailPageGesture(false);
                LoginResponse response;
                // When CheckEnvironment is true, the demo user database on the model answers
                // instead of the remote user service.
                if (userDatabaseMethods.CheckEnvironment())
                    response = await Model.DemoUserDatabaseMethods.ValidateUser(email, password);
                else
                    response = await manageUserService.ValidateUser(email, password);
                // A null response is handled at the bottom as a bad request with its own alert and
                // analytics event.
                if (response != null)
                {
                    // Success is decided by the first entry of statusCode matching the
                    // SuccessStatus resource; any other value takes the failure branch with its
                    // status-code handling.
                    if (response.statusCode[0] == ResourceFile.SuccessStatus)
                    {
                        if (App.IsFromRegistration)
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Success", "Login_Success_New_AfterRegistration", 1);
                        // Reports how many failures came before this success. Example: two wrong
                        // passwords then a correct one send "Login_Fail_Attempts_2", and the
                        // counter then goes back to zero.
                        if (failureAttempts != 0)
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Attempts", "Login_Fail_Attempts_" + failureAttempts.ToString(), 1);
                        failureAttempts = 0;
                        LoginResponse userDetails = response;
                        if (userDetails != null)
                        {
                            if (userDetails.statusCode[0] == ResourceFile.SuccessStatus)
                            {
                                //Save manage user service
                                manageUserService.SaveTransactionId(email, userDatabaseMethods);
                                // Starts as an empty set so the routing below has an object to
                                // read when the response carries no entitlements.
                                Entitlements credentials = new Entitlements();


                                // Profile and role data are saved only when entitlements are
                                // present; without them nothing is saved and credentials stays
                                // empty.
                                if (userDetails?.result?.entitlements != null)
                                {
                                    //To Save Entitlement Credentials 
                                    Model.UserInformation.UserInfo = JsonConvert.SerializeObject(userDetails);

                                    credentials = userDetails.result.entitlements;

                                    // The ID is stored as entered; on the phone path this is the
                                    // number already normalised by SubmitClicked.
                                    Model.UserInformation.userId = email;
                                    Model.UserInformation.transactionId = response.transactionId;
                                    if (userDetails.result.UserProfile != null)
                                    {
                                        Model.UserInformation.uid = !string.IsNullOrEmpty(userDetails.result.UserProfile.uid) ? userDetails.result.UserProfile.uid : string.Empty;
                                        Model.UserInformation.FirstName = userDetails?.result?.UserProfile?.givenName ?? string.Empty;
                                        Model.UserInformation.LastName = userDetails?.result?.UserProfile?.sn ?? string.Empty;
                                        // The phone number is taken from mobile if it is set,
                                        // otherwise homePhoneNumber, otherwise telephoneNumber,
                                        // and is empty when all three are empty.
                                        Model.UserInformation.PhoneNumber = !string.IsNullOrEmpty(userDetails?.result?.UserProfile?.mobile) ? userDetails?.result?.UserProfile?.mobile : (!string.IsNullOrEmpty(userDetails?.result?.UserProfile?.homePhoneNumber) ? userDetails?.result?.UserProfile?.homePhoneNumber : (!string.IsNullOrEmpty(userDetails?.result?.UserProfile?.telephoneNumber) ? userDetails?.result?.UserProfile?.telephoneNumber : string.Empty));
                                        Model.UserInformation.Email = userDetails?.result?.UserProfile?.mail ?? string.Empty;
                                        Model.UserInformation.Guid = userDetails?.result?.UserProfile?.guid ?? string.Empty;
                                    }
                                    // Lessee numbers that also appear in Lessee_NR are removed
                                    // from lessee before the counts below, so HasLessee and
                                    // IsCustomer see each account once.
                                    credentials = RemoveLessee_NRFromLesseeList(credentials);

                                    // HasLessee is only ever set to true here; a user without
                                    // lessee entries keeps the value already on the model.
                                    if ((credentials?.lessee?.Count) > 0 || (credentials?.Lessee_NR?.Count) > 0)
                                        Model.UserInformation.HasLessee = true;
                                    // The four role flags are set only when Mobile_Fleet_Role has
                                    // entries; each is true when the list contains that role's
                                    // resource name.
                                    if ((credentials?.Mobile_Fleet_Role?.Count) > 0)
                                    {
                                        Model.UserInformation.IsFleetManager = credentials.Mobile_Fleet_Role.Contains(ResourceFile.FleetRole) ? true : false;
                                        Model.UserInformation.IsOthers = credentials.Mobile_Fleet_Role.Contains(ResourceFile.OthersRole) ? true : false;
                                        Model.UserInformation.IsDriver = credentials.Mobile_Fleet_Role.Contains(ResourceFile.DriverRole) ? true : false;
                                        Model.UserInformation.IsRenter = credentials.Mobile_Fleet_Role.Contains(ResourceFile.RentalRole) ? true : false;
                                    }
                                    // Any lessee, Lessee_NR, RG_FIS_Account or FIS_Rental entry
                                    // makes the user a customer.
                                    if (((credentials.lessee?.Count > 0) || (credentials?.Lessee_NR?.Count > 0)) || ((credentials.RG_FIS_Account?.Count > 0) || credentials.FIS_Rental?.Count > 0))
                                        Model.UserInformation.IsCustomer = true;

                                    // Only Lessee_NR or RG_FIS_Account entries mark a rental
                                    // customer; FIS_Rental alone does not.
                                    if (((credentials?.Lessee_NR?.Count > 0) || (credentials.RG_FIS_Account?.Count > 0)))
                                        Model.UserInformation.IsRentalCustomer = true;
                                    Model.UserInformation.UserBusinessName = userDetails?.result?.UserProfile?.Company_entered_byUser;
                                    Model.UserInformation.approval_status = userDetails?.result?.UserProfile?.approval_status;
                                    Model.UserInformation.Rental = credentials?.Rental;
                                    // Stores the profile with the role flags so that GetUserInfo
                                    // in SubmitClicked and NavigateToRespectiveScreen can read
                                    // them back.
                                    manageUserService.SaveUserInfo(Model.UserInformation, userDatabaseMethods);
                                }
                                else
                                {
                                    // Without entitlements the role-selection check below is
                                    // false, so routing goes on to the location or screen
                                    // branches.
                                    credentials = new Entitlements();
                                }
                                // An account with no mobile fleet app entitlement yet (an existing
                                // customer signing in to the app for the first time) confirms its
                                // roles and accounts first; that page goes on to the same screens.
                                if (userDetails.result?.entitlements != null && string.IsNullOrEmpty(credentials.MobileFleetApp))
                                {
                                    Model.IsBusy = false;
                                    // The role-selection page gets the transaction ID and a
                                    // profile read again from the API with that ID; this call is
                                    // awaited before navigation starts.
                                    await NavigationService.Navigate<RoleSelectionViewModel, RoleSelectionModel>(new RoleSelectionModel { TransactionId = response.transactionId, UserProfileResponse = await ApiServiceModel.ApiService.Instance.UserService.ReadProfileUsingPostAsync(new LoginTransactionId { transactionId = response.transactionId }) });
                                }
                                else
                                if (App.Locationid != 0)
                                {
                                    // A non-zero App.Locationid means a location was already
                                    // chosen, so the location lookup runs first. The call is async
                                    // void and is not awaited, so ValidateUser carries on at once.
                                    NavigateToLocationDetailsPage(credentials, response);
                                }
                                else
                                {
                                    // In the demo environment IsBusy is not cleared here.
                                    if (!userDatabaseMethods.CheckEnvironment())
                                        Model.IsBusy = false;
                                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Success", "Login_Success_Returning", 1);
                                    if (Application.Current != null)
                                        NavigateToRespectiveScreen();
                                }
                                credentials = null;
                            }
                            else
                            {
                                Model.IsBusy = false;
                                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                        }
                        else
                        {
                            Model.IsBusy = false;
                            dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                        userDetails = null;
                    }
                    else
                    {
                        // Every non-success response adds one to the counter, including those that
                        // end in the early return for status 412.
                        failureAttempts += 1;
                        // The two arrays are matched by position: 400 shows Badrequest, 412
                        // Verificationfailure, 416 Userdisabled, 462 the expiration-format text
                        // and 500 InternalError.
                        int[] statusArray = new int[5] { 400, 412, 416, 462, 500 };
                        string[] textArray = new string[5] { ResourceFile.Badrequest, ResourceFile.Verificationfailure, ResourceFile.Userdisabled, ResourceFile.Invalidformatwiththeexpirationdate, ResourceFile.InternalError };
                        // The first status entry is converted to a number for the code-specific
                        // branches below.
                        int statusCode = Convert.ToInt32(response.statusCode[0]);

                        // For status 412 the transactionId field is read as the number of failed
                        // attempts so far.
                        if (statusCode == 412)
                        {
                            int transactionId = 0;
                            // A non-numeric transactionId skips the warning and falls through to
                            // the generic table, which shows Verificationfailure for 412.
                            bool isNumericTransaction = int.TryParse(response.transactionId, out transactionId);
                            if (isNumericTransaction)
                            {
                                // Customers (isCustomer "1") get 6 attempts and everyone else gets
                                // 10.
                                int maximumAttempts = response.isCustomer != null && response.isCustomer == "1" ? 6 : 10;
                                // Example: a customer at attempt 4 has 6 - 4 = 2 left, which is
                                // within the warning range of 3 or fewer, so the message with
                                // "<attemptsNumber>" replaced by "2" is used.
                                int remainingAttempts = maximumAttempts - transactionId;

                                string loginAlertMessage = remainingAttempts <= 3 ? ResourceFile.WarningAfterRepeatedFailLoginWithAttempts.Replace("<attemptsNumber>", Convert.ToString(remainingAttempts)) : ResourceFile.WarningAfterRepeatedFailLogin;

                                // While the count is at or under the limit, the user sees a
                                // confirm that offers a password reset. Past the limit the message
                                // is dropped and the generic table alert for 412 is shown.
                                if (transactionId <= maximumAttempts)
                                {
                                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Failed", "Login_Failed_" + response.statusDescription, 1);
                                    Model.IsBusy = false;
                                    // Confirming opens the reset page with the entered ID filled
                                    // in; cancelling only closes the dialog.
                                    dialog.Confirm(loginAlertMessage, ResourceFile.AlertHeader, ResourceFile.PasswordresetMsg, ResourceFile.AlertCancelText, (bool isConfirm) =>
                                    {
                                        if (isConfirm)
                                            NavigationService.Navigate<ResetPasswordViewModel, ResetPasswordModel>(new ResetPasswordModel() { UserEmail = Model.TxtEmail }, null, CancellationToken.None);
                                    });
                                    // Leaves ValidateUser right after the confirm dialog is shown,
                                    // so the table alert below is not shown as well.
                                    return;
                                }
                                // If transaction id is greater than max attempts, show in login page only
                                loginAlertMessage = null;
                            }
                        }

                        // 404 means the account was not found. Registration is offered through
                        // onOkAction, and declining clears the entries.
                        if (statusCode == 404)
                        {
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Failed", "Login_Failed_" + response.statusDescription, 1);
                            Model.IsBusy = false;
                            // IDs containing "@alrarel.com" in any letter case get the
                            // invalid-login message; every other ID gets the invalid-email text.
                            Model.Message = Model.TxtEmail.ToLower().Contains("@alrarel.com") ? ResourceFile.InvalidLoginErrorMessage : ResourceFile.InvalidEmailMessageText;
                            dialog.Confirm(Model.Message, ResourceFile.AlertHeader, ResourceFile.LetsGoText, ResourceFile.CancelTextAlert, onOkAction);
                        }
                        else if (statusCode == 413 || statusCode == 415)
                        {
                            // For 413 and 415 the password-expired or account-locked alert is
                            // shown, and its button opens the reset page with the entered ID.
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Failed", "Login_Failed_" + response.statusDescription, 1);
                            Model.IsBusy = false;
                            dialog.Alert(ResourceFile.Passwordexpiredoraccountlocked, ResourceFile.AlertHeader, ResourceFile.PasswordresetMsg, () =>
                            {
                                NavigationService.Navigate<ResetPasswordViewModel, ResetPasswordModel>(new ResetPasswordModel() { UserEmail = Model.TxtEmail }, null, CancellationToken.None);
                            });
                        }
                        else
                        {
                            #region LoginError
                            // Any code that is not in the table and not handled above gets no
                            // alert.
                            for (int i = 0; i < 5; i++)
                            {
                                if (statusArray[i] == statusCode)
                                {
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Failed", "Login_Failed_" + response.statusDescription, 1);
                                    Model.IsBusy = false;
                                    dialog.Alert(textArray[i], ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                }

                            }
                            #endregion
                        }
                        statusArray = null;
                        textArray = null;
                    }
                }
                else
                {
                    // A null response is logged and shown as a bad request with the home-page
                    // button text.
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Failed", "Login_Failed_Badrequest", 1);
                    Model.IsBusy = false;
                    dialog.Alert(ResourceFile.Badrequest, ResourceFile.AlertHeader, ResourceFile.HomePageMessage);
                }
                // Clears the after-registration marker so that only the first sign-in after
                // registering is tracked as one.
                App.IsFromRegistration = false;
                EnableMasterDetailPageGesture(true);
                response = null;
            }
            catch (Exception ex)
            {
                // The catch resets the same flags as the normal end, so an exception does not
                // leave the gesture off or the spinner running.
                App.IsFromRegistration = false;
                EnableMasterDetailPageGesture(true);
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        public async void NavigateToLocationDetailsPage(Entitlements entitlements, LoginResponse response)
        {
            try
            {
                // The request holds latitude, longitude and 500, in that order, for the location
                // query.
                string[] geoLocationRequest = new string[3] { App.Latitude.ToString(), App.Longitude.ToString(), "500" };

                // Offline, no query is made; an alert is shown and the check below reads whatever
                // driverDetails already holds.
                if (ZenleFen.Utils.Connectivity.IsConnected)
                {
                    // The demo environment looks up locations by App.SearchByLocationName with
                    // spaces removed; otherwise the GraphQL location search runs with the
                    // coordinates.
                    driverDetails = userDatabaseMethods.CheckEnvironment() ? Model.DemoLocationSearchDatabaseMethods.GetLocationsByLocationName(App.SearchByLocationName.Replace(" ", string.Empty)) : await Model.LocationSearchService.GetGraphqlLocations(geoLocationRequest);
                }
                else {
                    Model.IsBusy = false;
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }

                // With no contract locations in the result, nothing is saved and no navigation
                // happens from this method.
                if (driverDetails?.contract?.geoLocations != null)
                {
                    // The road assistance number is stored on the saved user only when the number
                    // is non-empty and a saved user with an ID exists.
                    SaveRoadAssistancePhoneNumber(driverDetails.roadAssistancePhoneNumber);
                    //Add Location List to database
                    List<GeoLocation> locations = Model.LocationSearchService.GetAllIsCaptiveGeoLocations(driverDetails.contract.geoLocations);
                    // Only the locations kept by GetAllIsCaptiveGeoLocations are written to the
                    // database.
                    Model.LocationSearchService.AddLocationsToDatabase(locations);

                    if (Application.Current != null)
                    {
                        // Both branches end in NavigateToRespectiveScreen. Only a MobileFleetApp
                        // value other than the indicator resource also logs a returning-user
                        // success and clears IsBusy outside the demo environment.
                        if (!string.IsNullOrEmpty(entitlements?.MobileFleetApp) && entitlements.MobileFleetApp != ResourceFile.MobileFleetAppIndicator)
                        {
                            if (!userDatabaseMethods.CheckEnvironment())
                                Model.IsBusy = false;
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Success", "Login_Success_Returning", 1);
                            if (Application.Current != null)
                                NavigateToRespectiveScreen();
                        }
                        else
                        {
                            NavigateToRespectiveScreen();
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the lookup still finishes the sign-in, the same way as the
                // success branch for returning users.
                if (!userDatabaseMethods.CheckEnvironment())
                    Model.IsBusy = false;
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Success", "Login_Success_Returning", 1);
                if (Application.Current != null)
                    NavigateToRespectiveScreen();
            }
        }

        private void NavigateToRespectiveScreen()
        {
            // The saved user info decides whether a scan-initiate event is logged before returning
            // to the previous page.
            var userInfo = userDatabaseMethods.GetUserInfo();
            // This is the same driver-only condition, with an expired scan, that SubmitClicked
            // uses for its scan prompt.
            if (userInfo != null && userInfo.IsDriver && !userInfo.IsOthers && !userInfo.IsCustomer && !userInfo.IsFleetManager && !userInfo.IsRenter && !App.HasSharedAccounts && !userInfo.HasLessee && !userInfo.IsVehicleScanned && userInfo.ScannedVehicleExpiry < DateTime.Now)
                ViewModelLocator.AnalyticsService.TrackEventInformation("Scan", "Scan_Initiate", "Scan_Initiate_AfterLogin", 1);
            // Null-conditional access gives a nullable count, so a missing navigation or stack
            // compares as not greater than zero and nothing reloads.
            var navStackCount = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation?.NavigationStack?.Count;
            if (navStackCount > 0)
            {
                // The page on top of the detail stack is the page under the login screen that
                // receives the signed-in state.
                int navStackIndex = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1;
                Page navStackCurrentpage = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[navStackIndex];
                // The top page is expected to be an MvxContentPage; any other page type makes the
                // cast throw, which goes to the caller's catch.
                IMvxViewModel currentPageViewModel = ((MvxContentPage)navStackCurrentpage).ViewModel;
                MvxBundle bundle = new MvxBundle();
                // ReloadState receives a bundle with the key and value "Authenticated" so the page
                // under the login screen can react to the sign-in.
                bundle.Data.Add("Authenticated", "Authenticated");
                currentPageViewModel.ReloadState(bundle);
            }
        }


        public void SaveRoadAssistancePhoneNumber(string roadAssistancePhoneNumber)
        {
            // An empty number leaves the stored user unchanged.
            if (!string.IsNullOrEmpty(roadAssistancePhoneNumber))
            {
                var userinfo = userDatabaseMethods.GetUserInfo();

                // The number is saved only for a stored user that has a user ID.
                if (userinfo != null && !string.IsNullOrEmpty(userinfo.userId))
                {
                    userinfo.roadAssistancePhoneNumber = roadAssistancePhoneNumber;
                    userDatabaseMethods.SaveUserInfo(userinfo);
                }
            }
        }

        #region Remove_Lessee_NR_From_LesseeList
        /// <summary>
        /// Removes Lessee_NR from the Lessee List with new format.
        /// </summary>
        /// <param name="entitlements">User Credential</param>
        /// <returns></returns>
        private Entitlements RemoveLessee_NRFromLesseeList(Entitlements entitlements)
        {
            // A null set or a null Lessee_NR list is returned unchanged.
            if (entitlements != null && entitlements.Lessee_NR != null)
            {
                foreach (string lesseeNR in entitlements.Lessee_NR)
                {
                    // Each Lessee_NR value is put into the same format as lessee entries before
                    // comparing; a value that fails to parse becomes an empty string.
                    string lesseeNumber = FormatLesseeNumber(lesseeNR);
                    //Remvoe Lessee_NR from Lessee List
                    if (entitlements.lessee != null && entitlements.lessee.Contains(lesseeNumber))
                        entitlements.lessee.Remove(lesseeNumber);
                }
            }
            // The same object is returned after its lessee list has been changed in place.
            return entitlements;
        }
        #endregion

        #region FormatLesseeNumber
        /// <summary>
        /// Formats lessee number to remove no permission error
        /// </summary>
        /// <param name="lesseeNumber">
        /// string lesseeNumber
        /// </param>
        /// <returns>
        /// Returns formatted lessee number.
        /// </returns>
        public string FormatLesseeNumber(string lesseeNumber)
        {
            try
            {
                // The format string comes from the RoleSelectionLesseeFormat resource and is
                // applied to the number as a numeric format.
                string format = ResourceFile.RoleSelectionLesseeFormat;
                // int.Parse throws for non-digit text or values outside the Int32 range; the catch
                // below logs this and returns an empty string.
                int convertedLesseeNumber = int.Parse(lesseeNumber);

                string FormattedLesseeNumber = convertedLesseeNumber.ToString(format);

                return FormattedLesseeNumber;
            }
            catch (Exception ex)
            {
                // Logs the parse failure instead of showing an alert, so one bad entry does not
                // stop the sign-in.
                global::LogHelper.Logging.WriteException(ex);
                return string.Empty;
            }
        }
        #endregion

        #region EmailUnFocused
        /// <summary>
        /// Event to focus lost of Email Field.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EmailUnFocused(object sender, FocusEventArgs e)
        {
            try
            {
                // An empty ID is left to SubmitClicked to report.
                if (!string.IsNullOrEmpty(Model.TxtEmail))
                {
                    string userName = Model.TxtEmail;
                    // Only IDs containing "@" are checked when the field loses focus; phone
                    // numbers are not checked here.
                    bool isEmailEntry = userName.Contains("@");

                    if (isEmailEntry)
                    {
                        manageUserService.EmailValidation(Model.TxtEmail);
                        // A true result is shown as an invalid email, with a red border and the
                        // error label.
                        if (manageUserService.EmailValidation(Model.TxtEmail))
                        {
                            /*If email is not in valid format to show the error label and BorderColor to red*/
                            Model.EmailEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                            Model.IsEmailVisible = true;
                            Model.LblEmailError = ResourceFile.InvalidEmaiError;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion

        #region PasswordTextChanged
        /// <summary>
        /// Event to check the password change.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void PasswordTextChanged(object sender, TextChangedEventArgs e)
        {
            //Remove the space 
            string PasswordWithSpace = Model.TxtPassword;
            // Space is byte 32 in UTF-8. Bytes of multi-byte characters are all 128 or higher, so
            // only real spaces match.
            byte[] passwordStringbyteArray = Encoding.UTF8.GetBytes(PasswordWithSpace);
            foreach (var d in passwordStringbyteArray)
            {
                // Each space byte found removes every space from the password. Example: "ab c d"
                // ends as "abcd".
                if (d == 32)
                    Model.TxtPassword = Model.TxtPassword.Replace(char.ConvertFromUtf32(32).ToString(), string.Empty);

            }
            // Any change to the password resets its border to white, clears the busy flag and
            // hides the password error.
            Model.PasswordEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
            Model.IsBusy = false;
            if (Model.IsPasswordVisible) Model.IsPasswordVisible = false;
        }
        #endregion

        #region EmailTextChanged
        /// <summary>
        /// Event to check the email change.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EmailTextChanged(object sender, TextChangedEventArgs e)
        {
            // The busy flag is cleared on every change to the ID, even when the field is empty.
            Model.IsBusy = false;
            try
            {
                // Typing a non-empty ID resets both borders to white and hides both error labels.
                if (!string.IsNullOrEmpty(Model.TxtEmail))
                {
                    Model.IsPasswordVisible = false;
                    Model.EmailEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                    Model.PasswordEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                    // IsPasswordVisible was already cleared above, so this test in practice
                    // depends on IsEmailVisible.
                    if (Model.IsEmailVisible || Model.IsPasswordVisible)
                    {
                        Model.IsEmailVisible = false;
                        Model.IsPasswordVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// The login assistance links are hidden in kiosk mode.
        /// </summary>
        public bool IsLoginAssistanceVisible { get => !userDatabaseMethods.IsKioskMode(); }
        /// <summary>
        /// Kiosk mode uses the "skip to enter manually" text in place of the normal skip label.
        /// </summary>
        public string SkipText { get => userDatabaseMethods.IsKioskMode() ? ResourceFile.SkipToEnterManually : ResourceFile.SkipLabelText; }
        
        private async Task<string> ValidateVin(string vinNumber)
        {
            // Only trimmed values of exactly 6 or 17 characters are looked up; any other length is
            // logged as an invalid scan.
            if (!string.IsNullOrEmpty(vinNumber.Trim()) && (vinNumber?.Trim().Length == 6 || vinNumber?.Trim().Length == 17))
            {
                string query = string.Empty;
                // Example: " abc123 " trims to 6 characters, so the vehicle-number query is used
                // with "{0}" replaced by "ABC123"; 17 characters use the VIN query.
                if (vinNumber?.Trim().Length == 6)
                    query = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVehicleNumberQuery.Replace("{0}", vinNumber?.Trim().ToUpper()));
                else if (vinNumber?.Trim().Length == 17)
                    query = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVinNumberQuery.Replace("{0}", vinNumber?.Trim().ToUpper()));

                // The query is sent through the fuel details service, and a non-null
                // validateVehicle in the response is logged as a valid scan.
                ValidateVehicleResponse validateVehicleResponse = await fuelDetailsService.GetVehicleInfo(query);
                if (validateVehicleResponse?.data?.validateVehicle?.ToString() != null)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Valid", 1);
                }
            }
            else
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);

            return null;
        }

        //Disappearing lifecycle
        public override Task OnDisappearing()
        {
            // Leaving the page clears the entered ID; the password is left as it is.
            Model.TxtEmail = string.Empty;
            return base.OnDisappearing();
        }

        //Appearing lifecycle
        public override Task OnAppearing()
        {
            // Each time the page appears the failure count starts again from zero.
            failureAttempts = 0;
            return base.OnAppearing();
        }

        /// <summary>
        /// Method to listen for model change from View
        /// </summary>
        /// <param name="parameter"></param>
        public override void Prepare(LoginModel parameter)
        {
            // Replaces the model built in the constructor with the one passed in navigation,
            // including its UserInformation and border colours.
            Model = parameter;
        }

        private async Task<string> ValidateVin_Skip(string vinNumber)
        {
            // Same length rules, query building and analytics as ValidateVin.
            if (!string.IsNullOrEmpty(vinNumber.Trim()) && (vinNumber?.Trim().Length == 6 || vinNumber?.Trim().Length == 17))
            {
                string query = string.Empty;
                if (vinNumber?.Trim().Length == 6)
                    query = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVehicleNumberQuery.Replace("{0}", vinNumber?.Trim().ToUpper()));
                else if (vinNumber?.Trim().Length == 17)
                    query = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVinNumberQuery.Replace("{0}", vinNumber?.Trim().ToUpper()));

                ValidateVehicleResponse validateVehicleResponse = await fuelDetailsService.GetVehicleInfo(query);
                if (validateVehicleResponse?.data?.validateVehicle?.ToString() != null)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Valid", 1);
                }
            }
            else
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);

            return null;
        }


        private void ForgotAlertOkAction(bool isConfirm)
        {
            if (isConfirm)
                NavigationService.Navigate<ResetPasswordViewModel, ResetPasswordModel>(new ResetPasswordModel() { UserEmail = Model.TxtEmail }, null, CancellationToken.None);
        }


        private void LoginAlertOkAction()
        {
            NavigationService.Navigate<ResetPasswordViewModel, ResetPasswordModel>(new ResetPasswordModel() { UserEmail = Model.TxtEmail }, null, CancellationToken.None);
        }
    }
}
