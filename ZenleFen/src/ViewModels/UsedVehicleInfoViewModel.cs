/*
 * Drives a used-vehicle detail page: it opens the vehicle's full-details and AMVIC web pages,
 * dials the sales line, and runs an express-interest form that it validates and sends through
 * IUsedVehicleApi. Prepare stores the navigation parameter as Model and hooks LoginSucess to
 * OnLoginAction, which ReloadFromBundle fires when the returned bundle reports "Authenticated".
 * Opening the form clears it, then prefills it from the user profile. Entry-field handlers filter
 * each keystroke, and the phone handler builds a "+1 ddd-ddd-dddd" mask using the phoneString and
 * isRemoved fields. Submit either moves to the date/time step or validates the fields in a fixed
 * order and posts an ExpressInterest.
 */
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZalvoLix.Location.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using MvvmCross.Commands;
using ZenleFen.ServiceModels;
using XamForms.Controls;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZenleFen.DBModels;
using ZenleFen.Services;
using ZenleFen.ApiServiceModel;
using Plugin.Connectivity;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Every command and handler below reads or writes Model, which Prepare assigns from the
    /// navigation parameter, so they depend on Prepare having run first.
    /// </summary>
    public class UsedVehicleInfoViewModel : BaseViewModel<UsedVehicleInfoModel>
    {
        public IMvxNavigationService NavigationService;
        private IDialog dialog;
        private readonly IUsedVehicleApi _usedVehicle;
        /// <summary>
        /// Built in the constructor from the same navigation service; LoginSucess uses it to open
        /// schedule service when App.IsSchduleService is set.
        /// </summary>
        private NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        private IMvxCommand deleteCommand;
        private IMvxCommand viewfulldetailsCommand;
        private IMvxCommand expressinterestCommand;
        private IMvxCommand closeCommand;
        private IMvxCommand submitCommand;
        private IMvxCommand appointmentcheckCommand;
        private IMvxCommand callusCommand;
        private IMvxCommand callforpricingCommand;
        private IMvxCommand viewAMVICCommand;
        private GetUserProfile userProfile;
        /// <summary>
        /// Length of PhoneNumber after the previous phone text-change pass; a longer current text
        /// means the user typed, so dashes are inserted only on growth and never while deleting.
        /// </summary>
        private int phoneString = 0;
        /// <summary>
        /// When true, the phone handler skips dash insertion even while the text grows.
        /// </summary>
        private bool isRemoved = false;

        /// <summary>
        /// The navigation service goes both to the base class and to the public field, and it also
        /// seeds the schedule-service helper.
        /// </summary>
        public UsedVehicleInfoViewModel(IDialog dialog, IUsedVehicleApi usedVehicle, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            _usedVehicle = usedVehicle;
            this.dialog = dialog;
            NavigationService = navigationService;
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
        }
        /// <summary>
        /// Each command is created on first read and then cached, so bindings that read the
        /// property more than once get the same instance.
        /// </summary>
        public IMvxCommand DeleteCommand
        {
            get
            {
                deleteCommand = deleteCommand ?? new MvxCommand(DeleteCall);
                return deleteCommand;
            }
        }
        public IMvxCommand ViewFullDetailsCommand
        {
            get
            {
                viewfulldetailsCommand = viewfulldetailsCommand ?? new MvxCommand(ViewFullDetails);
                return viewfulldetailsCommand;
            }
        }
        public IMvxCommand ExpressInterestCommand
        {
            get
            {
                expressinterestCommand = expressinterestCommand ?? new MvxCommand(ShowExpressInterest);
                return expressinterestCommand;
            }
        }
        public IMvxCommand CloseCommand
        {
            get
            {
                closeCommand = closeCommand ?? new MvxCommand(HideExpressInterest);
                return closeCommand;
            }
        }
        public IMvxCommand SubmitCommand
        {
            get
            {
                submitCommand = submitCommand ?? new MvxCommand(NextOrSubmitClicked);
                return submitCommand;
            }
        }
        public IMvxCommand AppointmentCheckCommand
        {
            get
            {
                appointmentcheckCommand = appointmentcheckCommand ?? new MvxCommand(AppointmentCheckClicked);
                return appointmentcheckCommand;
            }
        }
        /// <summary>
        /// Same lazy cache as above, in expression-bodied form.
        /// </summary>
        public IMvxCommand CallUsCommand => callusCommand ?? (callusCommand = new MvxCommand(CallUVSAssistance));

        public IMvxCommand CallForPricingCommand => callforpricingCommand ?? (callforpricingCommand = new MvxCommand(CallForPricingUVSAssistance));

        public IMvxCommand ViewAMVICCommand => viewAMVICCommand ?? (viewAMVICCommand = new MvxCommand(ViewAMVIC));

        public override void ViewAppearing()
        {
            base.ViewAppearing();
        }
        /// <summary>
        /// Matches on the bundle's values, not its keys, and the first match wins in the order
        /// Login, Authenticated, SkipLogin; only "Authenticated" also runs OnLoginAction, which
        /// Prepare wired to LoginSucess.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var mylist = state.Data.Values;
            if (mylist.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (mylist.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (mylist.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Two-step submit: with the appointment box ticked, the date/time view hidden, the button
        /// showing ResourceFile.Next and valid data, the first press only swaps to the date/time
        /// view; any other press validates again and, if valid, sends the request.
        /// </summary>
        async void NextOrSubmitClicked()
        {
            // IsValidDataForExpressInterest sits last in the && chain, so it runs here only when
            // the first three checks pass; if this branch is not taken, the else branch validates
            // again and marks any faulty field.
            if (Model.IsAppointmentCheckImageSelected == true && Model.IsExpressInterestDateTimeviewVisible == false && Model.NextButtonText == ResourceFile.Next && IsValidDataForExpressInterest() == true)
            {
                Model.IsExpressInterestDateTimeviewVisible = true;
                Model.IsExpressInterestlayoutVisible = false;
            }
            else
            {
                if (IsValidDataForExpressInterest() == true)
                {
                    try
                    {
                        // When offline, no request is built; the busy indicator is cleared and a
                        // network alert is shown.
                        if (Utils.Connectivity.IsConnected)
                        {
                            Model.ShowBusyIndicator = true;
                            // Contact fields come from the form, and vehicle and location
                            // identifiers come from CurrentUsedVehicleDetails; VehicleNumber is
                            // turned into a string for the request.
                            ExpressInterest expressInterest = new ExpressInterest
                            {
                                FirstName = Model.FirstName,
                                LastName = Model.LastName,
                                Email = Model.EmailAddress,
                                Phone = Model.PhoneNumber,
                                VehicleNumber = Model.CurrentUsedVehicleDetails.VehicleNumber.ToString(),
                                UTCLocationCode = Model.CurrentUsedVehicleDetails.SalesLocationCode,
                                StateCode = Model.CurrentUsedVehicleDetails.SalesState,
                            };

                            // Maps the selected enum value to its display text; Select leaves
                            // HowSoon unset, but validation rejects Select before control reaches
                            // here.
                            if (Model.HowSoonType == (int)HowSoonType.ThirtyDaysOrLess)
                                expressInterest.HowSoon = ResourceFile.ThirtyDaysOrLess;
                            else if (Model.HowSoonType == (int)HowSoonType.ThrityOneToSixtyDays)
                                expressInterest.HowSoon = ResourceFile.ThrityOneToSixtyDays;
                            else if (Model.HowSoonType == (int)HowSoonType.SixtyOneToNintyDays)
                                expressInterest.HowSoon = ResourceFile.SixtyOneToNintyDays;
                            else if (Model.HowSoonType == (int)HowSoonType.NintyDaysOrMore)
                                expressInterest.HowSoon = ResourceFile.NintyDaysOrMore;

                            // Date and time are attached only when an appointment is requested;
                            // RequestAppointment carries the same flag either way.
                            if (Model.IsAppointmentCheckImageSelected == true)
                            {
                                expressInterest.AppointmentDate = Model.SelectedDate;
                                expressInterest.AppointmentTime = Model.SelectedTime;
                            }
                            expressInterest.RequestAppointment = Model.IsAppointmentCheckImageSelected;
                            expressInterest.Comments = Model.AdditionalComments;
                            // Both form panels are hidden before the await, so the form is gone
                            // while the busy indicator shows during the request.
                            Model.IsExpressInterestDateTimeviewVisible = false;
                            Model.IsExpressInterestlayoutVisible = false;
                            string Status = await _usedVehicle.SendExpressInterest(expressInterest);
                            // Only a status equal to ResourceFile.SuccessReturnStatus counts as
                            // success; null, empty or any other text leads to the internal-error
                            // alert.
                            if (!string.IsNullOrEmpty(Status) && Status == ResourceFile.SuccessReturnStatus)
                            {
                                Model.ShowBusyIndicator = false;
                                dialog.Alert(ResourceFile.ExpressInterestSuccessMessage, ResourceFile.SuccessText, ResourceFile.AlertOkText);
                            }
                            else
                            {
                                Model.ShowBusyIndicator = false;
                                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception from building or sending the request clears the busy
                        // indicator, is reported, and is shown as an internal error.
                        Model.ShowBusyIndicator = false;
                        ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                        ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
            }
        }

        /// <summary>
        /// Checks fields in the order first name, last name, email, phone presence, phone format,
        /// how-soon, and stops at the first failure; only that field gets a red border and a
        /// visible error, and true is returned only when every check passes.
        /// </summary>
        private bool IsValidDataForExpressInterest()
        {
            // The *validation helpers return true for bad input; for example "Ann2" fails the
            // letters-and-spaces pattern, so FirstNamevalidation returns true and this branch
            // marks the field.
            if (string.IsNullOrEmpty(Model.FirstName) || Model.FirstName.Length > 50 || (FirstNamevalidation(Model.FirstName) == true))
            {
                Model.FirstNameBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                // FirstNameValidation sets a message only for the empty and over-50 cases; a name
                // that fails just the pattern keeps whatever FirstNameError already holds.
                FirstNameValidation(Model.FirstName);
                Model.IsFirstNameErrorVisible = true;
                // Scrolls to the top so the error is visible; the scroll is not awaited, and the
                // phone-format and how-soon failures below do not scroll.
                Model.CustomScroll.ScrollToAsync(0, 0, true);
                return false;
            }
            else if (string.IsNullOrEmpty(Model.LastName) || Model.LastName.Length > 50 || LastNameUIValidation(Model.LastName) == true)
            {
                Model.LastNameBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                LastNameValidation(Model.LastName);
                Model.IsLastNameErrorVisible = true;
                Model.CustomScroll.ScrollToAsync(0, 0, true);
                return false;
            }
            else if (string.IsNullOrEmpty(Model.EmailAddress) || Model.EmailAddress.Length > 50 || EmailUIvalidation(Model.EmailAddress))
            {
                Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                EmailValidation(Model.EmailAddress);
                Model.IsEmailErrorVisible = true;
                Model.CustomScroll.ScrollToAsync(0, 0, true);
                return false;
            }
            else if (string.IsNullOrEmpty(Model.PhoneNumber))
            {
                Model.PhoneNumberBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                Model.PhoneNumberError = ResourceFile.MissingMandatoryField;
                Model.IsPhoneErrorVisible = true;
                Model.CustomScroll.ScrollToAsync(0, 0, true);
                return false;
            }
            else if (PhoneNumbervalidation(Model.PhoneNumber) == true)
            {
                Model.PhoneNumberBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                Model.PhoneNumberError = ResourceFile.PhoneNumberError;
                Model.IsPhoneErrorVisible = true;
                return false;
            }
            else if (Model.HowSoonType == (int)HowSoonType.Select)
            {
                Model.HowSoonBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                Model.HowSoonError = ResourceFile.ExpressInterestHowSoonError;
                Model.IsHowSoonErrorVisible = true;
                return false;
            }
            return true;
        }


        /// <summary>
        /// Runs through OnLoginAction after an authenticated return; setting IsLoginInthisPage
        /// makes DeleteCall navigate to location search instead of closing panels or the page.
        /// </summary>
        public void LoginSucess()
        {
            try
            {
                if (App.IsSchduleService)
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();

                Model.IsLoginInthisPage = true;
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Back/close steps through layers: after an in-page login it goes to location search;
        /// otherwise the date/time view returns to the form with the appointment unticked, the form
        /// is hidden, and only when neither panel is open is the page closed.
        /// </summary>
        private void DeleteCall()
        {
            if (Model.IsLoginInthisPage)
            {
                NavigateLocationSearch();
            }
            else
            {
                if (Model.IsExpressInterestDateTimeviewVisible == true)
                {
                    Model.IsExpressInterestDateTimeviewVisible = false;
                    Model.IsExpressInterestlayoutVisible = true;
                    Model.AppointmentCheckImage = "CheckboxUnselected.png";
                    Model.IsAppointmentCheckImageSelected = false;
                }
                else if (Model.IsExpressInterestlayoutVisible == true)
                {
                    Model.IsExpressInterestlayoutVisible = false;
                }
                else
                    NavigationService.Close(this);
            }
        }
        [ExcludeFromCodeCoverage]
        private void NavigateLocationSearch()
        {
            NavigationService.Navigate<LocationSearchViewModel>();
        }
        /// <summary>
        /// The URL is UsedtrucksURL + FullDetailsUriPath + FullVehicleDetailsUrl, where Prepare set
        /// FullVehicleDetailsUrl to the vehicle number; the launch is not awaited.
        /// </summary>
        private void ViewFullDetails()
        {
            if (ViewModelLocator.AnalyticsService != null)
                ViewModelLocator.AnalyticsService.TrackEventInformation("UVS", "UVS_Action", "UVS_Action_UVSView_Action_SiteFullVehicleInfo", 1);
            string urlString = ResourceFile.UsedtrucksURL + ResourceFile.FullDetailsUriPath + Model.FullVehicleDetailsUrl;
            Launcher.TryOpenAsync(new Uri(urlString));
        }

        /// <summary>
        /// Fields are cleared and borders reset before the profile fetch, so the UserProfile
        /// setter's prefill is not wiped; the form is shown only after the fetch completes or
        /// fails.
        /// </summary>
        private async void ShowExpressInterest()
        {
            Model.ShowBusyIndicator = true;
            ClearData();
            MakeBorderWhite();
            await GetUserProfile();
            if (ViewModelLocator.AnalyticsService != null)
                ViewModelLocator.AnalyticsService.TrackEventInformation("UVS", "UVS_Action", "UVS_Action_UVSView_Action_ExpressInterest", 1);
            Model.IsExpressInterestlayoutVisible = true;
            Model.ShowBusyIndicator = false;
        }
        private void HideExpressInterest()
        {
            Model.IsExpressInterestlayoutVisible = false;
        }
        /// <summary>
        /// Resets all five borders and hides all five error labels at once; the text handlers call
        /// this on every keystroke, so editing any field clears every error. Nothing happens while
        /// Application.Current is null.
        /// </summary>
        public void MakeBorderWhite()
        {
            if (Application.Current != null)
            {
                Model.FirstNameBordercolor = Model.LastNameBordercolor = Model.EmailBordercolor = Model.PhoneNumberBordercolor = Model.HowSoonBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                Model.IsFirstNameErrorVisible = Model.IsLastNameErrorVisible = Model.IsEmailErrorVisible = Model.IsPhoneErrorVisible = Model.IsHowSoonErrorVisible = false;
            }
        }
        /// <summary>
        /// Empties every input and error text, returns how-soon to the Select placeholder, and
        /// unticks the appointment box with its image.
        /// </summary>
        private void ClearData()
        {
            Model.FirstName = Model.FirstNameError = Model.LastName = Model.LastNameError = Model.EmailAddress = Model.EmailError = Model.PhoneNumber = Model.PhoneNumberError = Model.AdditionalComments = Model.HowSoonError = string.Empty;
            Model.HowSoonType = (int)HowSoonType.Select;
            Model.IsAppointmentCheckImageSelected = false;
            Model.AppointmentCheckImage = "CheckboxUnselected.png";
        }
        /// <summary>
        /// Toggles the appointment flag and keeps the checkbox image in step with it.
        /// </summary>
        private void AppointmentCheckClicked()
        {
            if (Model.IsAppointmentCheckImageSelected == true)
            {
                Model.IsAppointmentCheckImageSelected = false;
                Model.AppointmentCheckImage = "CheckboxUnselected.png";
            }
            else
            {
                Model.IsAppointmentCheckImageSelected = true;
                Model.AppointmentCheckImage = "CheckboxSelected.png";
            }
        }
        /// <summary>
        /// Builds 36 quarter-hour slots starting at 08:00, so the list runs from 08:00 AM to 04:45
        /// PM (8 h + 35 × 15 min); the AM/PM text follows the current culture.
        /// </summary>
        public void GetAvailableTimeSlots(DateTime date)
        {
            var timeSlots = Enumerable.Range(0, 36).Select(i =>
            DateTime.Today.AddHours(8).AddMinutes(i * 15).ToString("hh:mm tt")).ToList();
            Model.AvailableTimeSlotesBasedOnDate = new ObservableCollection<string>(timeSlots);
        }

        /// <summary>
        /// Picks the message text only; the checks that decide a field is invalid live in
        /// IsValidDataForExpressInterest.
        /// </summary>
        public void FirstNameValidation(string firstName)
        {
            if (string.IsNullOrEmpty(firstName))
                Model.FirstNameError = ResourceFile.MissingMandatoryField;
            else if (firstName.Length > 50)
                Model.FirstNameError = ResourceFile.FirstNameError;
        }
        public void LastNameValidation(string lastName)
        {
            if (string.IsNullOrEmpty(lastName))
                Model.LastNameError = ResourceFile.MissingMandatoryField;
            else if (lastName.Length > 50)
                Model.LastNameError = ResourceFile.LastNameError;
        }
        public void EmailValidation(string email)
        {
            if (string.IsNullOrEmpty(email))
                Model.EmailError = ResourceFile.MissingMandatoryField;
            else if (email.Length > 50)
                Model.EmailError = ResourceFile.EmailError;
        }
        /// <summary>
        /// After each edit, it clears errors, trims one character if the text passed 50, then drops
        /// the last character when the text breaks the allowed set. For example, "Jo3" becomes
        /// "Jo". A null FirstName throws on Length and ends in the catch.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UserFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                MakeBorderWhite();

                if (Model.FirstName.Length > 50)
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);

                // Inside a character class '|' is a literal, so the regex alone would accept it;
                // the explicit Contains("|") check is what rejects it.
                if (!Regex.IsMatch(Model.FirstName, "^[a-z|A-Z|\\s]*$")
                    || Model.FirstName.Contains("''") || Model.FirstName.Contains("--") || Model.FirstName.Contains(",,")
                    || Model.FirstName.Contains("',") || Model.FirstName.Contains("'-") || Model.FirstName.Contains(",'") || Model.FirstName.Contains(",-") || Model.FirstName.Contains("-'") || Model.FirstName.Contains("-,")
                    || Model.FirstName == "'" || Model.FirstName == "," || Model.FirstName == "-" || Model.FirstName == " " || Model.FirstName.Contains("  ")
                    || Model.FirstName.Contains("_") || Model.FirstName.Contains("|"))
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Same filtering as the first-name handler, but the pattern also admits an apostrophe, so
        /// "O'Neil" stays while "O''" loses its last character through the doubled-apostrophe check
        /// and becomes "O'".
        /// </summary>
        public void UserLastNameTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                MakeBorderWhite();

                if (Model.LastName.Length > 50)
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);

                if (!Regex.IsMatch(Model.LastName, "^[a-z|A-Z|\\s|\\']*$")
                    || Model.LastName.Contains("''") || Model.LastName.Contains("--") || Model.LastName.Contains(",,")
                    || Model.LastName.Contains("',") || Model.LastName.Contains("'-") || Model.LastName.Contains(",'") || Model.LastName.Contains(",-") || Model.LastName.Contains("-'") || Model.LastName.Contains("-,")
                    || Model.LastName == "'" || Model.LastName == "," || Model.LastName == "-" || Model.LastName == " " || Model.LastName.Contains("  ")
                    || Model.LastName.Contains("_") || Model.LastName.Contains("|"))
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Allows letters, digits, '@', '.', '-' and '_'; a lone '.', '-', '_' or '@' is rejected,
        /// and a second '@' is removed, so "a@b@" becomes "a@b".
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UserEmailTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                MakeBorderWhite();

                if (Model.EmailAddress.Length > 50)
                    Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);

                if (!Regex.IsMatch(Model.EmailAddress, @"^[a-z|A-Z|\d|\@|\.|\-|_]*$")
                    || Model.EmailAddress == "." || Model.EmailAddress == "-" || Model.EmailAddress == "_" || Model.EmailAddress == "@" || Model.EmailAddress.Contains("|"))
                {
                    // Guards Remove against an empty string, where Length - 1 would be -1.
                    if (Model.EmailAddress.Length > 0)
                        Model.EmailAddress = Model.EmailAddress.Remove(Model.EmailAddress.Length - 1);
                }
                else
                {
                    char[] emailArray = Model.EmailAddress.ToCharArray();
                    int count = 0;
                    foreach (char characters in emailArray)
                    {
                        if (characters.ToString() == "@")
                        {
                            count++;
                        }
                    }
                    if (count > 1)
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
            try
            {
                if (!string.IsNullOrEmpty(Model.EmailAddress))
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(Model.EmailAddress.Trim(), @"^([a-zA-Z_])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$"))
                    {
                        Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
                        Model.EmailError = ResourceFile.InvalidEmailFormat;
                        Model.IsEmailErrorVisible = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        [ExcludeFromCodeCoverage]
        internal void UserEmailFocused(object sender, FocusEventArgs e)
        {

        }
        /// <summary>
        /// Masks input to "+1 ddd-ddd-dddd", 15 characters. Traced on growth: "+1 123" (6) becomes
        /// "+1 123-"; a 7th char typed past the dash spot, as in "+1 1234", becomes "+1 123-4"; the
        /// same happens at 10 and 11 for the second dash.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberTextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                MakeBorderWhite();
                // While focused, text shorter than 3 is reset to the "+1 " prefix, so the prefix
                // cannot be deleted.
                if (Model.IsFocused == true && Model.PhoneNumber.Length < 3)
                    Model.PhoneNumber = "+1 ";

                // Any '.' drops the last character, on the basis that the dot was the character
                // just typed.
                if (Model.PhoneNumber.Contains("."))
                    Model.PhoneNumber = Model.PhoneNumber.Remove(Model.PhoneNumber.Length - 1);

                // Over 15 characters, one is trimmed, and phoneString is not updated in this
                // branch.
                if (Model.PhoneNumber.Length > 15)
                    Model.PhoneNumber = Model.PhoneNumber.Remove(Model.PhoneNumber.Length - 1);
                else
                {
                    if (phoneString < Model.PhoneNumber.Length)
                    {
                        if (!isRemoved)
                        {
                            if (Model.PhoneNumber.Length == 6)
                                Model.PhoneNumber = Model.PhoneNumber + "-";
                            else if (Model.PhoneNumber.Length == 7)
                            {
                                string lastString = (Model.PhoneNumber).Substring(6, 1);
                                if (lastString != "-")
                                {
                                    string s1 = (Model.PhoneNumber).Remove(6, 1);
                                    Model.PhoneNumber = s1 + '-' + lastString;
                                }
                            }
                            else if (Model.PhoneNumber.Length == 10)
                                Model.PhoneNumber = Model.PhoneNumber + "-";
                            else if (Model.PhoneNumber.Length == 11)
                            {
                                string lastString = (Model.PhoneNumber).Substring(10, 1);
                                if (lastString != "-")
                                {
                                    string s1 = (Model.PhoneNumber).Remove(10, 1);
                                    Model.PhoneNumber = s1 + '-' + lastString;
                                }
                            }
                        }
                    }
                    // Recorded after any dash insertion, so the next pass compares against the
                    // masked length.
                    phoneString = Model.PhoneNumber.Length;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// A bare prefix is cleared and IsFocused is reset, so the next text change does not re-add
        /// "+1 "; a single leftover character is cleared too.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberUnfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Model.PhoneNumber == "+1 " || Model.PhoneNumber == "+1")
                {
                    Model.PhoneNumber = string.Empty; Model.IsFocused = false;
                }
                if (Model.PhoneNumber.Length == 1 || Model.PhoneNumber == "+1")
                    Model.PhoneNumber = string.Empty;
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Marks the field focused, whitens its border, and seeds the "+1 " prefix when empty so
        /// typing starts after it.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void UserPhoneNumberFocused(object sender, FocusEventArgs e)
        {
            try
            {
                Model.IsFocused = true;
                Model.phoneNumberBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                if (string.IsNullOrEmpty(Model.PhoneNumber))
                    Model.PhoneNumber = "+1 ";
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Returns true when the number is invalid; only the exact form "+1 123-456-7890" yields
        /// false.
        /// </summary>
        public bool PhoneNumbervalidation(string number)
        {
            bool validation = !Regex.IsMatch(number, @"^\+(1)(\s)(\d{3})-(\d{3})-(\d{4})$");
            return validation;
        }
        /// <summary>
        /// Inverted result: true means invalid, including null or empty; false only for one or more
        /// letters or whitespace characters.
        /// </summary>
        public bool FirstNamevalidation(string fName)
        {
            bool validation = true;
            if (!string.IsNullOrEmpty(fName))
            {
                if (Regex.IsMatch(fName, @"^[a-zA-Z\s]{1,}$"))
                {
                    validation = false;
                }
            }
            return validation;
        }
        /// <summary>
        /// Same inverted rule as FirstNamevalidation, with the apostrophe also allowed.
        /// </summary>
        public bool LastNameUIValidation(string lName)
        {
            bool validation = true;
            if (!string.IsNullOrEmpty(lName))
            {
                if (Regex.IsMatch(lName, @"^[a-zA-Z'\s]{1,}$"))
                {
                    validation = false;
                }
            }
            return validation;

        }
        /// <summary>
        /// Same pattern as UserEmailUnfocused on the trimmed text; true means invalid, and null or
        /// empty counts as invalid.
        /// </summary>
        public bool EmailUIvalidation(string email)
        {
            bool validation = true;
            if (!string.IsNullOrEmpty(email))
            {
                if (System.Text.RegularExpressions.Regex.IsMatch(email.Trim(), @"^([a-zA-Z_])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$"))
                {
                    validation = false;
                }
            }
            return validation;
        }
        /// <summary>
        /// Sizes derive from BaseContentPage's screen dimensions minus fixed margins, and the
        /// height request is half the layout height.
        /// </summary>
        public double LayoutHeight => BaseContentPage.screenHeight - 80;
        public double LayoutWidth => BaseContentPage.screenWidth - 12;
        public double LayoutWidthRequest => LayoutWidth;
        public double LayoutHeightRequest => LayoutHeight / 2;
        /// <summary>
        /// Turns off the master-detail swipe gesture during the fetch and turns it back on in both
        /// the normal and exception paths. A profile is fetched only when the "Entitlements"
        /// property is null and the stored user info has a transactionId; assigning UserProfile
        /// prefills the form.
        /// </summary>
        public async Task GetUserProfile()
        {
            try
            {
                ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = false;
                if (Utils.Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    if (Application.Current.Properties["Entitlements"] == null)
                    {
                        var result = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
                        if (!String.IsNullOrEmpty(result?.transactionId))
                        {
                            GetUserProfile getProfile;
                            // In the environment flagged by CheckEnvironment, the demo database is
                            // used with the transactionId converted to int, where non-numeric text
                            // throws into the catch; otherwise the profile is read through the
                            // user API.
                            if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                                getProfile = await ViewModelLocator.Locator?.DemoUserDatabaseMethods?.GetUserProfile(Convert.ToInt32(result.transactionId));
                            else
                                getProfile = await ApiService.Instance.UserService.ReadProfileUsingPostAsync(new LoginTransactionId() { transactionId = result.transactionId });
                            UserProfile = getProfile;
                        }
                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // When offline, the alert is awaited before the gesture is turned back on, and
                    // the form stays without prefill.
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = true;
            }
            catch (Exception ex)
            {
                ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = true;
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// The setter copies given name, sn and mail into the form, then uses the first non-empty
        /// of mobile, homePhoneNumber and telephoneNumber, adding '+' in front, so "15551234567"
        /// becomes "+15551234567". If the chosen number already contains '+', PhoneNumber is left
        /// unchanged and the later numbers are not tried.
        /// </summary>
        public GetUserProfile UserProfile
        {
            get => userProfile;
            set
            {
                userProfile = value;
                Model.FirstName = userProfile.Result.UserProfile.givenName;
                Model.LastName = userProfile.Result.UserProfile.sn;
                Model.EmailAddress = userProfile.Result.UserProfile.mail;

                if (!string.IsNullOrEmpty(userProfile.Result.UserProfile.mobile))
                {
                    if (!userProfile.Result.UserProfile.mobile.Contains("+"))
                        Model.PhoneNumber = UserProfile.Result.UserProfile.mobile.Insert(0, "+");
                }
                else if (!string.IsNullOrEmpty(userProfile.Result.UserProfile.homePhoneNumber))
                {
                    if (!userProfile.Result.UserProfile.homePhoneNumber.Contains("+"))
                        Model.PhoneNumber = UserProfile.Result.UserProfile.homePhoneNumber.Insert(0, "+");
                }
                else
                {
                    if (!string.IsNullOrEmpty(userProfile.Result.UserProfile.telephoneNumber) && !userProfile.Result.UserProfile.telephoneNumber.Contains("+"))
                        Model.PhoneNumber = userProfile.Result.UserProfile.telephoneNumber.Insert(0, "+");
                }
                RaisePropertyChanged(() => UserProfile);
            }
        }
        /// <summary>
        /// The analytics event always fires, but the call is placed only when the price is empty or
        /// "0".
        /// </summary>
        private void CallForPricingUVSAssistance()
        {
            try
            {
                if (ViewModelLocator.AnalyticsService != null)
                    ViewModelLocator.AnalyticsService.TrackEventInformation("UVS", "UVS_Action", "UVS_Action_UVSView_Action_CallPricing", 1);
                if (string.IsNullOrEmpty(Model.CurrentUsedVehicleDetails.Price) || Model.CurrentUsedVehicleDetails.Price == "0")
                    Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.UVSNumber.Trim()));
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Records the analytics event, then dials the trimmed sales number without awaiting the
        /// launch.
        /// </summary>
        private void CallUVSAssistance()
        {
            try
            {
                if (ViewModelLocator.AnalyticsService != null)
                    ViewModelLocator.AnalyticsService.TrackEventInformation("UVS", "UVS_Action", "UVS_Action_UVSView_Action_CallUs", 1);
                Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.UVSNumber.Trim()));
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Keeps the passed model, derives FullVehicleDetailsUrl from the sales details' vehicle
        /// number (null when those details are null), subscribes LoginSucess, and sets the form
        /// defaults before any command runs.
        /// </summary>
        public override void Prepare(UsedVehicleInfoModel parameter)
        {
            Model = parameter;
            Model.FullVehicleDetailsUrl = Model.UsedVehicleSalesTypeDetails?.VehicleNumber;
            OnLoginAction += LoginSucess;
            Model.AppointmentCheckImage = "CheckboxUnselected.png";
            Model.SpecialAvailableDates = new ObservableCollection<SpecialDate>();
            Model.DefaultTimeSlotIndex = 0;
            Model.HowSoonType = (int)HowSoonType.Select;
            MakeBorderWhite();
        }
        private void ViewAMVIC()
        {
            string vehicleNumber = Model.UsedVehicleSalesTypeDetails.VehicleNumber;
            // The resource format is filled with the base site URL and the vehicle number.
            string urlString = string.Format(ResourceFile.UsedVehcilesAMVICUrl, ResourceFile.UsedtrucksURL, vehicleNumber);
            Launcher.TryOpenAsync(new Uri(urlString));
        }
        /// <summary>
        /// Stored in Model.HowSoonType as int; Select = 0 is the unchosen placeholder, and the
        /// other four map to the HowSoon text in NextOrSubmitClicked.
        /// </summary>
        public enum HowSoonType
        {
            Select,
            ThirtyDaysOrLess,
            ThrityOneToSixtyDays,
            SixtyOneToNintyDays,
            NintyDaysOrMore
        }

    }
}
