/*
 * Drives a change-password screen: it checks the two password entries, scores the new password,
 * then sends a profile update carrying it, either to a local demo store or to the remote user
 * service. The constructor seeds the model with the stored profile JSON. PrepareProfileForUpdate
 * rebuilds the update request from that profile on every call. After a successful update,
 * UpdatePassword re-reads the profile from the service and writes a merged record to the local
 * user database before closing the screen. Validation and update both toggle the busy indicator
 * and the flyout swipe gesture, and the model's error flags and border colors carry each outcome
 * to the view.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// The generic argument is the type Prepare receives as its navigation parameter.
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel<ChangePasswordModel>
    {
        #region Private Variables

        private INavigation navigation;
        readonly IDialog dialog;
        Action<bool> onOkAction;

        IUserRegistration userRegistration;
        IUserDatabaseMethods userDatabaseMethods;
        /// <summary>
        /// Inclusive lower bound of the length rule in ValidatePassword. The upper bound of 15 is
        /// written directly in that method, so only passwords of 8 to 15 characters pass the length
        /// check.
        /// </summary>
        int intPassMinLength = 8;
        IMvxNavigationService NavigationService;
        UserRegistrationRequest registrationRequest = new UserRegistrationRequest();
        #endregion

        #region Object Initialization

        public ChangePasswordViewModel(IDialog dialog, IUserRegistration userRegistration, IUserDatabaseMethods userDatabaseMethods, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userRegistration = userRegistration;
            this.userDatabaseMethods = userDatabaseMethods;
            this.NavigationService = navigationService;
            Model = new ChangePasswordModel();
            // The locally stored record keeps the profile as a JSON string in UserInfo, and it is
            // deserialized here so PrepareProfileForUpdate can copy fields from it. If the record
            // or its JSON is missing, GetUserProfile stays unset, and the update request later
            // carries only the transaction id.
            var userinfo = userDatabaseMethods.GetUserInfo();
            if (userinfo != null && !string.IsNullOrEmpty(userinfo.UserInfo))
                Model.GetUserProfile = JsonConvert.DeserializeObject<GetUserProfile>(userinfo.UserInfo);
            Model.ChangePasswordHeaderText = Resources.ResourceFile.RegistrationStepThreeHeaderText;
            // Both entries start with the neutral border color; the validation paths turn them red
            // and passwordTextValidation resets them.
            Model.PasswordEntryBordercolor = Model.ConfirmPasswordEntryBordercolor = Resources.ResourceFile.WhiteBordercolor;
        }

        public override void Prepare(ChangePasswordModel model)
        {
            // Prepare runs with the navigation parameter after construction, so this replaces the
            // model built in the constructor, including the deserialized profile, header text and
            // colors. The passed model must already hold GetUserProfile if the update is to carry
            // profile fields.
            Model = model;
        }

        /// <summary>
        /// Refreshed from the local database by every PrepareProfileForUpdate call. UpdatePassword
        /// reads roadAssistancePhoneNumber and IsVehicleScanned from it so those locally held
        /// values survive when the user record is rewritten.
        /// </summary>
        UserInformation userInformation;
        IMvxCommand deleteCommand;
        IMvxCommand backButtonCommand;
        IMvxCommand nextButtonCommand;

        public IMvxCommand DeleteCommand
        {
            get
            {
                // Created on first access and cached, so repeated bindings get the same command
                // instance; the two commands below follow the same pattern.
                deleteCommand = deleteCommand ?? new MvxCommand(DeleteCall);
                return deleteCommand;
            }
        }

        public IMvxCommand BackButtonCommand
        {
            get
            {
                backButtonCommand = backButtonCommand ?? new MvxCommand(BackButtonClick);
                return backButtonCommand;
            }
        }

        public IMvxCommand NextButtonCommand
        {
            get
            {
                nextButtonCommand = nextButtonCommand ?? new MvxCommand(NextButtonClick);
                return nextButtonCommand;
            }
        }

        #endregion

        [Utils.ExcludeFromCodeCoverage]
        void OnOkActionResult(bool isConfirm)
        {
            // Only a confirmed choice acts. It records the abandon event, clears the stored role
            // selection and navigates to the location search screen.
            if (isConfirm)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Abandon", "Registration_Abandoned_Step_3", 1);
                Application.Current.Properties["UserSelectedRoles"] = null;
                NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        #region Commands

        [Utils.ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        [Utils.ExcludeFromCodeCoverage]
        void DeleteCall()
        {
            // Delete and back behave the same way: both close this view model without saving
            // anything.
            NavigationService.Close(this);
        }

        [Utils.ExcludeFromCodeCoverage]
        void BackButtonClick()
        {
            NavigationService.Close(this);
        }

        [Utils.ExcludeFromCodeCoverage]        
        async void NextButtonClick()
        {
            try
            {
                // Checks run in a fixed order and stop at the first failure: empty password, empty
                // confirmation, mismatch, and only then the strength rules. For example, an empty
                // password with an empty confirmation shows only the password error, because the
                // confirmation check is never reached.
                if (string.IsNullOrEmpty(Model.EntryPasswordText))
                {
                    Model.PasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.PasswordErrorMessage = Resources.ResourceFile.MissingMandatoryField;
                    Model.IsPasswordErrorVisible = true;
                    Model.IsConfirmPasswordErrorVisible = false;
                }
                else if (string.IsNullOrEmpty(Model.EntryConfirmPasswordText))
                {
                    Model.ConfirmPasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.ConfirmPasswordErrorMessage = Resources.ResourceFile.MissingMandatoryField;
                    Model.IsConfirmPasswordErrorVisible = true;
                }
                else if (Model.EntryPasswordText != Model.EntryConfirmPasswordText)
                {
                    Model.PasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.ConfirmPasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    // A mismatch marks both entries red and uses a modal alert instead of the
                    // inline error labels.
                    dialog.Alert(Resources.ResourceFile.PasswordMismatchError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                }
                else
                {
                    // ValidatePassword shows its own status message on failure, so a false result
                    // just stops here. The request built later takes its password from
                    // Model.Password and Model.ConfirmPassword, not from the entry texts checked
                    // above.
                    var response = ValidatePassword(Model.EntryPasswordText);
                    if (response)
                        await UpdatePassword();
                }
            }
            catch (Exception ex)
            {
                // This method is async void, so this catch is the last place an exception from the
                // update can be handled; it hides the busy indicator before reporting.
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        public async Task UpdatePassword()
        {
            try
            {

                ((FlyoutPage)(Application.Current?.MainPage as MasterDetailPage)).IsGestureEnabled = false;
                // The flyout gesture is disabled while the request is in flight, and every exit
                // path below turns it back on.
                Model.ShowBusyIndicator = true;

                // When offline, the method returns before any request is built, so the local
                // database is not read or written.
                if (!Utils.Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = false;
                    Application.Current?.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);
                    ((FlyoutPage)(Application.Current?.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                    return;
                }

                UserRegistration response = null;

                // The environment check picks the backend. In demo mode the local store saves the
                // details under the profile's uid; otherwise the update is sent to the remote
                // service. Both return the same response type, so the status handling below is
                // shared.
                if(ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                {
                    response = ViewModelLocator.Locator.DemoUserDatabaseMethods.SaveUserDetails(PrepareProfileForUpdate(), Model.GetUserProfile?.Result?.UserProfile?.uid);
                }
                else
                { 
                    response = await ApiService.Instance.UserService.UpdateProfileUsingPutAsync(PrepareProfileForUpdate());
                }

                // Only the first status code decides the outcome: success, 434 or 435 for the
                // lessee or account alert, 456 for a repeated password, and anything else for the
                // generic error.
                if (response != null && response.statusCode != null)
                {
                    // On success the profile is read back using the transaction id from a freshly
                    // built request, which re-reads the local user record.
                    if (response.statusCode[0] == Resources.ResourceFile.SuccessStatus)
                    {
                        //call retrieve Profile API         
                       var result= await ApiService.Instance.UserService.ReadProfileUsingPostAsync(new LoginTransactionId { transactionId = PrepareProfileForUpdate()?.transactionId });

                        if (result != null && result.StatusCode[0] == Resources.ResourceFile.SuccessStatus)
                        {
                            // The merged record takes identity, contact and role data from the
                            // profile just read back, but UserInfo is serialized from the model's
                            // profile as held before the update. The phone number falls back from
                            // mobile to homePhoneNumber to telephoneNumber, then to an empty
                            // string. Each role flag is true only when Mobile_Fleet_Role is
                            // non-empty and contains that role's text.
                            var updatedUserInformation = new UserInformation
                            {
                                UserInfo = JsonConvert.SerializeObject(Model.GetUserProfile),
                                transactionId = PrepareProfileForUpdate()?.transactionId,
                                Guid = result?.Result?.UserProfile?.guid,
                                userId = result?.Result?.UserProfile?.uid,
                                uid = result?.Result?.UserProfile?.uid,
                                Email = result?.Result?.UserProfile.mail,
                                HasLessee = result?.Result?.entitlements?.lessee?.Count > 0 || result?.Result?.entitlements?.Lessee_NR?.Count > 0 ? true : false,                                
                                FirstName = result?.Result?.UserProfile.givenName,
                                LastName = result?.Result?.UserProfile.sn,                                
                                PhoneNumber = !string.IsNullOrEmpty(result?.Result?.UserProfile.mobile) ? result?.Result?.UserProfile?.mobile : !string.IsNullOrEmpty(result?.Result?.UserProfile?.homePhoneNumber) ? result?.Result?.UserProfile?.homePhoneNumber : !string.IsNullOrEmpty(result?.Result?.UserProfile?.telephoneNumber) ? result?.Result?.UserProfile?.telephoneNumber : string.Empty,
                                IsFleetManager = result?.Result?.entitlements?.Mobile_Fleet_Role?.Count > 0 && result.Result.entitlements.Mobile_Fleet_Role.Contains(Resources.ResourceFile.FleetRole) ? true : false,
                                IsOthers = result?.Result?.entitlements?.Mobile_Fleet_Role?.Count > 0 && result.Result.entitlements.Mobile_Fleet_Role.Contains(Resources.ResourceFile.OthersRole) ? true : false,
                                IsDriver = result?.Result?.entitlements?.Mobile_Fleet_Role?.Count > 0 && result.Result.entitlements.Mobile_Fleet_Role.Contains(Resources.ResourceFile.DriverRole) ? true : false,                                
                                IsRenter = result?.Result?.entitlements?.Mobile_Fleet_Role?.Count > 0 && result.Result.entitlements.Mobile_Fleet_Role.Contains(Resources.ResourceFile.RentalRole) ? true : false,
                                IsCustomer = result?.Result?.entitlements?.lessee?.Count > 0 || result?.Result?.entitlements?.RG_FIS_Account?.Count > 0 || result?.Result?.entitlements?.FIS_Rental?.Count > 0 ? true : false,
                                UserBusinessName = result?.Result?.UserProfile?.Company_entered_byUser,
                                roadAssistancePhoneNumber = userInformation?.roadAssistancePhoneNumber,
                                approval_status = result?.Result?.UserProfile?.approval_status,
                                Rental=result?.Result?.entitlements?.Rental
                            };
                            // Carried over from the stored record read while the request was
                            // built, or false if there was none.
                            updatedUserInformation.IsVehicleScanned = userInformation != null? userInformation.IsVehicleScanned : false;
                            ViewModelLocator.Locator.UserDatabaseMethods.SaveUserInfo(updatedUserInformation);
                            Model.ShowBusyIndicator = false;
                            // Clearing the cached entitlements means they are loaded again after
                            // this screen closes and the record is replaced.
                            Application.Current.Properties["Entitlements"] = null;
                            NavigationService.Close(this);
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            dialog.Alert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                        }
                    }
                    else if (response.statusCode[0] == Resources.ResourceFile.StatusCode434 || response.statusCode[0] == Resources.ResourceFile.StatusCode435)
                    {
                        Model.ShowBusyIndicator = false;
                        dialog.Alert(Resources.ResourceFile.InvalidLesseeAndAccountMessage, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                    }
                    else if (response.statusCode[0] == Resources.ResourceFile.StatusCode456)
                    {
                        // A 456 status is shown inline under the password entry, like a field
                        // validation error, instead of as an alert.
                        Model.ShowBusyIndicator = false;
                        Model.PasswordEntryBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                        Model.PasswordErrorMessage = Resources.ResourceFile.PasswordRepeatError;
                        Model.IsPasswordErrorVisible = true;
                        Model.IsConfirmPasswordErrorVisible = false;
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        dialog.Alert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    // A null response or missing status list is treated the same as an unknown
                    // status.
                    Model.ShowBusyIndicator = false;
                    dialog.Alert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                }
                ((FlyoutPage)(Application.Current?.MainPage as MasterDetailPage)).IsGestureEnabled = true;
            }
            catch (Exception ex)
            {
                ((FlyoutPage)(Application.Current?.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                // The gesture is re-enabled and the busy indicator is hidden first, so the screen
                // stays usable after the error alert.
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }

        }

        /// <summary>
        /// Builds the update request from the profile held in the model. It is called up to three
        /// times in one update, and each call re-reads the local user record into the
        /// userInformation field.
        /// </summary>
        public UpdateUserProfile PrepareProfileForUpdate()
        {
            // The transaction id always comes from the local database, even when the model has no
            // profile.
            userInformation = userDatabaseMethods.GetUserInfo();
            var request = new UpdateUserProfile
            {
                UserProfile = new UserProfile(),
                Entitlements = new Entitlements(),
                transactionId = userInformation.transactionId
            };
            // Without a deserialized profile, the request keeps its empty UserProfile and
            // Entitlements objects and carries no password.
            if (Model.GetUserProfile != null)
            {
                request.Entitlements = Model.GetUserProfile.Result.entitlements;
                // These three lessee lists are set to null on the entitlements object taken from
                // the model's profile before it is sent.
                request.Entitlements.Lessee_LE = null;
                request.Entitlements.Lessee_NL = null;
                request.Entitlements.Lessee_NR = null;

                // Each string field is copied when it has text and replaced by an empty string
                // when it is null or empty. For example, a null Company_Zip is sent as an empty
                // string.
                request.UserProfile.application = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.application) ? Model.GetUserProfile.Result.UserProfile.application : string.Empty;
                // A missing preference list is sent as an empty list instead of null.
                request.UserProfile.Communication_Preference = Model.GetUserProfile.Result.UserProfile.Communication_Preference ?? new List<string>();
                request.UserProfile.Company_entered_byUser = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.Company_entered_byUser) ? Model.GetUserProfile.Result.UserProfile.Company_entered_byUser : string.Empty;
                request.UserProfile.Company_Zip = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.Company_Zip) ? Model.GetUserProfile.Result.UserProfile.Company_Zip : string.Empty;
                request.UserProfile.Fuel_Preference = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.Fuel_Preference) ? Model.GetUserProfile.Result.UserProfile.Fuel_Preference : string.Empty;
                request.UserProfile.givenName = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.givenName) ? Model.GetUserProfile.Result.UserProfile.givenName : string.Empty;
                request.UserProfile.homePhoneNumber = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.homePhoneNumber) ? Model.GetUserProfile.Result.UserProfile.homePhoneNumber : string.Empty;
                request.UserProfile.mail = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.mail) ? Model.GetUserProfile.Result.UserProfile.mail : string.Empty;
                request.UserProfile.mobile = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.mobile) ? Model.GetUserProfile.Result.UserProfile.mobile : string.Empty;
                request.UserProfile.Receive_Alrarel_Communication = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.Receive_Alrarel_Communication) ? Model.GetUserProfile.Result.UserProfile.Receive_Alrarel_Communication : string.Empty;
                request.UserProfile.sn = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.sn) ? Model.GetUserProfile.Result.UserProfile.sn : string.Empty;
                request.UserProfile.telephoneNumber = !string.IsNullOrEmpty(Model.GetUserProfile.Result.UserProfile.telephoneNumber) ? Model.GetUserProfile.Result.UserProfile.telephoneNumber : string.Empty;
                // The password fields come from Model.Password and Model.ConfirmPassword, not from
                // the entry text properties that NextButtonClick checks.
                request.UserProfile.password = Model.Password;
                request.UserProfile.confirmPassword = Model.ConfirmPassword;                
            }
            return request;
        }

        /// <summary>
        /// Resets the entry border colors and cleans the password text
        /// </summary>
        /// <param name="password"></param>
        /// <returns>Returns the cleaned password text</returns>
        [Utils.ExcludeFromCodeCoverage]
        public string passwordTextValidation(string password)
        {
            // Both borders reset to the neutral color on each edit, clearing any red state left by
            // an earlier failed submit.
            Model.PasswordEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            Model.ConfirmPasswordEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            var pwd = ValidatePasswordText(password);
            return pwd;
        }

        /// <summary>
        /// Cleans the password text
        /// </summary>
        /// <param name="password"></param>
        /// <returns>Returns the cleaned password text</returns>
        public string ValidatePasswordText(string password)
        {
            // Every edit hides the status label, busy indicator and both error labels before the
            // text is cleaned.
            Model.ISlabelResponsestatusVisible = false;
            Model.ShowBusyIndicator = false;
            Model.IsPasswordErrorVisible = false;
            Model.IsConfirmPasswordErrorVisible = false;
            // All spaces are removed, not only leading or trailing ones. For example, "ab c d"
            // becomes "abcd".
            if (password.Contains(" "))
                password = password.Replace(" ", "");
            if (!string.IsNullOrEmpty(password) && !string.IsNullOrWhiteSpace(password) && password.Length > 0)
                Model.ISlabelResponsestatusVisible = false;
            // When the injected registration check accepts the cleaned text, its last character is
            // dropped. For example, "abcd" becomes "abc" if the check returns true. The length
            // guard keeps an empty string from calling Remove with -1.
            if (userRegistration.Passwordvalidation(password))
            {
                if (password.Length > 0)
                    password = password.Remove(password.Length - 1);
            }
            return password;
        }

        /// <summary>
        /// checks if the password is valid
        /// </summary>
        /// <param name="strPass"></param>
        /// <returns>Returns true if the password is valid</returns>
        public bool ValidatePassword(string strPass)
        {
            // The gesture and busy indicator are set here and reset after the try block, so both
            // are restored even when the checks throw.
            EnableMasterDetailPageGesture(false);
            Model.ShowBusyIndicator = true;
            bool res = false;
            FormattedString fstext = new FormattedString();
            fstext.Spans.Clear();
            try
            {
                int pwdStrength = 0;
                string strMessage = string.Empty;
                bool uflag = false;
                bool lfalg = false;
                bool nflg = false;
                bool sflg = false;
                bool pflag = false;
                bool checkRepeatChar = false;

               // The ternary assigns pflag as a side effect, so pflag and lengthValidation always
               // hold the same value.
               var lengthValidation= strPass.Length >= intPassMinLength && !(strPass.Length > 15) ? pflag = true : pflag = false;
                char[] charArray = strPass.ToCharArray();

                if (lengthValidation)
                {
                    // Each character sets exactly one class flag: lowercase, uppercase, digit, or
                    // anything else as special. That means a space or an accented letter counts as
                    // special.
                    foreach (char c in charArray)
                    {
                        if (Regex.IsMatch(c.ToString(), @"^([a-z])$"))
                            lfalg = true;
                        else if (Regex.IsMatch(c.ToString(), @"^([A-Z])$"))
                            uflag = true;
                        else if (Regex.IsMatch(c.ToString(), @"^(\d)$"))
                            nflg = true;
                        else if (Regex.IsMatch(c.ToString(), @"^([^\da-zA-Z])$"))
                            sflg = true;
                    }
                    // The score is 3 for a valid length, plus 5 when lowercase, uppercase and
                    // special characters are all present, plus 2 for any special character. For
                    // example, "Abcdef1!" scores 3 + 5 + 2 = 10, "abcdefg!" scores 3 + 2 = 5, and
                    // a 7-character password scores 0.
                    pwdStrength += 3;
                    if (lfalg && uflag != false && sflg)
                        pwdStrength += 5;
                    if (sflg)
                        pwdStrength += 2;
                }
                else
                    pflag = false;

                // The score picks a strength text. Under 5 is too weak, under 8 is weak, under 10
                // is acceptable, and 10 or more is good.
                if (pwdStrength < 5)
                    strMessage = Resources.ResourceFile.PasswordTooWeakText;
                else if (pwdStrength < 8)
                    strMessage = Resources.ResourceFile.PasswordWeakText;
                else if (pwdStrength < 10)
                    strMessage = Resources.ResourceFile.PasswordAcceptableText;
                else
                    strMessage = Resources.ResourceFile.PasswordGoodText;

                // The first failing rule sets the message. A length failure shows the length text,
                // while a missing lowercase, uppercase, digit or special character shares one
                // general validation text.
                if (!pflag)
                {
                    res = false;
                    Model.ResponseStatus = Resources.ResourceFile.PasswordMinLengthValidation;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!lfalg)
                {
                    res = false;
                    Model.ResponseStatus = Resources.ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!uflag)
                {
                    res = false;
                    Model.ResponseStatus = Resources.ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!nflg)
                {
                    res = false;
                    Model.ResponseStatus = Resources.ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!sflg)
                {
                    res = false;
                    Model.ResponseStatus = Resources.ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (checkRepeatChar)
                {
                    res = false;

                    fstext.Spans.Add(new Span { Text = strMessage, ForegroundColor = Color.Black });
                    fstext.Spans.Add(new Span { Text = Resources.ResourceFile.CharacterRepeatErrorMessage, ForegroundColor = Color.Black });

                    Model.ResponseStatus = fstext.ToString();
                    Model.ISlabelResponsestatusVisible = true;
                }
                else
                {
                    // Passing requires a length of 8 to 15 and at least one character from each of
                    // the four classes.
                    Model.ISlabelResponsestatusVisible = false;
                    res = true;
                }
            }
            catch (Exception ex)
            {
                // An exception leaves the result false, so NextButtonClick does not start the
                // update.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }

            // The busy indicator is turned off here even on success; UpdatePassword turns it back
            // on when the update starts.
            Model.ShowBusyIndicator = false;
            EnableMasterDetailPageGesture(true);
            return res;
        }

        #endregion
    }
}
