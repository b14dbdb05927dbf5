/*
 * Backs the app's side menu inside a Xamarin.Forms MasterDetailPage. Each menu command either
 * moves the Detail navigation stack through the MvvmCross navigation service or opens a popup,
 * prompt, dialer or settings screen, and then closes the flyout by setting IsPresented to false.
 * Most handlers read the top page of the Detail stack and skip navigating when that page is
 * already the target type, so a repeated tap does not push a second copy. Menu labels and
 * visibility are recomputed from the stored user record by CheckLogoutText at construction and on
 * each OnAppearing, and LogoutText then decides whether the logout entry starts a login or a
 * logout. State is shared with the rest of the app through static App flags,
 * Application.Current.Properties and the user database, and several handlers reset some of it
 * before navigating.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Helpers;
using ZenleFen.Interfaces;
using ZenleFen.MockServices;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.ZalvoLix;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.Utils;
using ZenleFen.Views;
using ZenleFen.Views.User;
using ZalvoLix.Location.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Connectivity = ZenleFen.Utils.Connectivity;
using PermissionStatus = Plugin.Permissions.Abstractions.PermissionStatus;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Menu view model whose model starts as an empty MasterDetailMenuModel and is replaced in
    /// Prepare when navigation passes one.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MasterDetailMenuViewModel : BaseViewModel<MasterDetailMenuModel>
    {
        /// <summary>
        /// Injected dialog service used for the busy indicator, alerts, the logout confirmation and
        /// the schedule-service call prompt.
        /// </summary>
        public IDialog dialog;
        /// <summary>
        /// Source of the stored UserInformation that most handlers read to choose labels, branches
        /// and request parameters.
        /// </summary>
        public IUserDatabaseMethods userDatabaseMethods;
        private IManageUserService manageUserService;
        /// <summary>
        /// Set to true by ScheduleMaintenanceCommand just before NavigateScheduleMaintenance;
        /// OnOkActionResult reads it to pick a marketing event and then clears it. ViewFleetCommand
        /// takes the same path without setting it.
        /// </summary>
        bool isFromScheduleService = false;
        /// <summary>
        /// Counts taps on the kiosk switch for the life of this view model; AlrarelLogoTapped acts
        /// on the fifth tap and resets the count to 0.
        /// </summary>
        int alrarelIconTapCount = 0;
        /// <summary>
        /// Callback handed to dialog.Confirm in NavigateScheduleMaintenance; the constructor
        /// subscribes OnOkActionResult to it.
        /// </summary>
        Action<bool> onOkAction;
        /// <summary>
        /// Top page of the Detail stack, captured by CallRoadSideAssistance and ShowLoginOverlay
        /// when deciding whether to act.
        /// </summary>
        Page currentPage;

        /// <summary>
        /// Remote used-vehicle source, used by GetAllUsedVehicles when
        /// userDatabaseMethods.CheckEnvironment() returns false.
        /// </summary>
        private readonly IUsedVehicleApi _usedVehicle;
        /// <summary>
        /// Local used-vehicle source, used by GetAllUsedVehicles when
        /// userDatabaseMethods.CheckEnvironment() returns true.
        /// </summary>
        private IDemoUsedVehicleDatabaseMethods _demoUsedVehicleDatabaseMethods;

        /// <summary>
        /// Used by CheckinForService to find a check-in location from coordinates, and passed on to
        /// ScanDriverVehicle.
        /// </summary>
        private ILocationSearchService locationSearch;
        /// <summary>
        /// Passed on to ScanDriverVehicle in the driver branch of NavigateScheduleMaintenance.
        /// </summary>
        private IFuelDetailsService fuelDetailsService;
        /// <summary>
        /// Holds the same navigation service the constructor hands to the base class; every
        /// navigation in this class goes through it.
        /// </summary>
        IMvxNavigationService NavigationService = null;

        /// <summary>
        /// Lazily created command backing fields: each command property builds its command on first
        /// read and returns that same instance afterwards.
        /// </summary>
        IMvxCommand menucloseCommand;
        IMvxCommand locationsearchCommand;
        IMvxCommand termsandconditionsCommand;
        IMvxCommand logoutCommand;
        IMvxCommand rentallinkCommand;
        IMvxCommand browsevehiclesCommand;
        IMvxCommand schedulemaintenanceCommand;
        IMvxCommand manageprofileCommand;
        IMvxCommand checklogouttextCommand;
        IMvxCommand updateeDVIRMenuCommand;
        IMvxCommand viewfleetCommand;
        IMvxCommand roadsideassistanceCommand;
        IMvxCommand contactusCommand;
        IMvxCommand logfuelreceiptsCommand;
        IMvxCommand edVIRCommand;
        IMvxCommand checkinCommand;
        IMvxCommand switchtoKioskCommand;

        /// <summary>
        /// Backing fields for the bindable properties below. ShowMaintenance starts true, and the
        /// bottom padding starts with 10 units at the top only.
        /// </summary>
        bool busyIndicator = false;
        bool showMaintenance = true;
        string logoutText = string.Empty;
        bool manageProfileVisible = false;
        Thickness bottomStackPadding = new Thickness(0, 10, 0, 0);
        bool isCheckinAvailable;

        /// <summary>
        /// Stores the injected services, wires the OK callback and computes the initial menu labels
        /// before starting navigation to the splash screen.
        /// </summary>
        public MasterDetailMenuViewModel(IDialog masterdialog, IUserDatabaseMethods userDatabaseMethods,IUsedVehicleApi usedVehicle, ILocationSearchService locationSearch, IFuelDetailsService fuelDetailsService, IDemoUsedVehicleDatabaseMethods demoUsedVehicleDatabaseMethods,IManageUserService manageUserService,
            IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            dialog = masterdialog;
            this.manageUserService = manageUserService;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            this.userDatabaseMethods = userDatabaseMethods;
            _usedVehicle = usedVehicle;
            // Placeholder model so Model is not null before Prepare supplies the real one.
            Model = new MasterDetailMenuModel();
            _demoUsedVehicleDatabaseMethods = demoUsedVehicleDatabaseMethods;
            // The Confirm dialog invokes this delegate with the user's choice, which routes it to
            // OnOkActionResult.
            this.onOkAction += this.OnOkActionResult;
            // Must run after userDatabaseMethods is assigned, because it reads the stored user to
            // set LogoutText, ManageProfileVisible and ShowMaintenance.
            CheckLogoutText();
            NavigationService = navigationService;
            // The returned Task is not awaited, so the constructor returns before the splash
            // navigation completes.
            NavigationService.Navigate<SplashScreenViewModel>();
        }


        /// <summary>
        /// Closes the flyout. Like most handlers here it casts Application.Current.MainPage to
        /// MasterDetailPage, and the cast throws if the main page is any other type.
        /// </summary>
        public IMvxCommand MenuCloseCommand => menucloseCommand ?? (menucloseCommand = new MvxCommand(() =>
        {
            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
        }));

        /// <summary>
        /// Opens location search after clearing the stored location globals; see
        /// NavigateToLocationSearch.
        /// </summary>
        public IMvxCommand LocationSearchCommand => locationsearchCommand ?? (locationsearchCommand = new MvxCommand(NavigateToLocationSearch));

        /// <summary>
        /// Opens terms and conditions unless the AgreeTerms page is already on top.
        /// </summary>
        public IMvxCommand TermsAndConditionsCommand => termsandconditionsCommand ?? (termsandconditionsCommand = new MvxCommand(NavigateToTermsAndConditions));

        /// <summary>
        /// Starts login or logout, depending on the current LogoutText.
        /// </summary>
        public IMvxCommand LogoutCommand => logoutCommand ?? (logoutCommand = new MvxCommand(OnLogout));
        /// <summary>
        /// Opens the rental reservation page with a URL built for the configured environment.
        /// </summary>
        public IMvxCommand RentalLinkCommand => rentallinkCommand ?? (rentallinkCommand = new MvxCommand(NavigateToRental));

        /// <summary>
        /// Loads all used vehicles and shows them; it needs a network connection.
        /// </summary>
        public IMvxCommand BrowseVehiclesCommand => browsevehiclesCommand ?? (browsevehiclesCommand = new MvxCommand(NavigateToUVSList));

        /// <summary>
        /// Marks the request as coming from the schedule entry before calling
        /// NavigateScheduleMaintenance. The confirmation opened there calls back into
        /// OnOkActionResult, which reads the flag, so it has to be set first.
        /// </summary>
        public IMvxCommand ScheduleMaintenanceCommand => schedulemaintenanceCommand ?? (schedulemaintenanceCommand = new MvxCommand(() =>
        {
            isFromScheduleService = true;
            NavigateScheduleMaintenance();
        }));

        public IMvxCommand ManageProfileCommand => manageprofileCommand ?? (manageprofileCommand = new MvxCommand(NavigateToManageProfile));

        public IMvxCommand CheckLogoutTextCommand => checklogouttextCommand ?? (checklogouttextCommand = new MvxCommand(CheckLogoutText));

        public IMvxCommand UpdateeDVIRMenuCommand => updateeDVIRMenuCommand ?? (updateeDVIRMenuCommand = new MvxCommand(UpdateeDVIRMenu));

        /// <summary>
        /// Logs a login-initiate event with a literal label and then reuses the
        /// schedule-maintenance flow, leaving isFromScheduleService unchanged.
        /// </summary>
        public IMvxCommand ViewFleetCommand => viewfleetCommand ?? (viewfleetCommand = new MvxCommand(() =>
        {
            ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.Login, AnalyticsAction.Login_Initiate, "Login_Initiate_FromIconMyVehicles");
            NavigateScheduleMaintenance();
        }));

        /// <summary>
        /// Shows the roadside-assistance popup unless a roadside or expedited-registration page is
        /// already on top.
        /// </summary>
        public IMvxCommand RoadSideAssistanceCommand => roadsideassistanceCommand ?? (roadsideassistanceCommand = new MvxCommand(CallRoadSideAssistance));

        /// <summary>
        /// The async commands below await their handlers, so exceptions are handled inside each
        /// handler's own try/catch.
        /// </summary>
        public IMvxCommand ContactUsCommand => contactusCommand ?? (contactusCommand = new MvxAsyncCommand(NavigationToContactUs));

        public IMvxCommand LogFuelReceiptsCommand => logfuelreceiptsCommand ?? (logfuelreceiptsCommand = new MvxCommand(NavigationToLogFuelReceipts));

        public IMvxCommand eDVIRCommand => edVIRCommand ?? (edVIRCommand = new MvxAsyncCommand(NavigatetoeDVIR));

        /// <summary>
        /// Runs the location-based check-in flow before vehicle selection; see CheckinForService.
        /// </summary>
        public IMvxCommand CheckinCommand => checkinCommand ?? (checkinCommand = new MvxAsyncCommand(CheckinForService));
        /// <summary>
        /// Hidden kiosk switch bound to a logo tap; nothing visible happens until enough taps
        /// accumulate.
        /// </summary>
        public IMvxCommand SwitchtoKioskCommand => switchtoKioskCommand ?? (switchtoKioskCommand = new MvxAsyncCommand(AlrarelLogoTapped));
        /// <summary>
        /// Needs five taps. Taps one to four only increment the counter; the fifth resets it to 0,
        /// closes the menu and goes on. Because the reset happens before the connectivity check, an
        /// offline attempt also needs five new taps to retry.
        /// </summary>
        private async Task AlrarelLogoTapped()
        {
            alrarelIconTapCount++;
            if (alrarelIconTapCount >= 5)
            {
                alrarelIconTapCount = 0;
                ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                if (!Connectivity.IsConnected)
                {
                    // Offline: the alert is awaited and the method stops without prompting.
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                    return;
                }
                // Asks for the kiosk password; on cancel pResult.Ok is false and the method ends
                // silently.
                var pResult = await ViewModelLocator.Locator.Dailog.PromptAsync("Switch to Kiosk", ResourceFile.KioskPasswordPlaceHolder, ResourceFile.AlertCancelText, ResourceFile.OkText);
                if (pResult.Ok)
                {
                    // Blank or whitespace-only input is rejected with the kiosk login error.
                    if (string.IsNullOrWhiteSpace(pResult.Text))
                    {
                        ViewModelLocator.Locator.Dailog.Alert(ResourceFile.KioskLoginError, ResourceFile.AlertHeader, ResourceFile.GotItText);
                    }
                    else if (pResult.Text.Contains("Alrarel@"))
                    {
                        // The location code is everything after the last '@'. For the fixed prefix
                        // followed by LOC1, LastIndexOf finds the prefix's '@' and Substring
                        // returns LOC1; if the text has more '@' characters, only the part after
                        // the final one is used.
                        var locationcode = pResult.Text.Substring(pResult.Text.LastIndexOf('@') + 1);
                        // Looks up the code on the server. A null response, a missing summary or
                        // an empty code all go to the location error alert.
                        var response = await ApiVehicleInfoService.Instance.RetriveLocationByCodeUsingGetAsync(locationcode);
                        if (!string.IsNullOrEmpty(response?.LocationSummary?.LocationCode))
                        {
                            // Saves the code returned by the server, not the typed text, and does
                            // so before kiosk mode is switched on.
                            ViewModelLocator.Locator.UserDatabaseMethods.SaveKisokLocationInfo(new KioskLocation { locationCode = response?.LocationSummary?.LocationCode });
                            await this.NavigateToeDVIRWelcome();
                        }
                        else
                        {
                            // The server did not recognise the code, so no mode change is made.
                            ViewModelLocator.Locator.Dailog.Alert(ResourceFile.KioskLocationError, ResourceFile.AlertHeader, ResourceFile.GotItText);
                        }
                    }
                    else
                    {
                        // Text without the required prefix is treated as an unknown user id.
                        ViewModelLocator.Locator.Dailog.Alert(ResourceFile.UserIDdoesnotexistinSSO, ResourceFile.AlertHeader, ResourceFile.GotItText);
                    }
                }
            }
        }
        /// <summary>
        /// Closes the flyout and disables its swipe gesture, so the menu cannot be pulled open in
        /// kiosk mode. It persists kiosk mode and sets App.AppInspectionMode before navigating, so
        /// the welcome screen opens with the mode already in effect.
        /// </summary>
        private async Task NavigateToeDVIRWelcome()
        {
            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
            ((MasterDetailPage)Application.Current.MainPage).IsGestureEnabled = false;
            this.userDatabaseMethods.LoadKioskMode(true);
            App.AppInspectionMode = InspectionMode.Kiosk;
            await NavigationService.Navigate<eDVIRWelcomeViewModel>();
        }

        /// <summary>
        /// Result of the schedule-service Confirm dialog; a cancel (false) changes nothing. On
        /// confirm, and only when the request came from the schedule entry, it logs the prospect
        /// event for a non-customer, or else the customer event for a rental customer. It then
        /// clears the flag and opens the dialer.
        /// </summary>
        void OnOkActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                // Reached only through the Confirm call in NavigateScheduleMaintenance, which runs
                // after that method has found a stored user.
                UserInformation scheduleuserdetails = userDatabaseMethods.GetUserInfo();
                if (isFromScheduleService && !scheduleuserdetails.IsCustomer)
                    ViewModelLocator.AnalyticsService?.TrackEventInformation(AnalyticsCategory.Marketing, AnalyticsAction.Marketing_Prospect_Service, AnalyticsLabel.Marketing_Service_Menu);
                else if (isFromScheduleService && scheduleuserdetails.IsRentalCustomer)
                    ViewModelLocator.AnalyticsService?.TrackEventInformation(AnalyticsCategory.Marketing, AnalyticsAction.Marketing_Customer_Service, AnalyticsLabel.Marketing_Service_Menu);

                // Cleared so that a later confirmation reached through ViewFleetCommand logs no
                // marketing event.
                isFromScheduleService = false;
                // Builds a tel: URI from the resource number; the Task from TryOpenAsync is not
                // awaited, so a failure to open the dialer is not observed here.
                Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.CallTodayNumber));
            }
        }
        /// <summary>
        /// Navigates to contact us when the Detail stack is empty or its top page is not ContactUs;
        /// when ContactUs is already on top it only closes the menu. The menu is closed before the
        /// awaited navigation starts.
        /// </summary>
        private async Task NavigationToContactUs()
        {
            try
            {
                // With an empty stack there is no top page to compare, so navigation goes ahead.
                if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    await NavigationService.Navigate<ContactUsViewModel>();
                }
                else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(ContactUs))
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    await NavigationService.Navigate<ContactUsViewModel>();
                }
                else
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                // Any failure in the lookup or navigation is reported and then shown as a generic
                // internal-error alert; the menu state is left as it was.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Same top-page check as contact us, against the FuelReceipts page. The initiate event is
        /// logged only when CheckEnvironment() returns false. Navigate is not awaited, so the menu
        /// closes as soon as navigation has started.
        /// </summary>
        void NavigationToLogFuelReceipts()
        {
            try
            {
                // Empty stack: log, navigate and close, just as in the not-on-top branch.
                if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    if (!userDatabaseMethods.CheckEnvironment())
                        ViewModelLocator.AnalyticsService?.TrackEventInformation(AnalyticsCategory.FuelReceipts, AnalyticsAction.FuelReceipts_Initiate, AnalyticsLabel.FuelReceipts_Initiate_FromMenu);
                    NavigationService.Navigate<FuelReceiptsViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(FuelReceipts))
                {
                    if (!userDatabaseMethods.CheckEnvironment())
                        ViewModelLocator.AnalyticsService?.TrackEventInformation(AnalyticsCategory.FuelReceipts, AnalyticsAction.FuelReceipts_Initiate, AnalyticsLabel.FuelReceipts_Initiate_FromMenu);
                    NavigationService.Navigate<FuelReceiptsViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Logs the roadside event on every call, before any page check, then pushes
        /// RoadSideAssistancePopUp onto the popup navigation stack unless the top Detail page is
        /// one of the five excluded types. In that case it only closes the menu.
        /// </summary>
        void CallRoadSideAssistance()
        {
            try
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.Roadside_Assistance, AnalyticsAction.Roadside_Initiate, AnalyticsLabel.Roadside_Initiate_Call_FromMenu);
                //For Current Page
                UserDatabaseMethods userDatabaseMethods = new UserDatabaseMethods();
                UserInformation userInfo = userDatabaseMethods.GetUserInfo() ?? new UserInformation();

                // On an empty stack Count - 1 is -1, so the ternary stores null instead of
                // indexing the stack.
                int currentPageIndex = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1;
                currentPage = currentPageIndex >= 0 ? ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[currentPageIndex] : null;

                // The empty-stack case is tested first, so the GetType calls below never run on a
                // null currentPage.
                if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    // The popup receives this view model's navigation service, and the push is
                    // animated; the Task is not awaited.
                    PopupNavigation.Instance.PushAsync(new RoadSideAssistancePopUp(this.NavigationService), true);
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 &&
                    currentPage.GetType() != typeof(RoadSideAssistancePopUp) &&
                    currentPage.GetType() != typeof(RoadSideAssistanceDetails) &&
                    currentPage.GetType() != typeof(RoadSideAssistanceMap) &&
                    currentPage.GetType() != typeof(RoadsideAssistanceConfirmation) &&
                    currentPage.GetType() != typeof(ExpeditedRegistration))
                {
                    PopupNavigation.Instance.PushAsync(new RoadSideAssistancePopUp(this.NavigationService), true);
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Same top-page check against LocationSearch. Before navigating it zeroes App.Locationid,
        /// Latitude and Longitude through DeleteGlobalVariableData, so values left by an earlier
        /// location are cleared first.
        /// </summary>
        void NavigateToLocationSearch()
        {
            try
            {
                if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    // Clearing has to happen before Navigate, while the search page has not yet
                    // been created.
                    DeleteGlobalVariableData();
                    NavigationService.Navigate<LocationSearchViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearch))
                {
                    DeleteGlobalVariableData();
                    NavigationService.Navigate<LocationSearchViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Checks the logout text.
        /// </summary>
        public void CheckLogoutText()
        {
            UserInformation userDetails = userDatabaseMethods.GetUserInfo();

            // ShowMaintenance is false only for a stored driver with no lessee, no scanned vehicle
            // and no shared accounts who holds none of the other roles. For example, such a driver
            // with IsVehicleScanned false hides the entry, and the same driver after scanning
            // shows it. With no stored user it is true.
            ShowMaintenance = (userDetails != null && !userDetails.HasLessee && userDetails.IsDriver && !userDetails.IsVehicleScanned && !App.HasSharedAccounts && !userDetails.IsFleetManager && !userDetails.IsOthers && !userDetails.IsRenter && !userDetails.IsCustomer) ? false : true;

            // A non-empty userId counts as signed in, which shows the profile entry and a logout
            // label. OnLogout compares LogoutText with LoginAndRegisterText to choose its branch.
            if (!string.IsNullOrEmpty(userDetails?.userId))
            {
                LogoutText = ResourceFile.LogoutText;
                ManageProfileVisible = true;
            }
            else
            {
                ManageProfileVisible = false;
                LogoutText = ResourceFile.LoginAndRegisterText;
            }

        }
        /// <summary>
        /// Same top-page check as the other menu entries, comparing against the AgreeTerms page
        /// while navigating to TermsAndConditionsViewModel.
        /// </summary>
        void NavigateToTermsAndConditions()
        {
            try
            {
                if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    NavigationService.Navigate<TermsAndConditionsViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(AgreeTerms))
                {
                    NavigationService.Navigate<TermsAndConditionsViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Online only. It logs the event, finds the top page and checks whether it is
        /// UsedVehicleTypeDetails, then delegates to GetAllUsedVehicles, which shows and hides the
        /// busy indicator.
        /// </summary>
        async void NavigateToUVSList()
        {
            try
            {
                // Offline: the network alert is shown without being awaited, and nothing is
                // loaded.
                if (Connectivity.IsConnected)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation(AnalyticsCategory.UVS, AnalyticsAction.UVS_Initiate, AnalyticsLabel.UVS_Initiate_FromMenu);

                    // -1 when the stack is empty; the Count != 0 test on the next line is
                    // evaluated first, so that index is never used to read the stack.
                    int index = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1;
                    var isInUsedvehicles = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[index].GetType() == typeof(UsedVehicleTypeDetails);

                    await this.GetAllUsedVehicles(index, isInUsedvehicles);
                }
                else
                {
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    return;
                }
            }
            catch (Exception ex)
            {
                // GetAllUsedVehicles shows the indicator before work that can throw, so the catch
                // hides it here.
                this.dialog.HideIndicator();
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Shows the indicator, then loads the full vehicle list from the local or remote source
        /// depending on CheckEnvironment(), using empty location arguments. It marks the first
        /// vehicle as selected, replaces any UsedVehicleTypeDetails page already on top, navigates
        /// with the list, and finally closes the menu and hides the indicator.
        /// </summary>
        async Task GetAllUsedVehicles(int index, bool isInUsedVehicles = false)
        {
            this.dialog.ShowIndicator("", null, "Cancel");
            List<UsedVehicles.Models.Dto.UsedVehicleSales> result;
            result = this.userDatabaseMethods.CheckEnvironment() ? _demoUsedVehicleDatabaseMethods.GetVehicleByLocationName() : await _usedVehicle.GetVehicleByLocationName(string.Empty, string.Empty);
            // Set right after loading, even when the result is null.
            App.IsUVSAllLocationLoaded = true;

            if (result != null)
            {
                // Clears any selection left on the returned items before the first item is marked.
                foreach (var vehicle in result)
                {
                    vehicle.IsSelected = false;
                }
                // The loop breaks after its first pass, so only the first vehicle gets IsSelected
                // and IsBrowsAll. With three vehicles, items two and three stay unselected; an
                // empty list changes nothing.
                foreach (var vehicle in result)
                {
                    vehicle.IsSelected = true;
                    vehicle.IsBrowsAll = true;
                    break;
                }
            }

            if (isInUsedVehicles)
            {
                // index is the top-page position the caller captured at tap time. Removing that
                // page before navigating keeps a single UsedVehicleTypeDetails page on the stack.
                var p = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[index];
                ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.RemovePage(p);
            }

            // The list, or null if loading returned nothing, is passed to the details page as its
            // navigation parameter.
            var selectedlocation = new UsedVehicleTypeDetailsModel
            {
                SelectedUsedVehicle = result
            };

            await NavigationService.Navigate<UsedVehicleTypeDetailsViewModel, UsedVehicleTypeDetailsModel>(selectedlocation);

            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
            this.dialog.HideIndicator();
        }
        /// <summary>
        /// Resets two App flags, then branches on LogoutText as set by CheckLogoutText. The login
        /// branch sets Settings.IsFromLoginLogout, and the finally block of LogoutUser clears it on
        /// the logout branch.
        /// </summary>
        void OnLogout()
        {
            App.IsSchduleService = false;
            App.IsReceiptHistory = false;
            if (LogoutText == ResourceFile.LoginAndRegisterText)
            {
                //analytics
                Settings.IsFromLoginLogout = true;
                ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.Login, AnalyticsAction.Login_Initiate, AnalyticsLabel.Login_Initiate_FromMenu);
                ShowLoginOverlay();
            }
            else
            {
                LogoutUser();
            }
        }
        /// <summary>
        /// Shows the login overlay.
        /// </summary>
        async void ShowLoginOverlay()
        {
            try
            {
                // Application.Current is tested before the cast so a missing application does not
                // throw, and a non-empty stack is required before reading the top page.
                if (Application.Current != null && ((MasterDetailPage)Application.Current?.MainPage).Detail.Navigation.NavigationStack.Count > 0)
                {
                    //For Current Page
                    int currentPageIndex = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1;
                    currentPage = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[currentPageIndex];

                    if (currentPage.GetType() != typeof(ForgotUserID) &&
                        currentPage.GetType() != typeof(ResetPassword) &&

                        currentPage.GetType() != typeof(UserRegistrationStepOne) &&
                        currentPage.GetType() != typeof(UserRegistrationStepTwo) &&
                        currentPage.GetType() != typeof(UserRegistrationStepThree) &&

                        currentPage.GetType() != typeof(BackToLoginAfterReset))
                    {
                        // When the top page is location details, its LocationId is kept in
                        // App.Locationid before login starts.
                        var bindingContext = currentPage.BindingContext;
                        if (bindingContext.GetType() == typeof(LocationDetailsViewModel))
                        {
                            App.Locationid = ((LocationDetailsViewModel)bindingContext).Model.LocationId;
                        }

                        // The top page is cast to MvxContentPage to reach its view model; a page
                        // of another type throws here, and the catch below reports it.
                        var viewContext = ((MvvmCross.Forms.Views.MvxContentPage)currentPage).ViewModel;
                        MvxBundle state = new MvxBundle();
                        // The "Login" key is the signal the page's view model receives through
                        // ReloadState.
                        state.Data.Add("Login", "Login");
                        viewContext.ReloadState(state);
                        ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    }
                    else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearch))
                    {
                        // Reached when a login-flow page is on top; location search is opened
                        // instead, with App.IsLoadLocationSearch cleared first.
                        App.IsLoadLocationSearch = false;
                        await NavigationService.Navigate<LocationSearchViewModel>();

                        // The navigation is awaited, so the new LocationSearch page is the top
                        // page read here and its binding context can be cast to
                        // LocationSearchViewModel.
                        int index = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1;
                        currentPage = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[index];

                        var bindingContext = currentPage.BindingContext;

                        ((LocationSearchViewModel)bindingContext).IsLoginOverLayVisible = true;
                        ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    }
                    else
                    {
                        if (Application.Current != null)
                            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    }
                }
                else
                {
                    if (Application.Current != null)
                        ((MasterDetailPage)Application.Current?.MainPage).IsPresented = false;
                }

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Logouts the user.
        /// </summary>
        async void LogoutUser()
        {
            BusyIndicator = true;
            try
            {
                bool isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.LogoutConfirmation, ResourceFile.LogoutText, ResourceFile.AlertCancelText);
                if (isConfirm)
                {
                    UserInformation userInfo = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
                    // Offline, or with no stored user, the server call is skipped but the local
                    // data is still cleared.
                    if (userInfo != null && Connectivity.IsConnected)
                    {
                        LogoutResponse response = await ApiService.Instance.UserService.LogoutDataWithPostAsync(userInfo.userId, userInfo.transactionId);
                    }
                    // The logout event is logged after the server call, whether that call ran or
                    // was skipped.
                    ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.Login, AnalyticsAction.Logout, AnalyticsLabel.Logout);
                    // Local data is deleted only after the server call, because that call needs
                    // the stored userId and transactionId.
                    ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
                    ViewModelLocator.Locator.UserDatabaseMethods.DeleteFuelPriceInfo();
                    App.HasSharedAccounts = false;
                    App.IsFromRoadSideAssistance = false;
                    DeleteGlobalVariableData();
                    // LocationSearch is pushed first, so the stack is never left empty while the
                    // other pages are removed.
                    await NavigationService.Navigate<LocationSearchViewModel>();
                    // ToList takes a copy, so pages can be removed from the live stack while the
                    // copy is enumerated.
                    var existingPages = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.ToList();
                    foreach (var page in existingPages)
                    {
                        // Every LocationSearch instance stays, including the one just pushed; all
                        // other pages are removed.
                        if (!(page is LocationSearch))
                            ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.RemovePage(page);
                    }
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            finally
            {
                // Runs on confirm, on cancel and on error, so the flag set by the login branch of
                // OnLogout and the busy state are always cleared here.
                Settings.IsFromLoginLogout = false;
                BusyIndicator = false;
            }
        }

        /// <summary>
        /// Same top-page check against ManageProfile. Before navigating it sets the Entitlements
        /// and TempLesseeAndAcountList application properties to null, so values cached in them by
        /// an earlier visit are gone.
        /// </summary>
        void NavigateToManageProfile()
        {
            try
            {
                if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    Application.Current.Properties["Entitlements"] = null;
                    Application.Current.Properties["TempLesseeAndAcountList"] = null;
                    NavigationService.Navigate<ManageProfileViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(ManageProfile))
                {
                    Application.Current.Properties["Entitlements"] = null;
                    Application.Current.Properties["TempLesseeAndAcountList"] = null;
                    NavigationService.Navigate<ManageProfileViewModel>();
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Navigates to rental.
        /// </summary>
        async void NavigateToRental()
        {
            try
            {
                BusyIndicator = true;
                string tempTransactionId = string.Empty;
                // The resource string is parsed with Convert.ToInt32 and cast to the enum; a
                // non-numeric value throws FormatException, which the catch handles.
                CurrentEnvironment environment = (CurrentEnvironment)Convert.ToInt32(ResourceFile.CurrentEnvironment);

                UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                // The transaction id is passed only when one is stored and Rental equals "1";
                // otherwise an empty string goes to GetCorrectReservationUrl.
                if (!string.IsNullOrEmpty(userInfo?.transactionId) && userInfo.Rental == "1")
                {
                    tempTransactionId = userInfo.transactionId;
                }
                // The Uri constructor throws on a malformed result, and the catch turns that into
                // the generic alert.
                Uri rentalUri = new Uri(CommonExtentions.GetCorrectReservationUrl(environment, tempTransactionId));

                ViewModelLocator.AnalyticsService?.TrackEventInformation(AnalyticsCategory.Rental, AnalyticsAction.Rental_Initiate, AnalyticsLabel.Rental_Initiate_FromMenu);

                // One condition covers both cases, an empty stack or a top page that is not the
                // rental page, so both navigate.
                if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0 || (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(RentalOnlineRegistration)))
                {
                    // Navigate is not awaited, so the menu closes and BusyIndicator clears as soon
                    // as navigation has started.
                    NavigationService.Navigate<RentalOnlineRegistrationViewModel, RentalOnlineRegistrationModel>(new RentalOnlineRegistrationModel
                    { RentalUri = rentalUri});

                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                else
                {
                    ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                }
                BusyIndicator = false;

            }
            catch (Exception ex)
            {
                BusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }
        /// <summary>
        /// Navigates to schedule maintenance.
        /// </summary>
        public async void NavigateScheduleMaintenance()
        {
            try
            {
                UserInformation userInfo = userDatabaseMethods.GetUserInfo();

                if (userInfo != null)
                {
                    // By De Morgan, !(!HasLessee && !IsVehicleScanned) is HasLessee ||
                    // IsVehicleScanned. For example, an approved user with no lessee but a scanned
                    // vehicle enters this branch, as does an approved user with shared accounts.
                    if (userInfo.approval_status == "approved" && (!(!userInfo.HasLessee && !userInfo.IsVehicleScanned) || App.HasSharedAccounts))
                    {
                        // The selected service location is cleared before unit details opens.
                        App.LocationCode = string.Empty;
                        App.selectedServiceLocation_Demo = null;

                        // Navigates unless the top page is ScheduleService, in which case it only
                        // closes the menu.
                        if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                        {
                            ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.Fleet, AnalyticsAction.Fleet_Initiate, AnalyticsLabel.Fleet_Initiate_FromMenu);
                            NavigationService.Navigate<UnitDetailsViewModel>();
                            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;

                        }
                        else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(ScheduleService))
                        {
                            ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.Fleet, AnalyticsAction.Fleet_Initiate, AnalyticsLabel.Fleet_Initiate_FromMenu);
                            NavigationService.Navigate<UnitDetailsViewModel>();
                            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                        }
                        else
                        {
                            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                        }
                    }
                    else if ((userInfo.IsOthers || userInfo.IsOthers || userInfo.IsFleetManager || userInfo.IsOthers || userInfo.IsRenter || userInfo.IsDriver) && !userInfo.HasLessee && !userInfo.IsCustomer)
                    {
                        // With an empty stack this branch only closes the menu; when
                        // BarCodeScanPage is on top it also only closes the menu.
                        if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                        {
                            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                        }
                        else if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(BarCodeScanPage))
                        {
                            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                            //Auto Detect Driver Default Vehicle After Sign In when Scheduler Service is called
                            BarcodeScanResult driverVehicle = await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, true, false, true);
                            // When driverVehicle or Results is null, the ?. chain yields null, and
                            // null > 0 is false, so unit details opens only when at least one
                            // result came back.
                            if (driverVehicle?.Results?.Count() > 0)
                                NavigationService.Navigate<UnitDetailsViewModel>();
                        }
                        else
                        {
                            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                        }
                    }
                    else
                    {
                        // Joins three resource messages with blank lines between them. The answer
                        // arrives through onOkAction in OnOkActionResult, which dials on confirm.
                        string message = string.Format("{0}\n \n{1}\n \n{2}", ResourceFile.NeedMaintenanceMessage, ResourceFile.RyderofferMessage, ResourceFile.CallusMessage);
                        this.dialog.Confirm(message, string.Empty, ResourceFile.CallTodayText, ResourceFile.CancelTextAlert, onOkAction);
                    }
                }
                else
                {
                    //Login
                    ShowLoginOverlay();
                    // ShowLoginOverlay is async void and runs synchronously only up to its first
                    // await, so this flag may be set while its navigation is still running.
                    App.IsSchduleService = true;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                // Hides an indicator that may have been left showing by the scanning step.
                dialog.HideIndicator();
            }

        }
        /// <summary>
        /// Navigatetoes the d v i r.
        /// </summary>
        async Task NavigatetoeDVIR()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    App.IsFromeDVIR = true;
                    App.IsFromRoadSideAssistance = false;
                    App.CheckInLocation.ShouldCheckin = false;

                    // Pre-trip mode is set here, unlike the check-in flow, which sets Kiosk.
                    App.AppInspectionMode = InspectionMode.PreTrip;

                    ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.eDVIR, AnalyticsAction.eDVIR_Initiate, AnalyticsLabel.eDVIR_Initiate_FromMenu);
                    if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleSelection))
                    {
                        await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                        ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    }
                    else
                    {
                        ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    }
                }
                else
                {
                    // Offline: shows the network alert and leaves flags and menu unchanged.
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }
        /// <summary>
        /// Online only. It makes sure location permission is requested, drops a stored user record
        /// that has no transaction id, and, with location services on, looks for a check-in
        /// location near the last known position. When no check-in code results it shows an alert
        /// and stops; otherwise it continues to vehicle selection.
        /// </summary>
        private async Task CheckinForService()
        {
            try
            {
                if (Connectivity.IsConnected)
                {

                    PermissionStatus status = await CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();
                    if (status != PermissionStatus.Granted)
                    {
                        // Permission is requested only when not already granted; the result is
                        // stored in status, and the location services test below is what decides
                        // the branch.
                        status = await CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                    }

                    //Delete Empty userdetails
                    UserDatabaseMethods dbMethods = new UserDatabaseMethods();
                    UserInformation userInfo = dbMethods.GetUserInfo();
                    // This is true both for a record with an empty transaction id and for no
                    // record at all, so DeleteUserInfo runs in both cases.
                    if (string.IsNullOrEmpty(userInfo?.transactionId))
                    {
                        dbMethods.DeleteUserInfo();
                    }

                    App.IsFromeDVIR = true;
                    App.IsFromRoadSideAssistance = false;

                    if (IsLocationServiceOn())
                    {
                        BusyIndicator = true;
                        //Check User At any Location
                        var location = await Geolocation.GetLastKnownLocationAsync();

                        // When no last known location is available, App.CheckInLocation keeps
                        // whatever value it already held, and that value's LocationCode decides
                        // the next step.
                        if (location != null)
                        {
                            // Coordinates are sent as strings, latitude first, and the returned
                            // object replaces App.CheckInLocation.
                            App.CheckInLocation = await locationSearch.GetCheckinAvailableLocation(new string[] { location.Latitude.ToString(), location.Longitude.ToString() });
                        }

                        BusyIndicator = false;
                        // A non-empty code means the device is at a check-in location. The menu
                        // label is refreshed, check-in is flagged and Kiosk mode is selected
                        // before navigating.
                        if (!string.IsNullOrEmpty(App.CheckInLocation.LocationCode))
                        {
                            await RaisePropertyChanged(nameof(eDVIRMenuText));
                            App.CheckInLocation.ShouldCheckin = true;
                            App.AppInspectionMode = InspectionMode.Kiosk;
                            ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.eDVIR, AnalyticsAction.Inspection_Started, AnalyticsLabel.eDVIR_Started_Checkin);
                        }
                        else
                        {
                            // No matching location: the alert is shown and the method returns
                            // without navigating.
                            dialog.Alert(ResourceFile.UserNotatAlrarelLocation, "", ResourceFile.OkText);
                            return;
                        }
                    }
                    else
                    {
                        // Location services off: the first button opens device GPS settings and
                        // ends the flow. The other button continues to vehicle selection with no
                        // check-in location set.
                        var confirmLocationServices = await dialog.ConfirmAsync(ResourceFile.CheckInLocationServiceWarning, ResourceFile.AlertHeader, ResourceFile.GoAppSettings, ResourceFile.ContinueEdvir);
                        if (confirmLocationServices)
                        {
                            ILocationService setting = DependencyService.Get<ILocationService>();
                            setting.OpenGPSSettings();
                            return;
                        }
                    }

                    // Both the check-in path and the continue-without-location path reach this
                    // logging and navigation.
                    ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsCategory.eDVIR, AnalyticsAction.eDVIR_Initiate, AnalyticsLabel.eDVIR_Initiate_FromMenu);

                    // As in NavigatetoeDVIR, an empty stack or vehicle selection already on top
                    // only closes the menu.
                    if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleSelection))
                    {
                        await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                        ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    }
                    else
                    {
                        ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                    }

                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ZenleFen.ViewModels.MasterDetailMenuViewModel"/> busy indicator.
        /// </summary>
        /// <value><c>true</c> if busy indicator; otherwise, <c>false</c>.</value>
        public bool BusyIndicator
        {
            // The setter raises change notification on every assignment, even when the value is
            // unchanged.
            get => busyIndicator; set
            {
                busyIndicator = value;
                RaisePropertyChanged(() => BusyIndicator);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ZenleFen.ViewModels.MasterDetailMenuViewModel"/> show maintenance.
        /// </summary>
        /// <value><c>true</c> if show maintenance; otherwise, <c>false</c>.</value>
        public bool ShowMaintenance
        {
            // Written by CheckLogoutText; raises change notification on every assignment.
            get => showMaintenance; set
            {
                showMaintenance = value;
                RaisePropertyChanged(() => ShowMaintenance);
            }
        }
        /// <summary>
        /// Gets or sets the logout text.
        /// </summary>
        /// <value>The logout text.</value>
        public string LogoutText
        {
            // OnLogout compares this value with ResourceFile.LoginAndRegisterText, so it has to
            // hold exactly one of the two resource strings that CheckLogoutText assigns.
            get => logoutText; set
            {
                logoutText = value;
                RaisePropertyChanged(() => LogoutText);
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="ZenleFen.ViewModels.MasterDetailMenuViewModel"/> manage profile visible.
        /// </summary>
        /// <value><c>true</c> if manage profile visible; otherwise, <c>false</c>.</value>
        public bool ManageProfileVisible
        {
            // True when the stored user has a non-empty userId, as set by CheckLogoutText.
            get => manageProfileVisible; set
            {
                manageProfileVisible = value;
                RaisePropertyChanged(() => ManageProfileVisible);
            }
        }

        /// <summary>
        /// Gets or sets the bottom stack padding.
        /// </summary>
        /// <value>The bottom stack padding.</value>
        public Thickness BottomStackPadding
        {
            // Raises change notification on every assignment; it starts with 10 units of top
            // padding.
            get => bottomStackPadding; set
            {
                bottomStackPadding = value;
                RaisePropertyChanged(() => BottomStackPadding);
            }
        }
        /// <summary>
        /// Deletes the global variable data.
        /// </summary>
        public void DeleteGlobalVariableData()
        {
            // Zeroes the shared location id and coordinates; called by NavigateToLocationSearch
            // and LogoutUser before they open location search.
            App.Locationid = 0;
            App.Latitude = 0;
            App.Longitude = 0;
        }

        /// <summary>
        /// Check-in counts as available when App.CheckInLocation has a non-whitespace code. The
        /// menu label is then re-announced, because eDVIRMenuText has no setter that would notify
        /// on its own.
        /// </summary>
        public void UpdateeDVIRMenu()
        {
            IsCheckinAvailable = !string.IsNullOrWhiteSpace(App.CheckInLocation.LocationCode);
            RaisePropertyChanged(() => eDVIRMenuText);
        }

        /// <summary>
        /// Replaces the placeholder model the constructor created with the one passed through
        /// navigation.
        /// </summary>
        public override void Prepare(MasterDetailMenuModel parameter)
        {
            Model = parameter;
        }
        /// <summary>
        /// Computed on each read from App.CheckInLocation: the eDVIR label with no code, the
        /// Checkin label otherwise. CheckinForService and UpdateeDVIRMenu raise its change
        /// notification by hand.
        /// </summary>
        public string eDVIRMenuText => string.IsNullOrEmpty(App.CheckInLocation.LocationCode) ? ResourceFile.eDVIR : ResourceFile.Checkin;
        public bool IsCheckinAvailable
        {
            // Set by UpdateeDVIRMenu; raises change notification on every assignment.
            get { return isCheckinAvailable; }
            set
            {
                isCheckinAvailable = value;
                RaisePropertyChanged(() => IsCheckinAvailable);
            }
        }
        /// <summary>
        /// Recomputes the labels each time the menu appears, so sign-in or sign-out changes made on
        /// other pages are shown before the base behaviour runs.
        /// </summary>
        public override Task OnAppearing()
        {
            CheckLogoutText();
            return base.OnAppearing();
        }
    }
}
