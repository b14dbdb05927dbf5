/*
 * Drives the first step of user registration: it keeps the form state in a
 * RegistrationStepOneModel, checks each field while it is typed or when it loses focus, and moves
 * on to step two only when every field passes. Keystroke handlers trim input back to allowed
 * characters and clear all error highlights, and focus-loss handlers call the availability service
 * through ValidateEmailAndPhone. The Yes and No radio commands decide whether email is required;
 * when it is not, the phone number becomes the identifier sent for the availability check. Back,
 * delete and login-style outcomes go through dialog.Confirm and the three Action<bool> callbacks
 * set up in the constructor. SetNavigatePage must be called before NextClicked, which reads the
 * navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using ZenleFen.DBServices;
using ZenleFen.Helpers.Extensions;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// View model for the first registration page; its Model starts as a fresh instance in the
    /// constructor and is replaced by the navigation parameter in Prepare.
    /// </summary>
    public class RegistrationStepOneViewModel : BaseViewModel<RegistrationStepOneModel>
    {
        /// <summary>
        /// Supplies the environment and kiosk checks that gate the remote availability lookup and
        /// pick the dialog button text.
        /// </summary>
        IUserDatabaseMethods userDatabaseMethods;
        /// <summary>
        /// Forms navigation supplied by SetNavigatePage; NextClicked and OnBackActionResult read
        /// its NavigationStack.
        /// </summary>
        private INavigation navigation;
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// Field validators; for the checks NextClicked and the per-field helpers use, a true
        /// result means the value is invalid, while EmailFormatValiadtion returns true for a valid
        /// format.
        /// </summary>
        private IUserRegistration userRegistration;
        private IDialog dialog;
        /// <summary>
        /// Result callbacks handed to dialog.Confirm; each gets true when the user picks the first
        /// (yes) button of the dialog.
        /// </summary>
        private Action<bool> onDeleteAction;
        private Action<bool> onBackAction;
        private Action<bool> onLoginAction;
        /// <summary>
        /// Helper built on the MvvmCross navigation service, used by OnLoginActionResult to reach
        /// location search.
        /// </summary>
        private NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        private int phoneString = 0;
        private bool isRemoved = false;

        [ExcludeFromCodeCoverage]
        public RegistrationStepOneViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUserRegistration userRegistration, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userRegistration = userRegistration;
            this.NavigationService = navigationService;
            // The callbacks are bound once here, so every dialog opened later reuses the same
            // handler instances.
            onDeleteAction += OnDeleteActionResult;
            onBackAction += OnBackActionResult;
            onLoginAction += OnLoginActionResult;
            // Constructor defaults: mobile phone type, fields enabled, all borders white and the
            // Yes radio selected, so email starts out required.
            Model = new RegistrationStepOneModel();

            Model.IsEnabled = true;
            Model.SelectedPhoneType = (int)PhoneType.Mobile;
            // Uses ResourceFile.WhiteBordercolor, while MakeBorderWhite reads the white colour
            // from Application.Current.Resources under the same key name.
            Model.FirstNameBordercolor = Model.LastNameBordercolor = Model.EmailBordercolor = Model.PhoneNumberBordercolor = Model.ZipCodeBordercolor = Model.BusinessNameBordercolor = ResourceFile.WhiteBordercolor;

            this.userDatabaseMethods = userDatabaseMethods;
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(NavigationService);
            // The radio state lives in these image names; UserPhoneNumberUnfocused compares
            // YesRadioButtonSelected to "RadioSelected.png" to learn whether email is in use.
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioSelected.png";
            Model.DisabledColor = Color.White;
        }

        /// <summary>
        /// Phone categories; only Mobile is used here, as the default stored in
        /// Model.SelectedPhoneType as an int.
        /// </summary>
        public enum PhoneType
        {
            Mobile,
            Home,
            Work,
        }

        /// <summary>
        /// Each command property builds its MvxCommand lazily on first read and returns the cached
        /// instance after that.
        /// </summary>
        MvxCommand deleteCommand;
        public MvxCommand DeleteCommand
        {
            get
            {
                deleteCommand = deleteCommand ?? new MvxCommand(DeleteClicked);
                return deleteCommand;
            }
        }

        private IMvxCommand nextCommand;
        public IMvxCommand NextCommand
        {
            get
            {
                nextCommand = nextCommand ?? new MvxCommand(NextClicked);
                return nextCommand;
            }
        }

        private IMvxCommand loginCommand;
        /// <summary>
        /// Bound to BackClicked, so it opens the same cancel-registration confirmation as
        /// BackCommand.
        /// </summary>
        public IMvxCommand LoginCommand
        {
            get
            {
                loginCommand = loginCommand ?? new MvxCommand(BackClicked);
                return loginCommand;
            }
        }

        private IMvxCommand backCommand;
        public IMvxCommand BackCommand
        {
            get
            {
                backCommand = backCommand ?? new MvxCommand(BackClicked);
                return backCommand;
            }
        }

        private IMvxCommand helpToContactUsCommand;
        public IMvxCommand HelpToContactUsCommand
        {
            get
            {
                helpToContactUsCommand = helpToContactUsCommand ?? new MvxCommand(NavigateToContactUs);
                return helpToContactUsCommand;
            }
        }

        private IMvxCommand yesCommand;
        public IMvxCommand YesCommand
        {
            get
            {
                yesCommand = yesCommand ?? new MvxCommand(YesClicked);
                return yesCommand;
            }
        }

        private IMvxCommand noCommand;
        public IMvxCommand NoCommand
        {
            get
            {
                noCommand = noCommand ?? new MvxCommand(NoClicked);
                return noCommand;
            }
        }

        [ExcludeFromCodeCoverage]
        private void OnLoginActionResult(bool isConfirm)
        {
            Application.Current.Properties["UserSelectedRoles"] = null;
            if (!isConfirm)
            {
                App.IsSchduleService = false;
                navigateToScheduleServiceAndViewFleet.NavigateToLocationSearch();
            }
        }

        private void NavigateToContactUs()
        {
            NavigationService.Navigate<ContactUsViewModel>();
        }

        [ExcludeFromCodeCoverage]
        private void OnBackActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Registration",
                    "Registration_Abandon", "Registration_Abandoned_Step_1", 1);
                Application.Current.Properties["UserSelectedRoles"] = null;
                if (navigation?.NavigationStack?.Count != 0)
                    NavigationService.Close(this);
            }

        }

        [ExcludeFromCodeCoverage]
        private void OnDeleteActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Registration",
                    "Registration_Abandon", "Registration_Abandoned_Step_1", 1);

                Application.Current.Properties["UserSelectedRoles"] = null;
                NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Delete Button Clicked
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DeleteClicked()
        {

            dialog.Confirm(ResourceFile.RegistrationCancelMessage
                , ResourceFile.AlertHeader
                , ResourceFile.AlertYesText
                , ResourceFile.AlertNoText
                , onDeleteAction);
        }

        /// <summary>
        /// Back Button Clicked
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void BackClicked()
        {
            dialog.Confirm(ResourceFile.RegistrationCancelMessage
                , ResourceFile.AlertHeader
                , ResourceFile.AlertYesText
                , ResourceFile.AlertNoText
                , onBackAction);
        }

        /// <summary>
        ///  Next Button Clicked
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void NextClicked()
        {
            EnableMasterDetailPageGesture(false);
            Model.IsBusy = true;
            try
            {
                // Email is checked only when IsEmailEnabled is true (the Yes radio); after No, an
                // empty address passes straight to the phone checks.
                if ((string.IsNullOrEmpty(Model.EmailAddress)
                    || Model.EmailAddress.Length > 50
                    || userRegistration.EmailUIvalidation(Model.EmailAddress))
                    && Model.IsEmailEnabled)
                {
                    Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    // The condition above already found an error; EmailValidation chooses which
                    // message fits (missing, too long, or bad format).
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
                else if ((!string.IsNullOrEmpty(Model.ZipCode) && Model.ZipCode.Length > 7) || (!string.IsNullOrEmpty(Model.ZipCode) && userRegistration.ZIPCodevalidation(Model.ZipCode)))
                {
                    Model.ZipCodeBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    ZipValidation(Model.ZipCode);
                    Model.IsZipErrorVisible = true;
                }
                else
                {
                    // The step-two parameter wraps this same Model object, so step two receives
                    // the entered values directly.
                    var roleSelectionModel = new RoleSelectionModel
                    {
                        StepOneModel = Model
                    };

                    // Reads the top page of the Forms stack and skips navigation when it is
                    // already UserRegistrationStepTwo, so a repeated tap with step two on top does
                    // not open it a second time.
                    var obj = (Page)this.navigation.NavigationStack[navigation.NavigationStack.Count - 1];
                    if (obj.GetType() != typeof(UserRegistrationStepTwo))
                        NavigationService.Navigate<RegistrationStepTwoViewModel, RoleSelectionModel>(roleSelectionModel);
                }
            }
            catch (Exception e)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(e);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
            Model.IsBusy = false;
            EnableMasterDetailPageGesture(true);
        }

        /// <summary>
        /// Sets FirstNameError only; the caller handles the border and visibility. Checks run in
        /// order (empty, longer than 50, validator), so an empty name always gets the missing-field
        /// message. When none applies, the previous message stays.
        /// </summary>
        public void FirstNameValidation(string firstName)
        {
            if (string.IsNullOrEmpty(firstName))
                Model.FirstNameError = ResourceFile.MissingMandatoryField;
            else if (firstName.Length > 50)
                Model.FirstNameError = ResourceFile.FirstNameError;
            else if (userRegistration.FirstNamevalidation(firstName))
                Model.FirstNameError = ResourceFile.FirstName + ResourceFile.SpecialCharactersValidationMsg;
        }

        public void LastNameValidation(string lastName)
        {
            if (string.IsNullOrEmpty(lastName))
                Model.LastNameError = ResourceFile.MissingMandatoryField;
            else if (lastName.Length > 50)
                Model.LastNameError = ResourceFile.LastNameError;
            else if (userRegistration.LastNameValidation(lastName))
                Model.LastNameError = ResourceFile.LastName + ResourceFile.SpecialCharactersValidationMsg;
        }

        /// <summary>
        /// Same order as the name checks: empty gives the missing-field text, over 50 characters
        /// the length text, and otherwise a validator failure gives the invalid-format text.
        /// </summary>
        public void EmailValidation(string email)
        {
            if (string.IsNullOrEmpty(email))
                Model.EmailError = ResourceFile.MissingMandatoryField;
            else if (email.Length > 50)
                Model.EmailError = ResourceFile.EmailError;
            else if (userRegistration.EmailUIvalidation(email))
                Model.EmailError = ResourceFile.InvalidEmailFormat;
        }

        /// <summary>
        /// Any length other than 5 gets ZipEmptyError. Example: "1234567" with a failing
        /// ZIPCodevalidation is sent here by NextClicked and, since its length is 7, gets
        /// ZipEmptyError rather than ZipError. zip must be non-null, which NextClicked's non-empty
        /// check ensures.
        /// </summary>
        public void ZipValidation(string zip)
        {
            if (zip.Length != 5)
                Model.ZipError = ResourceFile.ZipEmptyError;
            else if (userRegistration.ZIPCodevalidation(zip))
                Model.ZipError = ResourceFile.ZipError;
        }

        [ExcludeFromCodeCoverage]
        public void UserFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsBusy = false;
            try
            {
                MakeBorderWhite();

                // Trims one character, so text that grows to 51 characters drops back to 50; the
                // next check still runs on the trimmed text.
                if (Model.FirstName.Length > 50)
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);
                // Inside a regex character class '|' is a literal, so the pattern itself accepts a
                // pipe; the separate Contains("|") check is what rejects it. Letters and
                // whitespace are the only characters the pattern accepts, and any double space,
                // underscore or lone space also drops the final character.
                if (!(
                        Regex.IsMatch(Model.FirstName, @"^[a-z|A-Z|\s]*$")
                        && !Model.FirstName.Contains("\'\'")
                        && !Model.FirstName.Contains("--")
                        && !Model.FirstName.Contains(",,")
                        && !Model.FirstName.Contains("\',")
                        && !Model.FirstName.Contains("\'-")
                        && !Model.FirstName.Contains(",\'")
                        && !Model.FirstName.Contains(",-")
                        && !Model.FirstName.Contains("-\'")
                        && !Model.FirstName.Contains("-,")
                        && Model.FirstName != "\'"
                        && Model.FirstName != ","
                        && Model.FirstName != "-"
                        && Model.FirstName != " "
                        && !Model.FirstName.Contains("  ")
                        && !Model.FirstName.Contains("_"))
                        || Model.FirstName.Contains("|"))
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
            Model.BusinessNameBordercolor
                = Model.FirstNameBordercolor
                = Model.LastNameBordercolor
                = Model.EmailBordercolor
                = Model.PhoneNumberBordercolor
                = Model.ZipCodeBordercolor
                = Application.Current.Resources["WhiteBordercolor"].ToString();
            Model.IsFirstNameErrorVisible
                = Model.IsLastNameErrorVisible
                = Model.IsEmailErrorVisible
                = Model.IsPhoneErrorVisible
                = Model.IsZipErrorVisible
                = false;
        }

        [ExcludeFromCodeCoverage]
        public void UserLastNameTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsBusy = false;
            try
            {
                MakeBorderWhite();

                if (Model.LastName.Length > 50)
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);
                // Same rules as the first-name handler except the character class also accepts an
                // apostrophe, so a name such as O'Neil is kept, while two apostrophes in a row or
                // a lone apostrophe still drop the final character.
                if (!(
                        Regex.IsMatch(Model.LastName, @"^[a-z|A-Z|\s|\']*$")
                        && !Model.LastName.Contains("\'\'")
                        && !Model.LastName.Contains("--")
                        && !Model.LastName.Contains(",,")
                        && !Model.LastName.Contains("\',")
                        && !Model.LastName.Contains("\'-")
                        && !Model.LastName.Contains(",\'")
                        && !Model.LastName.Contains(",-")
                        && !Model.LastName.Contains("-\'")
                        && !Model.LastName.Contains("-,")
                        && Model.LastName != "\'"
                        && Model.LastName != ","
                        && Model.LastName != "-"
                        && Model.LastName != " "
                        && !Model.LastName.Contains("  ")
                        && !Model.LastName.Contains("_"))
                        || Model.LastName.Contains("|"))
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        [ExcludeFromCodeCoverage]
        public void UserEmailTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsBusy = false;
            try
            {

                MakeBorderWhite();
                if (Model.EmailAddress.Length > 50)
                    Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);
                // Accepts letters, digits, '@', '.', '-' and '_' (and, by the character-class
                // rule, '|', which the Contains check rejects). A text made of just one of ".",
                // "-", "_" or "@" also counts as invalid.
                if (!(Regex.IsMatch(Model.EmailAddress, @"^[a-z|A-Z|\d|\@|\.|\-|_]*$")
                    && Model.EmailAddress != "."
                        && Model.EmailAddress != "-"
                        && Model.EmailAddress != "_"
                        && Model.EmailAddress != "@")
                        || Model.EmailAddress.Contains("|"))
                {
                    // The length guard keeps Remove from being called on an empty string, which
                    // would throw.
                    if (Model.EmailAddress.Length != 0)
                        Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);
                }
                else
                {
                    // Counts '@' characters; a second '@' removes the character just typed.
                    // Example: "a@b@" counts 2 and becomes "a@b".
                    char[] chars = Model.EmailAddress.ToCharArray();
                    int count = 0;
                    foreach(char c in chars)
                    {     
                        if (c.ToString() == "@")
                            count++;
                        
                    }

                    if(count>1)
                        Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        [ExcludeFromCodeCoverage]
        public async void UserEmailUnfocused(object sender, FocusEventArgs e)
        {
            Model.IsBusy = true;
            try
            {
                Model.IsEnabled = true;
                if (!string.IsNullOrEmpty(Model.EmailAddress))
                {
                    // The address is trimmed for the format check, but the untrimmed value is what
                    // goes to ValidateEmailAndPhone.
                    if (!userRegistration.EmailFormatValiadtion(Model.EmailAddress.Trim()))
                    {
                        Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                        Model.EmailError = ResourceFile.InvalidEmailFormat;
                        Model.IsEmailErrorVisible = true;
                    }
                    else
                    {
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


        [ExcludeFromCodeCoverage]
        internal void UserEmailFocused(object sender, FocusEventArgs e)
        {
            Model.IsEnabled = false;
        }

        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                MakeBorderWhite();
                // Each keystroke re-applies the phone mask to the whole current value, so typed
                // digits are reformatted in place.
                Model.PhoneNumber = InputMaskExtensions.PhoneNumberFormatter(Model.PhoneNumber);
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        [ExcludeFromCodeCoverage]
        public async void UserPhoneNumberUnfocused(object sender, FocusEventArgs e)
        {
            Model.IsBusy = true;
            try
            {
                Model.IsEnabled = true;
                if (Model.YesRadioButtonSelected == "RadioSelected.png")
                {
                    // "+1 " and "+1" count as an empty entry; the first form also clears
                    // IsFocused.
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
                            // Only hyphens are removed here, so a leading "+1" would stay, unlike
                            // NoClicked, which also strips "+1".
                            phoneNumberWithoutFormat = Model.PhoneNumber.Replace("-", "").Trim();
                        }
                        await ValidateEmailAndPhone(phoneNumberWithoutFormat);
                    }
                }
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

        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberFocused(object sender, FocusEventArgs e)
        {
            try
            {
                Model.IsFocused = true;
                Model.phoneNumberBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                // Turns a null phone number into an empty string, so later Length reads and
                // Replace calls on it do not fail on null.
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
        /// Checks whether an email or phone identifier is still free. It does nothing when
        /// CheckEnvironment is true or the device is offline. A null response shows a network
        /// alert; otherwise the first status code chooses the result: success, existing account,
        /// associated account, invalid email, or any other code.
        /// </summary>
        private async Task ValidateEmailAndPhone(string userId)
        {
            if (!userDatabaseMethods.CheckEnvironment())
            {
                // The service is disposed when the using block ends, after the awaited call
                // completes.
                using (IEmailValidationService emailValidation = new EmailValidationService())
                {
                    if (Connectivity.IsConnected)
                    {
                        var response = await emailValidation.CheckEmailAvailability(userId);
                        if (response != null)
                        {
                            if (response.statusCode[0] != ResourceFile.SuccessStatus)
                            {
                                if (response.statusCode[0] == ResourceFile.ExistingEmailStatus)
                                {
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login",
                                        "Login_Initiate", "Login_Initiate_FromRegMsg", 1);
                                    // In kiosk mode the first button reads "enter manually"
                                    // instead of "try"; the chosen button is passed to
                                    // OnLoginActionResult.
                                    dialog.Confirm(ResourceFile.ExistingEmailText
                                    , ResourceFile.AlertHeader
                                    , userDatabaseMethods.IsKioskMode() ? ResourceFile.EnterManually : ResourceFile.TryAlert
                                    , ResourceFile.GotoLoginAlert
                                    , onLoginAction);
                                    // Marks the user as existing so other code reading the model
                                    // can tell; it is set back to false only on a success
                                    // response.
                                    Model.IsExistingUser = true;

                                }
                                else if (response.statusCode[0] == ResourceFile.AssociatedExistingEmailStatus)
                                {
                                    dialog.Confirm(ResourceFile.AssociatedExistingEmailErrorMessage
                                  , ResourceFile.AlertHeader
                                  , userDatabaseMethods.IsKioskMode() ? ResourceFile.EnterManually : ResourceFile.TryAlert
                                  , ResourceFile.GotoLoginAlert
                                  , onLoginAction);
                                    Model.IsExistingUser = true;
                                }
                                else if (response.statusCode[0] == ResourceFile.InvalidEmail)
                                {
                                    Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                                    Model.EmailError = ResourceFile.InvalidEmailFormat;
                                    Model.IsEmailErrorVisible = true;
                                }
                                else
                                {
                                    // Unknown status codes show a generic error and empty the
                                    // email box, so the user has to enter it again.
                                    dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                    Model.EmailAddress = string.Empty;

                                }
                            }
                            else
                            {
                                Model.IsExistingUser = false;
                                // On success, focus moves to the next field in use: the phone
                                // entry after the email, or the first name when email is off (the
                                // phone was the identifier).
                                if (Model.IsEmailEnabled)
                                    Model.EntryUserPhone.Focus();
                                else
                                    Model.EntryFirstName.Focus();
                            }
                        }
                        else
                        {
                            // Clears busy before awaiting the alert, so the busy indicator is not
                            // left up while the network error shows.
                            Model.IsBusy = false;
                            await App.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                        }
                    }
                }
            }
        }

        [ExcludeFromCodeCoverage]
        public void UserZIPTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsBusy = false;
            try
            {
                MakeBorderWhite();

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Makes email required again: swaps the radio images, enables the email box with a white
        /// background and restores the normal placeholder.
        /// </summary>
        private void YesClicked()
        {
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioSelected.png";
            Model.IsEmailEnabled = true;
            Model.DisabledColor = Color.White;
            Model.EmailPlaceholder = ResourceFile.EmailText;
        }

        [ExcludeFromCodeCoverage]
        private async void NoClicked()
        {
            try
            {
                Model.NoRadioButtonSelected = "RadioSelected.png";
                Model.YesRadioButtonSelected = "RadioUnselected.png";
                Model.IsEmailEnabled = false;
                Model.DisabledColor = Color.FromHex("#E8E8E8");
                Model.EmailBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
                Model.IsEmailErrorVisible = false;
                Model.EmailAddress = string.Empty;
                Model.EmailPlaceholder = ResourceFile.EmailNoRequiredText;
                Model.IsBusy = true;
                if (!string.IsNullOrEmpty(Model.PhoneNumber))
                {
                    string phoneNumberWithoutFormat = Model.PhoneNumber.Replace("+1", "").Trim();
                    phoneNumberWithoutFormat = phoneNumberWithoutFormat.Replace("-", "").Trim();
                    await ValidateEmailAndPhone(phoneNumberWithoutFormat);
                }
                // The busy flag is cleared in the try, in the catch and again in finally, so it
                // always ends false.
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
        /// MvvmCross calls this with the navigation parameter after construction; it replaces the
        /// Model built in the constructor and turns four borders grey. ZIP and business-name
        /// borders keep whatever the passed model holds, and the radio and enabled defaults set in
        /// the constructor come from the parameter instead.
        /// </summary>
        public override void Prepare(RegistrationStepOneModel parameter)
        {
            Model = parameter;

            Model.FirstNameBordercolor = Model.LastNameBordercolor = Model.EmailBordercolor = Model.PhoneNumberBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
        }
    }
}
