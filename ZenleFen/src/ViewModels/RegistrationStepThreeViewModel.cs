/*
 * Runs the third and last registration screen, where the user sets a password and the account is
 * created from the answers given on the two earlier screens. Prepare stores the screen model,
 * whose StepTwoModel and its StepOneModel carry those earlier answers. Every other member reads
 * through Model, so Prepare must run first. The Next command checks that both password fields are
 * filled and match, then checks the password in ValidatePassword, and only then starts
 * RegisterUser. RegisterUser builds the request with FormRequestData, sends it, saves the returned
 * user data and entitlements, logs analytics events and moves to location search. Back removes the
 * number just entered on step two before closing, and Delete asks for confirmation before
 * abandoning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using LogHelper;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using ZenleFen.Resources;
using ZenleFen.Utils;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class RegistrationStepThreeViewModel : BaseViewModel<RegistrationStepThreeModel>
    {
        INavigation navigation;
        private IDialog dialog;
        /// <summary>
        /// Callback handed to the confirm dialog by DeleteCall. The constructor subscribes
        /// OnOkActionResult to it, so the dialog's yes or no answer ends up there.
        /// </summary>
        private Action<bool> onOkAction;
        private readonly IUserRegistration userRegistration;
        private readonly IUserDatabaseMethods userDatabaseMethods;
        private IMvxNavigationService NavigationService;
        #region Constructor

        /// <summary>
        /// Lower bound for the password length in ValidatePassword. The upper bound of 15 is
        /// written inline there, so only passwords of 8 to 15 characters pass the length rule.
        /// </summary>
        int intPassMinLength = 8;
        /// <summary>
        /// One request object reused by every FormRequestData call, which overwrites its autoLogin,
        /// UserProfile and Entitlements and returns this same instance.
        /// </summary>
        UserRegistrationRequest registrationRequest = new UserRegistrationRequest();

        [ExcludeFromCodeCoverage]
        public RegistrationStepThreeViewModel(IDialog dialog,IUserRegistration userRegistration,
            IUserDatabaseMethods userDatabaseMethods,
            IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userRegistration = userRegistration;
            this.userDatabaseMethods = userDatabaseMethods;
            NavigationService = navigationService;
            // The callback is wired once here, so each confirmation raised by DeleteCall reaches
            // OnOkActionResult without being subscribed again.
            onOkAction += OnOkActionResult;
        }
        #endregion

        #region Property

        MvxCommand deleteCommand;
        MvxCommand backButtonCommand;
        MvxCommand nextButtonCommand;
        MvxCommand helpToContactUsCommand;
        public IMvxCommand DeleteCommand
        {
            get
            {
                // Each command is created on the first read and cached in its backing field, so
                // repeated reads by bindings return the same instance; the three commands below
                // work the same way.
                return deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));
            }
        }

        public IMvxCommand BackButtonCommand
        {
            get
            {
                return backButtonCommand ?? (backButtonCommand = new MvxCommand(BackButtonClick));
            }
        }

        public IMvxCommand NextButtonCommand
        {
            get
            {
                return nextButtonCommand ?? (nextButtonCommand = new MvxCommand(NextButtonClick));
            }
        }

        public IMvxCommand HelpToContactUsCommand
        {
            get
            {
                return helpToContactUsCommand ?? (helpToContactUsCommand = new MvxCommand(NavigateToContactUs));
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Prepare
        /// </summary>
        /// <param name="model">RegistrationStepThreeModel</param>
        public override void Prepare(RegistrationStepThreeModel model)
        {
            // Stored first because every other member reads Model and its StepTwoModel chain and
            // would fail if this had not run.
            this.Model = model;
            Model.RegistrationStepThreeHeaderText = ResourceFile.RegistrationStepThreeHeaderText;
            // Both entries start with the neutral border. NextButtonClick turns them red on errors
            // and passwordTextValidation sets them back.
            Model.PasswordEntryBordercolor = Model.ConfirmPasswordEntryBordercolor = ResourceFile.WhiteBordercolor;
        }

        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        private void NavigateToContactUs()
        {
            NavigationService.Navigate<ContactUsViewModel>();
        }

        [ExcludeFromCodeCoverage]

        public string passwordTextValidation(string password)
        {
            // Clears any red border left by an earlier Next press before the text is checked
            // again. The colour here comes from the application's resource dictionary, not from
            // ResourceFile.
            Model.PasswordEntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
            Model.ConfirmPasswordEntryBordercolor = (Application.Current.Resources["WhiteBordercolor"]).ToString();
            return ValidatePasswordText(password);
        }

        public string ValidatePasswordText(string password)
        {
            // Hides the status, busy and error indicators, so editing the text dismisses the
            // feedback from the last attempt.
            Model.ISlabelResponsestatusVisible = false;
            Model.ShowBusyIndicator = false;
            Model.IsPasswordErrorVisible = false;
            Model.IsConfirmPasswordErrorVisible = false;
            // All spaces are stripped, so typing "ab c" yields "abc".
            if (password.Contains(" "))
                password = password.Replace(" ", "");

            if (!String.IsNullOrEmpty(password) && !String.IsNullOrWhiteSpace(password) && password.Length > 0)
                Model.ISlabelResponsestatusVisible = false;

            // When the registration service's Passwordvalidation returns true for the cleaned
            // text, the last character is dropped, so "abc" comes back as "ab". The length guard
            // keeps Remove(-1), which would throw on an empty string, from being called.
            if (userRegistration.Passwordvalidation(password))
            {
                if (password.Length > 0)
                    password = password.Remove(password.Length - 1);
            }
            return password;
        }

        /// <summary>
        /// Builds the registration payload from the earlier screens' answers. The two parameters
        /// only decide which half is filled in: a null stepOneModel leaves an empty CreateUser, and
        /// a null stepTwoModel leaves empty entitlements. The values themselves are read through
        /// Model.StepTwoModel.
        /// </summary>
        public UserRegistrationRequest FormRequestData(RegistrationStepOneModel stepOneModel, RoleSelectionModel stepTwoModel)
        {
            CreateUser user = new CreateUser();
            if (stepOneModel != null)
            {
                user.application = ResourceFile.ApplicationName;
                // Names are trimmed, and a null or empty name becomes String.Empty. The email test
                // uses IsNullOrWhiteSpace, so an address made only of blanks also becomes empty.
                user.givenName = !String.IsNullOrEmpty(Model.StepTwoModel.StepOneModel.FirstName) ? Model.StepTwoModel.StepOneModel.FirstName.Trim() : String.Empty;
                user.sn = !String.IsNullOrEmpty(Model.StepTwoModel.StepOneModel.LastName) ? Model.StepTwoModel.StepOneModel.LastName.Trim() : String.Empty;
                user.mail = !String.IsNullOrWhiteSpace(Model.StepTwoModel.StepOneModel.EmailAddress) ? Model.StepTwoModel.StepOneModel.EmailAddress.Trim() : String.Empty;
                // SelectedPhoneType picks the one profile field that gets the phone number: 0 for
                // mobile, 1 for home, 2 for telephone. Any other value leaves all three unset.
                if (Model.StepTwoModel.StepOneModel.SelectedPhoneType == 0)
                    user.mobile = Model.StepTwoModel.StepOneModel.PhoneNumber;
                else if (Model.StepTwoModel.StepOneModel.SelectedPhoneType == 1)
                    user.homePhoneNumber = Model.StepTwoModel.StepOneModel.PhoneNumber;
                else if (Model.StepTwoModel.StepOneModel.SelectedPhoneType == 2)
                    user.telephoneNumber = Model.StepTwoModel.StepOneModel.PhoneNumber;
                user.Company_entered_byUser = Model.StepTwoModel.StepOneModel.BusinessName;
                user.Company_Zip = Model.StepTwoModel.StepOneModel.ZipCode;
                // The password fields come from Model.Password and Model.ConfirmPassword, not from
                // the EntryPasswordText values that NextButtonClick compared.
                user.password = Model.Password;
                user.confirmPassword = Model.ConfirmPassword;
                user.forcePasswordReset = ResourceFile.FalseText;
                // The language is the two-letter ISO code of the current UI culture, for example
                // "en" under an English UI.
                user.preferredLanguage = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName;

                // Sets the shared Constants.apiurlExtendedUserId to the trimmed email when there
                // is one. Otherwise the phone number is used with "+1" and dashes removed: "+1
                // 555-010-0199" becomes " 555-010-0199", then "555-010-0199" after Trim, then
                // "5550100199". With neither value the id is an empty string.
                if (string.IsNullOrEmpty(Model.StepTwoModel.StepOneModel.EmailAddress))
                {
                    string userid = string.Empty;
                    if (!string.IsNullOrEmpty(Model.StepTwoModel.StepOneModel.PhoneNumber))
                    {
                        userid = Model.StepTwoModel.StepOneModel.PhoneNumber.Replace("+1", "").Trim();
                        userid = userid.Replace("-", "").Trim();
                    }

                    Constants.apiurlExtendedUserId = userid.Trim();
                }
                else
                {
                    Constants.apiurlExtendedUserId = Model.StepTwoModel.StepOneModel.EmailAddress.Trim();
                }

            }
            RequestEntitlements entitlements = new RequestEntitlements();
            if (stepTwoModel!=null)
            {
                // ToList gives the request its own copy of the rental numbers. The lessee list is
                // assigned only when it has entries and is left unset otherwise.
                entitlements.FIS_Rental = Model.StepTwoModel.RentalAccountNumbers.ToList();
                if (Model.StepTwoModel.LesseeNumbers.Count > 0)
                    entitlements.lessee = Model.StepTwoModel.LesseeNumbers;
                entitlements.mobileFleetApp = ResourceFile.MobileFleetAppIndicator;
                // Roles are added in a fixed order (driver, rental, fleet, others), one for each
                // flag that is set. With no flag set the role list is empty, not null.
                List<string> rolesList = new List<string>();
                if (Model.StepTwoModel.IsDriverSelected)
                    rolesList.Add(ResourceFile.DriverRole);
                if (Model.StepTwoModel.IsRentalVisible)
                    rolesList.Add(ResourceFile.RentalRole);
                if (Model.StepTwoModel.IsFleetVisible)
                    rolesList.Add(ResourceFile.FleetRole);
                if (Model.StepTwoModel.IsOthersVisible)
                    rolesList.Add(ResourceFile.OthersRole);
                entitlements.Mobile_Fleet_Role = rolesList;
            }   
            // Every request asks for automatic login with the value "1". The same field instance
            // goes back to the caller.
            registrationRequest.autoLogin = "1";
            registrationRequest.UserProfile = user;
            registrationRequest.Entitlements = entitlements;
            return registrationRequest;
        }

        [ExcludeFromCodeCoverage]
        private void BackButtonClick()
        {
            // Undoes the number typed on step two before going back. It is removed from the lessee
            // list when it is present there.
            if (!String.IsNullOrEmpty(Model.StepTwoModel.EnterNumber) && Model.StepTwoModel.LesseeNumbers.Count > 0 && Model.StepTwoModel.LesseeNumbers.Contains(Model.StepTwoModel.EnterNumber))
                Model.StepTwoModel.LesseeNumbers.RemoveAt(Model.StepTwoModel.LesseeNumbers.IndexOf(Model.StepTwoModel.EnterNumber));

            if (!String.IsNullOrEmpty(Model.StepTwoModel.EnterNumber) && Model.StepTwoModel.RentalAccountNumbers.Count > 0)
            {
                // An entered rental number of the form prefix-number that starts with the FIS
                // account prefix is cut to the part after the first dash, so prefix-123 becomes
                // 123. This rewrites EnterNumber on the step two model itself.
                if (!String.IsNullOrEmpty(Model.StepTwoModel.EnterNumber) && Model.StepTwoModel.EnterNumber.Contains("-") && Model.StepTwoModel.EnterNumber.Split('-')[0] == ResourceFile.FIS_AccountPrefix)
                    Model.StepTwoModel.EnterNumber = Model.StepTwoModel.EnterNumber.Split('-')[1];
            
                // If any rental entry carries the FIS prefix, the entry to remove is rebuilt as
                // the prefix, a dash and the number formatted by FormatLesseeNumber. Otherwise the
                // entered text is removed as typed, if the list contains it.
                if (Model.StepTwoModel.RentalAccountNumbers.Any(s => s.Split('-')[0] == ResourceFile.FIS_AccountPrefix))
                    Model.StepTwoModel.RentalAccountNumbers.Remove(ResourceFile.FIS_AccountPrefix + "-" + FormatLesseeNumber(Model.StepTwoModel.EnterNumber));
                else if (Model.StepTwoModel.RentalAccountNumbers.Contains(Model.StepTwoModel.EnterNumber))
                    Model.StepTwoModel.RentalAccountNumbers.RemoveAt(Model.StepTwoModel.RentalAccountNumbers.IndexOf(Model.StepTwoModel.EnterNumber));
            }   
            // The screen closes in every case, whether or not anything was removed.
            NavigationService.Close(this);
        }

        /// <summary>
        /// Formats a numeric string with the LesseeFormat pattern from resources, using int.Parse
        /// and then ToString. Null or empty input gives an empty string. Text that is not a whole
        /// number within int range, such as "12a", makes int.Parse throw; the exception is logged
        /// and an empty string is returned.
        /// </summary>
        public string FormatLesseeNumber(string lesseeNumber)
        {
            try
            {
                string formattedData = string.Empty;
                if (!String.IsNullOrEmpty(lesseeNumber))
                {
                    string fmt = ResourceFile.LesseeFormat;
                    formattedData = int.Parse(lesseeNumber).ToString(fmt);
                }
                return formattedData;
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
                return string.Empty;
            }
        }

        [ExcludeFromCodeCoverage]
        private void DeleteCall()
        {
            // Asks before abandoning registration. The answer reaches OnOkActionResult through
            // onOkAction.
            dialog.Confirm(ResourceFile.AlertRegistrationCancelText, ResourceFile.AlertHeader,
            ResourceFile.AlertYesText, ResourceFile.AlertNoText, onOkAction);
        }

        [ExcludeFromCodeCoverage]
        private void OnOkActionResult(bool isConfirm)
        {
            // Only a yes answer abandons: it logs the step-3 abandon event, clears the stored role
            // selection and moves to location search. A no answer leaves the screen as it is.
            if (isConfirm )
            {
                  ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Abandon", "Registration_Abandoned_Step_3", 1);
                Application.Current.Properties["UserSelectedRoles"] = null;
                NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        [ExcludeFromCodeCoverage]
        private void NextButtonClick()
        {
            try
            {
                // Checks run in order and stop at the first failure: empty password, empty
                // confirmation, mismatch, then the strength rules. RegisterUser starts only when
                // all of them pass.
                if (String.IsNullOrEmpty(Model.EntryPasswordText))
                {
                    Model.PasswordEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                    Model.PasswordErrorMessage = ResourceFile.MissingMandatoryField;
                    Model.IsPasswordErrorVisible = true;
                    // Hides the confirmation error so only one field shows a missing-value message
                    // at a time.
                    Model.IsConfirmPasswordErrorVisible = false;
                }
                else if (String.IsNullOrEmpty(Model.EntryConfirmPasswordText))
                {
                    Model.ConfirmPasswordEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                    Model.ConfirmPasswordErrorMessage = ResourceFile.MissingMandatoryField;
                    Model.IsConfirmPasswordErrorVisible = true;
                }
                else if (Model.EntryPasswordText != Model.EntryConfirmPasswordText)
                {
                    // A mismatch turns both fields red and is reported in an alert rather than an
                    // inline message.
                    Model.PasswordEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                    Model.ConfirmPasswordEntryBordercolor = (Application.Current.Resources["RedBordercolor"]).ToString();
                    dialog.Alert(ResourceFile.PasswordMismatchError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else
                {
                    // Only the first entry is checked here, because the confirmation is already
                    // known to be equal. RegisterUser is async void, so the call returns at its
                    // first await and its later failures go to its own catch, not the one below.
                    bool isPassValidted = ValidatePassword(Model.EntryPasswordText);
                    if (isPassValidted)
                        RegisterUser();
                }
            }
            catch (Exception ex)
            {
                // A failure in the checks above hides the busy indicator, reports the exception
                // and shows a generic error alert.
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
                    ResourceFile.AlertHeader,
                    ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Checks a password against the length and character-class rules, sets the status text on
        /// failure and returns true only when every rule passes. While it runs, the master-detail
        /// gesture is disabled and the busy indicator shown. Both are restored at the end, also
        /// after an exception, which leaves the result false.
        /// </summary>
        public bool ValidatePassword(string strPass)
        {
            EnableMasterDetailPageGesture(false);
            Model.ShowBusyIndicator = true;
            bool isValidPassword = false;
            FormattedString str = new FormattedString();
            str.Spans.Clear();
            try
            {
                int result = 0;
                string description = string.Empty;
                bool bIsUpper = false;
                bool bIsLower = false;
                bool bIsDigit = false;
                bool bIsSpecial = false;
                bool bIsLenght = false;
                bool bIsRepeat = false;
                char[] rArray = strPass.ToCharArray();
                // The length must be 8 to 15 inclusive. With 7 or 16 characters the character
                // classes are never examined, the score stays 0 and the minimum-length message is
                // shown.
                if ((strPass.Length >= intPassMinLength) && !(strPass.Length > 15))
                {
                    // bIsRepeat is still false at this point, so this sets bIsLenght to true.
                    bIsLenght = !bIsRepeat;
                    foreach (char ch in rArray)
                    {
                        // Each character is tested against single-character patterns in turn and
                        // counts toward the first class it matches: ASCII lowercase, ASCII
                        // uppercase, a digit (any Unicode decimal digit under .NET's \d), or
                        // anything else. A space or a letter such as 'é' therefore counts as
                        // special.
                        if (System.Text.RegularExpressions.Regex.IsMatch(ch.ToString(), "^([a-z])$"))
                        {
                            bIsLower = true;
                            continue;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(ch.ToString(), "^([A-Z])$"))
                        {
                            bIsUpper = true;
                            continue;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(ch.ToString(), "^(\\d)$"))
                        {
                            bIsDigit = true;
                            continue;
                        }
                        else if (System.Text.RegularExpressions.Regex.IsMatch(ch.ToString(), "^([^\\da-zA-Z])$"))
                        {
                            bIsSpecial = true;
                            continue;
                        }

                    }
                    // The score is 3 for a valid length, plus 5 when lowercase, uppercase and
                    // special characters are all present, plus 2 for any special character; digits
                    // add nothing. "Abcdefg1!" scores 3+5+2 = 10, "abcdefg1!" scores 3+2 = 5, and
                    // "Abcdefgh1" scores 3.
                    result += 3;
                    if (bIsLower && bIsUpper != false && bIsSpecial)
                        result += 5;

                    if (bIsSpecial)
                        result += 2;
                }
                else
                    bIsLenght = false;

                // The tiers are: below 5 too weak, 5 to 7 weak, 8 and 9 acceptable, 10 good. The
                // three examples above map to good, weak and too weak.
                if (result < 5)
                    description = ResourceFile.PasswordTooWeakText;
                else if (result < 8)
                    description = ResourceFile.PasswordWeakText;
                else if (result < 10)
                    description = ResourceFile.PasswordAcceptableText;
                else
                    description = ResourceFile.PasswordGoodText;

                // Only the first failing rule is reported. Length has its own message, while a
                // missing lowercase, uppercase, digit or special character all share
                // PasswordValidationMsg. The strength description is used only in the repeat
                // branch, where it is joined with the repeat message.
                if (!bIsLenght)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordMinLengthValidation;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!bIsLower)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!bIsUpper)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!bIsDigit)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (!bIsSpecial)
                {
                    isValidPassword = false;
                    Model.ResponseStatus = ResourceFile.PasswordValidationMsg;
                    Model.ISlabelResponsestatusVisible = true;
                }
                else if (bIsRepeat)
                {
                    isValidPassword = false;
                    str.Spans.Add(new Span { Text = description, ForegroundColor = Color.Black });
                    str.Spans.Add(new Span { Text = ResourceFile.CharacterRepeatErrorMessage, ForegroundColor = Color.Black });
                    Model.ResponseStatus = str.ToString();
                    Model.ISlabelResponsestatusVisible = true;
                }
                else
                {
                    // All rules passed, so the status label is hidden and success is returned.
                    Model.ISlabelResponsestatusVisible = false;
                    isValidPassword = true;
                }
            }
            catch (Exception ex)
            {
                // The catch does not rethrow, so the cleanup below still runs and the method
                // returns false.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
                    ResourceFile.AlertHeader,
                    ResourceFile.AlertOkText);
            }
            Model.ShowBusyIndicator = false;
            EnableMasterDetailPageGesture(true);
            return isValidPassword;
        }

        /// <summary>
        /// Sends the registration and handles the outcome. Because the method is async void,
        /// callers can neither await it nor catch its exceptions, so its own catch reports them.
        /// The busy indicator and the gesture are reset after the try on both success and failure.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void RegisterUser()
        {
            Model.ShowBusyIndicator = true;
            EnableMasterDetailPageGesture(false);
            try
            {
                using (userRegistration)
                {
                    RegistrationStepOneModel stepOneModel = Model.StepTwoModel.StepOneModel;
                    RoleSelectionModel stepTwoModel = Model.StepTwoModel;
                    // This local shadows the field of the same name, although FormRequestData
                    // returns that same field instance.
                    UserRegistrationRequest registrationRequest = FormRequestData(stepOneModel, stepTwoModel);

                    // Without a connection nothing is sent: the busy indicator is hidden and a
                    // network alert is shown.
                    if (Connectivity.IsConnected)
                    {
                        // When CheckEnvironment returns true, the network call is skipped and the
                        // app goes on as after a successful registration, but no user data is
                        // saved.
                        if(userDatabaseMethods.CheckEnvironment())
                        {
                            App.IsFromPasswordPage = true;
                            Application.Current.Properties["UserSelectedRoles"] = null;
                            await NavigationService.Navigate<LocationSearchViewModel>();
                        } else {
                            var response = await userRegistration.UserRegistration(registrationRequest);
                            UserRegistration registrationResponse = response;
                            response = null;

                            if (registrationResponse != null)
                            {
                                // Success is judged from the first status code only; either the
                                // 201 text or the 411 code from resources counts. Any other code
                                // goes to the failure branch with the server messages. An empty
                                // statusCode list makes the index throw, which lands in the outer
                                // catch.
                                if (registrationResponse.statusCode[0] == ResourceFile.StatusCode201Text || registrationResponse.statusCode[0] == ResourceFile.StatusCode_411)
                                {
                                    UserInformation userInformation = new UserInformation();
                                    // User data is saved only when entitlements come back. Without
                                    // them the registration still counts as a success but nothing
                                    // is stored.
                                    if ((registrationResponse?.entitlements) != null)
                                    {
                                        Entitlements enttiltlements = registrationResponse.entitlements;
                                        userInformation.userId = registrationResponse.UserProfile?.uid;
                                        userInformation.transactionId = registrationResponse.transactionId;
                                        if (registrationResponse.UserProfile != null)
                                        {
                                            userInformation.uid = !String.IsNullOrEmpty(registrationResponse.UserProfile.uid) ? registrationResponse.UserProfile.uid : string.Empty;
                                            userInformation.FirstName = registrationResponse.UserProfile?.givenName ?? string.Empty;
                                            userInformation.LastName = registrationResponse.UserProfile?.sn ?? string.Empty;
                                            // The phone number is the first non-empty value among
                                            // mobile, home and telephone, in that order, or an
                                            // empty string.
                                            userInformation.PhoneNumber = !string.IsNullOrEmpty(registrationResponse.UserProfile?.mobile) ? registrationResponse.UserProfile?.mobile : (!string.IsNullOrEmpty(registrationResponse.UserProfile?.homePhoneNumber) ? registrationResponse.UserProfile?.homePhoneNumber : (!string.IsNullOrEmpty(registrationResponse.UserProfile?.telephoneNumber) ? registrationResponse.UserProfile?.telephoneNumber : string.Empty));
                                            userInformation.Email = registrationResponse.UserProfile?.mail ?? string.Empty;
                                            userInformation.Guid = registrationResponse.UserProfile?.guid ?? string.Empty;
                                        }
                                        // Lessee_NR numbers are removed from the plain lessee list
                                        // first, so the flags below see the lists after that
                                        // cleanup.
                                        enttiltlements = RemoveLessee_NRFromLesseeList(enttiltlements);
                                        // HasLessee is set when either lessee list still has
                                        // entries after the cleanup.
                                        if (enttiltlements?.lessee?.Count > 0 || enttiltlements?.Lessee_NR?.Count > 0) userInformation.HasLessee = true;
                                        if (enttiltlements?.Mobile_Fleet_Role?.Count > 0)
                                        {
                                            // The role flags mirror the returned role list. With
                                            // no roles returned they keep the defaults of a new
                                            // UserInformation.
                                            userInformation.IsFleetManager = enttiltlements.Mobile_Fleet_Role.Contains(ResourceFile.FleetRole) ? true : false;
                                            userInformation.IsOthers = enttiltlements.Mobile_Fleet_Role.Contains(ResourceFile.OthersRole) ? true : false;
                                            userInformation.IsDriver = enttiltlements.Mobile_Fleet_Role.Contains(ResourceFile.DriverRole) ? true : false;
                                            userInformation.IsRenter = enttiltlements.Mobile_Fleet_Role.Contains(ResourceFile.RentalRole) ? true : false;
                                        }

                                        // IsCustomer is set by any lessee, RG_FIS_Account or
                                        // FIS_Rental entry. IsRentalCustomer is set by any
                                        // Lessee_NR or RG_FIS_Account entry.
                                        if (enttiltlements?.lessee?.Count > 0 || enttiltlements.RG_FIS_Account?.Count > 0 || enttiltlements.FIS_Rental?.Count > 0) userInformation.IsCustomer = true;
                                        if (enttiltlements?.Lessee_NR?.Count > 0 || enttiltlements.RG_FIS_Account?.Count > 0) userInformation.IsRentalCustomer = true;

                                        userInformation.UserBusinessName = registrationResponse.UserProfile?.Company_entered_byUser;
                                        userInformation.approval_status = registrationResponse.UserProfile?.approval_status;
                                        userInformation.Rental = enttiltlements?.Rental;
                                        userDatabaseMethods.SaveUserInfo(userInformation);
                                    }
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Success", "Registration_Success", 1);
                                    // The analytics logged after success are based on the request
                                    // that was sent, not on the response.
                                    if (registrationRequest.Entitlements != null)
                                    {
                                        if (registrationRequest.Entitlements.Mobile_Fleet_Role != null && registrationRequest.Entitlements.Mobile_Fleet_Role.Count > 0)
                                        {
                                            foreach (string role in registrationRequest.Entitlements.Mobile_Fleet_Role)
                                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_User", "Registered_As_" + role, 1);
                                        }

                                        // More than one lessee logs the multiple-lessee event and
                                        // then also the single-lessee event below, because both
                                        // conditions hold.
                                        if (registrationRequest.Entitlements.lessee !=null && registrationRequest.Entitlements.lessee.Count > 1)
                                        {
                                            ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_NewAlrarelCustomer", "Registered_Customer_With_MultipleLeaseLessee", 1);
                                        }

                                        if (registrationRequest.Entitlements.lessee != null && registrationRequest.Entitlements.lessee.Count > 0)
                                        {
                                            ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_NewAlrarelCustomer", "Registered_Customer_With_LeaseLessee", 1);
                                        }
                                        else if (registrationRequest.Entitlements.FIS_Rental != null && registrationRequest.Entitlements.FIS_Rental.Count > 0)
                                        {
                                            // Rental entries are sorted by whether they contain
                                            // the substring "3122". At least one such entry logs
                                            // the rental-lessee event; none logs the FIS-account
                                            // event.
                                            List<string> rentalLessees = registrationRequest.Entitlements.FIS_Rental.Where(lessenr => lessenr.Contains("3122")).ToList();

                                            if (rentalLessees?.Count > 0)
                                            {
                                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_NewAlrarelCustomer", "Registered_Customer_With_RentalLessee", 1);
                                            }
                                            else
                                            {
                                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_NewAlrarelCustomer", "Registered_Customer_With_FISAccount", 1);
                                            }
                                            rentalLessees = null;
                                        }
                                        else
                                        {
                                            // With neither lessees nor rentals, one non-customer
                                            // event is logged for each requested role.
                                            foreach (string role in registrationRequest.Entitlements.Mobile_Fleet_Role)
                                            {
                                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registered_Profile", "Registered_Profile_NonAlrarelCustomer", "Registered_NonCustomer_" + role, 1);
                                            }
                                        }
                                    }
                                   
                                    // Registration completion
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromRegCompletion", 1);
                                    // Marks the arrival from this page, clears the stored role
                                    // selection and moves to location search, the same steps as
                                    // the CheckEnvironment branch.
                                    App.IsFromPasswordPage = true;
                                    Application.Current.Properties["UserSelectedRoles"] = null;
                                    await NavigationService.Navigate<LocationSearchViewModel>();

                                    userInformation = null;
                                }
                                else
                                {
                                    string statusDescription =string.Empty;
                                    int count = 1;
                                    // Server messages are numbered from 1, so ["a", "b"] becomes
                                    // "1) a\n2) b\n".
                                    foreach (string dec in registrationResponse.messages)
                                    {
                                        statusDescription = statusDescription + count + ") " + dec + "\n";
                                        count++;
                                    }
					
					                var str = new FormattedString();
                        
                                    // A bold red heading followed by the numbered list becomes the
                                    // error report text, and the status label is made visible.
                                    str.Spans.Add(new Span { Text = ResourceFile.RegistrationFailedText, FontAttributes = FontAttributes.Bold, ForegroundColor = Color.Red });
                                    str.Spans.Add(new Span { Text = "\n" + statusDescription, ForegroundColor = Color.Red });
                                        Model.FsRegisterErrorReport = str.ToString();
						
						            Model.ISlabelResponsestatusVisible = true;
                                    // The failure event name ends with the response's
                                    // statusDescription.
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Failed", "Registration_Failed_" + registrationResponse.statusDescription, 1);
                                    statusDescription = null; str=null;
                                }
                            }
                            else
                            {
                                // A null response is logged as an exception-type failure and shown
                                // as an internal error.
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Registration", "Registration_Failed", "Registration_Failed_Exception", 1);
                                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                            registrationResponse = null;
                        }
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    }
                    stepOneModel = null;
                    stepTwoModel = null;
                    registrationRequest = null;
                }
            }
            catch (Exception ex)
            {
                // Resets the UI before the alert. The same reset runs again after the catch, which
                // does no harm.
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            Model.ShowBusyIndicator = false;
            EnableMasterDetailPageGesture(true);
        }

        /// <summary>
        /// Removes from entitlements.lessee each Lessee_NR value after formatting it with
        /// FormatLesseeNumber, changes the object in place and returns it. A Lessee_NR value that
        /// fails to parse formats to an empty string, so an empty entry in lessee is what gets
        /// removed for it. Null entitlements or a null Lessee_NR are returned unchanged.
        /// </summary>
        Entitlements RemoveLessee_NRFromLesseeList(Entitlements entitlements)
        {
            if(entitlements != null && entitlements.Lessee_NR != null)
            {
                foreach(string lessee_nr in entitlements.Lessee_NR)
                {
                    string formatedLesseeNr = FormatLesseeNumber(lessee_nr);
                    if (entitlements.lessee != null && entitlements.lessee.Contains(formatedLesseeNr))
                        entitlements.lessee.Remove(formatedLesseeNr);
                }
            }
            return entitlements;
        }

        #endregion
    }
}
