/*
 * Drives the vehicle-details step of a vehicle inspection. It loads the driver's scanned vehicles
 * from local storage and asks the server for inspection items, prior defects, ELD defects, PM
 * tasks and any upcoming appointment. The user then answers the trailer/tractor and PM questions,
 * carries over or defers prior defects, and swaps vehicles by typing or scanning a number. Prepare
 * resets the model and ViewAppeared refreshes it, both through GetVehicleList, which calls
 * GetInspectionItems and ConcatDefects to fill Model.LastInspectionDefects. The Next command runs
 * GoNext, whose checks gate StartInspection, which then opens either the contact-info page or the
 * inspection page. The shared noInternetConnection flag records a load skipped offline, and
 * radio-button state is kept as image file names that the validation compares against.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Text.RegularExpressions;
using Xamarin.Forms;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using Rg.Plugins.Popup.Services;
using ZenleFen.APIHelper;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Views;
using ZenleFen.Utils;
using ZenleFen.Interfaces;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ZenleFen.Models;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.CompilerServices;
using ZenleFen.ViewModels;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Prepare replaces Model with the navigation parameter, and every command and handler below
    /// reads and writes that one Model instance, so Prepare has to run before any of them touch
    /// Model.
    /// </summary>
    public class eDVIRVehicleDetailsViewModel : BaseViewModel<eDVIRVehicleModel>
    {
        /// <summary>
        /// Services come in through the constructor. dialog shows alerts and confirmations,
        /// userDatabaseMethods reads and writes user info and scanned vehicles in local storage,
        /// and locationSearch reports scanned vehicle numbers outside kiosk mode.
        /// </summary>
        IDialog dialog;
        IUserDatabaseMethods userDatabaseMethods;
        IUserRegistration userRegistration;
        ILocationSearchService locationSearch;
        IFuelDetailsService fuelDetailsService;

        public IMvxNavigationService NavigationService { get; }
        public string IssueType = string.Empty;

         

        /// <summary>
        /// Set only by SetNavigatePage. While it is null, the top-of-stack checks compare null with
        /// a type, which is never equal, so the navigation still happens.
        /// </summary>
        INavigation navigation = null;
        /// <summary>
        /// Raised when the profile editor is opened and consumed once by ViewAppeared, which then
        /// reloads the driver's name, business, email and phone from local storage and lowers it
        /// again.
        /// </summary>
        bool isEditDriverInfo = false;
        /// <summary>
        /// Set by each offline branch. SubmitRequestCall checks it and, if it is set, clears it and
        /// reloads the vehicle list before navigating, so the inspection page gets the data the
        /// offline load skipped.
        /// </summary>
        bool noInternetConnection = false;
        /// <summary>
        /// Callback handed to dialog.Confirm in DeleteCall. The constructor wires it to
        /// onDeleteActionResult, which receives the user's yes or no.
        /// </summary>
        Action<bool> onDeleteAction;
        IMvxCommand deleteCommand;
        IMvxCommand helpToContactUsCommand;
        IMvxAsyncCommand submitRequest;
        IMvxCommand editDriverInfo;
        IMvxCommand yesTrailerOrTractorAttachedCommand;
        IMvxCommand noTrailerOrTractorAttachedCommand;
        IMvxCommand yesPMCommand;
        IMvxCommand noPMCommand;
        IMvxCommand removeTrailerOrTractorCommand;
        IMvxCommand changeAttachedTrailerCommand;
        IMvxCommand stillDefectCommand;
        IMvxCommand launchBarCodeScanCommand;
        private bool isPreTrip;

        public eDVIRVehicleDetailsViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUserRegistration userRegistration, ILocationSearchService locationSearch, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            this.userRegistration = userRegistration;
            
            onDeleteAction += onDeleteActionResult;
        }

        #region MvxCommands

        /// <summary>
        /// Each command property creates its command on first read and returns that same cached
        /// instance afterwards, so every binding that reads the property shares one command.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));

        public IMvxCommand HelpToContactUsCommand => helpToContactUsCommand ?? (helpToContactUsCommand = new MvxCommand(NavigateToContactUs));

        public IMvxAsyncCommand SubmitRequestCommand => submitRequest ?? (submitRequest = new MvxAsyncCommand(GoNext));
        /// <summary>
        /// The checks run in a fixed order, and the first one that fails shows its error and stops.
        /// Mileage must be digits when the mileage field is shown, the attach question must be
        /// answered, one PM radio must be chosen when PM is shown, and no deferrable prior defect
        /// may be left unmarked. StartInspection runs only when all of them pass.
        /// </summary>
        public async Task GoNext()
        {
            // For example, "12500" passes, while "12,500" or an empty field sets
            // IsMileageErrorVisible and stops here.
            if (Model.IsMilesStackVisible && !IsNumber(Model.Mileage))
            {
                Model.IsMileageErrorVisible = true;
                return;
            }

            // Both the Yes and the No click set VehicleAttachedSelected, so this only requires
            // that a choice was made. A visible vehicle stack also stops here, whatever was
            // chosen.
            if ((Model.IsShowTrailerOrTractorQuestion && !Model.VehicleAttachedSelected) || Model.IsVehicleStackVisible)
            {
                Model.VehicleAttachedErrorVisible = true;
                return;
            }

            if (Model.IsPMStackVisible)
            {
                // Radio state lives in image names, so both still being "RadioUnselected.png"
                // means neither Yes nor No was tapped. Choosing No passes this check, because
                // NoPMClicked only shows a warning.
                if (Model.NoPMRadioButtonSelected == "RadioUnselected.png" && Model.YesPMRadioButtonSelected == "RadioUnselected.png")
                {
                    Model.PMErrorMessage = Resources.ResourceFile.PMErrorMessage;
                    Model.IsPMErrorVisible = true;
                    return;
                }
            }

            if (!ValidateAllPriorDefectsWereSelected())
            {
                Model.IsNoAllDefectsWereSelectedErrorVisible = true;
                return;
            }
            await StartInspection();
        }

        /// <summary>
        /// Returns false only when the prior-defect list is non-empty and at least one defect
        /// allows deferral but is not marked as still defective. The first Any projects each defect
        /// and is therefore true for any non-empty list. Example: defect A (IsDeferAllowed, not
        /// selected) plus defect B (not deferrable) gives false. Selecting A, or an empty list,
        /// gives true.
        /// </summary>
        private bool ValidateAllPriorDefectsWereSelected()
        {
            bool anyNoneDeferredDefect = Model.LastInspectionDefects.Select(d => d.StillDefect).Any();
            bool anyCarryOverDeferrableDefects = Model.LastInspectionDefects.Any(d => d.IsDeferAllowed && !d.StillDefect.IsSelected);
            if (anyNoneDeferredDefect && anyCarryOverDeferrableDefects)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Chooses the next page by mode and answers. Outside kiosk and check-in mode it goes
        /// straight to the inspection page. In those modes it may ask about an upcoming appointment
        /// and about adding defects, and it may skip to contact info instead.
        /// </summary>
        private async Task StartInspection()
        {

            if (!ValidateAllPriorDefectsWereSelected())
            {
                dialog.Alert(Resources.ResourceFile.DefectsNotDeffered, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertGotItText);
                return;
            }

            // Kiosk or check-in with a known appointment. Yes to reusing it, then No to more
            // defects, goes to contact info with UseUpcomingAppointment true. Yes then Yes goes to
            // the inspection page with the appointment. Declining the appointment goes to the
            // inspection page without it.
            if (Model.Appointment != null && (userDatabaseMethods.IsKioskMode() || App.CheckInLocation.ShouldCheckin))
            {
                string upcomingAppointmentConfirmation = string.Format(Resources.ResourceFile.UseUpcomingAppointmentConfirmationText, Model.Appointment.appointmentDate + " " + Model.Appointment.appointmentStartTime);
                bool useUpcomingAppointment = await dialog.ConfirmAsync(upcomingAppointmentConfirmation, "", Resources.ResourceFile.AlertYesText, Resources.ResourceFile.AlertNoText);
                if (useUpcomingAppointment)
                {
                    string messageForAnyDefects = Resources.ResourceFile.AnyDefectForAppointment;
                    bool addDefects = await dialog.ConfirmAsync(messageForAnyDefects, "", Resources.ResourceFile.AlertYesText, Resources.ResourceFile.AlertNoText);
                    if (!addDefects)
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Appt", "eDVIR_Checkin_UsePriorApt", 1);
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinByPassDefects", "eDVIR_CheckinByPassDefects_Yes", 1);
                        await GoToContactInfo(true);
                    }
                    else
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Appt", "eDVIR_Checkin_UsePriorApt_w_Defects", 1);
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinByPassDefects", "eDVIR_CheckinByPassDefectsNo", 1);
                        await SubmitRequestCall(useUpcomingAppointment);
                    }
                }
                else
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Appt", "eDVIR_Checkin_IgnorePriorApt", 1);
                    await SubmitRequestCall(false);
                }
            }
            else if (Model.Appointment == null && (userDatabaseMethods.IsKioskMode() || App.CheckInLocation.ShouldCheckin))
            {
                // when there is no upcoming appointment
                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Appt", "eDVIR_Checkin_NewApt", 1);
                // With no appointment, the defects question is asked only if some prior defect's
                // Yes radio shows "RadioSelected.png". Answering No skips straight to contact
                // info, and Yes opens the inspection page.
                if (Model.LastInspectionDefects.Any(d => d.StillDefect.YesStillDefectRadioButtonSelected == "RadioSelected.png"))
                {
                    string messageForAnyDefects = Resources.ResourceFile.AnyDefectForAppointment;
                    bool result = await dialog.ConfirmAsync(messageForAnyDefects, "", Resources.ResourceFile.AlertYesText, Resources.ResourceFile.AlertNoText);
                    if (!result)
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinByPassDefects", "eDVIR_CheckinByPassDefects_Yes", 1);
                        await GoToContactInfo();

                    }
                    else
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinByPassDefects", "eDVIR_CheckinByPassDefects_No", 1);
                        await SubmitRequestCall(false);
                    }


                }
                else
                {
                    await SubmitRequestCall(false);
                }

            }
            else
            {
                // Outside kiosk and check-in mode no dialog is shown and the inspection page
                // always follows.
                await SubmitRequestCall(false);
            }
        }

        public IMvxCommand EditDriverInfo => editDriverInfo ?? (editDriverInfo = new MvxCommand(EditDriverInformation));

        public IMvxCommand YesTrailerOrTractorAttachedCommand => yesTrailerOrTractorAttachedCommand ?? (yesTrailerOrTractorAttachedCommand = new MvxCommand(YesTrailerOrTractorAttachedClicked));

        public IMvxCommand NOTrailerOrTractorAttachedCommand => noTrailerOrTractorAttachedCommand ?? (noTrailerOrTractorAttachedCommand = new MvxCommand(NoTrailerOrTractorAttachedClicked));


        /// <summary>
        /// Marks Yes and raises the App flags that treat a later vehicle selection as an eDVIR
        /// vehicle edit. VehicleAttachedSelected records that the question was answered, which
        /// GoNext checks.
        /// </summary>
        public void YesTrailerOrTractorAttachedClicked()
        {
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioSelected.png";
            ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Select Vehicle");
            App.IsFromeDVIR = true;
            App.IsFromEdvirEditVehicle = true;
            Model.VehicleAttachedErrorVisible = false;
            Model.VehicleAttachedSelected = true;
        }

        /// <summary>
        /// Records the same answered state as Yes and clears the error, but leaves the App
        /// navigation flags untouched.
        /// </summary>
        public void NoTrailerOrTractorAttachedClicked()
        {
            Model.NoRadioButtonSelected = "RadioSelected.png";
            Model.YesRadioButtonSelected = "RadioUnselected.png";
            Model.VehicleAttachedErrorVisible = false;
            Model.VehicleAttachedSelected = true;
          
        }

        public IMvxCommand YesPMCommand => yesPMCommand ?? (yesPMCommand = new MvxCommand(YesPMClicked));

        public IMvxCommand NOPMCommand => noPMCommand ?? (noPMCommand = new MvxCommand(NoPMClicked));


        public void YesPMClicked()
        {
            Model.NoPMRadioButtonSelected = "RadioUnselected.png";
            Model.YesPMRadioButtonSelected = "RadioSelected.png";
            Model.IsPMErrorVisible = false;
        }

        /// <summary>
        /// Choosing No keeps IsPMErrorVisible true but with the warning text instead of the error
        /// text. GoNext does not block on it, and the PM tasks then go forward as an empty list.
        /// </summary>
        public void NoPMClicked()
        {
            Model.NoPMRadioButtonSelected = "RadioSelected.png";
            Model.YesPMRadioButtonSelected = "RadioUnselected.png";
            Model.IsPMErrorVisible = true;
            Model.PMErrorMessage = Resources.ResourceFile.PMWarningMessage;
        }

        public IMvxCommand RemoveTrailerOrTractorCommand => removeTrailerOrTractorCommand ?? (removeTrailerOrTractorCommand = new MvxCommand(RemoveTrailerOrTractor));

        public IMvxCommand ChangeAttachedTrailerCommand => changeAttachedTrailerCommand ?? (changeAttachedTrailerCommand = new MvxCommand(ChangedeAttachedTrailerResult));

        /// <summary>
        /// Takes the tapped Defect as its parameter, so each row in the view binds its item as the
        /// command parameter.
        /// </summary>
        public IMvxCommand StillDefectCommand => stillDefectCommand ?? (stillDefectCommand = new MvxCommand<Defect>(StillDefect));

        public IMvxCommand LaunchBarCodeScanCommand => launchBarCodeScanCommand ?? (launchBarCodeScanCommand = new MvxAsyncCommand(LaunchBarCodeScan));


        /// <summary>
        /// Runs on every edit and drops the last character when the name breaks a rule. The rules
        /// are: longer than 50 characters, anything the regex rejects, a doubled or mixed separator
        /// pair, a lone separator or space, two spaces, '_' or '|'. Example: "Ann" followed by
        /// typing "1" becomes "Ann1", which fails the regex and goes back to "Ann".
        /// </summary>
        public void UserFirstNameTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.ShowBusyIndicator = false;
            try
            {
                RemoveErrorValidation();
                // Each call removes only the final character, so a paste longer than 50 characters
                // is shortened by one per call rather than cut to 50.
                if (Model.FirstName.Length > 50)
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);

                // Inside the character class '|' is literal, so the regex lets '|' through and the
                // separate Contains("|") test is what rejects it. Commas, hyphens and apostrophes
                // already fail this first-name regex.
                if ((!Regex.IsMatch(Model.FirstName, @"^[a-z|A-Z|\s]*$")
                    || Model.FirstName.Contains("\'\'")
                    || Model.FirstName.Contains("--")
                    || Model.FirstName.Contains(",,")
                    || Model.FirstName.Contains("\',")
                    || Model.FirstName.Contains("\'-")
                    || Model.FirstName.Contains(",\'")
                    || Model.FirstName.Contains(",-")
                    || Model.FirstName.Contains("-\'")
                    || Model.FirstName.Contains("-,")
                    || Model.FirstName == "\'"
                    || Model.FirstName == ","
                    || Model.FirstName == "-"
                    || Model.FirstName == " "
                    || Model.FirstName.Contains("  ")
                    || Model.FirstName.Contains("_"))
                    || Model.FirstName.Contains("|"))
                {
                    Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);
                }
            }
            catch (Exception ex)
            {
                // A null FirstName throws on Length and ends up here, where the exception is
                // reported and the internal-error alert is shown.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        private void NavigateToContactUs()
        {
            NavigationService.Navigate<ContactUsViewModel>();
        }

        [ExcludeFromCodeCoverage]
        void RemoveErrorValidation()
        {
            // Resets both name borders to the GrayBordercolor app resource and hides both name
            // errors, so an edit to either name clears the error state of both fields.
            Model.FirstNameBordercolor = Model.LastNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            
            Model.IsFirstNameErrorVisible = Model.IsLastNameErrorVisible = false;
        }




        [ExcludeFromCodeCoverage]
        public void UserLastNameTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.ShowBusyIndicator = false;
            try
            {
                RemoveErrorValidation();

                if (Model.LastName.Length > 50)
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);

                // Last names also allow apostrophes, so "ab'c" stays, while "ab''" loses its last
                // character through the doubled-apostrophe check.
                if ((!Regex.IsMatch(Model.LastName, @"^[a-z|A-Z|\s|\']*$")
                    || Model.LastName.Contains("\'\'")
                    || Model.LastName.Contains("--")
                    || Model.LastName.Contains(",,")
                    || Model.LastName.Contains("\',")
                    || Model.LastName.Contains("\'-")
                    || Model.LastName.Contains(",\'")
                    || Model.LastName.Contains(",-")
                    || Model.LastName.Contains("-\'")
                    || Model.LastName.Contains("-,")
                    || Model.LastName == "\'"
                    || Model.LastName == ","
                    || Model.LastName == "-"
                    || Model.LastName == " "
                    || Model.LastName.Contains("  ")
                    || Model.LastName.Contains("_"))
                    || Model.LastName.Contains("|"))
                {
                    Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// The pre-trip, post-trip and kiosk mileage entries each have their own handler. All three
        /// run the same IsNumber test on Model.Mileage and show or hide the error live while the
        /// user types.
        /// </summary>
        internal void PreTripMileageTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsMileageErrorVisible = !IsNumber(Model.Mileage);
        }

        internal void PostTripMileageTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsMileageErrorVisible = !IsNumber(Model.Mileage);
        }

        /// <summary>
        /// True only for a non-empty string in which every character passes char.IsDigit. Null and
        /// "" are false, and signs, spaces, commas or decimal points fail. char.IsDigit also
        /// accepts decimal digits from other scripts.
        /// </summary>
        public static bool IsNumber(string s)
        {
            return !string.IsNullOrEmpty(s) && s.All(char.IsDigit);
        }

        internal void KioskTripMileageTextChanged(object sender, TextChangedEventArgs e)
        {
            Model.IsMileageErrorVisible = !IsNumber(Model.Mileage);
        }

        /// <summary>
        /// Runs after the user answers the cancel-inspection confirmation, and No does nothing. Yes
        /// leaves the inspection: outside kiosk mode it clears App.IsFromeDVIR and goes to location
        /// search, and in kiosk mode it goes to the welcome screen. Either navigation is skipped
        /// when the top of the stack is already of that type.
        /// </summary>
        void onDeleteActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                if (!userDatabaseMethods.IsKioskMode())
                {
                    App.IsFromeDVIR = false;
                    
                    if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearchViewModel))
                        NavigationService.Navigate<LocationSearchViewModel>();
                }
                else if (userDatabaseMethods.IsKioskMode())
                {
                    if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRWelcomeViewModel))
                        NavigationService.Navigate<eDVIRWelcomeViewModel>();
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Flips the carry-over state and its radio image together, so IsSelected and
        /// YesStillDefectRadioButtonSelected stay in step. Any exception is swallowed, and the tap
        /// then has no visible effect.
        /// </summary>
        public void StillDefect(Defect defect)
        {
            try
            {
                defect.StillDefect.IsSelected = !defect.StillDefect.IsSelected;
                defect.StillDefect.YesStillDefectRadioButtonSelected = defect.StillDefect.YesStillDefectRadioButtonSelected.Equals("RadioUnselected.png") 
                    ? "RadioSelected.png"
                    : "RadioUnselected.png";
               
                // Removing and re-inserting the same item at the same index makes the
                // ObservableCollection raise Remove and Add notifications, so the bound list
                // redraws that row with its new radio image.
                var index = Model.LastInspectionDefects.IndexOf(defect);

                if (index != -1)
                {
                    Model.LastInspectionDefects.RemoveAt(index);
                    Model.LastInspectionDefects.Insert(index, defect);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Deletes the first TRAILER from local storage and from the shown list, and reloads the
        /// vehicle list when online. It then shows the trailer/tractor question again and clears
        /// the search text so another vehicle can be entered. Because it is async void, callers do
        /// not wait for it.
        /// </summary>
        public async void RemoveTrailerOrTractor()
        {
            userDatabaseMethods.DeleteScannedVehicleUsingVehicleType(Model.DriverVehicleInfoList.Where(v => v.vehicleTypeName == "TRAILER").FirstOrDefault());
            Model.DriverVehicleInfoList.RemoveAt(Model.DriverVehicleInfoList.IndexOf(Model.DriverVehicleInfoList.Where(t => t.vehicleTypeName == "TRAILER").FirstOrDefault()));

            if (Connectivity.IsConnected)
            {
                Model.ShowBusyIndicator = true;
                await GetVehicleList();
                Model.ShowBusyIndicator = false;
            }
            else
            {
                noInternetConnection = true;
                Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);
            }
            Model.IsShowTrailerOrTractorQuestion = true;
            Model.SearchVehicleText = string.Empty;
        }

        /// <summary>
        /// Clears the cached Entitlements and TempLesseeAndAcountList application properties, then
        /// opens the profile editor with IsFromRoadSideAssistance set. It raises isEditDriverInfo
        /// so ViewAppeared reloads the driver details on return.
        /// </summary>
        void EditDriverInformation()
        {
            try
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(ManageProfile))
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("eDVIR", "Inspection_Edit", "Inspection_edit_Profile", 1);
                    Application.Current.Properties["Entitlements"] = null;
                    Application.Current.Properties["TempLesseeAndAcountList"] = null;
                    isEditDriverInfo = true;
                    NavigationService.Navigate<ManageProfileViewModel, ManageProfileModel>(new ManageProfileModel
                    {
                        IsFromRoadSideAssistance = true
                    });
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Cancels the inspection, and offline it only shows an alert. After an expedited
        /// registration the user goes straight to location search, or to the kiosk welcome screen,
        /// without confirmation, and the flag is cleared. Otherwise a confirmation is shown and
        /// onDeleteActionResult handles the answer.
        /// </summary>
        async void DeleteCall()
        {
            if (!Connectivity.IsConnected)
            {
                Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkErrorMessage, Resources.ResourceFile.AlertOkText);
                return;
            }
            ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Abandon", "eDVIR_Action_Inspection_Abandon_DuringInspection", 1);
            if (App.IsFromExpeditedRegistration && !userDatabaseMethods.IsKioskMode())
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearchViewModel))
                    await NavigationService.Navigate<LocationSearchViewModel>();
                App.IsFromExpeditedRegistration = false;
            }
            else if (App.IsFromExpeditedRegistration && userDatabaseMethods.IsKioskMode())
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRWelcomeViewModel))
                    await NavigationService.Navigate<eDVIRWelcomeViewModel>();
                App.IsFromExpeditedRegistration = false;
            }
            else
            {
                dialog.Confirm(Resources.ResourceFile.InspectionCancelMessage, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertYesText, Resources.ResourceFile.AlertNoText, onDeleteAction);
            }
        }


        /// <summary>
        /// The view passes its INavigation here, and the top-of-stack checks use it so a page
        /// already on top is not pushed again.
        /// </summary>
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Used when the user skips adding defects. Navigation is queued on the main thread, so the
        /// returned task finishes once it is queued, before the page opens, and the catch covers
        /// only the queuing. Only prior defects marked as still defective go in
        /// CurrentInspectionDefects, and choosing No for PM sends an empty task list.
        /// </summary>
        private async Task GoToContactInfo(bool useUpcomingAppointment = false)
        {
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.Navigate<eDVIRContactInfoViewModel, eDVIRContactInfoModel>(new eDVIRContactInfoModel
                    {
                        DriverVehicleInfoList = Model.DriverVehicleInfoList,
                        CurrentInspectionDefects = new ObservableCollection<Defect>(Model.LastInspectionDefects.Where(li => li.StillDefect.IsSelected).ToList()),
                        Mileage = Convert.ToString(Model.Mileage),
                        Appointment = Model.Appointment,
                        VehiclePMTasks = Model.NoPMRadioButtonSelected == "RadioSelected.png" ? new List<VehiclePMTask>() : Model.VehiclePMTasks?.ToList(),
                        EldDefects = Model.EldDefects.ToList(),
                        UseUpcomingAppointment = useUpcomingAppointment,
                        IsNewDefectsAdded=false
                    });
                });
            }
            catch (Exception)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Opens the inspection page. It saves the typed driver details if none are stored and logs
        /// analytics about carried-over defects, PM tasks, ELD defects and inspection mode. It
        /// reloads the vehicles if an earlier load was skipped offline, then navigates. The
        /// master-detail swipe gesture is off during the work and turned back on afterwards, except
        /// in kiosk mode. Offline, it only sets noInternetConnection and shows an alert.
        /// </summary>
        public async Task SubmitRequestCall(bool useUpcomingAppointment)
        {
            try
            {
                var userInfo = userDatabaseMethods.GetUserInfo() ?? new UserInformation();
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    var carriedoverInspections = Model.LastInspectionDefects ?? new ObservableCollection<Defect>();
                    // The name, cleaned phone number and email typed on this page are written to
                    // local storage only when no first name is stored yet.
                    if (string.IsNullOrEmpty(userInfo?.FirstName))
                    {
                        string phonenumber = Model.UserCellPhone ?? string.Empty;
                        if (!string.IsNullOrEmpty(Model.UserCellPhone))
                        {
                            // Strips parentheses, hyphens and spaces, so "(555) 123-4567" becomes
                            // "5551234567".
                            var pattern = new Regex("[(]|[)]|[-]|[ - ]|[ ( ]|[ ) ]");
                            phonenumber = pattern.Replace(Model.UserCellPhone, "");
                        }
                        userDatabaseMethods.SaveUserInfo(userInfo);
                        userInfo.FirstName = Model.FirstName;
                        userInfo.LastName = Model.LastName;
                        userInfo.PhoneNumber = phonenumber;
                        userInfo.Email = Model.UserEmail ?? string.Empty;
                        userDatabaseMethods.SaveUserInfo(userInfo);
                    }

                    // Counts the prior defects the user did not mark as still defective. Example:
                    // three prior defects with one unmarked log SomeCarryoverSomeDefer and, since
                    // 1 is not 3, RGPrior. With no prior defects the count is 0 and equals the
                    // list size, so both AllCarryover and AllDefer are logged.
                    var inspectionItemNotCarriedOver = 0;
                    foreach (var inspectionItem in carriedoverInspections)
                    {
                        if (!inspectionItem.StillDefect.IsSelected)
                        {
                            inspectionItemNotCarriedOver++;
                        }
                    }
                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Review_Prior", inspectionItemNotCarriedOver == 0 ? "Inspection_Prior_AllCarryover" : "Inspection_Prior_SomeCarryoverSomeDefer", 1);
                    if (inspectionItemNotCarriedOver == carriedoverInspections.Count)
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Review_Prior", "Inspection_Prior_AllDefer", 1);
                    }
                    else
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinType", "eDVIR_CheckinType_RGPrior", 1);
                    }
                    switch (App.AppInspectionMode)
                    {
                        case InspectionMode.PostTrip:
                            ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Started", "eDVIR_Started_Post-Trip", 1);
                            break;
                        case InspectionMode.PreTrip:
                            ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Started", "eDVIR_Started_Pre-trip", 1);
                            break;
                        case InspectionMode.Kiosk:
                            ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Started", "eDVIR_Started_Kiosk", 1);
                            break;
                    }

                    // list of vehicle defects
                    if (Model.LastInspectionDefects == null || Model.LastInspectionDefects.Count == 0)
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Review_Prior", "Inspection_Prior_None", 1);
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinType", "eDVIR_CheckinType_New", 1);
                    }
                    if (Model.VehiclePMTasks == null || Model.VehiclePMTasks.Count == 0)
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_PM", "eDVIR_Checkin_PMNo", 1);
                    else
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_PM", "eDVIR_Checkin_PMYes", 1);
                    // PMOnly is logged when PM tasks exist and there are no prior defects and no
                    // ELD defects.
                    if ((Model.LastInspectionDefects == null || Model.LastInspectionDefects.Count == 0) &&
                       (Model.EldDefects == null || Model.EldDefects.Count == 0) &&
                       Model.VehiclePMTasks != null && Model.VehiclePMTasks.Count > 0)
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinType", "eDVIR_CheckinType_PMOnly", 1);
                    if (Model.EldDefects != null && Model.EldDefects.Count > 0)
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinType", "eDVIR_CheckinType_ELD", 1);
                    if (Model.EldDefects != null && Model.EldDefects.Count > 0)
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_CheckinType", "eDVIR_CheckinType_ELD", 1);
                    Model.ShowBusyIndicator = true;
                    if (noInternetConnection)
                    {
                        noInternetConnection = false;
                        await GetVehicleList();
                    }
                    // LastInspectionDefects carries only the defects still marked as defective,
                    // while CurrentInspectionDefects carries the whole prior list, marked or not.
                    await NavigationService.Navigate<eDVIRInspectionViewModel, eDVIRInspectionModel>(new eDVIRInspectionModel
                    {
                        DriverVehicleInfoList = Model.DriverVehicleInfoList,
                        LastInspectionDefects = new ObservableCollection<Defect>(Model.LastInspectionDefects.Where(li => li.StillDefect.IsSelected).ToList()),
                        InspectionItems = Model.InspectionItems,
                        CurrentInspectionDefects = carriedoverInspections,
                        Mileage = Model.Mileage,
                        Appointment = Model.Appointment,
                        UseUpcomingAppointment = useUpcomingAppointment,
                        VehiclePMTasks = Model.NoPMRadioButtonSelected == "RadioSelected.png" ? new List<VehiclePMTask>() : Model.VehiclePMTasks?.ToList(),
                        EldDefects = Model.EldDefects.ToList(),
                    });

                    EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    noInternetConnection = true;
                    Model.ShowBusyIndicator = false;
                    Application.Current?.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Target of ChangeAttachedTrailerCommand, which the trailer action sheets offer. It opens
        /// vehicle selection without removing the current trailer first.
        /// </summary>
        private void ChangedeAttachedTrailerResult()
        {
            NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
        }

        /// <summary>
        /// Handles the edit action on a vehicle row. It raises the App flags that treat the next
        /// selection as an eDVIR vehicle edit. For a trailer it shows an action sheet: with more
        /// than one vehicle listed it offers change and remove, and with only the trailer it offers
        /// change alone. Any other vehicle, or null, opens vehicle selection directly. Exceptions
        /// are swallowed, and finally always clears the busy indicator.
        /// </summary>
        public async void EditVehicleByScanning(ScannedVehicleInformation vehicle = null)
        {
            try
            {
                Model.ShowBusyIndicator = true;
                App.IsFromeDVIR = true;
                App.IsFromEdvirEditVehicle = true;
                
                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Edit", "Inspection_edit_Vehicle", 1);
                if (vehicle != null && vehicle.vehicleTypeName == "TRAILER")
                {
                   
                    ZenleFen.Utils.Interfaces.IEditVehicleByScanningActionSheet editVehicleByScanningActionSheet;
                    if (Model.DriverVehicleInfoList.Count > 1)
                    {
                        editVehicleByScanningActionSheet = new ShowChangeAndRemoveTrailerMessage(dialog, RemoveTrailerOrTractorCommand, ChangeAttachedTrailerCommand);
                        editVehicleByScanningActionSheet.ShowMessage();
                    }
                    else
                    {
                        editVehicleByScanningActionSheet = new ShowChangeTrailerMessage(dialog, ChangeAttachedTrailerCommand);
                        editVehicleByScanningActionSheet.ShowMessage();
                    }
                    Model.ShowBusyIndicator = false;

                }
                else
                {
                    await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                    Model.ShowBusyIndicator = false;
                }
                Model.ShowBusyIndicator = false;
            }
            catch (Exception)
            {

            }
            finally
            {
                Model.ShowBusyIndicator = false;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// Runs each time the view is shown, including after returning from profile editing or
        /// vehicle selection. It refreshes driver details when flagged, resets the search field and
        /// its icons, empties the inspection items and reloads the vehicle list from local storage
        /// and the server.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            if (isEditDriverInfo)
            {
                var userInfo = userDatabaseMethods.GetUserInfo();
                if (userInfo != null)
                {
                    Model.DriverName = userInfo.FirstName + " " + userInfo.LastName;
                    Model.BusinessName = userInfo.UserBusinessName;
                    Model.DriverMailId = userInfo.Email;
                    Model.PhoneNumber = userInfo.PhoneNumber;
                }
                Model.ShowBusinessName = !string.IsNullOrEmpty(Model.BusinessName);
                isEditDriverInfo = false;
            }

            Model.SearchEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            Model.SearchImage = string.Empty;
            Model.BarCodeImageIsVisible = true;
            Model.InspectionItems = new ObservableCollection<InspectionItem>();
            
            if (Connectivity.IsConnected)
            {
                Model.ShowBusyIndicator = true;
                await GetVehicleList();
                Model.ShowBusyIndicator = false;
            }
            else
            {
                noInternetConnection = true;
                Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);
            }
        }


        /// <summary>
        /// Rebuilds the shown vehicles from the scanned vehicles in local storage, showing at most
        /// one truck, or one tractor plus one trailer. It sets the trailer/tractor question texts
        /// and icon, asks GetInspectionItems for server data, then loads defer reasons and assigns
        /// automation IDs.
        /// </summary>
        public async Task GetVehicleList()
        {
            try
            {
                // The swipe gesture is blocked while the list loads. It is restored at the end or
                // on failure, except in kiosk mode, where it stays off.
                EnableMasterDetailPageGesture(false);
                var vehicles = new List<ScannedVehicleInformation>();
                // The old list is cleared first, so bindings show no vehicles while the server
                // call runs. The list is replaced at the end.
                Model.DriverVehicleInfoList?.Clear();
                var driverScannedVehicles = userDatabaseMethods.GetScannedVehicle();

                if (driverScannedVehicles?.Count > 0)
                {
                    var trucks = driverScannedVehicles.Where(vehicle => vehicle.vehicleTypeName == "TRUCK").ToList();
                    var tractors = driverScannedVehicles.Where(vehicle => vehicle.vehicleTypeName == "TRACTOR").ToList();
                    var trailers = driverScannedVehicles.Where(vehicle => vehicle.vehicleTypeName == "TRAILER").ToList();

                    // The question appears only when there is no truck and the tractor/trailer
                    // pair is incomplete. Example: one tractor and no trailer shows it, asking
                    // about a trailer with Trailer.png. One trailer and no tractor asks about a
                    // tractor. A tractor with a trailer, or any truck, hides it.
                    Model.IsShowTrailerOrTractorQuestion = trucks?.Count == 0 && (tractors?.Count == 0 || trailers?.Count == 0);
                    Model.TrailerOrTractorQuestion =
                        Model.IsShowTrailerOrTractorQuestion == true
                        ? (tractors?.Count != 0
                            ? Resources.ResourceFile.ConfirmTrailerText : Resources.ResourceFile.ConfirmTractorText)
                        : Resources.ResourceFile.ConfirmTractorText;
                    Model.TrailerOrTractor =
                        Model.IsShowTrailerOrTractorQuestion == true
                        ? (tractors?.Count != 0
                            ? "Trailer.png" : "Tractor.png")
                        : "Tractor.png";

                    Model.VehicleAttachedQuestion =
                        Model.IsShowTrailerOrTractorQuestion == true
                        ? (tractors?.Count != 0
                            ? Resources.ResourceFile.TrailerAttachedQuestionError : Resources.ResourceFile.TractorAttachedQuestionError)
                        : Resources.ResourceFile.TractorAttachedQuestionError;
                    Model.PlaceHolderTrailerOrTractor =
                        Model.IsShowTrailerOrTractorQuestion == true
                        ? (tractors?.Count != 0
                            ? Resources.ResourceFile.eDVIRTrailerAttachdPlaceholderText : Resources.ResourceFile.eDVIRTractorAttachdPlaceholderText)
                        : Resources.ResourceFile.eDVIRTractorAttachdPlaceholderText;

                    // showIssue is true only when both a tractor and a trailer were scanned, and
                    // it is copied onto each shown vehicle.
                    var showIssue = tractors?.Count != 0 && trailers?.Count != 0;




                    // A truck takes precedence: when any truck exists, only the first truck is
                    // shown and tractors and trailers are ignored. Otherwise the first tractor and
                    // the first trailer are added in that order, so Model.VehicleNumber ends up
                    // with the trailer's number when both exist.
                    if (trucks?.Count != 0)
                    {
                        var vehicle = trucks.FirstOrDefault();
                        if (vehicle != null)
                        {
                            vehicle.TruckIcon = "truck.png";
                            vehicle.IsShowIssue = showIssue;
                            Model.VehicleNumber = vehicle.vehicleNumber;
                            vehicles.Add(vehicle);
                        }

                    }
                    else
                    {
                        if (tractors?.Count != 0)
                        {
                            var vehicle = tractors.FirstOrDefault();
                            if (vehicle != null)
                            {
                                vehicle.TruckIcon = "Tractor.png";
                                vehicle.IsShowIssue = showIssue;
                                Model.VehicleNumber = vehicle.vehicleNumber;
                                vehicles.Add(vehicle);
                            }

                        }
                        if (trailers?.Count != 0)
                        {
                            var vehicle = trailers.FirstOrDefault();
                            if (vehicle != null)
                            {
                                vehicle.TruckIcon = "Trailer.png";
                                vehicle.IsShowIssue = showIssue;
                                Model.VehicleNumber = vehicle.vehicleNumber;
                                vehicles.Add(vehicle);
                            }
                        }
                    }
                    // No server call is made when no vehicles are scanned, and the list then stays
                    // empty.
                    if (vehicles.Count > 0)
                    {
                        await GetInspectionItems(vehicles);
                    }
                }

                Model.DriverVehicleInfoList = new ObservableCollection<ScannedVehicleInformation>(vehicles);
                // Mileage is hidden only when the single vehicle is a trailer. An empty list keeps
                // the mileage field shown.
                Model.IsMilesStackVisible = !(vehicles.Count == 1 && vehicles[0].vehicleTypeName.Equals("TRAILER"));
                // Defer reasons are loaded again on every rebuild, even when no vehicles were
                // found.
                Model.DeferReasons = await InspectionService.Instance.GetDeferredReasons();
                PrepareAuomationIDs();  
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
            }
            catch (Exception ex)
            {
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Checks the saved values in a fixed order. "Login" shows the login overlay,
        /// "Authenticated" hides it and runs OnLoginAction, and "SkipLogin" only hides it. With
        /// none of them present, the overlay is left as it was.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var values = state.Data.Values;
            if (values.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (values.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (values.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Takes the passed model as Model, sets every radio to unselected, hides the errors and
        /// grays the borders. It picks the defect header text for kiosk or check-in mode, then
        /// loads the vehicles. Because it is async void, the navigation framework does not wait for
        /// the load.
        /// </summary>
        public override async void Prepare(eDVIRVehicleModel parameter)
        {
            Model = parameter;
            Model.MapPageModels = new ObservableCollection<MapCoordinates>();
            Model.DriverVehicleInfoList = new ObservableCollection<ScannedVehicleInformation>();
            Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioUnselected.png";
            Model.NoPMRadioButtonSelected = "RadioUnselected.png";
            Model.YesPMRadioButtonSelected = "RadioUnselected.png";
            Model.ListofIssues = new ObservableCollection<ListofStates>();
            Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.IsMileageErrorVisible = false;
            Model.IsPMErrorVisible = false;
            Model.IsEnabled = true;
            Model.FirstNameBordercolor = Model.LastNameBordercolor = Model.MileageEntryBordercolor = Model.CellPhoneBordercolor = Model.EmailBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
            Model.IsFirstNameErrorVisible = Model.IsLastNameErrorVisible = false;
            // The wider IsKioskMode property is used here, so the app's Kiosk inspection mode also
            // counts, not only the stored kiosk setting.
            Model.PriorDefectsText = (IsKioskMode || App.CheckInLocation.ShouldCheckin) ? Resources.ResourceFile.OpenWork : Resources.ResourceFile.PriorInspection;
            Model.IsDefectHeaderVisible = !IsKioskMode && !App.CheckInLocation.ShouldCheckin && Model.IsPriorDefectsVisible;

            if (Connectivity.IsConnected)
            {
                Model.ShowBusyIndicator = true;
                await GetVehicleList();
                Model.ShowBusyIndicator = false;
            }
            else
            {
                noInternetConnection = true;
                Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Gives each vehicle row test IDs made of a resource prefix plus the row's 1-based
        /// position. For example, the second vehicle gets the AutomationTruck text followed by "2".
        /// </summary>
        public void PrepareAuomationIDs()
        {
            if (Model.DriverVehicleInfoList != null)
            {
                foreach (var item in Model.DriverVehicleInfoList)
                {
                    var vehicleType = Model.DriverVehicleInfoList.IndexOf(item) + 1;
                    item.TruckIconAutomationId = string.Format("{0}{1}", ResourceFile.AutomationTruck, vehicleType);
                    item.VehicleAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVechicle, vehicleType);
                    item.CheckImageAutomationId = string.Format("{0}{1}", ResourceFile.AutomationCheckMark, vehicleType);
                    item.CheckMarkTextAutomationId = string.Format("{0}{1}", ResourceFile.AutomationCheckMarkText, vehicleType);
                    item.PencilImageAutomationId = string.Format("{0}{1}", ResourceFile.AutomationPencilBlack, vehicleType);
                    item.EditVehicleTextAutomationId = string.Format("{0}{1}", ResourceFile.AutomationEditText, vehicleType);
                    item.separationLineAutomationId = string.Format("{0}{1}", ResourceFile.AutomationBoxView, vehicleType);
                    item.WarningIconAutomationId = string.Format("{0}{1}", ResourceFile.AutomationWarningIcon, vehicleType);
                }
            }
        }

        /// <summary>
        /// Fills the GetInspectionItems resource template: {0} gets the tractor or single vehicle
        /// number, {1} the trailer number or empty, {2} the location code and {3} the current local
        /// time in en-US "MM/dd/yyyy hh:mm tt" form. It then stores defects, inspection items,
        /// appointment, PM tasks and ELD defects from the response.
        /// </summary>
        public async Task GetInspectionItems(List<ScannedVehicleInformation> vehicles)
        {
            try
            {
                string getInspectionItemsQuery = string.Empty;
                Model.ShowBusyIndicator = true;
                var userInfo = userDatabaseMethods.GetUserInfo();
                // The check-in location wins when check-in is active. Otherwise the stored kiosk
                // location is used, and that value may be null.
                var locationCode = App.CheckInLocation.ShouldCheckin? App.CheckInLocation.LocationCode : ViewModelLocator.Locator.UserDatabaseMethods.GetKisokLocationInfo()?.locationCode;
                if (vehicles.Count > 1)
                {
                    var tractor = vehicles.FirstOrDefault(p => p.vehicleTypeName == "TRACTOR");
                    var trailer = vehicles.FirstOrDefault(p => p.vehicleTypeName == "TRAILER");
                    if (tractor != null)
                    {
                        // Vehicle numbers go through EscapeGraphQLString, so quotes or backslashes
                        // in them cannot end the string literal in the query text.
                        getInspectionItemsQuery = Resources.ResourceFile.GetInspectionItems.Replace("{0}", EscapeGraphQLString(tractor.vehicleNumber));
                        getInspectionItemsQuery = getInspectionItemsQuery.Replace("{1}", trailer != null ? EscapeGraphQLString(trailer.vehicleNumber) : string.Empty);
                        getInspectionItemsQuery = getInspectionItemsQuery.Replace("{2}", locationCode);
                        getInspectionItemsQuery = getInspectionItemsQuery.Replace("{3}", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.GetCultureInfo("en-US")));
                        getInspectionItemsQuery = APISettings.Instance.CreateGraphQLRequest(
                            GraphQLRequestType.Default, getInspectionItemsQuery);
                    }
                }
                else
                {
                    getInspectionItemsQuery = Resources.ResourceFile.GetInspectionItems.Replace("{0}", EscapeGraphQLString(vehicles[0].vehicleNumber));
                    getInspectionItemsQuery = getInspectionItemsQuery.Replace("{1}", string.Empty);
                    getInspectionItemsQuery = getInspectionItemsQuery.Replace("{2}", locationCode);
                    getInspectionItemsQuery = getInspectionItemsQuery.Replace("{3}", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.GetCultureInfo("en-US")));
                    getInspectionItemsQuery = APISettings.Instance.CreateGraphQLRequest(
                            GraphQLRequestType.Default, getInspectionItemsQuery);
                }

                GraphqlResponse validateVehicleResponse = await InspectionService.Instance.GetInspectionItems(getInspectionItemsQuery);

                // Nothing on the model changes unless the response names a vehicle. Otherwise
                // prior defects, items and appointment keep their earlier values.
                if (validateVehicleResponse?.data?.initVehicleInspection.vehicle != null)
                {
                    ConcatDefects(validateVehicleResponse?.data?.initVehicleInspection.lastInspectionDefects,validateVehicleResponse?.data?.initVehicleInspection.eldDefects);
                    // Defect status is shown only outside kiosk and check-in mode.
                    Model.LastInspectionDefects.ToList().ForEach(d => d.IsDefectStatusVisible = !IsKioskMode && !App.CheckInLocation.ShouldCheckin);

                    if (validateVehicleResponse?.data?.initVehicleInspection?.inspectionItems != null)
                    {
                        Model.InspectionItems = new ObservableCollection<InspectionItem>(validateVehicleResponse?.data?.initVehicleInspection.inspectionItems);
                    }
                    if (validateVehicleResponse?.data?.initVehicleInspection?.appointment?.appointmentId != null)
                    {
                        Model.Appointment = validateVehicleResponse?.data?.initVehicleInspection?.appointment;
                    }
                    // PM tasks and ELD defects are read only in kiosk or check-in mode. Otherwise
                    // Model keeps whatever it already held.
                    if (userDatabaseMethods.IsKioskMode()||App.CheckInLocation.ShouldCheckin)
                    {
                        Model.VehiclePMTasks = validateVehicleResponse?.data?.initVehicleInspection?.vehiclePMTasks?.Count > 0
                            ? new ObservableCollection<VehiclePMTask>(validateVehicleResponse.data.initVehicleInspection.vehiclePMTasks)
                            : new ObservableCollection<VehiclePMTask>();
                        Model.EldDefects = validateVehicleResponse?.data?.initVehicleInspection?.eldDefects?.Count > 0
                        ? new ObservableCollection<EldDefect>(validateVehicleResponse.data.initVehicleInspection.eldDefects)
                        : new ObservableCollection<EldDefect>();

                    }

                }
                Model.ShowBusyIndicator = false;


            }

            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        bool ValidateVin(string vin)
        {
            var pattern =
                new Regex(@"/^(?<wmi>[A-HJ-NPR-Z\d]{3})(?<vds>[A-HJ-NPR-Z\d]{5})(?<check>[\dX])(?<vis>(?<year>[A-HJ-NPR-Z\d])(?<plant>[A-HJ-NPR-Z\d])(?<seq>[A-HJ-NPR-Z\d]{6}))$/");
            return pattern.IsMatch(vin);
        }

        bool ValidateAlrarelVehicleNumber(string number)
        {
            var pattern = new Regex(@"/[0-9]{6}/");
            return pattern.IsMatch(number);
        }

        /// <summary>
        /// Opens the scanner and, if it returns anything, puts the first result in the search box
        /// and runs the same lookup as leaving the box. SearchEntry_Unfocused is async void, so
        /// this method clears its busy indicator while that lookup may still be running. The lookup
        /// sets and clears its own indicator.
        /// </summary>
        public async Task LaunchBarCodeScan()
        {
            try
            {
                Model.ShowBusyIndicator = true;
                BarcodeScanResult result = await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, false, false, true, ResourceFile.eDVIRBarcodeScanText, false, true, false);
                if (result?.Results?.Count() > 0)
                {
                    Model.SearchVehicleText = result.Results.FirstOrDefault();
                    // The synthetic CustomEntry and the null event args only satisfy the handler's
                    // signature, and the handler uses neither.
                    SearchEntry_Unfocused(new CustomEntry { returnType = Views.ReturnType.Done }, null);
                }
                Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Swaps the icons in the search box. Any non-blank text shows the clear cross and hides
        /// the barcode icon, and blank text removes the cross and brings the barcode icon back.
        /// </summary>
        public void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()) && Model.SearchImage == string.Empty)
            {
                Model.SearchImage = "CrossIcon.png";
            }
            else if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.SearchImage = string.Empty;
            }

            if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()) && Model.SearchImage == string.Empty)
            {
                Model.BarCodeImageIsVisible = true;
            }
            else if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.BarCodeImageIsVisible = false;
            }
        }

        /// <summary>
        /// When focus leaves the box with non-blank text, this validates and stores the typed
        /// vehicle, then rebuilds the list from local storage. Offline, it records
        /// noInternetConnection and shows an alert.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void SearchEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()))
                    {
                        Model.ShowBusyIndicator = true;
                        await ValidateVehicleVinNumber();
                        await GetVehicleList();
                        Model.ShowBusyIndicator = false;
                    }
                }
                else
                {
                    noInternetConnection = true;
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Accepts only 6 or 17 characters after trimming. Six characters are sent as a vehicle
        /// number and 17 as a VIN, both upper-cased and escaped. Any other non-blank length, or a
        /// response without a vehicle, shows the invalid-vehicle alert.
        /// </summary>
        public async Task ValidateVehicleVinNumber()
        {
            try
            {
                if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()) && (Model.SearchVehicleText?.Trim().Length == 6 || Model.SearchVehicleText?.Trim().Length == 17))
                {
                    var validateVehicleResponse = new GraphqlResponse();
                    var getInspectionItemsQuery = string.Empty;
                    Model.ShowBusyIndicator = true;
                    var userInfo = userDatabaseMethods.GetUserInfo() ?? new UserInformation();
                        // Unlike GetInspectionItems, kiosk mode wins here and the check-in
                        // location is the fallback.
                        var locationCode = userDatabaseMethods.IsKioskMode() ? ViewModelLocator.Locator.UserDatabaseMethods.GetKisokLocationInfo()?.locationCode : App.CheckInLocation.LocationCode;
                      if (Model.SearchVehicleText?.Trim().Length == 6)
                    {
                        getInspectionItemsQuery = APISettings.Instance.CreateGraphQLRequest(
                            GraphQLRequestType.Default, Resources.ResourceFile.ValidateVehicleNumberAndGetInspection.Replace("{0}", EscapeGraphQLString(Model.SearchVehicleText?.Trim().ToUpper()))
                                .Replace("{1}", locationCode).Replace("{2}", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.GetCultureInfo("en-US"))));
                    }
                    else if (Model.SearchVehicleText?.Trim().Length == 17)
                    {
                        getInspectionItemsQuery = APISettings.Instance.CreateGraphQLRequest(
                            GraphQLRequestType.Default, Resources.ResourceFile.ValidateVinNumberAndGetInspection.Replace("{0}", EscapeGraphQLString(Model.SearchVehicleText?.Trim().ToUpper()))
                                .Replace("{1}", locationCode).Replace("{2}", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.GetCultureInfo("en-US")))); 
                    }
                    validateVehicleResponse = await InspectionService.Instance.GetInspectionItems(getInspectionItemsQuery);

                    if (validateVehicleResponse?.data?.initVehicleInspection.vehicle != null)
                    {
                        App.vehicleInformation = new VehicleInformation();
                        App.vehicleInformation.VehicleNumber = validateVehicleResponse?.data?.initVehicleInspection.vehicle?.vehicleNumber ?? Resources.ResourceFile.Hyphen;
                        App.vehicleInformation.VIN = validateVehicleResponse?.data?.initVehicleInspection.vehicle?.vehicleVIN ?? Resources.ResourceFile.Hyphen;
                        // Joins year, make and model with single spaces and leaves empty parts
                        // blank. So year "Y" and model "M" with no make give "Y  M", and when all
                        // three are empty the result is " - ".
                        App.vehicleInformation.YearMakeModel = (!string.IsNullOrEmpty(validateVehicleResponse?.data?.initVehicleInspection.vehicle?.year) || !string.IsNullOrEmpty(validateVehicleResponse?.data?.initVehicleInspection.vehicle?.make) || !string.IsNullOrEmpty(validateVehicleResponse?.data?.initVehicleInspection.vehicle?.model)) ? $"{(!string.IsNullOrEmpty(validateVehicleResponse?.data?.initVehicleInspection.vehicle?.year) ? validateVehicleResponse?.data?.initVehicleInspection.vehicle?.year : string.Empty)} {(!string.IsNullOrEmpty(validateVehicleResponse?.data?.initVehicleInspection.vehicle?.make) ? validateVehicleResponse?.data?.initVehicleInspection.vehicle?.make : string.Empty)} {(!string.IsNullOrEmpty(validateVehicleResponse?.data?.initVehicleInspection.vehicle?.model) ? validateVehicleResponse?.data?.initVehicleInspection.vehicle?.model : string.Empty)}" : " - ";
                        
                        // A vehicle counts as already present when the list holds one of the same
                        // type. Such a lookup is not saved, and an alert is shown instead.
                        var vehiclevalidated = Model.DriverVehicleInfoList.Any(d => d.vehicleTypeName == validateVehicleResponse?.data?.initVehicleInspection.vehicle.vehicleTypeName);
                        
                        // For a new vehicle type, outside kiosk mode the number is reported
                        // through locationSearch.ScannedVehicle. The vehicle is then saved locally
                        // and the user is marked as having scanned, so the following
                        // GetVehicleList picks it up.
                        if (!vehiclevalidated)
                        {
                            if (!userDatabaseMethods.IsKioskMode())
                            {
                                await
                                locationSearch.ScannedVehicle(new List<string>
                                    {
                                        App.vehicleInformation.VehicleNumber
                                    });
                            }
                            var scannedVechile = new ScannedVechile
                            {
                                vehicleNumber = validateVehicleResponse?.data?.initVehicleInspection.vehicle.vehicleNumber,
                                accountNumber = validateVehicleResponse?.data?.initVehicleInspection.vehicle.accountNumber,
                                vehicleTypeName = validateVehicleResponse?.data?.initVehicleInspection.vehicle.vehicleTypeName,
                                vin = validateVehicleResponse?.data?.initVehicleInspection.vehicle.vehicleVIN
                            };

                            var scannedVechiles = new List<ScannedVechile> { scannedVechile };
                            userInfo.IsVehicleScanned = true;
                            userDatabaseMethods.SaveUserInfo(userInfo);
                            userDatabaseMethods.SaveScannedVehicle(scannedVechiles);
                            
                            ConcatDefects(validateVehicleResponse?.data?.initVehicleInspection.lastInspectionDefects,validateVehicleResponse?.data?.initVehicleInspection.eldDefects);
                            if (validateVehicleResponse?.data?.initVehicleInspection?.inspectionItems != null)
                            {
                                Model.InspectionItems = new ObservableCollection<InspectionItem>(validateVehicleResponse?.data?.initVehicleInspection.inspectionItems);
                            }
                            if (validateVehicleResponse?.data?.initVehicleInspection?.appointment?.appointmentId != null)
                            {
                                Model.Appointment = validateVehicleResponse?.data?.initVehicleInspection?.appointment;
                            }
                            
                            Model.ShowBusyIndicator = false;
                            if (validateVehicleResponse?.data?.initVehicleInspection.vehicle?.vehicleTypeName.ToLower() == "trailer")
                            {
                                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Edit", "Inspection_edit_add_Trailer", 1);
                            }
                        }
                        else
                        {
                            var tractor = Model.DriverVehicleInfoList?.FirstOrDefault(p => p.vehicleTypeName == "TRACTOR");
                            var trailer = Model.DriverVehicleInfoList?.FirstOrDefault(p => p.vehicleTypeName == "TRAILER");
                            Model.ShowBusyIndicator = false;
                            var message = string.Empty;
                            // With no tractor the alert names Tractor, otherwise with no trailer
                            // it names Trailer. When both are present the message stays empty.
                            if (tractor == null)
                                message = string.Format(ResourceFile.SameVehicleTypeSelectionError, "Tractor");
                            else if (trailer == null)
                                message = string.Format(ResourceFile.SameVehicleTypeSelectionError, "Trailer");



                            dialog.Alert(message, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                        }
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;

                        dialog.Alert(Resources.ResourceFile.InvalidVehicleorVINAlertText, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()))
                    {
                        Model.ShowBusyIndicator = false;
                        dialog.Alert(Resources.ResourceFile.InvalidVehicleorVINAlertText, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Defers one prior defect on the server. An id found in EldDefects is sent as an ELD
        /// defect and, on success, removed from LastInspectionDefects, where ConcatDefects put it
        /// under the same id. Other ids are sent with the status "Deferred" and stay in the list. A
        /// false result shows the update-failure alert.
        /// </summary>
        public async Task DeferDefect(int defectId, string deferredReason)
        {
            try
            {
                Model.IsDeferDefectPopUpVisible = false;
                Model.ShowBusyIndicator = true;
                var isUpdateSuccessful = false;
                if (Connectivity.IsConnected)
                {
                    var updatedBy = GetUpdateByUsername();
                    if(Model.EldDefects.Any(e => e.defectId == defectId)) // the defect is an eld defect
                    {
                        var eldDefect=Model.EldDefects.FirstOrDefault(e => e.defectId == defectId);
                        isUpdateSuccessful = await InspectionService.Instance.DeferEldDefect(eldDefect, deferredReason, updatedBy);
                        if (isUpdateSuccessful)
                        {
                            // remove the deferred defect from the list
                            Defect defect = Model.LastInspectionDefects.First(d => d.id == defectId);
                            var index = Model.LastInspectionDefects.IndexOf(defect);
                            if (index != -1)
                            {
                                Model.LastInspectionDefects.RemoveAt(index);
                            }
                        }
                    }
                    else
                    {
                        isUpdateSuccessful = await InspectionService.Instance.DeferDefect(defectId, deferredReason, "Deferred", updatedBy);
                    }
                    
                    Model.ShowBusyIndicator = false;
                    if (!isUpdateSuccessful)
                    {
                        dialog.Alert(Resources.ResourceFile.ShareDefectUpdateFailureMessage, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    noInternetConnection = true;
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(Resources.ResourceFile.AlertHeader, Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Uses JsonConvert.ToString to produce a quoted, escaped JSON string, then drops the outer
        /// quotes. Example: a"b becomes "a\"b" and then a\"b. Null or empty input gives an empty
        /// string.
        /// </summary>
        private static string EscapeGraphQLString(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            var quoted = JsonConvert.ToString(value);
            return quoted.Substring(1, quoted.Length - 2);
        }

        /// <summary>
        /// Picks the name recorded on a deferral. It uses the stored user's first and last name
        /// when both are non-null, else the names typed on this page when both are non-empty, else
        /// "Customer".
        /// </summary>
        private String GetUpdateByUsername()
        {
            var updatedBy = "";
            var userInfo = userDatabaseMethods.GetUserInfo();
            if (userInfo != null && userInfo.FirstName != null && userInfo?.LastName != null)
            {
                updatedBy = userDatabaseMethods.GetUserInfo().FirstName + " " + userDatabaseMethods.GetUserInfo().LastName;
            }
            else if (!string.IsNullOrEmpty(Model.FirstName) && !string.IsNullOrEmpty(Model.LastName))
            {
                updatedBy = Model.FirstName + " " + Model.LastName;
            }
            else
            {
                updatedBy = "Customer";
            }

            return updatedBy;
        }

        /// <summary>
        /// Sets Model.LastInspectionDefects. In kiosk or check-in mode it keeps only defects whose
        /// status starts with "open" in any case, then appends each ELD defect as a Defect with id,
        /// display name and description copied and status "open". Otherwise all prior defects are
        /// kept and ELD defects are not added. A null input counts as empty.
        /// </summary>
        private void ConcatDefects(List<Defect> defects, List<EldDefect> eldDefects)
        {
            if (userDatabaseMethods.IsKioskMode()|| App.CheckInLocation.ShouldCheckin)
            {
                var defList =  defects == null? new List<Defect>() : defects.FindAll(x => x.status.ToLower().StartsWith("open", StringComparison.InvariantCultureIgnoreCase));
                if (eldDefects != null)
                {
                    foreach (EldDefect defect in eldDefects){
                        Defect icsDef = new Defect(){id=defect.defectId,displayName=defect.taskDescription,description=defect.comments,status="open"};
                        defList.Add(icsDef);
                    }
                }
                Model.LastInspectionDefects = new ObservableCollection<Defect>(defList);
                
            }
            else
            {
                Model.LastInspectionDefects =new ObservableCollection<Defect>(defects ?? new List<Defect>());


            }
        }


        #endregion

        #region Properties

        /// <summary>
        /// True when kiosk mode is stored locally or the app's inspection mode is Kiosk. Several
        /// methods call userDatabaseMethods.IsKioskMode() directly and so ignore the second
        /// condition.
        /// </summary>
        public bool IsKioskMode => userDatabaseMethods.IsKioskMode() || App.AppInspectionMode == InspectionMode.Kiosk;

        /// <summary>
        /// Sizes derive from the screen. A screen 1000 wide and 800 high gives LayoutWidth 580,
        /// SegmentWidthRequest 530, LayoutHeight 720 and LayoutHeightRequest 520.
        /// </summary>
        public double LayoutHeight => BaseContentPage.screenHeight - 80;

        public double LayoutWidth => BaseContentPage.screenWidth * 0.58;

        public double LayoutWidthRequest => LayoutWidth;

        public double SegmentWidthRequest => LayoutWidth - 50;

        public double LayoutHeightRequest => LayoutHeight - 200;

        /// <summary>
        /// Raises a change notification on every set, even when the value does not change.
        /// </summary>
        public bool IsPreTrip
        {
            get
            {
                return isPreTrip;
            }
            set
            {
                isPreTrip = value;
                RaisePropertyChanged(() => IsPreTrip);
            }
        }
        #endregion
    }
}
