/*
 * Backs a short registration form in which the user gives a first name, last name, email or phone
 * number and a password, and then submits them as a new account. Entry handlers clean each
 * keystroke, and focus-loss handlers ask a remote service whether the email or phone is already
 * registered. Each check resets its field's border and error flags on Model. NextClicked runs the
 * field checks in a fixed order and calls RegisterUser only when all of them pass. RegisterUser
 * sends the request built by FormRequestData and, on a success status, saves a UserInformation
 * built from the reply. It then navigates according to kiosk mode and the App entry-flow flags.
 * The shared isSkipRegistration flag, set by bundle state and dialog results, lets NextClicked
 * skip its password checks, and the two Action<bool> fields carry dialog answers back into this
 * view model.
 */
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.ViewModels;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Helpers.ExceptionHandler;
using ZenleFen.Helpers.Extensions;
using ZenleFen.Helpers.IdleTimer;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Entitlements = ZenleFen.ServiceModels.Entitlements;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Holds one ExpeditedRegistrationModel instance whose properties drive the view. It is created
    /// in the constructor and replaced in Prepare, so everything set on it before Prepare runs is
    /// lost unless the passed model carries the same values.
    /// </summary>
    public class ExpeditedRegistrationViewModel : BaseViewModel<ExpeditedRegistrationModel>
    {
        #region DI

        /// <summary>
        /// Local user store, read on nearly every path for kiosk mode, the environment check and
        /// saved user info, and written by RegisterUser and ExitKioskMode.
        /// </summary>
        private readonly IUserDatabaseMethods userDatabaseMethods;
        private readonly ILocationSearchService locationSearch;
        private readonly IFuelDetailsService fuelDetailsService;
        /// <summary>
        /// Xamarin page navigation given by SetNavigatePage. LoginSucess reads it only to look at
        /// the top page. While it is unset, that comparison yields null, which differs from the
        /// page type, so navigation goes ahead.
        /// </summary>
        INavigation navigation;
        #endregion

        #region Public Properties
        /// <summary>
        /// Hides the base class member with new. The constructor fills it with the same injected
        /// service it also passes to the base constructor.
        /// </summary>
        public new IMvxNavigationService NavigationService;
        #endregion

        #region Private Variables
        /// <summary>
        /// Registration service used for format checks and the registration call. RegisterUser
        /// wraps it in a using block, so its Dispose runs when that block ends.
        /// </summary>
        private IUserRegistration userRegistration;
        private int phoneString = 0;
        private bool isRemoved = false;
        /// <summary>
        /// When true, NextClicked skips its empty-password, empty-confirm and mismatch checks. It
        /// is set by the SkipLogin bundle value and by a confirmed login dialog in kiosk mode, and
        /// YesClicked and NoClicked clear it.
        /// </summary>
        private bool isSkipRegistration = false;
        private readonly IDialog dialog;
        /// <summary>
        /// Lower bound of the accepted password length in ValidatePassword. The upper bound of 15
        /// is written inline there.
        /// </summary>
        private int intPassMinLength = 8;
        /// <summary>
        /// Handed to dialog.Confirm when the email or phone already exists, so the user's choice
        /// comes back through OnLoginActionResult.
        /// </summary>
        private readonly Action<bool> onLoginAction;
        /// <summary>
        /// Handed to dialog.Confirm by DeleteClicked, so the cancel-registration answer comes back
        /// through OnDeleteActionResult.
        /// </summary>
        private readonly Action<bool> onDeleteAction;
        /// <summary>
        /// A single request object reused across submissions. Each FormRequestData call overwrites
        /// the members it assigns on this same instance.
        /// </summary>
        private UserRegistrationRequest registrationRequest = new UserRegistrationRequest();
        private NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        #endregion

        #region Events
        /// <summary>
        /// Raised with null arguments right after App.UserEmailAddress is set, so subscribers can
        /// read the address the user typed before the login overlay opens.
        /// </summary>
        public EventHandler EmailUpdated;
        #endregion

        #region Constructor
        /// <summary>
        /// Wires the callbacks, sets up the default model and idle timer, and records a page-view
        /// analytics event for the flow the user came from.
        /// </summary>
        public ExpeditedRegistrationViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUserRegistration userRegistration, ILocationSearchService locationSearch, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userRegistration = userRegistration;
            this.NavigationService = navigationService;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            // Attaches the result handlers to the readonly delegate fields; the dialogs later
            // invoke these delegates with the user's answer.
            this.onLoginAction += OnLoginActionResult;
            this.onDeleteAction += OnDeleteActionResult;
            // Removing LoginSucess before adding it keeps exactly one copy attached to
            // OnLoginAction, even if it was attached before.
            this.OnLoginAction -= LoginSucess;
            this.OnLoginAction += LoginSucess;
            // Default model used until Prepare replaces it with the navigation parameter.
            this.Model = new ExpeditedRegistrationModel();
            Model.IsEnabled = true;
            // All six entry borders start gray; validation later turns individual borders red.
            Model.PasswordEntryBordercolor = Model.ConfirmPasswordEntryBordercolor = Model.PhoneNumberBordercolor = Model.EmailBordercolor = Model.LastNameBordercolor = Model.FirstNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            this.userDatabaseMethods = userDatabaseMethods;
            // Starts in the Yes (email) mode. UserPhoneNumberUnfocused tells the modes apart by
            // comparing YesRadioButtonSelected with this image name.
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioSelected.png";
            // Constructed with the same navigation service as the rest of this view model.
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(NavigationService);
            // Plain assignment, so this replaces any session-expiry handler set earlier on the
            // shared idle timer, and a timeout sends the user to the welcome page.
            IdleTimer.Instance.OnSessionExperied = TimerTimeOut;

            //Analytics
            if (App.IsFromeDVIR)
                ViewModelLocator.AnalyticsService?.TrackPageInformation(userDatabaseMethods.IsKioskMode() ? "Kiosk Register" : "eDVIR Expedited Registration");
            else if (App.IsFromRoadSideAssistance)
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Roadside Assistance Register");
            else if (App.IsFromFuelReceipts)
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Fuel Receipt Register");

        }

        /// <summary>
        /// Reload After App Suspend
        /// </summary>
        /// <param name="state"></param>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            // Looks at the bundle's values, not its keys. Only the first of Login, Authenticated
            // and SkipLogin that appears is acted on, in that order.
            var values = state.Data.Values;
            if (values.Contains("Login"))
            {
                // Login started from the roadside flow and from the eDVIR flow are recorded under
                // different labels, and eDVIR further splits kiosk from non-kiosk.
                if (!App.IsFromeDVIR)
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_fromRoadsideReg", 1);
                else
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", userDatabaseMethods.IsKioskMode() ? "Login_Initiate_fromeDVIRReg_Kiosk" : "Login_Initiate_fromeDVIRReg", 1);

                // Restores the login overlay that was open when the app was suspended.
                IsLoginOverLayVisible = true;
            }
            else if (values.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                // Invoking OnLoginAction runs LoginSucess, which was attached in the constructor,
                // so an authenticated restore continues straight to the next page.
                OnLoginAction?.Invoke();
            }
            else if (values.Contains("SkipLogin"))
            {
                // A skipped login hides the overlay and lets NextClicked submit without the
                // password checks.
                IsLoginOverLayVisible = false;
                isSkipRegistration = true;
            }

            // Called after the custom handling, so the base restores its own state last.
            base.ReloadFromBundle(state);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Login after registration module
        /// </summary>
        public async void LoginSucess()
        {
            // Decides the next page from the saved user info. A non-empty transactionId means the
            // stored user has completed a transaction; otherwise the user goes to location search.
            var userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId))
            {
                // Count - 1 indexes the top page of the stack. Navigation is skipped when vehicle
                // selection is already on top, so the page is not pushed twice.
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleSelection))
                {
                    // Set before navigating so the vehicle selection page can tell it was reached
                    // from this registration.
                    App.IsFromExpeditedRegistration = true;
                    await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                }
            }
            else
            {
                // No transactionId in the saved info, or no saved info at all, sends the user to
                // location search instead.
                await NavigationService.Navigate<LocationSearchViewModel>();
            }
        }
        #endregion

        #region ICommands

        /// <summary>
        /// Command to handle Delete Button click event
        /// </summary>
        MvxCommand deleteCommand;
        /// <summary>
        /// Each command is created on first read and cached in its backing field, so bindings that
        /// read it again get the same instance.
        /// </summary>
        public MvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteClicked));

        /// <summary>
        /// Command to handle Next Button click event
        /// </summary>
        private IMvxCommand nextCommand;
        /// <summary>
        /// new hides the base view model's command of the same name so the view binds to this
        /// handler.
        /// </summary>
        public new IMvxCommand NextCommand => nextCommand ?? (nextCommand = new MvxCommand(NextClicked));

        /// <summary>
        /// Command to handle Yes Button click event
        /// </summary>
        private IMvxCommand yesCommand;
        /// <summary>
        /// Selects email-based registration through YesClicked.
        /// </summary>
        public new IMvxCommand YesCommand => yesCommand ?? (yesCommand = new MvxCommand(YesClicked));

        /// <summary>
        /// Command to handle No Button click event
        /// </summary>
        private IMvxCommand noCommand;
        /// <summary>
        /// Selects phone-only registration through NoClicked.
        /// </summary>
        public new IMvxCommand NoCommand => noCommand ?? (noCommand = new MvxCommand(NoClicked));

        /// <summary>
        /// Command to handle Call Now Button click event
        /// </summary>
        private IMvxCommand callnowCommand;
        /// <summary>
        /// Closes this page and starts a phone call through CallNowClicked.
        /// </summary>
        public new IMvxCommand CallNowCommand => callnowCommand ?? (callnowCommand = new MvxCommand(CallNowClicked));
        /// <summary>
        ///Command to handle login button click event
        /// </summary>
        private IMvxCommand showLoginCommand;
        /// <summary>
        /// Opens the login overlay through ShowLogin.
        /// </summary>
        public IMvxCommand ShowLoginCommand => showLoginCommand ?? (showLoginCommand = new MvxCommand(ShowLogin));

        /// <summary>
        ///Command to handle skip button click event
        /// </summary>
        private IMvxCommand skipCommand;
        /// <summary>
        /// Leaves the form without registering through Skip.
        /// </summary>
        public IMvxCommand SkipCommand => skipCommand ?? (skipCommand = new MvxCommand(Skip));
        #endregion

        #region ICommand Methods

        /// <summary>
        ///  method to handle skip button click event
        /// </summary>
        public void Skip()
        {
            // In kiosk mode the user returns to the welcome page; otherwise to location search.
            // The navigation task is not awaited.
            if (ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode())
            {
                NavigationService.Navigate<eDVIRWelcomeViewModel>();
            }
            else
                NavigationService.Navigate<LocationSearchViewModel>();
        }

        /// <summary>
        /// On Delete ok Clicked
        /// </summary>
        /// <param name="isConfirm"></param>
        [ExcludeFromCodeCoverage]
        private void OnDeleteActionResult(bool isConfirm)
        {
            // Nothing happens when the user declines the cancel prompt; the form stays as it is.
            if (isConfirm)
            {
                // The abandon event is labelled by the first matching flow flag, with a generic
                // step-one label when none is set.
                if (App.IsFromeDVIR)
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Registration_Abandon", userDatabaseMethods.IsKioskMode() ? "Kiosk_Reg_Abandon" : "eDVIR_Reg_Abandon", 1);
                }
                else if (App.IsFromRoadSideAssistance)
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Registration_Abandon", "Roadside_Reg_Abandon", 1);
                }
                else if (App.IsFromFuelReceipts)
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "Registration_Abandon", "FuelReceipts_Reg_Abandon", 1);
                }
                else
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Abandon", "Registration_Abandoned_Step_1", 1);
                }
                // Clears the roles the user picked earlier, so a later registration starts without
                // them.
                Application.Current.Properties["UserSelectedRoles"] = null;
                // Same destination rule as Skip: welcome page in kiosk mode, location search
                // otherwise.
                if (ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode())
                {
                    NavigationService.Navigate<eDVIRWelcomeViewModel>();
                }
                else
                    NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        /// <summary>
        /// On Ok click from parent page register action response handling action
        /// </summary>
        /// <param name="isConfirm"></param>
        private void OnLoginActionResult(bool isConfirm)
        {
            // Roles are cleared whichever answer the user gave.
            Application.Current.Properties["UserSelectedRoles"] = null;
            // A false answer opens the login overlay and copies the typed email to
            // App.UserEmailAddress so the login screen can use it.
            if (!isConfirm)
            {
                if (!App.IsFromeDVIR)
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_fromRoadsideReg", 1);
                else
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", userDatabaseMethods.IsKioskMode() ? "Login_Initiate_fromeDVIRReg_Kiosk" : "Login_Initiate_fromeDVIRReg", 1);

                // Cleared so the login that follows is not treated as part of the schedule-service
                // flow.
                App.IsSchduleService = false;
                IsLoginOverLayVisible = true;
                App.UserEmailAddress = Model.EmailAddress;
                EmailUpdated?.Invoke(this, null);
            }
            else
            {
                // Outside kiosk mode a true answer changes nothing. In kiosk mode it hides the
                // password fields and sets the skip flag, so NextClicked no longer requires a
                // password.
                if (userDatabaseMethods.IsKioskMode())
                {
                    Model.IsPasswordVisible = false;
                    isSkipRegistration = true;
                }
            }
        }

        /// <summary>
        /// Method to handle Delete Button click event
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DeleteClicked()
        {
            // The answer arrives asynchronously through onDeleteAction, so this method returns
            // before the user chooses.
            dialog.Confirm(ResourceFile.RegistrationCancelMessage, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onDeleteAction);
        }

        /// <summary>
        /// Called by the page to hand over its INavigation for the top-of-stack check in
        /// LoginSucess.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Login clicked
        /// </summary>
        private void ShowLogin()
        {
            // Does the same as the false branch of OnLoginActionResult, except that it keeps the
            // selected roles.
            App.IsSchduleService = false;
            if (!App.IsFromeDVIR)
                ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_fromRoadsideReg", 1);
            else
                ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", userDatabaseMethods.IsKioskMode() ? "Login_Initiate_fromeDVIRReg_Kiosk" : "Login_Initiate_fromeDVIRReg", 1);

            IsLoginOverLayVisible = true;
            App.UserEmailAddress = Model.EmailAddress;
            EmailUpdated?.Invoke(this, null);
        }

        /// <summary>
        /// Method to handle CallNow Button click event
        /// </summary>
        private void CallNowClicked()
        {
            // Closes this view model before starting the call, so returning from the dialer does
            // not land back on the registration form.
            NavigationService.Close(this); //to remove improper navigation
            //Analytics
            ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Call", "Roadside_Action_Call_WhenPrompted", 1);
            //if user typed from dvir scanning Flow
            var user = userDatabaseMethods.GetUserInfo();
            // A driver with a scanned vehicle, or any user when shared accounts exist, calls the
            // roadside number saved on the user; everyone else calls the number from resources.
            // The launch task is not awaited.
            if (user != null && user.IsDriver && (!string.IsNullOrEmpty(user.ScannedVehicle) || App.HasSharedAccounts))
                Xamarin.Essentials.Launcher.TryOpenAsync(new Uri("tel:" + user.roadAssistancePhoneNumber.Trim()));
            else
                Xamarin.Essentials.Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.PhoneNumber.Trim()));
        }

        /// <summary>
        /// Method to handle Next Button click event
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void NextClicked()
        {
            // Runs the field checks in order (email, phone, first name, last name, password,
            // confirm, match). The first failure marks its field and ends the method, so at most
            // one field is flagged per click.
            try
            {
                // The email check applies only when email mode is on. The validator returning true
                // counts as invalid, so an empty address, one over 50 characters or one the
                // service rejects turns the border red.
                if ((string.IsNullOrEmpty(Model.EmailAddress) || Model.EmailAddress.Length > 50 || userRegistration.EmailUIvalidation(Model.EmailAddress)) && Model.IsEmailEnabled)
                {
                    Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    EmailValidation(Model.EmailAddress);
                    Model.IsEmailErrorVisible = true;
                }
                else if (string.IsNullOrEmpty(Model.PhoneNumber))
                {
                    Model.PhoneNumberBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.PhoneNumberError = ResourceFile.MissingMandatoryField;
                    Model.IsPhoneErrorVisible = true;
                }
                else if (userRegistration.PhoneNumbervalidationWithoutCodeArea(Model.PhoneNumber))
                {
                    Model.PhoneNumberBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.PhoneNumberError = ResourceFile.PhoneNumberError;
                    Model.IsPhoneErrorVisible = true;
                }
                else if (string.IsNullOrEmpty(Model.FirstName) || Model.FirstName.Length > 50 || userRegistration.FirstNamevalidation(Model.FirstName))
                {
                    Model.FirstNameBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    FirstNameValidation(Model.FirstName);
                    Model.IsFirstNameErrorVisible = true;
                }
                else if (string.IsNullOrEmpty(Model.LastName) || Model.LastName.Length > 50 || userRegistration.LastNameValidation(Model.LastName))
                {
                    Model.LastNameBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    LastNameValidation(Model.LastName);
                    Model.IsLastNameErrorVisible = true;
                }
                else if (string.IsNullOrEmpty(Model.EntryPasswordText) && !isSkipRegistration)
                {
                    Model.PasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.PasswordErrorMessage = ResourceFile.MissingMandatoryField;
                    Model.IsPasswordErrorVisible = true;
                    // Hides any earlier confirm-password error so that only the missing-password
                    // message shows.
                    Model.IsConfirmPasswordErrorVisible = false;

                }
                else if (string.IsNullOrEmpty(Model.EntryConfirmPasswordText) && !isSkipRegistration)
                {
                    Model.ConfirmPasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.ConfirmPasswordErrorMessage = ResourceFile.MissingMandatoryField;
                    Model.IsConfirmPasswordErrorVisible = true;
                }
                else if (Model.EntryPasswordText != Model.EntryConfirmPasswordText && !isSkipRegistration)
                {
                    Model.PasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.ConfirmPasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    dialog.Alert(ResourceFile.PasswordMismatchError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else
                {
                    //Password validation
                    var response = ValidatePassword(Model.EntryPasswordText);
                    //API Call
                    if (response) await RegisterUser();
                }
            }
            catch (Exception ex)
            {
                // Any exception is reported and answered with the generic internal-error alert, so
                // the page stays open.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Assigning registration request paramaters to submit in backend. 
        /// </summary>
        /// <returns></returns>
        public async Task RegisterUser()
        {
            // Shows the busy state and disables the side-menu gesture for the whole submission;
            // both are restored at the end of the method.
            Model.IsBusy = true;
            EnableMasterDetailPageGesture(false);
            try
            {
                // The using block disposes the injected registration service when the block ends,
                // including when it ends by an exception.
                using (var userRegistration = this.userRegistration)
                {
                    // The request is built before the connectivity check, so
                    // Constants.apiurlExtendedUserId is updated even when the user is offline.
                    UserRegistrationRequest registrationData = FormRequestData();
                    if (Connectivity.IsConnected)
                    {
                        // The registration call is made only when CheckEnvironment returns false.
                        // Otherwise the user is sent to location search without any call.
                        if (userDatabaseMethods.CheckEnvironment() == false)
                        {
                            UserRegistration response = await this.userRegistration.UserRegistration(registrationData);
                            if (response != null)
                            {
                                // Only the first status code is looked at. Either of the two
                                // success codes leads to saving the user and navigating on; any
                                // other code shows the server's messages.
                                if (response.statusCode[0] == ResourceFile.StatusCode201Text || response.statusCode[0] == ResourceFile.StatusCode_411)
                                {
                                    UserInformation userInformation = new UserInformation();
                                    // User info is built and saved only when the reply carries
                                    // entitlements; without them, analytics and navigation still
                                    // run.
                                    if (response?.entitlements != null)
                                    {
                                        Entitlements userEntitlements = response?.entitlements;

                                        userInformation.userId = response?.UserProfile?.uid;
                                        userInformation.transactionId = response.transactionId;
                                        if (response.UserProfile != null)
                                        {
                                            // Missing profile strings become empty, except the
                                            // business name and approval status further down,
                                            // which are copied as they are.
                                            userInformation.uid = !string.IsNullOrEmpty(response.UserProfile.uid) ? response.UserProfile.uid : string.Empty;
                                            userInformation.FirstName = response.UserProfile?.givenName ?? string.Empty;
                                            userInformation.LastName = response.UserProfile?.sn ?? string.Empty;
                                            // The phone number falls back in order from mobile to
                                            // home phone to telephone, and becomes empty when all
                                            // three are empty.
                                            userInformation.PhoneNumber = !string.IsNullOrEmpty(response.UserProfile?.mobile) ? response.UserProfile?.mobile :
                                                !string.IsNullOrEmpty(response.UserProfile?.homePhoneNumber) ? response.UserProfile?.homePhoneNumber :
                                                !string.IsNullOrEmpty(response.UserProfile?.telephoneNumber) ? response.UserProfile?.telephoneNumber : string.Empty;
                                            userInformation.Email = response.UserProfile?.mail ?? string.Empty;
                                            userInformation.Guid = response.UserProfile?.guid ?? string.Empty;
                                        }
                                        // A lessee entry of either kind marks the user as having a
                                        // lessee.
                                        if (userEntitlements?.lessee?.Count > 0 || userEntitlements?.Lessee_NR?.Count > 0)
                                            userInformation.HasLessee = true;

                                        // Each flag is true when the fleet role list contains the
                                        // matching role name from resources; a user can hold
                                        // several of these roles at once.
                                        if (userEntitlements?.Mobile_Fleet_Role?.Count > 0)
                                        {
                                            userInformation.IsFleetManager = userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.FleetRole);
                                            userInformation.IsOthers = userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.OthersRole);
                                            userInformation.IsDriver = userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.DriverRole);
                                            userInformation.IsRenter = userEntitlements.Mobile_Fleet_Role.Contains(ResourceFile.RentalRole);
                                        }
                                        // Customer status comes from lessee, account or rental
                                        // entitlements, and rental-customer status from the
                                        // non-recurring lessee or account entitlements.
                                        if (userEntitlements?.lessee?.Count > 0 || userEntitlements.RG_FIS_Account?.Count > 0 || userEntitlements.FIS_Rental?.Count > 0)
                                            userInformation.IsCustomer = true;
                                        if (userEntitlements?.Lessee_NR?.Count > 0 || userEntitlements?.RG_FIS_Account?.Count > 0)
                                            userInformation.IsRentalCustomer = true;
                                        userInformation.UserBusinessName = response.UserProfile?.Company_entered_byUser;
                                        userInformation.approval_status = response.UserProfile?.approval_status;
                                        userInformation.Rental = userEntitlements?.Rental;
                                        // Saves the built user so later pages and LoginSucess can
                                        // read it through GetUserInfo.
                                        userDatabaseMethods.SaveUserInfo(userInformation);
                                        userEntitlements = null;
                                    }
                                    // One analytics event is sent per requested role.
                                    // FormRequestData requests only the driver role, so each loop
                                    // runs once for that role.
                                    if (registrationData.Entitlements != null)
                                    {
                                        if (registrationData.Entitlements.Mobile_Fleet_Role != null && registrationData.Entitlements.Mobile_Fleet_Role.Count > 0)
                                        {
                                            foreach (var item in registrationData.Entitlements.Mobile_Fleet_Role)
                                            {
                                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_User", "Registered_As_" + item, 1);

                                                // Compares with the literal "Driver", not the
                                                // resource role name, to flag a driver registered
                                                // from roadside assistance.
                                                if (item == "Driver" && App.IsFromRoadSideAssistance)
                                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_User", "Roadside_User_ExpeditedDriver", 1);
                                            }
                                        }
                                        foreach (var item in registrationData.Entitlements.Mobile_Fleet_Role)
                                        {
                                            ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_NonAlrarelCustomer", "Registered_NonCustomer_" + item, 1);
                                        }
                                    }
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Success", "Registration_Success", 1);
                                    // Success is also recorded per flow, split by whether the user
                                    // registered with email or with phone.
                                    if (App.IsFromeDVIR)
                                    {
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Registration_Success", Model.IsEmailEnabled ? "eDVIR_Reg_Success_Email" : "eDVIR_Reg_Success_Phone", 1);
                                    }
                                    else if (App.IsFromRoadSideAssistance)
                                    {
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case", "Roadside_Case_SubmitReg", 1);
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Registration_Success", Model.IsEmailEnabled ? "Roadside_Reg_Success_Email" : "Roadside_Reg_Success_Phone", 1);
                                    }
                                    else if (App.IsFromFuelReceipts)
                                    {
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "Registration_Success", Model.IsEmailEnabled ? "FuelReceipts_Reg_Success_Email" : "FuelReceipts_Reg_Success_Phone", 1);
                                    }
                                    // Roles are cleared and the expedited flag set before
                                    // navigating, so the next page sees that the user just
                                    // registered here.
                                    Application.Current.Properties["UserSelectedRoles"] = null;
                                    App.IsFromExpeditedRegistration = true;
                                    // Kiosk mode goes to the welcome page; the fuel receipts flow
                                    // clears its flag and opens receipts; every other case opens
                                    // vehicle selection.
                                    if (userDatabaseMethods.IsKioskMode())
                                    {
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Registration_Success", Model.IsEmailEnabled ? "Kiosk_Reg_Success_Email" : "Kiosk_Reg_Success_Phone", 1);
                                        await NavigationService.Navigate<eDVIRWelcomeViewModel>();
                                    }
                                    else if (App.IsFromFuelReceipts)
                                    {
                                        App.IsFromFuelReceipts = false;
                                        await NavigationService.Navigate<FuelReceiptsViewModel>();
                                    }
                                    else
                                        await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                                    userInformation = null;
                                }
                                else
                                {
                                    //Registration failed error message handling
                                    string message = string.Empty;
                                    // Numbers the server messages one per line; messages ["A",
                                    // "B"] give "1) A\n2) B\n".
                                    int i = 1;
                                    foreach (var item in response.messages)
                                    {
                                        message = message + i + ") " + item + "\n";
                                        i++;
                                    }
                                    // A bold red heading span is followed by the numbered list;
                                    // the model receives this formatted text as a string for the
                                    // response label.
                                    FormattedString fs = new FormattedString();
                                    fs.Spans.Add(new Span { Text = ResourceFile.RegistrationFailedText, FontAttributes = FontAttributes.Bold, ForegroundColor = Color.Red });
                                    fs.Spans.Add(new Span { Text = "\n" + message, ForegroundColor = Color.Red });
                                    Model.FsRegisterErrorReport = fs.ToString();
                                    Model.ISlabelResponsestatusVisible = true;
                                    // The failure label carries the reply's status description, so
                                    // failures are grouped by description in analytics.
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Failed", "Registration_Failed_" + response.statusDescription, 1);
                                }
                            }
                            else
                            {
                                // A null reply counts as an exception-type failure and shows the
                                // internal-error alert.
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Failed", "Registration_Failed_Exception", 1);
                                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                        }
                        else
                        {
                            // Marks the password-page flag and clears roles before location
                            // search, in place of the registration call.
                            App.IsFromPasswordPage = true;
                            Application.Current.Properties["UserSelectedRoles"] = null;
                            await NavigationService.Navigate<LocationSearchViewModel>();
                        }
                    }
                    else
                    {
                        // Offline: busy is cleared and a network alert is shown; the alert is not
                        // awaited.
                        Model.IsBusy = false;
                        Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception ex)
            {
                // The gesture is re-enabled unless kiosk mode is on. When UserDatabaseMethods is
                // null, the comparison with true is false, so the gesture is enabled.
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            // Runs after both a normal finish and a handled exception, so busy and the gesture are
            // reset in either case.
            Model.IsBusy = false;
            EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
        }

        /// <summary>
        /// forms User Registration request data.
        /// </summary>
        /// <returns></returns>
        public UserRegistrationRequest FormRequestData()
        {
            // Maps the form into the request. Names and email are trimmed, and the preferred
            // language is the two-letter ISO code of the current UI culture, for example "en".
            var createUser = new CreateUser
            {
                application = ResourceFile.ApplicationName,
                givenName = !string.IsNullOrEmpty(Model.FirstName) ? Model.FirstName.Trim() : string.Empty,
                sn = !string.IsNullOrEmpty(Model.LastName) ? Model.LastName.Trim() : string.Empty,
                mail = !string.IsNullOrEmpty(Model.EmailAddress.Trim()) ? Model.EmailAddress.Trim() : string.Empty,
                mobile = Model.PhoneNumber,
                password = Model.Password,
                confirmPassword = Model.ConfirmPassword,
                forcePasswordReset = ResourceFile.FalseText,
                preferredLanguage = System.Threading.Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName
            };

            // The id appended to API URLs is the trimmed email when one is given; otherwise it is
            // the phone with "+1" and hyphens removed, so "+1 123-456-7890" gives "1234567890".
            if (string.IsNullOrEmpty(Model.EmailAddress))
            {
                string num = string.Empty;
                if (!string.IsNullOrEmpty(Model.PhoneNumber))
                {
                    num = Model.PhoneNumber.Replace("+1", "").Trim();
                    num = num.Replace("-", "").Trim();
                }
                Constants.apiurlExtendedUserId = num.Trim();
            }
            else
            {
                Constants.apiurlExtendedUserId = Model.EmailAddress.Trim();
            }
            // Every request asks for the mobile fleet app with the driver role as its only role.
            var requestEntitlements = new RequestEntitlements();
            requestEntitlements.mobileFleetApp = ResourceFile.MobileFleetAppIndicator;
            var userRoleString = new List<string>
            {
                ResourceFile.DriverRole
            };
            requestEntitlements.Mobile_Fleet_Role = userRoleString;
            // Asks the server to log the user in as part of the registration.
            registrationRequest.autoLogin = "1";
            registrationRequest.UserProfile = createUser;
            registrationRequest.Entitlements = requestEntitlements;
            // Without a custom password the account is given an expiry 24 hours from local now,
            // written with its UTC offset by the "zzz" specifier.
            if (!Model.IsCustomPassword)
            {
                registrationRequest.expires = DateTime.Now.AddHours(24).ToString("yyyy-MM-dd HH:mm:ss zzz");
            }
            return registrationRequest;
        }

        /// <summary>
        /// Method to validate Firstname format
        /// </summary>
        /// <param name="firstName"></param>
        public void FirstNameValidation(string firstName)
        {
            // Sets only the message text; NextClicked has already decided the field failed and
            // shows the error. If no case matches, the previous message stays.
            if (string.IsNullOrEmpty(firstName))
                Model.FirstNameError = ResourceFile.MissingMandatoryField;
            else if (firstName.Length > 50)
                Model.FirstNameError = ResourceFile.FirstNameError;
            else if (userRegistration.FirstNamevalidation(firstName))
                Model.FirstNameError = ResourceFile.FirstName + ResourceFile.SpecialCharactersValidationMsg;
        }

        /// <summary>
        /// Method to validate Lastname format
        /// </summary>
        /// <param name="lastName"></param>
        public void LastNameValidation(string lastName)
        {
            // Same order as the first name: missing, longer than 50 characters, then rejected by
            // the service check.
            if (string.IsNullOrEmpty(lastName))
                Model.LastNameError = ResourceFile.MissingMandatoryField;
            else if (lastName.Length > 50)
                Model.LastNameError = ResourceFile.LastNameError;
            else if (userRegistration.LastNameValidation(lastName))
                Model.LastNameError = ResourceFile.LastName + ResourceFile.SpecialCharactersValidationMsg;
        }

        /// <summary>
        /// Method to validate Email format
        /// </summary>
        /// <param name="email"></param>
        public void EmailValidation(string email)
        {
            // The message is chosen in the same order as NextClicked's checks, so the shown
            // message matches the check that failed.
            if (string.IsNullOrEmpty(email))
                Model.EmailError = ResourceFile.MissingMandatoryField;
            else if (email.Length > 50)
                Model.EmailError = ResourceFile.EmailError;
            else if (userRegistration.EmailUIvalidation(email))
                Model.EmailError = ResourceFile.InvalidEmailFormat;
        }

        /// <summary>
        /// Method to handle textchanged event of Firstname entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public void UserFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            // Each keystroke clears busy and all name, email and phone error states before
            // checking the new value.
            Model.IsBusy = false;
            try
            {

                RemoveErrorValidation();
                // Only one character is removed per call, so a value of 51 characters goes back to
                // 50.
                if (Model.FirstName.Length > 50)
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);
                // The last character is removed when the value has anything other than letters and
                // spaces, has a double space, or is a lone space. For example "Ann1" becomes
                // "Ann", "Ann  " becomes "Ann ", and " " becomes empty.
                if (!Regex.IsMatch(Model.FirstName, "^[a-z|A-Z|\\s]*$")
                            || Model.FirstName.Contains("''")
                            || Model.FirstName.Contains("--")
                            || Model.FirstName.Contains(",,")
                            || Model.FirstName.Contains("',")
                            || Model.FirstName.Contains("'-")
                            || Model.FirstName.Contains(",'")
                            || Model.FirstName.Contains(",-")
                            || Model.FirstName.Contains("-'")
                            || Model.FirstName.Contains("-,")
                            || Model.FirstName == "'"
                            || Model.FirstName == ","
                            || Model.FirstName == "-"
                            || Model.FirstName == " "
                            || Model.FirstName.Contains("  ")
                            || Model.FirstName.Contains("_")
                            || Model.FirstName.Contains("|"))
                    //Removed '-' special characters in this regex as per requirement [^?]*$
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        [ExcludeFromCodeCoverage]
        private void MakeBorderWhite()
        {
            // if border is red make white after it been focused
            Model.EmailBordercolor = Model.PhoneNumberBordercolor = Model.LastNameBordercolor = Model.FirstNameBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
            Model.IsEmailErrorVisible = Model.IsPhoneErrorVisible = Model.IsLastNameErrorVisible = Model.IsFirstNameErrorVisible = false;
        }
        [ExcludeFromCodeCoverage]
        private void RemoveErrorValidation()
        {
            // if border is red make white after it been focused
            Model.EmailBordercolor = Model.PhoneNumberBordercolor = Model.LastNameBordercolor = Model.FirstNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            Model.IsEmailErrorVisible = Model.IsPhoneErrorVisible = Model.IsLastNameErrorVisible = Model.IsFirstNameErrorVisible = false;
        }

        /// <summary>
        /// Method to handle textchanged event of Lastname entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public void UserLastNameTextChanged(object sender, TextChangedEventArgs e)
        {
            // Same steps as the first-name handler, but for the last name.
            Model.IsBusy = false;
            try
            {
                RemoveErrorValidation();
                if (Model.LastName.Length > 50)
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);
                // Unlike the first name, the apostrophe is allowed; "O'Neil" is kept, while "O''"
                // loses its last apostrophe and a lone "'" is cleared.
                if (!Regex.IsMatch(Model.LastName, "^[a-z|A-Z|\\s|\\']*$")
                              || Model.LastName.Contains("''")
                              || Model.LastName.Contains("--")
                              || Model.LastName.Contains(",,")
                              || Model.LastName.Contains("',")
                              || Model.LastName.Contains("'-")
                              || Model.LastName.Contains(",'")
                              || Model.LastName.Contains(",-")
                              || Model.LastName.Contains("-'")
                              || Model.LastName.Contains("-,")
                              || Model.LastName == "'"
                              || Model.LastName == ","
                              || Model.LastName == "-"
                              || Model.LastName == " "
                              || Model.LastName.Contains("  ")
                              || Model.LastName.Contains("_")
                              || Model.LastName.Contains("|"))
                    //Removed '-' special characters in this regex as per requirement [^?]*$
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Method to handle textchanged event of Email entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public void UserEmailTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsBusy = false;
            try
            {
                // Clears the field errors before checking each keystroke.
                RemoveErrorValidation();
                if (Model.EmailAddress.Length > 50)
                    Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);
                // Only letters, digits, '@', '.', '-' and '_' are kept, and a lone '.', '-', '_'
                // or '@' is removed.
                if (!Regex.IsMatch(Model.EmailAddress, "^[a-z|A-Z|\\d|\\@|\\.|\\-|_]*$")
                    || Model.EmailAddress == "."
                    || Model.EmailAddress == "-"
                    ||Model.EmailAddress == "_"
                    ||Model.EmailAddress == "@"
                    || Model.EmailAddress.Contains("|"))
                {
                    // The length guard keeps Remove from being called on an empty string.
                    if (Model.EmailAddress.Length != 0)
                        Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);
                }
                else
                {
                    // A second '@' is not allowed: counting gives 2 for "a@b@", so the last
                    // character is removed and "a@b" remains.
                    char[] ch = Model.EmailAddress.ToCharArray();
                    int atCount = 0;
                    foreach (char c in ch)
                    {
                        if (c.ToString() == "@")
                            atCount++;
                    }
                    if (atCount > 1)
                        Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);
                }

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Method to handle unfocused event of Email entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public async void UserEmailUnfocused(object sender, FocusEventArgs e)
        {
            // Busy covers the format check and the network lookup. IsEnabled is set back to true
            // here after UserEmailFocused turned it off.
            Model.IsBusy = true;
            try
            {
                Model.IsEnabled = true;
                if (!string.IsNullOrEmpty(Model.EmailAddress))
                {

                    string emailpat = "^([a-zA-Z_])([a-zA-Z0-9_\\-\\.]*)@(\\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\.){3}|((([a-zA-Z0-9\\-]+)\\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\])$";

                    if (!Regex.IsMatch(Model.EmailAddress.Trim(), emailpat))
                    {
                        Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                        Model.EmailError = ResourceFile.InvalidEmailFormat;
                        Model.IsEmailErrorVisible = true;
                    }
                    else
                    {
                        // Only addresses that pass the pattern are sent to the availability check.
                        await ValidateEmailAndPhone(Model.EmailAddress);
                    }


                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            Model.IsBusy = false;
        }

        /// <summary>
        /// Asks the server whether the email or phone is free. It does nothing when
        /// CheckEnvironment returns true, and shows nothing when the device is offline.
        /// </summary>
        private async Task ValidateEmailAndPhone(string userId)
        {
            if (userDatabaseMethods.CheckEnvironment() == false)
            {
                // A new validation service is created for each call and disposed when the using
                // block ends.
                using (IEmailValidationService emailValidation = new EmailValidationService())
                {
                    if (Connectivity.IsConnected)
                    {
                        var response = await emailValidation.CheckEmailAvailability(userId);
                        if (response != null)
                        {
                            // Any status other than success is sorted into existing account,
                            // linked existing account, invalid address, or a generic error.
                            if ((response.statusCode[0] != ResourceFile.SuccessStatus))
                            {
                                // An existing account gets a Confirm whose answer goes to
                                // OnLoginActionResult. The button text depends on kiosk mode, and
                                // IsExistingUser records the clash.
                                if (response.statusCode[0] == ResourceFile.ExistingEmailStatus)
                                {
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromRegMsg", 1);
                                    dialog.Confirm(ResourceFile.ExistingEmailText, ResourceFile.AlertHeader,
                                !userDatabaseMethods.IsKioskMode() ? ResourceFile.TryAlert : ResourceFile.EnterManually, ResourceFile.GotoLoginAlert, onLoginAction);
                                    Model.IsExistingUser = true;
                                }
                                else if (response.statusCode[0] == ResourceFile.AssociatedExistingEmailStatus)
                                {
                                    dialog.Confirm(ResourceFile.AssociatedExistingEmailErrorMessage, ResourceFile.AlertHeader,
                                !userDatabaseMethods.IsKioskMode() ? ResourceFile.TryAlert : ResourceFile.EnterManually, ResourceFile.GotoLoginAlert, onLoginAction);
                                    Model.IsExistingUser = true;
                                }
                                else if (response.statusCode[0] == ResourceFile.InvalidEmail)
                                {
                                    // The server considers the address invalid, so the border
                                    // turns red and the format message is shown, as in the local
                                    // check.
                                    Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                                    Model.EmailError = ResourceFile.InvalidEmailFormat;
                                    Model.IsEmailErrorVisible = true;
                                }
                                else
                                {
                                    dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                    // For any other error status the email is cleared, so the user
                                    // has to type it again.
                                    Model.EmailAddress = string.Empty;
                                }
                            }
                            else
                            {
                                // The value is free, so focus moves on: to phone in email mode, or
                                // to first name in phone mode.
                                Model.IsExistingUser = false;
                                //Focusing Phone number entry 
                                //Automatically once email entry is not repeated
                                if (Model.IsEmailEnabled)
                                    Model.EntryUserPhone.Focus();
                                else
                                    Model.EntryFirstName.Focus();
                            }
                        }
                        else
                        {
                            // A null reply is treated as a network problem and the alert is
                            // awaited.
                            Model.IsBusy = false;
                            await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                        }
                    }
                }
            }
        }
        [ExcludeFromCodeCoverage]
        internal void UserEmailFocused(object sender, FocusEventArgs e)
        {
            // While the email entry has focus, IsEnabled is false; UserEmailUnfocused turns it
            // back on.
            Model.IsEnabled = false;
        }

        /// <summary>
        /// Method to handle textchanged event of PhoneNumber entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                RemoveErrorValidation();
                // Every change is passed through the PhoneNumberFormatter extension, so the entry
                // always shows the formatted value.
                Model.PhoneNumber = Model.PhoneNumber.PhoneNumberFormatter();
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Method to handle unfocused event of PhoneNumber entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public async void UserPhoneNumberUnfocused(object sender, FocusEventArgs e)
        {
            Model.IsBusy = true;
            try
            {
                Model.IsEnabled = true;
                // In email mode the phone is optional, so a bare "+1" or a single character is
                // cleared rather than flagged.
                if (Model.YesRadioButtonSelected == "RadioSelected.png")
                {
                    if (Model.PhoneNumber == "+1 " || Model.PhoneNumber == "+1")
                    {
                        Model.PhoneNumber = string.Empty;
                        Model.IsFocused = false;
                    }
                    if (Model.PhoneNumber.Length == 1 || Model.PhoneNumber == "+1")
                        Model.PhoneNumber = string.Empty;
                }
                else
                {
                    // In phone-only mode the number is required and must pass the validator before
                    // the availability check runs.
                    if (string.IsNullOrEmpty(Model.PhoneNumber))
                    {
                        Model.PhoneNumberBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                        Model.PhoneNumberError = ResourceFile.MissingMandatoryField;
                        Model.IsPhoneErrorVisible = true;
                    }
                    else if (userRegistration.PhoneNumbervalidationWithoutCodeArea(Model.PhoneNumber))
                    {
                        Model.PhoneNumberBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                        Model.PhoneNumberError = ResourceFile.PhoneNumberError;
                        Model.IsPhoneErrorVisible = true;
                    }
                    else
                    {
                        string phoneNumberWithoutFormat = string.Empty;
                        if (!string.IsNullOrEmpty(Model.PhoneNumber))
                        {
                            // Only hyphens are removed here, so a "+1" prefix and inner spaces
                            // stay in the value sent for the check; NoClicked also strips "+1".
                            phoneNumberWithoutFormat = Model.PhoneNumber.Replace("-", "").Trim();
                        }
                        await ValidateEmailAndPhone(phoneNumberWithoutFormat);
                    }
                }
            }
            catch (Exception ex)
            {
                // Busy is cleared in the catch and again in finally, so the indicator is off on
                // every exit.
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            finally
            {
                Model.IsBusy = false;
            }
        }

        /// <summary>
        /// Method to handle focused event of PhoneNumber entry
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberFocused(object sender, FocusEventArgs e)
        {
            try
            {
                Model.IsFocused = true;
                // Turns a null phone into an empty string, so later Length and Replace calls in
                // the phone handlers do not fail on it.
                if (string.IsNullOrEmpty(Model.PhoneNumber))
                    Model.PhoneNumber = string.Empty;
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Method to validate the text of the password entry
        /// </summary>
        /// <param name="password"></param>
        [ExcludeFromCodeCoverage]
        public string passwordTextValidation(string password)
        {
            // Resets both password borders to gray before the check, which ValidatePasswordText
            // then repeats.
            Model.PasswordEntryBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            Model.ConfirmPasswordEntryBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();

            return ValidatePasswordText(password);
        }

        /// <summary>
        /// Password text validation
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        public string ValidatePasswordText(string password)
        {

            // Clears every password error and the response label, so an earlier error disappears
            // while the user types.
            Model.ConfirmPasswordEntryBordercolor = Model.PasswordEntryBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            Model.ISlabelResponsestatusVisible = false;
            Model.IsPasswordErrorVisible = false;
            Model.IsConfirmPasswordErrorVisible = false;
            // All spaces are removed from the password, so "Ab c" becomes "Abc".
            if (password.Contains(" "))
                password = password.Replace(" ", "");
            if (!string.IsNullOrEmpty(password) && !string.IsNullOrWhiteSpace(password) && password.Length > 0)
                Model.ISlabelResponsestatusVisible = false;

            // When the service check returns true, the last character is dropped. The cleaned
            // value is returned for the caller to use.
            if (userRegistration.Passwordvalidation(password))
            {
                if (password.Length > 0)
                    password = password.Remove(password.Length - 1);
            }
            return password;
        }
        
        /// <summary>
        /// Returns true only for 8 to 15 characters that include at least one lowercase letter, one
        /// uppercase letter, one digit and one special character. On failure the response label
        /// shows why.
        /// </summary>
        public bool ValidatePassword(string strPass)
        {
            // Like RegisterUser, it shows busy and disables the gesture for the duration, then
            // restores both before returning.
            EnableMasterDetailPageGesture(false);
            Model.IsBusy = true;

            bool isValidPassword = false;
            FormattedString fs = new FormattedString();
            fs.Spans.Clear();
            try
            {
                int score = 0;
                string strRating = string.Empty;
                bool containsUpper = false;
                bool containsLower = false;
                bool containsNumber = false;
                bool containsSplChar = false;
                bool validpassLength = false;
                bool passwordscore = false;

                char[] ch = strPass.ToCharArray();

                // The length must lie between intPassMinLength and 15 inclusive. Outside that
                // range the character classes are not checked and the score stays 0.
                if ((strPass.Length >= intPassMinLength) && !(strPass.Length > 15))
                {
                    validpassLength = true;
                    foreach (char letter in ch)
                    {
                        // Each character counts in only one class. Anything that is not an ASCII
                        // letter or digit is special, so "é" or "!" both set containsSplChar.
                        if (Regex.IsMatch(letter.ToString(), "^([a-z])$"))
                            containsLower = true;
                        else if (Regex.IsMatch(letter.ToString(), "^([A-Z])$"))
                            containsUpper = true;
                        else if (Regex.IsMatch(letter.ToString(), "^(\\d)$"))
                            containsNumber = true;
                        else if (Regex.IsMatch(letter.ToString(), "^([^\\da-zA-Z])$"))
                            containsSplChar = true;
                    }

                    // A valid length gives 3, lower plus upper plus special adds 5, and any
                    // special adds 2. So "Abcdefg!" scores 10 and "abcdefgh" scores 3.
                    score = score + 3;
                    if (containsLower && containsUpper == true && containsSplChar == true)
                        score = score + 5;
                    if (containsSplChar == true)
                        score = score + 2;
                }
                else
                    validpassLength = false;

                // Ranges: below 5 is too weak, 5 to 7 weak, 8 to 9 acceptable, 10 good.
                if (score < 5)
                    strRating = ResourceFile.PasswordTooWeakText;
                else if (score < 8)
                    strRating = ResourceFile.PasswordWeakText;
                else if (score < 10)
                    strRating = ResourceFile.PasswordAcceptableText;
                else strRating = ResourceFile.PasswordGoodText;

                // The length message takes priority; otherwise the first missing class shows the
                // general rule message, so "password1!" fails for having no uppercase letter.
                if (!validpassLength)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordMinLengthValidation;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!containsLower)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!containsUpper)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!containsNumber)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!containsSplChar)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else
                {
                    Model.ISlabelResponsestatusVisible = false;
                    isValidPassword = true;
                }
            }
            catch (Exception ex)
            {
                // An exception, for example from a null password, is reported and leaves the
                // result false.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            Model.IsBusy = false;
            EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
            return isValidPassword;
        }

        /// <summary>
        /// Method to handle Yes Button click event
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void YesClicked()
        {
            // Switches to email registration: email is required again, the password fields are
            // cleared and the skip flag is reset.
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioSelected.png";
            Model.IsEmailEnabled = true;
            Model.DisabledColor = Color.White;
            Model.Password = Model.ConfirmPassword = string.Empty;
            Model.EmailPlaceholder = ResourceFile.EmailText;
            isSkipRegistration = false;
        }

        /// <summary>
        /// Method to handle No Button click event
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async void NoClicked()
        {
            try
            {
                // Switches to phone-only registration: email is cleared and its error hidden, the
                // password entry is shown, and the skip flag is reset.
                Model.NoRadioButtonSelected = "RadioSelected.png";
                Model.YesRadioButtonSelected = "RadioUnselected.png";
                Model.IsEmailEnabled = false;
                Model.DisabledColor = Color.FromHex("#E8E8E8");
                Model.EmailBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
                Model.IsEmailErrorVisible = false;
                Model.EmailAddress = string.Empty;
                Model.IsPasswordVisible = true;
                Model.Password = Model.ConfirmPassword = string.Empty;
                isSkipRegistration = false;
                Model.EmailPlaceholder = ResourceFile.EmailNoRequiredText; //Email Placeholder is updated

                Model.IsBusy = true;
                // An existing phone number is checked for availability immediately, with "+1" and
                // hyphens removed, so "+1 123-456-7890" is sent as "1234567890".
                if (!string.IsNullOrEmpty(Model.PhoneNumber))
                {
                    string phoneNumberWithoutFormat = Model.PhoneNumber.Replace("+1", "").Trim();
                    phoneNumberWithoutFormat = phoneNumberWithoutFormat.Replace("-", "").Trim();
                    await ValidateEmailAndPhone(phoneNumberWithoutFormat);
                }
                Model.IsBusy = false;
            }
            catch (Exception ex)
            {
                Model.IsBusy = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            finally
            {
                Model.IsBusy = false;
            }
        }

        /// <summary>
        /// To pass parameter from one view to another
        /// </summary>
        /// <param name="parameter"></param>
        public override void Prepare(ExpeditedRegistrationModel parameter)
        {
            // Replaces the constructor's model with the navigation parameter, re-formats its
            // phone, resets all six borders to gray, and shows Skip only in kiosk mode.
            Model = parameter;
            Model.PhoneNumber = Model.PhoneNumber.PhoneNumberFormatter();
            Model.PasswordEntryBordercolor = Model.ConfirmPasswordEntryBordercolor = Model.PhoneNumberBordercolor = Model.EmailBordercolor = Model.LastNameBordercolor = Model.FirstNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            Model.IsSkipVisible = userDatabaseMethods.IsKioskMode();
        }

        /// <summary>
        /// Create Password Method
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static string CreatePassword(int length = 8)
        {
            // The character position is decided by the counter after it is decremented. With
            // length 8 the positions run 7 to 0: position 4 is a digit, position 3 a special, even
            // positions lowercase and odd ones uppercase. This gives upper, lower, upper, digit,
            // special, lower, upper, lower.
            int passwordlength = length / 2;
            var sb = new System.Text.StringBuilder();
            // Uses the cryptographic generator for every character choice, and disposes it when
            // the loop ends.
            using (var rnd = RandomNumberGenerator.Create())
            {
                while (0 < length--)
                {
                    // passwordlength is half the requested length, so the digit and special
                    // character sit in the middle; with length 2 the digit is first and the
                    // special second.
                    if (passwordlength == length)
                    {
                        sb.Append("1234567890"[NextIndex(rnd, "1234567890".Length)]);

                    }
                    else if (passwordlength - 1 == length)
                    {
                        sb.Append("!@#$%^&*"[NextIndex(rnd, "!@#$%^&*".Length)]);
                    }
                    else
                    {
                        if (length % 2 == 0)
                            sb.Append("abcdefghijklmnopqrstuvwxyz"[NextIndex(rnd, "abcdefghijklmnopqrstuvwxyz".Length)]);
                        else
                            sb.Append("ABCDEFGHIJKLMNOPQRSTUVWXYZ"[NextIndex(rnd, "ABCDEFGHIJKLMNOPQRSTUVWXYZ".Length)]);
                    }
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns a random index below the given maximum
        /// </summary>
        /// <param name="rnd"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private static int NextIndex(RandomNumberGenerator rnd, int max)
        {
            // Reads four random bytes as an unsigned integer and reduces it modulo max, giving an
            // index from 0 to max - 1. max must be above zero.
            var bytes = new byte[4];
            rnd.GetBytes(bytes);
            return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
        }

        /// <summary>
        /// To Exit from Kiosk Mode
        /// </summary>
        /// <returns></returns>
        public async Task ExitKioskMode()
        {
            // Turns kiosk mode off and deletes the saved user, fuel price and scanned vehicle, so
            // the app starts fresh on location search.
            userDatabaseMethods?.LoadKioskMode(false);
            ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
            ViewModelLocator.Locator.UserDatabaseMethods.DeleteFuelPriceInfo();
            ViewModelLocator.Locator.UserDatabaseMethods.DeleteScannedVehicle();
            // Resets the inspection mode to pre-trip and clears the eDVIR flag before leaving.
            App.AppInspectionMode = InspectionMode.PreTrip;
            App.IsFromeDVIR = false;
            (Application.Current?.MainPage as MasterDetailPage).IsGestureEnabled = true;
            await NavigationService.Navigate<LocationSearchViewModel>();

        }

        #endregion

        #region Timer Method

        /// <summary>
        /// When timeout event occurs viewmodel is resettinng everything
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TimerTimeOut(object sender, EventArgs e)
        {
            // Fired by the idle timer when the session expires; it sends the user to the welcome
            // page whatever the current mode.
            await NavigationService.Navigate<eDVIRWelcomeViewModel>();
        }
        #endregion

        #region Public Property
        /// <summary>
        /// Read fresh on each access: login is offered only outside kiosk mode.
        /// </summary>
        public bool IsLoginOptionAvailable => !userDatabaseMethods.IsKioskMode();
        /// <summary>
        /// The button reads Register Now in kiosk mode and Next otherwise.
        /// </summary>
        public string NextButtonText => userDatabaseMethods.IsKioskMode() ? ResourceFile.RegisterNowText : ResourceFile.Next;
        #endregion

    }
}
