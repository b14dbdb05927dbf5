/*
 * Drives a roadside assistance contact form: Prepare takes the incoming RoadsideAssistanceModel,
 * pre-fills the driver fields from the stored user record, and locks them when that record carries
 * a transaction id. Name, phone and email fields are checked as the user types and when a field
 * loses focus. On submit, the contact details are saved locally, then the coordinates and unit
 * data go to the unit details service. Returned case numbers are joined into Model.CaseId before
 * moving to the confirmation screen with the same Model. The view must hand over its INavigation
 * through SetNavigatePage; the stack checks use it to avoid pushing a page that is already on top.
 * The isEditDriverInfo flag links EditDriverInformation to the reload in ViewAppeared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class RoadsideAssistanceContactInfoViewModel : BaseViewModel<RoadsideAssistanceModel>
    {
        /// <summary>
        /// Kept in a public field alongside the base class service so the navigation calls below go
        /// through the instance passed to the constructor.
        /// </summary>
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// Set only by SetNavigatePage; while it is null, every top-of-stack check below evaluates
        /// to null, which differs from any type, so navigation goes ahead.
        /// </summary>
        public INavigation navigation;
        public IDialog dialog;
        IUserRegistration userRegistration;
        IUserDatabaseMethods userDatabaseMethods;
        IUnitDetailsService unitDetailsService;
        /// <summary>
        /// Commands are created lazily on first read of their properties and then reused, so
        /// bindings always see the same instance.
        /// </summary>
        IMvxCommand deleteCommand, editDriverInfo;
        IMvxAsyncCommand submitCommand;
        public RoadsideAssistanceContactInfoViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUserRegistration userRegistration,
        IUnitDetailsService unitDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            this.userRegistration = userRegistration;
            NavigationService = navigationService;
            this.dialog = dialog;
            // Gives Model a value before Prepare replaces it with the navigation parameter, so
            // handlers running earlier do not see null.
            Model = new RoadsideAssistanceModel();
            // Any "LocationReset" message sent with a MapCoordinates sender re-centres the map;
            // the sender itself is ignored and Model's current Latitude/Longitude are used.
            MessagingCenter.Subscribe<MapCoordinates>(this, "LocationReset", async (sender) =>
            {
                SetLocationMap();
            });
        }

        /// <summary>
        /// Resets buttons and name/email/phone borders to the gray resource colour and makes the
        /// fields editable. When the stored user has a non-empty transactionId, the fields are
        /// filled from that record, the summary is shown and editing is switched off.
        /// </summary>
        public override void Prepare(RoadsideAssistanceModel parameter)
        {
            Model = parameter;
            Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.IsVisibleUserInfo = false;
            Model.IsEnabled = true;
            Model.CellPhoneBordercolor = Model.EmailBordercolor = Model.LastNameBordercolor = Model.FirstNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            UserInformation userInformation = userDatabaseMethods.GetUserInfo();
            if (userInformation != null)
            {
                if (!string.IsNullOrEmpty(userInformation.transactionId))
                {
                    Model.FirstName = userInformation?.FirstName;
                    Model.LastName = userInformation?.LastName;
                    // Concatenating null gives an empty string, so FirstName "Ann" and LastName
                    // null produce "Ann " rather than an exception.
                    Model.DriverName = userInformation?.FirstName + " " + userInformation?.LastName;
                    Model.BusinessName = userInformation?.UserBusinessName;
                    Model.UserEmail = Model.DriverMailId = userInformation?.Email;
                    Model.UserCellPhone = Model.PhoneNumber = userInformation?.PhoneNumber;
                    // The business name row is shown only when the stored record has one.
                    Model.ShowBusinessName = !string.IsNullOrEmpty(Model.BusinessName);
                    Model.IsVisibleUserInfo = true;
                    Model.IsEnabled = false;
                }
            }

        }

        /// <summary>
        /// Opens the profile editor unless ManageProfile is already the top page, then raises
        /// isEditDriverInfo so ViewAppeared reloads the driver data on return.
        /// </summary>
        private void EditDriverInformation()
        {
            try
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(ManageProfile))
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("eDVIR", "Inspection_Edit", "Inspection_edit_Profile", 1);
                    // Both application properties are cleared before the profile screen opens, so
                    // it starts without these cached values.
                    Application.Current.Properties["Entitlements"] = null;
                    Application.Current.Properties["TempLesseeAndAcountList"] = null;
                    isEditDriverInfo = true;
                    NavigationService.Navigate<ManageProfileViewModel, ManageProfileModel>(new ManageProfileModel() { IsFromRoadSideAssistance = true });
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Set just before leaving for the profile editor and cleared after the reload in
        /// ViewAppeared, so the database is read again only on that one return.
        /// </summary>
        bool isEditDriverInfo = false;
        /// <summary>
        /// Copies the possibly edited user record back into Model; IsEnabled and IsVisibleUserInfo
        /// are left as Prepare set them.
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            if (isEditDriverInfo)
            {
                var userInformation = userDatabaseMethods.GetUserInfo();
                if (userInformation != null)
                {
                    Model.FirstName = userInformation?.FirstName;
                    Model.LastName = userInformation?.LastName;
                    Model.DriverName = userInformation?.FirstName + " " + userInformation?.LastName;
                    Model.BusinessName = userInformation?.UserBusinessName;
                    Model.UserEmail = Model.DriverMailId = userInformation?.Email;
                    Model.UserCellPhone = Model.PhoneNumber = userInformation?.PhoneNumber;
                    Model.ShowBusinessName = !string.IsNullOrEmpty(Model.BusinessName);
                }
                Model.ShowBusinessName = !string.IsNullOrEmpty(Model.BusinessName);
                isEditDriverInfo = false;
            }
        }
        public IMvxCommand DeleteCommand => deleteCommand = deleteCommand ?? new MvxCommand(DeleteCall);
        public IMvxAsyncCommand SubmitCommand => submitCommand = submitCommand ?? new MvxAsyncCommand(SubmitAsync);

        /// <summary>
        /// Bundle values are tested in a fixed order (Login, Authenticated, SkipLogin), and only
        /// the first match acts; only "Authenticated" also runs OnLoginAction. The base
        /// implementation runs after the overlay state is set.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var bundleValue = state.Data.Values;
            if (bundleValue.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (bundleValue.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (bundleValue.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }

        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        public IMvxCommand EditDriverInfo => editDriverInfo = editDriverInfo ?? new MvxCommand(EditDriverInformation);
        /// <summary>
        /// In the expedited registration flow, delete moves on to location search and clears the
        /// flag, so a later delete closes this screen instead; otherwise this view model is closed.
        /// </summary>
        private async void DeleteCall()
        {
            if (App.IsFromExpeditedRegistration)
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType()
                    != typeof(LocationSearchViewModel)) NavigationService.Navigate<LocationSearchViewModel>();
                App.IsFromExpeditedRegistration = false;
            }
            else
            {
                await NavigationService.Close(this);
            }
        }

        #region Field Validations
        /// <summary>
        /// Only sets the error text; the checks run in order empty, longer than 50, then the
        /// registration service check, where true means invalid. When none match, FirstNameError
        /// keeps whatever it held before.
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

        /// <summary>
        /// Same order of checks as FirstNameValidation, applied to the last name and LastNameError.
        /// </summary>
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
        /// Strips every "+1", then plus signs, brackets, hyphens and spaces, and drops a leading 1
        /// only when more than 10 characters remain. The result must be exactly ten digits.
        /// Example: "+1 (555) 123-4567" becomes "5551234567" and passes; "1-555-123-4567" becomes
        /// "15551234567", loses the 1 and passes; null or empty returns false.
        /// </summary>
        public bool PhoneNumbervalidationWithoutCodeArea(string number)
        {
            if (!string.IsNullOrEmpty(number))
            {
                var countryCodes = new List<string> { "+1" };
                number = countryCodes.Aggregate(number, (current, country) => current.Replace(country, ""));
                Regex regEx1 = new Regex("[+]|[ + ]|[(]|[)]|[-]|[ - ]|[ ( ]|[ ) ]");
                number = regEx1.Replace(number, "");
                if (number.StartsWith("1") && number.Length > 10)
                {
                    number = number.Remove(0, 1);
                }
            }
            return number != null && Regex.IsMatch(number, @"^(\d{3})(\d{3})(\d{4})$");

        }

        public bool EmailUiValidation(string email)
        {
            bool isValid = false;

            if (!string.IsNullOrEmpty(email))
            {
                if (Regex.IsMatch(email.Trim(), @"^([a-zA-Z_])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$"))
                {
                    isValid = true;
                }
            }
            return isValid;

        }

        /// <summary>
        /// Typing in the email field clears the red state on both the email and phone borders.
        /// </summary>
        internal void UserEmailTextChanged(object sender, TextChangedEventArgs e)
            => Model.CellPhoneBordercolor = Model.EmailBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();

        internal void UserEmailFocused(object sender, FocusEventArgs e) { }

        /// <summary>
        /// An empty email is not flagged here. When the email is accepted, its error is hidden, and
        /// the phone error stays visible only if the phone field still has text.
        /// </summary>
        internal void UserEmailUnfocused(object sender, FocusEventArgs e)
        {
            if (!EmailUiValidation(Model.UserEmail) && !string.IsNullOrEmpty(Model.UserEmail))
            {
                Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                Model.IsEmailErrorVisible = true;
                Model.EmailError = ResourceFile.InvalidEmailFormat;
            }
            else
            {
                Model.IsEmailErrorVisible = false;
                Model.IsCellPhoneErrorVisible = Model.IsCellPhoneErrorVisible && !string.IsNullOrEmpty(Model.UserCellPhone);
            }
        }

        public void UserPhoneNumberTextChanged(object sender, TextChangedEventArgs e)
            => Model.CellPhoneBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();

        public void UserPhoneNumberFocused(object sender, FocusEventArgs e) { }

        /// <summary>
        /// Mirrors UserEmailUnfocused: an empty phone is not flagged, and a valid one hides the
        /// phone error and keeps the email error only if the email field still has text.
        /// </summary>
        public void UserPhoneNumberUnfocused(object sender, FocusEventArgs e)
        {
            if (!PhoneNumbervalidationWithoutCodeArea(Model.UserCellPhone) && !string.IsNullOrEmpty(Model.UserCellPhone))
            {
                Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                Model.IsCellPhoneErrorVisible = true;
                Model.CellPhoneError = ResourceFile.PhoneNumberError;
            }
            else
            {
                Model.IsCellPhoneErrorVisible = false;
                Model.IsEmailErrorVisible = Model.IsEmailErrorVisible && !string.IsNullOrEmpty(Model.UserEmail);
            }
        }

        /// <summary>
        /// Runs on each keystroke and removes only the last character, which undoes the character
        /// just typed when the name exceeds 50 characters or breaks the pattern. Example: "Jo1"
        /// becomes "Jo", and "Jo  " becomes "Jo ". A null FirstName throws on Length, which is
        /// reported and shown as an internal error alert.
        /// </summary>
        public void UserFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.ShowBusyIndicator = false;
            try
            {
                RemoveErrorValidation();

                if (Model.FirstName.Length > 50)
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);

                // The pattern accepts letters, whitespace and the '|' character inside the class;
                // the Contains checks then reject pipes, underscores, double spaces and the listed
                // punctuation pairs.
                if (!Regex.IsMatch(Model.FirstName, @"^[a-z|A-Z|\s]*$") ||
                    Model.FirstName.Contains("''") || Model.FirstName.Contains(@"--") || Model.FirstName.Contains(@",,") ||
                    Model.FirstName.Contains("',") || Model.FirstName.Contains("'-") || Model.FirstName.Contains(@",'") ||
                    Model.FirstName.Contains(@",-") || Model.FirstName.Contains(@"-'") || Model.FirstName.Contains(@"-,") ||
                    Model.FirstName == "'" || Model.FirstName == "," || Model.FirstName == "-" || Model.FirstName == " " ||
                    Model.FirstName.Contains(@"  ") || Model.FirstName.Contains(@"_") || Model.FirstName.Contains(@"|"))
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Same per-keystroke trimming as the first name, but the pattern also allows an
        /// apostrophe. Example: "O'Neil" stays, while "O''" is cut back to "O'".
        /// </summary>
        public void UserLastNameTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.ShowBusyIndicator = false;
            try
            {
                RemoveErrorValidation();

                if (Model.LastName.Length > 50)
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);


                if (!Regex.IsMatch(Model.LastName, @"^[a-z|A-Z|\s|\']*$") ||
                    Model.LastName.Contains("''") || Model.LastName.Contains(@"--") || Model.LastName.Contains(@",,") ||
                    Model.LastName.Contains("',") || Model.LastName.Contains("'-") || Model.LastName.Contains(@",'") ||
                    Model.LastName.Contains(@",-") || Model.LastName.Contains(@"-'") || Model.LastName.Contains(@"-,") ||
                    Model.LastName == "'" || Model.LastName == "," || Model.LastName == "-" || Model.LastName == " " ||
                    Model.LastName.Contains(@"  ") || Model.LastName.Contains(@"_") || Model.LastName.Contains(@"|"))
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Resets only the name fields' borders and error labels; email and phone errors are left
        /// as they are.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void RemoveErrorValidation()
        {
            Model.FirstNameBordercolor = Model.LastNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            Model.IsFirstNameErrorVisible = Model.IsLastNameErrorVisible = false;
        }
        #endregion
        /// <summary>
        /// Example: a screen height of 900 gives 900 × 0.46 = 414, while 700 gives 700 × 0.36 =
        /// 252.
        /// </summary>
        public double MapRowHeight => (BaseContentPage.screenHeight >= 810) ? BaseContentPage.screenHeight * 0.46 : BaseContentPage.screenHeight * 0.36;

        /// <summary>
        /// Validation stops at the first failing field, so at most one error is raised per tap. The
        /// checks run in order: first name, last name, missing phone, email format, then phone
        /// format. Only when all pass are the details saved and sent.
        /// </summary>
        private async Task SubmitAsync()
        {
            try
            {
                // Starting from the stored record keeps its other fields, such as transactionId,
                // when it is saved again; a new UserInformation is used when nothing is stored.
                UserInformation userData = userDatabaseMethods.GetUserInfo() ?? new UserInformation();
                if (string.IsNullOrEmpty(Model.FirstName) || Model.FirstName.Length > 50 || userRegistration.FirstNamevalidation(Model.FirstName))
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
                else if (string.IsNullOrEmpty(Model.UserCellPhone))
                {
                    Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.IsCellPhoneErrorVisible = true;
                    Model.CellPhoneError = ResourceFile.PhoneNumberError;
                }
                else if (!string.IsNullOrEmpty(Model.UserEmail) && !EmailUiValidation(Model.UserEmail))
                {
                    Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.IsEmailErrorVisible = true;
                    Model.EmailError = ResourceFile.InvalidEmailFormat;
                }
                else if (!string.IsNullOrEmpty(Model.UserCellPhone) && !PhoneNumbervalidationWithoutCodeArea(Model.UserCellPhone))
                {
                    Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                    Model.IsCellPhoneErrorVisible = true;
                    Model.CellPhoneError = ResourceFile.PhoneNumberError;
                }
                else
                {
                    userData.FirstName = Model.FirstName;
                    userData.LastName = Model.LastName;
                    userData.PhoneNumber = Model.UserCellPhone ?? string.Empty;
                    userData.Email = Model.UserEmail ?? string.Empty;
                    userDatabaseMethods.SaveUserInfo(userData);
                    // A record with a transactionId already filled the summary in Prepare, so only
                    // records without one refresh it here.
                    if (string.IsNullOrEmpty(userData.transactionId))
                    {
                        Model.DriverName = userData?.FirstName + " " + userData?.LastName;
                        Model.UserEmail = Model.DriverMailId = userData?.Email;
                        Model.UserCellPhone = Model.PhoneNumber = userData?.PhoneNumber;
                    }

                    // The side-menu gesture is turned off for the duration of the request; the
                    // catch block turns it back on.
                    EnableMasterDetailPageGesture(false);
                    if (Connectivity.IsConnected)
                    {
                        Model.ShowBusyIndicator = true;
                        // Coordinates are sent as strings, latitude first and longitude second.
                        var locations = new string[] { Model.Latitude.ToString(), Model.Longitude.ToString() };
                        var result = await unitDetailsService.SubmitDriverDetails(locations, Model.FaultyUnit, Model.NonFaultyUnits);
                        // A null result or an empty case list is treated as a failed request and
                        // shows the network error alert.
                        if (result?.caseNumbers != null && result?.caseNumbers.Count > 0)
                        {
                            // Case numbers are appended to CaseId with ", " between them. Example:
                            // an empty CaseId and cases "A1", "B2" give "A1, B2"; a CaseId already
                            // set is extended rather than replaced.
                            foreach (var item in result?.caseNumbers)
                                if (string.IsNullOrEmpty(Model.CaseId)) Model.CaseId = item;
                                else Model.CaseId = Model.CaseId + ", " + item;

                            // Navigates only when the app exists and the top page is not already
                            // the confirmation page; a null navigation falls through both null
                            // checks and still navigates. The busy indicator is left on in this
                            // path.
                            if (Application.Current != null && (navigation?.NavigationStack == null || navigation?.NavigationStack?.Count != 0)
                                && navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(RoadsideAssistanceConfirmation))
                                NavigationService.Navigate<RoadsideAssistanceConfirmationViewModel, RoadsideAssistanceModel>(Model);
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            Application.Current?.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                        }
                    }
                    else
                    {
                        // Without connectivity the request is skipped and the InternalError text
                        // is shown rather than the network error.
                        Model.ShowBusyIndicator = false;
                        Application.Current?.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.InternalError, ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception ex)
            {
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Runs on the UI thread because it touches the map control. It moves the map to a circle
        /// of Constants.EditLocationMapRadius miles around Model's coordinates and replaces the pin
        /// list with that single point.
        /// </summary>
        public void SetLocationMap()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                Model.LocationMap.MoveToRegion((Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(new Xamarin.Forms.Maps.Position(Model.Latitude,
                    Model.Longitude), Xamarin.Forms.Maps.Distance.FromMiles(Constants.EditLocationMapRadius))));
                Model.MapPageModels?.Clear();
                Model.MapPageModels.Add(new Models.MapCoordinates() { latitudes = Model.Latitude, longitudes = Model.Longitude });
            });
        }
    }
}
