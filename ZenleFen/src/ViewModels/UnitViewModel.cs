/*
 * Drives the service-details screen for one vehicle. It loads the vehicle and its service
 * location, lists the pending work items, and books, updates, reschedules or cancels a service
 * appointment. GetlocationDetails is the entry point: it takes the given vehicle, or the first one
 * from GetVehicleList, and GetServiceDetails then resolves the location and loads the work items,
 * which GetPendingWorkItems sorts and tags with automation ids. Location search runs
 * GetSearchCoordinates, then GetLocations, then PrepareViewModelData, which fills the result list
 * and the map pins. All state sits on the Model given to Prepare, which also wires the dialog
 * callbacks. When userDatabaseMethods.CheckEnvironment() returns true, several calls go to the
 * Model's Demo... database methods instead of the services.
 */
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
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using XamForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Every method reads and writes the UnitModel held as Model. They also change static App
    /// fields such as vehicleInformation, IsAppointmentCreated and NavigationPath, which other
    /// screens can read.
    /// </summary>
    public class UnitViewModel : BaseViewModel<UnitModel>
    {
        /// <summary>
        /// Used for every MvvmCross navigation in this class, including Close(this) when leaving
        /// the page and after a cancelled appointment.
        /// </summary>
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// Forms navigation handed in by SetNavigatePage. DeleteCall and
        /// OnCancelAppointmentOkActionResult read its stack to decide which page below this one to
        /// remove. It stays null until SetNavigatePage runs.
        /// </summary>
        INavigation navigation;
        public IDialog dialog;
        /// <summary>
        /// These callbacks are attached in Prepare, not in the constructor. A confirmation opened
        /// before Prepare would pass a null delegate to the dialog.
        /// </summary>
        Action<bool> onOkAction;
        Action<bool> onGPSAction;
        private IManageUserService loginValidationBAL;
        private IUnitService serviceDetails;
        private IUserDatabaseMethods userDatabaseMethods;
        private ILocationSearchService locationSearchService;
        private IUnitDetailsService unitDetailsService;
        /// <summary>
        /// Search results shared by GetLocations, PrepareViewModelData and the edit-location branch
        /// of DeleteCall, which clears them when the search overlay closes.
        /// </summary>
        private List<GeoLocation> geolocationlist;
        /// <summary>
        /// Last search response, assigned and read only inside GetLocations.
        /// </summary>
        private DriverDetails driverDetails;
        private Action<bool> onRescheduleOkAction;
        private Action<bool> onCancelAppointmentOkAction;
        /// <summary>
        /// Overwritten for each result in PrepareViewModelData, so it holds the last UnitModel
        /// built there.
        /// </summary>
        UnitModel unitModel;
        /// <summary>
        /// Built in the constructor from the same navigation service. NavigateLogin uses it after a
        /// session ends.
        /// </summary>
        private NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        /// <summary>
        /// Each command field is filled on first read of its property and then reused, so bindings
        /// always get the same instance.
        /// </summary>
        private IMvxCommand deleteCommand;
        private IMvxCommand editCommand;
        private IMvxCommand backButtonCommand;
        private IMvxCommand editServiceLocationCommand;
        private IMvxCommand locationAddressTapCommand;
        private IMvxCommand phoneNumberTapCommand;
        private IMvxCommand rescheduleButtonCommand;
        private IMvxCommand helpToContactUsCommand;

        /// <summary>
        /// Stores the injected services and builds the navigation helper. No Model exists until
        /// Prepare runs, so nothing that touches Model can be called from here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public UnitViewModel(
            IDialog dialog,
            IManageUserService loginValidationBAL,
            IUnitService serviceDetails,
            IUserDatabaseMethods userDatabaseMethods,
            ILocationSearchService locationSearchService,
            IUnitDetailsService unitDetailsService,
            IMvxLogProvider logProvider,
            IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.loginValidationBAL = loginValidationBAL;
            this.serviceDetails = serviceDetails;
            this.locationSearchService = locationSearchService;
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            this.navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
            navigationService.BeforeNavigate += NavigationService_BeforeNavigate;
        }

        async void NavigationService_BeforeNavigate(object sender, MvvmCross.Navigation.EventArguments.IMvxNavigateEventArgs e)
        {
        }

        #region Public Properties
        public IMvxCommand DeleteCommand
        {
            // DeleteCommand, EditCommand and BackButtonCommand all run DeleteCall. Each of them
            // therefore closes the innermost open overlay or, when none is open, leaves the page.
            get { return deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall)); }
        }
        public IMvxCommand EditCommand
        {
            get { return editCommand ?? (editCommand = new MvxCommand(DeleteCall)); }
        }
        public IMvxCommand BackButtonCommand
        {
            get { return backButtonCommand ?? (backButtonCommand = new MvxCommand(DeleteCall)); }
        }
        public IMvxCommand EditServiceLocationCommand
        {
            // Only asks for confirmation. The search overlay opens in OnOkActionResult, through
            // the onOkAction delegate set in Prepare.
            get { return editServiceLocationCommand ?? (editServiceLocationCommand = new MvxCommand(EditServiceLocation)); }
        }
        public IMvxCommand LocationAddressTapCommand
        {
            // Opens map directions to the shown location; see LocationAddressClicked for the GPS
            // and platform checks.
            get { return locationAddressTapCommand ?? (locationAddressTapCommand = new MvxCommand(LocationAddressClicked)); }
        }
        public IMvxCommand PhoneNumberTapCommand
        {
            // Starts a phone call to Model.ShopPhone through LocationNumberCall.
            get { return phoneNumberTapCommand ?? (phoneNumberTapCommand = new MvxCommand(LocationNumberCall)); }
        }
        public IMvxCommand RescheduleButtonCommand
        {
            // Shows the reschedule confirmation. The reschedule work runs in
            // OnRescheduleOkActionResult once the dialog answers.
            get { return rescheduleButtonCommand ?? (rescheduleButtonCommand = new MvxCommand(RescheduleAppointment)); }
        }
        public IMvxCommand HelpToContactUsCommand
        {
            get
            {
                return helpToContactUsCommand ?? (helpToContactUsCommand = new MvxCommand(NavigateToContactUs));
            }
        }
        void NavigateToContactUs()
        {
            // The returned navigation task is not awaited, so the command returns as soon as
            // navigation starts.
            NavigationService.Navigate<ContactUsViewModel>();
        }

        /// <summary>
        /// Does nothing when the shop phone is null or empty. Otherwise it logs the call event and
        /// hands a "tel:" URI to the system launcher without awaiting it.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void LocationNumberCall()
        {
            if (!string.IsNullOrEmpty(Model.ShopPhone))
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Action", "Appointment_Action_Call", 1);
                Xamarin.Essentials.Launcher.TryOpenAsync(new Uri("tel:" + Model.ShopPhone));
            }
        }
        #endregion

        /// <summary>
        /// Called by the page with its Forms navigation. It must run before the back or cancel
        /// flows inspect NavigationStack.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;

        }

        /// <summary>
        /// Loads the whole screen for a vehicle. With a vehicle it goes straight to
        /// GetServiceDetails. With null it first fetches the vehicle list and uses whichever
        /// vehicle GetVehicleList put on Model, skipping the details when none was found. It is
        /// async void, so callers cannot await it; errors are reported and alerted here.
        /// </summary>
        public async void GetlocationDetails(VehicleInformation vehicleInformation)
        {
            try
            {
                // The flyout swipe gesture and the body are off while loading, and the busy
                // indicator is shown; all three are reset once the loads complete.
                EnableMasterDetailPageGesture(false);
                Model.ShowBusyIndicator = true;
                Model.IsBodyVisible = false;
                if (vehicleInformation != null)
                {
                    await GetServiceDetails(vehicleInformation);
                }
                else
                {
                    // GetVehicleList catches its own errors, so a failed fetch leaves
                    // Model.VehicleInformation as it was, and the check below decides whether
                    // details load.
                    await GetVehicleList();
                    if (Model.VehicleInformation != null)
                        await GetServiceDetails(Model.VehicleInformation);
                }
                Model.ShowBusyIndicator = false;
                Model.IsBodyVisible = true;
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                // The catch also restores the gesture and hides the busy indicator, so a failed
                // load does not leave the screen locked.
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Fetches the schedule-service data for the stored user, or anonymously when no user has a
        /// transaction id, and sets Model.VehicleInformation to the first vehicle returned.
        /// Offline, it only shows a network alert and leaves Model untouched.
        /// </summary>
        public async Task GetVehicleList()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    var loginDataFromDB = userDatabaseMethods.GetUserInfo();
                    // A stored user with a non-empty transactionId makes the signed-in request; a
                    // null user or an empty id falls through to the anonymous request below.
                    if (!string.IsNullOrEmpty(loginDataFromDB?.transactionId))
                    {
                        Model.UnitInfo = await unitDetailsService.GetScheduleService(loginDataFromDB.userId, loginDataFromDB.transactionId, string.Empty, string.Empty, "");
                        // The session check runs only when the response carries an authenticated
                        // flag and the demo environment is off. ValidateAndHandleSession acts only
                        // when that flag is false.
                        if (Model.UnitInfo != null && Model.UnitInfo.authenticated.HasValue && !userDatabaseMethods.CheckEnvironment())
                        {
                            await ValidateAndHandleSession(Model.UnitInfo.authenticated.Value);
                        }
                        // Both the reported count and the list itself must be non-empty. Only the
                        // first vehicle is used; for example, with three vehicles, vehicleinfo[0]
                        // becomes the current one.
                        if (Model.UnitInfo?.vehicleinfo != null && Model.UnitInfo?.count > 0)
                        {
                            if (Model.UnitInfo.vehicleinfo.Count > 0)
                                Model.VehicleInformation = Model.UnitInfo.vehicleinfo[0];
                        }
                    }
                    else
                    {
                        // Anonymous request: every id argument is empty, and no session check
                        // follows, since there is no session to end.
                        Model.UnitInfo = await unitDetailsService.GetScheduleService(string.Empty, string.Empty, string.Empty, "", "");
                        if (Model.UnitInfo?.vehicleinfo != null && Model.UnitInfo?.count > 0)
                        {
                            if (Model.UnitInfo.vehicleinfo.Count > 0)
                                Model.VehicleInformation = Model.UnitInfo.vehicleinfo[0];
                        }
                    }
                }
                else
                {
                    // Offline path; the awaited alert blocks until dismissed, and the method then
                    // returns without fetching anything.
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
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
        /// Copies one vehicle into Model, resolves which service location to show, and loads the
        /// matching work items. It requires a non-null vehicle with a LocationNumber and a
        /// connection; otherwise it only shows the network alert. It has no catch of its own: parse
        /// or service errors reach the caller's catch in GetlocationDetails or
        /// OnRescheduleOkActionResult.
        /// </summary>
        async Task GetServiceDetails(VehicleInformation vehicleInformation)
        {
            if (Connectivity.IsConnected && vehicleInformation.LocationNumber != null)
            {
                Model.VehicleInformation = vehicleInformation;
                // IsAppointment and IsUpcomingAppointment are always opposite, both taken from the
                // vehicle's IsAppointment flag.
                Model.HeaderText = vehicleInformation.IsAppointment ? ResourceFile.UpcomingAppointmentText : ResourceFile.ServiceDetailsText;
                Model.IsAppointment = vehicleInformation.IsAppointment;
                Model.IsUpcomingAppointment = !vehicleInformation.IsAppointment;
                Model.TruckImage = vehicleInformation.VehicleIcon;
                Model.VehicleNumber = vehicleInformation.VehicleNumber;
                Model.VehicleInfo = serviceDetails.VehicleInformation(vehicleInformation);
                // AppointmentDate must match "M/d/yy" exactly, or ParseExact throws. A match
                // becomes the weekday, full month name, day and four-digit year. Non-appointments
                // get an empty string.
                Model.AppointmentDate = vehicleInformation.IsAppointment ? DateTime.ParseExact(vehicleInformation.AppointmentDate, "M/d/yy", CultureInfo.InvariantCulture).ToString("dddd, MMMM d, yyyy") : string.Empty;
                // Uppercases the start time, strips every space, and prefixes two spaces; for
                // example "8:30 am" becomes "  8:30AM".
                Model.AppointmentTime = vehicleInformation.IsAppointment ? string.Format("  {0}", vehicleInformation.AppointmentStartTime.ToString().ToUpper().Replace(" ", "")) : string.Empty;
                Model.AppointmentStatus = vehicleInformation.IsAppointment ? string.Format("{0} {1}", ResourceFile.AppointmentIsText, vehicleInformation.AppointmentStatus) : string.Empty;
                // After a successful cancel, OnCancelAppointmentOkActionResult sets
                // IsDeletedAppointment. From then on this block is skipped, and the location
                // fields keep their earlier values.
                if (!Model.IsDeletedAppointment)
                {
                    if (vehicleInformation.IsAppointment)
                    {
                        // Analytics fire only for the statuses "Confirmed" and "In Progress" after
                        // trimming; any other status is logged nowhere here.
                        if (!string.IsNullOrEmpty(vehicleInformation.AppointmentStatus) && vehicleInformation.AppointmentStatus.Trim() == "Confirmed")
                        {
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "AppointmentView_Status", "AppointmentView_Status_Confirmed", 1);
                        }
                        else if (!string.IsNullOrEmpty(vehicleInformation.AppointmentStatus) && vehicleInformation.AppointmentStatus.Trim() == "In Progress")
                        {
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "AppointmentView_Status", "AppointmentView_Status_InProgress", 1);
                        }
                        // An existing appointment shows the location it was booked at, looked up
                        // by its AppointmentLocation code.
                        Model.Domicilelocation = await serviceDetails.GetLocationByCode(vehicleInformation.AppointmentLocation);
                    }
                    else if (!string.IsNullOrEmpty(App.LocationCode) && !vehicleInformation.IsAppointment)
                    {
                        // Without an appointment, a non-empty App.LocationCode wins over the
                        // vehicle's own location. In the demo environment the stored
                        // App.selectedServiceLocation_Demo is used instead of a lookup.
                        Model.Domicilelocation = userDatabaseMethods.CheckEnvironment() ? App.selectedServiceLocation_Demo : await serviceDetails.GetLocationByCode(App.LocationCode);   // Demo
                    }
                    else
                    {
                        // Fallback: the vehicle's LocationNumber, which the guard at the top of
                        // the method already required to be non-null.
                        Model.Domicilelocation = await serviceDetails.GetLocationByCode(vehicleInformation.LocationNumber);
                    }
                    // A null lookup leaves every location field from the previous load in place.
                    if (Model.Domicilelocation != null)
                    {
                        Model.LocationNumber = Model.Domicilelocation.LocationCode;
                        // Title-cases word by word: splitting on single spaces drops empty pieces,
                        // so "NORTH  MAIN ST" becomes "North Main St" with one space between
                        // words. Street2 and City below use the same steps.
                        Model.LocationName = !string.IsNullOrEmpty(Model.Domicilelocation.LocationName) ? string.Join(" ", Model.Domicilelocation.LocationName.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                        Model.Street = !string.IsNullOrEmpty(Model.Domicilelocation.Street2) ? string.Join(" ", Model.Domicilelocation.Street2.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                        Model.City = !string.IsNullOrEmpty(Model.Domicilelocation.City) ? string.Join(" ", Model.Domicilelocation.City.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                        // Builds "City, State  Zip" with two spaces before the zip. State and Zip
                        // are copied as they arrive, without title-casing.
                        Model.Locationaddress = new System.Text.StringBuilder().Append(Model.City).Append(", ").Append(Model.Domicilelocation.State).Append("  ").Append(Model.Domicilelocation.Zip).ToString();
                        Model.ShopPhone = Model.Domicilelocation.PhoneNumber;
                        Model.TruckImage = vehicleInformation.VehicleIcon;
                        Model.LocationImage = "locationImage.png";
                    }
                }
                // The edit label and pencil icon show only for a non-appointment; an empty string
                // hides them.
                Model.Edit = vehicleInformation.IsAppointment ? string.Empty : ResourceFile.EditText;
                Model.PencilBlackImage = vehicleInformation.IsAppointment ? string.Empty : "PencilBlack.png";
                // True for any non-appointment. For an appointment it is true only when the
                // vehicle is scanned and not shared; for example, a shared, scanned appointment
                // gives false.
                Model.IsScanned = (vehicleInformation.IsAppointment && !vehicleInformation.IsShared && vehicleInformation.IsScanned) || !vehicleInformation.IsAppointment;
                Model.IsShowSelectedDateTime = vehicleInformation.IsAppointment;
                // The fleet list and OnRescheduleOkActionResult set IsRescheduleAppointment; it
                // stays set, as the page's cancel panel needs it.
                Model.CancelAppointmentBackgroundColor = Model.IsRescheduleAppointment ? Color.FromHex("#CE1126") : Color.White;
                // A booked appointment lists the items attached to its AppointmentId. Otherwise
                // the reschedule items for this vehicle and location are fetched, which is also
                // the path taken after OnRescheduleOkActionResult clears IsAppointment.
                if (Model.IsAppointment)
                {
                    Model.GetPendingWorkItemsAndAvailableDates = await serviceDetails.GetScheduleAppointmentWorkItems(Model.VehicleInformation.AppointmentId);
                }
                else
                {
                    Model.GetPendingWorkItemsAndAvailableDates = await serviceDetails.GetRescheduleWorkItems(Model.VehicleInformation.VehicleNumber, Model.VehicleInformation.LocationNumber);
                }
                // Sorts the items, sets the total time and assigns automation ids from whatever
                // the fetch above stored.
                GetPendingWorkItems();
            }
            else
            {
                // Reached both when offline and when the vehicle has no LocationNumber; both cases
                // show the same network alert.
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Turns the fetched container into the list the page binds to, and sets the gray header
        /// and total time. A null container is treated as a failed request, so it hides the busy
        /// indicator and shows the network alert.
        /// </summary>
        private void GetPendingWorkItems()
        {
            if (Model.GetPendingWorkItemsAndAvailableDates != null)
            {
                if (Model.GetPendingWorkItemsAndAvailableDates.GetPendingWorkItemsResult != null)
                {
                    // OrderByDescending on a bool puts items with HasRequiredService true first
                    // and keeps the server order within each group.
                    var workitems = Model.GetPendingWorkItemsAndAvailableDates.GetPendingWorkItemsResult.OrderByDescending(x => x.HasRequiredService);
                    Model.GetPendingWorkItemsList = new ObservableCollection<GetPendingWorkItemsResult>(workitems);
                }
                // When the result list is null, GetPendingWorkItemsList keeps its previous value,
                // and this check then runs on that older list.
                if (Model.GetPendingWorkItemsList != null && Model.GetPendingWorkItemsList.Count != 0)
                {
                    Model.IsGrayHeaderVisible = true;
                    // Total time comes from the server's TotalEtc, formatted with en-US culture so
                    // the text does not depend on the device locale; for example 90 becomes "90"
                    // before GetTotalTime converts it.
                    var totalTimeInMinutes = (Model.GetPendingWorkItemsAndAvailableDates.TotalEtc).ToString(new CultureInfo("en-US"));
                    Model.TotalTime = serviceDetails.GetTotalTime(totalTimeInMinutes);
                }
                else
                {
                    Model.IsGrayHeaderVisible = false;
                }
                // Runs on every successful load so that the ids follow the newly sorted order.
                PrepareAutomationIds();
            }
            else
            {
                // No container means the request failed, so the busy indicator is cleared here;
                // the caller cannot tell the difference.
                Model.ShowBusyIndicator = false;
                dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Asks the service which dates can take the current work items at this location, then
        /// builds the calendar's selectable dates. It needs GetPendingWorkItemsList to be loaded
        /// first, and it writes into Model.GetPendingWorkItemsAndAvailableDates, so that container
        /// must exist too.
        /// </summary>
        public async Task GetAvailableDateAndTime(string vehicleNumber, string locationNumber)
        {
            if (Model.GetPendingWorkItemsList != null)
            {
                // The service takes WorkItem objects, not the list's result type, so the list is
                // converted first.
                var workItems = GetApsServiceWorkItems(Model.GetPendingWorkItemsList);
                var availableDates = await serviceDetails.GetAvailableDateAndTime(locationNumber, vehicleNumber, workItems);
                Model.AvailableDates = new ObservableCollection<DateTime>();
                if (availableDates.AvailableDateAndTimings != null)
                {
                    // Only the calendar date is kept; for example 14:30 on a given day becomes
                    // midnight of that day. The times stay in the stored response for
                    // GetAvailableTimeSlots.
                    Model.AvailableDates = new ObservableCollection<DateTime>(availableDates.AvailableDateAndTimings.Select(a => a.Date.Date));
                }
                // Stored so that GetAvailableTimeSlots can later look up the slots for the date
                // the user picks.
                Model.GetPendingWorkItemsAndAvailableDates.AvailableDates = availableDates;
                List<SpecialDate> specialdates = new List<SpecialDate>();
                foreach (DateTime date in Model.AvailableDates)
                {
                    // Each available date becomes a selectable calendar entry with fixed colours;
                    // dates not in the list get no entry.
                    SpecialDate specialDate = new SpecialDate(date) { BackgroundColor = Color.FromHex("#F3F3F3"), Selectable = true, TextColor = Color.Black };
                    specialdates.Add(specialDate);
                }
                Model.SpecialAvailableDates = new ObservableCollection<SpecialDate>(specialdates);
            }
            else
            {
                Model.ShowBusyIndicator = false;
                dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Loads the location's working hours for the requested-date calendar and builds one
        /// selectable entry per returned day. If no slots come back, both collections end up empty.
        /// </summary>
        public async Task GetRequestedAvailableDateAndTime(string locationNumber)
        {
            // Goes through the InspectionService singleton rather than an injected service.
            var slots = await InspectionService.Instance.GetWorkingHoursByLocation(locationNumber);
            Model.RequestedAvailableDates = new ObservableCollection<AvailableTimeSlot>();
            if (slots.Any())
            {
                Model.RequestedAvailableDates = new ObservableCollection<AvailableTimeSlot>(slots);
            }

            var specialdates = new List<SpecialDate>();
            foreach (var item in Model.RequestedAvailableDates)
            {
                var specialDate = new SpecialDate(item.date.Date) { BackgroundColor = Color.FromHex("#F3F3F3"), Selectable = true, TextColor = Color.Black };
                specialdates.Add(specialDate);
            }
            Model.RequestedSpecialAvailableDates = new ObservableCollection<SpecialDate>(specialdates);
        }

        /// <summary>
        /// Copies each pending item field by field into a WorkItem: eTC becomes
        /// estimateTimeOfCompletion, sOPTask becomes sopTask, and isdefect becomes isDefect. Order
        /// is kept, and an empty input gives an empty collection.
        /// </summary>
        public ObservableCollection<WorkItem> GetApsServiceWorkItems(ObservableCollection<GetPendingWorkItemsResult> workItems)
        {
            ObservableCollection<WorkItem> apsServiceWorkItems = new ObservableCollection<WorkItem>();
            foreach (var workitem in workItems)
            {
                WorkItem workItem = new WorkItem();
                workItem.createdByCustomer = workitem.createdByCustomer;
                workItem.display = workitem.display;
                workItem.estimateTimeOfCompletion = workitem.eTC;
                workItem.id = workitem.id;
                workItem.locationNumber = workitem.locationNumber;
                workItem.sopTask = workitem.sOPTask;
                workItem.skillId = workitem.skillId;
                workItem.type = workitem.type;
                workItem.isDefect = workitem.isdefect;
                apsServiceWorkItems.Add(workItem);
            }
            return apsServiceWorkItems;
        }

        /// <summary>
        /// Gives each row of the work-item list and the location list a numbered automation id for
        /// UI tests. Numbering starts at 1 in each list, so the third work item gets
        /// ResourceFile.AutomationDisplay followed by "3".
        /// </summary>
        public void PrepareAutomationIds()
        {
            if (Model.GetPendingWorkItemsList != null)
            {
                var count = 0;
                foreach (var resultItem in Model.GetPendingWorkItemsList)
                {
                    count = count + 1;
                    resultItem.displayAutomationId = string.Format("{0}{1}", ResourceFile.AutomationDisplay, count);
                    resultItem.estimatedTimeAutomationId = string.Format("{0}{1}", ResourceFile.AutomationEstimatedTime, count);
                    resultItem.requiredTextAutomationId = string.Format("{0}{1}", ResourceFile.AutomationRequiredText, count);
                    resultItem.warningIconAutomationId = string.Format("{0}{1}", ResourceFile.AutomationWarningIcon, count);
                    resultItem.SeparationLineAutomationId = string.Format("{0}{1}", ResourceFile.AutomationBoxView, count);
                    // Row dots show only when the current vehicle has no appointment.
                    // Model.VehicleInformation must be set whenever the list has items.
                    resultItem.ShowVerticalDots = !Model.VehicleInformation.IsAppointment;
                }
            }
            // Service-location rows get their own numbering, starting again at 1.
            if (Model.GetServiceLocationList != null)
            {
                var count = 0;
                foreach (var serviceLocation in Model.GetServiceLocationList)
                {
                    count = count + 1;
                    serviceLocation.LocationNameAutomationId = string.Format("{0}{1}", ResourceFile.AutomationLocationName, count);
                    serviceLocation.Street2AutomationId = string.Format("{0}{1}", ResourceFile.AutomationStreetName, count);
                    serviceLocation.LocationAddressAutomationId = string.Format("{0}{1}", ResourceFile.AutomationLocationAddress, count);
                    serviceLocation.PhoneNumberAutomationId = string.Format("{0}{1}", ResourceFile.AutomationPhoneNumber, count);
                    serviceLocation.SearchPlusAutomationId = string.Format("{0}{1}", ResourceFile.AutomationSearchPlus, count);
                }
            }
        }

        /// <summary>
        /// Fills the time slots for the chosen date from the response stored by
        /// GetAvailableDateAndTime, matching on the calendar date only. With no stored response or
        /// no matching date, the previous slot list stays.
        /// </summary>
        public void GetAvailableTimeSlots(DateTime date)
        {
            if (Model.GetPendingWorkItemsAndAvailableDates != null && Model.GetPendingWorkItemsAndAvailableDates?.AvailableDates != null && Model.GetPendingWorkItemsAndAvailableDates?.AvailableDates?.AvailableDateAndTimings != null)
            {
                var slots = Model.GetPendingWorkItemsAndAvailableDates.AvailableDates.AvailableDateAndTimings.FirstOrDefault(s => s.Date.Date == date.Date);
                if (slots != null)
                {
                    // ServiceSlots is copied into a new collection, so the page binding sees a
                    // fresh instance.
                    Model.AvailableTimeSlotesBasedOnDate = new ObservableCollection<string>(slots.ServiceSlots); 
                }
            }
        }

        /// <summary>
        /// Same as GetAvailableTimeSlots but for the requested-date calendar. It offers each slot's
        /// start value, and leaves the previous list when the date has no slots.
        /// </summary>
        public void GetRequestedAvailableTimeSlots(DateTime date)
        {
            if (Model.RequestedAvailableDates != null && Model.RequestedAvailableDates.Any())
            {
                var slots = Model.RequestedAvailableDates.FirstOrDefault(s => s.date.Date == date.Date);
                // Null-conditional access makes availableTimes null when no day matches or the day
                // has no timeSlots, which skips the update below.
                var availableTimes = slots?.timeSlots?.Select(t => t.start).ToList();
                if (availableTimes != null)
                {
                    Model.ReAvailableTimeSlotesBasedOnDate = new ObservableCollection<string>(availableTimes);
                }
            }
        }

        /// <summary>
        /// Back handling for the Delete, Edit and Back commands, and the TimeoutException path of
        /// CreateAppointment. Overlays close first. With none open, it logs abandonment when
        /// nothing was booked, and then picks how to leave the page. It is async void, so callers
        /// run it without waiting.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async void DeleteCall()
        {
            try
            {
                // Back handling closes one overlay per tap, innermost first.
                if (Model.IsRequestedDatelayoutVisible)
                {
                    Model.IsRequestedDatelayoutVisible = false;
                }
                else if (Model.IsDateandTimelayoutVisible)
                {
                    Model.IsDateandTimelayoutVisible = false;
                    // Clears the time message so it does not reappear the next time the date and
                    // time panel opens.
                    Model.SelectTimeMessage = string.Empty;
                }
                else if (Model.IsAddServiceLayoutVisible)
                {
                    Model.HeaderText = ResourceFile.ServiceDetailsText;
                    Model.IsAddServiceLayoutVisible = false;
                }
                else if (Model.IsEditServiceLocationVisible)
                {
                    Model.HeaderText = ResourceFile.ServiceDetailsText;
                    Model.IsEditServiceLocationVisible = false;
                    Model.IsShowMap = false;
                    // Resets the search box to the bounds Prepare sets, since PrepareViewModelData
                    // moves it below the map.
                    Model.SearchEntryLayoutBounds = new Rectangle(0, 0.01, 1, 0.40);
                    if (Model.GetServiceLocationList != null)
                    {
                        // Clears both the raw results and the bound list, so the next opening of
                        // the search starts empty.
                        geolocationlist?.Clear();
                        Model.GetServiceLocationList?.Clear();
                    }
                    Model.SearchServiceLocation = string.Empty;
                }
                else
                {
                    // Abandonment is logged only when nothing was booked and the vehicle had no
                    // appointment on arrival.
                    if (!Model.IsAppointmentBooked && !Model.IsAppointment)
                    {
                        // The first test catches an empty date or an empty time. The else-if is
                        // reached only when both are set, and only then is the user asked to
                        // confirm leaving.
                        if (string.IsNullOrEmpty(Model.SelectedDate) || string.IsNullOrEmpty(Model.SelectedTime))
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_BeforeDateTime", 1);
                        else if (!string.IsNullOrEmpty(Model.SelectedDate) || !string.IsNullOrEmpty(Model.SelectedTime))
                        {
                            // Yes logs the event and continues leaving. Cancel returns, so the
                            // user stays on the page with the chosen date and time.
                            var isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.InCompleteScheduleServiceMessage, ResourceFile.AlertYesText, ResourceFile.AlertCancelText);
                            if (isConfirm)
                            {
                                ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_AfterDateTime", 1);
                            }
                            else
                            {
                                return;
                            }
                        }
                        // IsAddedOptionalWorkItem is set by AddWorkRequest after a work request
                        // succeeds.
                        if (Model.IsAddedOptionalWorkItem)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_AfterOptWorkItems", 1);
                        // The two codes differ after ChangeServiceLocationItemSelected picks a
                        // location other than the one loaded in GetServiceDetails.
                        if (Model?.LocationNumber != Model?.Domicilelocation?.LocationCode)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_AfterChangeLoc", 1);
                    }

                    // A non-empty App.NavigationPath means a different exit: the path and the PM
                    // values are cleared, the platform close service runs if one is registered,
                    // and navigation then goes to location search.
                    if (!string.IsNullOrEmpty(App.NavigationPath))
                    {
                        App.NavigationPath = string.Empty;
                        App.PMToken = string.Empty;
                        App.PMVehicle = string.Empty;
                        var closer = DependencyService.Get<ICloseApplication>();
                        closer?.closeApplication();
                        await NavigationService.Navigate<LocationSearchViewModel>();
                    }
                    else
                    {
                        // When the page below is VehicleInfo and an appointment was created or
                        // cancelled, that page is removed first, so closing this one goes back
                        // past it.
                        if (navigation?.NavigationStack?.Count > 1 && navigation.NavigationStack[navigation.NavigationStack.Count - 2].GetType() == typeof(VehicleInfo) && App.IsAppointmentCreated)
                        {
                            navigation?.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                            await NavigationService.Close(this);

                        }
                        else if (navigation?.NavigationStack?.Count > 1 && navigation.NavigationStack[navigation.NavigationStack.Count - 2].GetType() == typeof(eDVIRCertification))
                        {
                            // When the page below is eDVIRCertification, it is removed and
                            // navigation goes to location search instead of back to it.
                            navigation?.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                            await NavigationService.Navigate<LocationSearchViewModel>();
                        }
                        else
                            await NavigationService.Close(this);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the steps above is reported and shown as an internal error, and
                // the page stays open.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Books an appointment for the pending work items at Model.LocationNumber and returns
        /// whether it succeeded. On success it sets Model and App to the booked state; on failure
        /// it shows an alert. A TimeoutException counts as not booked but still leaves the page.
        /// </summary>
        public async Task<bool> CreateAppointment(DateTime startDate, string requestedPickupDate = null)
        {
            bool isSuccess = false;
            try
            {
                ObservableCollection<WorkItem> workItems = new ObservableCollection<WorkItem>();
                var userinfo = loginValidationBAL.GetUserInfo(userDatabaseMethods);
                if (userinfo != null)
                {
                    Model.UserName = userinfo.userId;
                }
                if (Model.GetPendingWorkItemsList != null)
                {
                    foreach (var workitem in Model.GetPendingWorkItemsList)
                    {
                        WorkItem workItem = new WorkItem();
                        workItem.createdByCustomer = workitem.createdByCustomer;
                        workItem.display = workitem.display;
                        workItem.estimateTimeOfCompletion = workitem.eTC;
                        // Unlike GetApsServiceWorkItems, the id is converted with Convert.ToInt32
                        // here.
                        workItem.id = Convert.ToInt32(workitem.id);
                        workItem.locationNumber = workitem.locationNumber;
                        workItem.skillId = workitem.skillId;
                        workItem.sopTask = workitem.sOPTask;
                        workItem.type = workitem.type;
                        workItem.isDefect = workitem.isdefect;
                        workItems.Add(workItem);
                    }
                }
                if (Connectivity.IsConnected)
                {
                    // The call runs only when location, vehicle and user name are all set;
                    // workItems is never null here, since it is created at the top of the method.
                    if (Model.LocationNumber != null && Model.VehicleNumber != null && Model.UserName != null && workItems != null)
                    {
                        // Logs whether the booking is at the location loaded for the vehicle or at
                        // one picked through search; Model.Domicilelocation must be non-null here.
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Booked", Model.LocationNumber == Model.Domicilelocation.LocationCode ? "Appointment_Booked_Domicile" : "Appointment_Booked_DifferentLocation", 1);
                        // Checks run in order: pending tasks win over defects, and only a vehicle
                        // with neither is logged as not due.
                        if (Model.VehicleInformation != null && Model.VehicleInformation.HasPendingtasks)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Service_Vehicle_Type", "Service_Vehicle_PMDue", 1);
                        else if (Model.VehicleInformation != null && !Model.VehicleInformation.HasPendingtasks && Model.VehicleInformation.HasDefects)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Service_Vehicle_Type", "Service_Vehicle_Defects", 1);
                        else
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Service_Vehicle_Type", "Service_Vehicle_NotDue", 1);
                        // In the demo environment a local method books without the work items or
                        // the requested pickup date; otherwise the service receives both.
                        Model.CreateAppointment = userDatabaseMethods.CheckEnvironment() ? Model.DemoScheduleMaintenanceDatabaseMethods.CreateAppointment(startDate, Model.LocationNumber, Model.VehicleNumber, userinfo.transactionId, Model.LocationName) :
                        await serviceDetails.CreateAppointment(startDate, Model.LocationNumber, Model.VehicleNumber, workItems, requestedPickupDate);      //   Demo
                    }
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                // Success is read from Model.CreateAppointment, the flag set by the booking call
                // above.
                if (Model.CreateAppointment)
                {
                    isSuccess = true;
                    Model.IsAppointmentBooked = true;
                    Model.HeaderText = ResourceFile.ConfirmationText;
                    // App.IsAppointmentCreated later lets DeleteCall and the cancel flow drop a
                    // VehicleInfo page below this one.
                    App.vehicleInformation.IsAppointment = true;
                    App.IsAppointmentCreated = true;
                    ViewModelLocator.AnalyticsService?.TrackPageInformation("Appointment");
                    ViewModelLocator.AnalyticsService?.TrackPageInformation("Service confirmation");
                }
                else
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_ScheduleError", 1);
                    dialog.Alert(ResourceFile.CreateAppointmentFailedMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                return isSuccess;
            }
            catch (System.TimeoutException)
            {
                // A timeout still marks App.IsAppointmentCreated and leaves the page through
                // DeleteCall without awaiting it, while returning false.
                App.IsAppointmentCreated = true;
                DeleteCall();
                return isSuccess;
            }
            catch (Exception)
            {
                // Any other exception is logged as a scheduling error and alerted, and the method
                // returns false.
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_ScheduleError", 1);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.CreateAppointmentFailedMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return isSuccess;
            }
        }

        /// <summary>
        /// Moves the current appointment, identified by Model.VehicleInformation.AppointmentId, to
        /// a new start. It needs location, vehicle and user name; otherwise it returns false
        /// without any alert. Success sets the same booked state as CreateAppointment; exceptions
        /// show the failure alert.
        /// </summary>
        public async Task<bool> UpdateAppointment(DateTime startDate, string requestedPickupDate = null)
        {
            bool isSuccess = false;
            try
            {
                var userinfo = loginValidationBAL.GetUserInfo(userDatabaseMethods);
                if (userinfo != null)
                {
                    Model.UserName = userinfo.userId;
                }
                if (Model.LocationNumber != null && Model.VehicleNumber != null && Model.UserName != null)
                {
                    // Model.VehicleInformation must be set here; a null reference is caught below
                    // and shown as the failure alert.
                    int id = Model.VehicleInformation.AppointmentId;
                    isSuccess = await serviceDetails.UpdateAppointment(startDate, Model.LocationNumber, Model.VehicleNumber, id, requestedPickupDate);
                    if (isSuccess)
                    {
                        Model.IsAppointmentBooked = isSuccess;
                        Model.HeaderText = ResourceFile.ConfirmationText;
                        App.vehicleInformation.IsAppointment = isSuccess;
                        App.IsAppointmentCreated = isSuccess;
                    }
                    else
                    {
                        dialog.Alert(ResourceFile.CreateAppointmentFailedMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.CreateAppointmentFailedMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            return isSuccess;
        }

        /// <summary>
        /// Turns the typed search text into coordinates and runs the location search around them.
        /// No match hides the map and clears every earlier result. The flyout gesture is off for
        /// the duration, and offline only the network alert is shown.
        /// </summary>
        public async Task GetSearchCoordinates(string searchLocation)
        {
            EnableMasterDetailPageGesture(false);
            if (Connectivity.IsConnected)
            {
                var coordinates = await locationSearchService.GetLocationCoordinates(searchLocation);
                // Element 0 is stored as latitude and element 1 as longitude, and both are passed
                // on in that order.
                if (coordinates.Count > 0)
                {
                    Model.UserLocationLatitude = coordinates[0];
                    Model.UserLocationLongitude = coordinates[1];
                    await GetLocations(coordinates[0], coordinates[1]);
                }
                else
                {
                    // Resets to the no-map layout: the search box goes back to the Prepare bounds
                    // and old pins and lists are cleared.
                    Model.IsShowMap = false;
                    Model.SearchEntryLayoutBounds = new Rectangle(0.0, 0.01, 1, 0.40);
                    Model.MapPageModels.Clear();
                    if (geolocationlist != null)
                        geolocationlist.Clear();
                    if (Model.GetServiceLocationList != null)
                        Model.GetServiceLocationList.Clear();
                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.LocationNotFound, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            else
            {
                dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            EnableMasterDetailPageGesture(true);
        }

        /// <summary>
        /// Searches service locations near the given point, checks the session, filters the results
        /// and hands them to PrepareViewModelData. No results show a not-found alert and hide the
        /// map. All errors are caught here, and the busy indicator and gesture are reset.
        /// </summary>
        public async Task GetLocations(double latitude, double longitude)
        {
            try
            {
                // Old results are cleared only when both lists already exist; on the first search
                // both are null, and nothing is cleared.
                if (geolocationlist != null && Model.GetServiceLocationList != null)
                {
                    geolocationlist.Clear();
                    Model.GetServiceLocationList.Clear();
                }
                if (Connectivity.IsConnected)
                {
                    // Latitude and longitude are formatted with the current culture's ToString(),
                    // followed by the fixed value "500".
                    var locationCriteria = new string[] {
                        latitude.ToString(),
                        longitude.ToString(),
                        "500"
                    };
                    // The demo environment searches by the typed name with every space removed,
                    // ignoring the coordinates.
                    if (userDatabaseMethods.CheckEnvironment()) // Demo
                    {
                        driverDetails = Model.DemoLocationSearchDatabaseMethods.GetLocationsByLocationName(Model.SearchServiceLocation.Replace(" ", string.Empty));
                    }
                    else
                    {
                        driverDetails = await locationSearchService.GetGraphqlLocations(locationCriteria);
                    }
                    // Only an explicit false flag outside the demo environment ends the session;
                    // processing of any results continues afterwards.
                    if (driverDetails != null && driverDetails.authenticated.HasValue && driverDetails.authenticated.Value == false && !userDatabaseMethods.CheckEnvironment())
                    {
                        await ValidateAndHandleSession(driverDetails.authenticated.Value);
                    }
                    if (driverDetails != null && driverDetails.contract != null)
                    {
                        geolocationlist = locationSearchService.GetAllIsCaptiveGeoLocations(driverDetails.contract.geoLocations);
                        
                        if (geolocationlist != null && geolocationlist.Count > 0)
                        {
                            // Adds 20 to the altitude from the service, and PrepareViewModelData
                            // later uses the result as a radius in miles; for example 30 becomes
                            // 50.
                            Model.MapAltiude = locationSearchService.GetMapAltitudeFromLocations(geolocationlist) + 20;
                        }
                    }
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                // This check runs after the offline alert as well, so results left from an earlier
                // search are shown again.
                if (geolocationlist?.Count > 0)
                {
                    // The results are filtered a second time by FilterServiceLocations before
                    // being shown.
                    geolocationlist = locationSearchService.FilterServiceLocations(geolocationlist);
                    PrepareViewModelData(geolocationlist);
                }
                else
                {
                    // An empty result counts as abandonment with "OtherError" and returns the
                    // search box to its map-less position.
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_OtherError", 1);
                    dialog.Alert(ResourceFile.LocationNotFound, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    Model.SearchEntryLayoutBounds = new Rectangle(0.0, 0.01, 1, 0.40);
                    Model.IsShowMap = false;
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
        /// Ends the local session when the server reports the user as not authenticated and a user
        /// id is stored. It logs out remotely and locally, then asks the user: confirming leads to
        /// login, cancelling leads to location search. With authenticated true, or no stored user,
        /// it does nothing.
        /// </summary>
        public async Task ValidateAndHandleSession(bool authenticated)
        {
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            if (userInfo?.userId != null && !authenticated)
            {
                await LogoutUser(userInfo);
                var isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.HandleSessionMessage, ResourceFile.LoginAlertText, ResourceFile.CancelTextAlert);
                if (isConfirm)
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromTerminatedSession", 1);
                    NavigateLogin();
                }
                else
                    NavigateLocationSearch();
            }
        }
        /// <summary>
        /// The remote logout is awaited before local data is deleted, since the call needs the
        /// stored user id and transaction id. If it throws, nothing local is removed.
        /// </summary>
        private async Task LogoutUser(UserInformation userInfo)
        {
            await ApiServiceModel.ApiService.Instance.UserService.LogoutDataWithPostAsync(userInfo.userId, userInfo.transactionId);
            userDatabaseMethods.DeleteUserInfo();
            userDatabaseMethods.DeleteFuelPriceInfo();
            App.HasSharedAccounts = false;
        }
        /// <summary>
        /// Runs the helper's location-search navigation and closes the flyout menu. The cast
        /// assumes MainPage is a FlyoutPage and throws otherwise.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void NavigateLogin()
        {
            App.IsFromPasswordPage = false;
            if (Application.Current != null)
            {
                navigateToScheduleServiceAndViewFleet.NavigateToLocationSearch();
                ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
            }
        }
        [ExcludeFromCodeCoverage]
        private void NavigateLocationSearch()
        {
            // The navigation task is not awaited.
            NavigationService.Navigate<LocationSearchViewModel>();
        }

        /// <summary>
        /// Normalises each search result for display, builds one UnitModel per result, and on the
        /// UI thread replaces the map pins and recentres the map. It then moves the search box
        /// according to screen height. The bound list is built from the geolocationlist field,
        /// while UnitModelList is built from the parameter; GetLocations passes that same field.
        /// </summary>
        private void PrepareViewModelData(List<GeoLocation> locations)
        {
            if (locations != null)
            {
                Model.GetServiceLocationList = new ObservableCollection<GeoLocation>(geolocationlist);
                if (Model.GetServiceLocationList != null && Model.GetServiceLocationList.Count > 0)
                {
                    foreach (var serviceLocation in Model.GetServiceLocationList)
                    {
                        serviceLocation.LocationName = !string.IsNullOrEmpty(serviceLocation.LocationName) ? string.Join(" ", serviceLocation.LocationName.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                        serviceLocation.Street2 = !string.IsNullOrEmpty(serviceLocation.Street2) ? string.Join(" ", serviceLocation.Street2.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                        // State is title-cased here as well, unlike in GetServiceDetails, where it
                        // is shown as received.
                        serviceLocation.State = !string.IsNullOrEmpty(serviceLocation.State) ? string.Join(" ", serviceLocation.State.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                        serviceLocation.City = !string.IsNullOrEmpty(serviceLocation.City) ? string.Join(" ", serviceLocation.City.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                        // Same "City, State  Zip" pattern as GetServiceDetails, trimmed so that
                        // missing parts leave no trailing spaces.
                        serviceLocation.LocationAddress = new System.Text.StringBuilder().Append(serviceLocation.City).Append(", ").Append(serviceLocation.State).Append("  ").Append(serviceLocation.Zip).ToString().Trim();
                        // A null LocationShop gives an empty phone number, not null.
                        serviceLocation.PhoneNumber = serviceLocation.LocationShop != null ? serviceLocation.LocationShop.Phone : string.Empty;
                    }
                    PrepareAutomationIds();
                }

                // UnitModelList is cleared before filling, so it always matches the latest search;
                // Prepare must have created it.
                Model.UnitModelList.Clear();
                foreach (var result in locations)
                {
                    unitModel = new UnitModel(result);
                    Model.UnitModelList.Add(unitModel);
                }
                if (Model.UnitModelList != null && Model.UnitModelList.Count > 0)
                {
                    // Pins and map movement touch UI objects, so they run on the main thread. The
                    // layout changes below run right away, before this block.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        ClearAllAlrarelPins();
                        foreach (var location in Model.UnitModelList)
                        {
                            location.AlrarelPin = PrepareMapCoordinates(location);
                            Model.MapPageModels.Add(location);
                        }
                        // A zero latitude or longitude, meaning no search centre was set, leaves
                        // the map where it is.
                        if(Model.UserLocationLatitude != 0 && Model.UserLocationLongitude != 0)
                        {
                            Model.MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                                new Position(Model.UserLocationLatitude, Model.UserLocationLongitude), 
                                Distance.FromMiles(Model.MapAltiude)));
                        }
                    });
                    // The vertical offset grows with screen height, using a coefficient for each
                    // band. For example, a height of 900 falls in the 850 band: 900 × 0.62 / 1000
                    // + 0.05 = 0.608.
                    if (BaseContentPage.screenHeight >= 1200)
                        Model.SearchEntryLayoutBounds = new Rectangle(0, (BaseContentPage.screenHeight * 0.51) / 1000 + 0.05, 1, 0.40);
                    else if (BaseContentPage.screenHeight >= 850)
                        Model.SearchEntryLayoutBounds = new Rectangle(0, (BaseContentPage.screenHeight * 0.62) / 1000 + 0.05, 1, 0.40);
                    else if (BaseContentPage.screenHeight >= 785)
                        Model.SearchEntryLayoutBounds = new Rectangle(0, (BaseContentPage.screenHeight * 0.74) / 1000 + 0.05, 1, 0.40);
                    else
                        Model.SearchEntryLayoutBounds = new Rectangle(0, (BaseContentPage.screenHeight * 0.8) / 1000 + 0.05, 1, 0.40);
                    Model.IsShowMap = true;
                }
            }
        }

        /// <summary>
        /// Removes every pin model, so a new search never adds to the pins of an older one.
        /// </summary>
        public void ClearAllAlrarelPins()
        {
            Model.MapPageModels.Clear();
        }

        /// <summary>
        /// Wraps the location's coordinates in a place pin. A null location returns an empty
        /// CustomPin with no pin set, not null.
        /// </summary>
        public CustomPin PrepareMapCoordinates(UnitModel location)
        {
            CustomPin newMarker = new CustomPin();
            if (location != null)
            {
                newMarker = new CustomPin()
                {
                    pin = new Pin()
                    {
                        Position = new Position(location.Latitude, location.Longitude),
                        Type = PinType.Place
                    }
                };
            }
            return newMarker;
        }

        /// <summary>
        /// Applies a location chosen from the search results, title-casing it like
        /// GetServiceDetails. It also writes the code to App.vehicleInformation, so later calls use
        /// the new location. After this, Model.LocationNumber can differ from
        /// Domicilelocation.LocationCode, which the analytics in DeleteCall and CreateAppointment
        /// detect.
        /// </summary>
        public void ChangeServiceLocationItemSelected(GeoLocation geoLocation)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                Model.ShowBusyIndicator = true;
                App.vehicleInformation.LocationNumber = geoLocation.LocationCode;
                Model.LocationNumber = geoLocation.LocationCode;
                Model.LocationName = !string.IsNullOrEmpty(geoLocation.LocationName) ? string.Join(" ", geoLocation.LocationName.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                Model.Street = !string.IsNullOrEmpty(geoLocation.Street2) ? string.Join(" ", geoLocation.Street2.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                Model.City = !string.IsNullOrEmpty(geoLocation.City) ? string.Join(" ", geoLocation.City.Split(' ').Where(w => w.Trim().Length > 0).Select(w => w.Trim()[0].ToString().ToUpper() + w.Trim().Substring(1).ToLower())) : string.Empty;
                Model.Locationaddress = new System.Text.StringBuilder().Append(Model.City).Append(", ").Append(geoLocation.State).Append("  ").Append(geoLocation.Zip).ToString().Trim();
                Model.ShopPhone = geoLocation.PhoneNumber;
                Model.HeaderText = ResourceFile.ServiceDetailsText;
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        [ExcludeFromCodeCoverage]
        private void EditServiceLocation()
        {
            // The answer arrives through onOkAction, which Prepare points at OnOkActionResult.
            dialog.Confirm(ResourceFile.ChangeServiceLocationText, ResourceFile.AlertHeader, ResourceFile.AlertGotItText, ResourceFile.CancelTextAlert, onOkAction);
        }

        /// <summary>
        /// Opens the location search overlay with an empty search box only when the user confirmed;
        /// a refusal changes nothing.
        /// </summary>
        public void OnOkActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                Model.IsEditServiceLocationVisible = true;
                Model.HeaderText = ResourceFile.SelectServiceLocationText;
                Model.SearchServiceLocation = string.Empty;
            }
        }
        /// <summary>
        /// Opens the device GPS settings through the platform ILocationService when the callback
        /// receives false.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void OnGPSActionResult(bool isConfirm)
        {
            if (!isConfirm)
            {
                var settings = DependencyService.Get<ILocationService>();
                settings.OpenGPSSettings();
            }
        }
        /// <summary>
        /// Opens directions only for an appointment and only when GPS is on. Android always gets
        /// its URL; iOS also needs a known current position in App, and asks for GPS access
        /// otherwise. Offline it shows the network alert, and a location without an appointment
        /// does nothing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void LocationAddressClicked()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    if (Model.IsAppointment)
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Action", "Appointment_Action_MapDirections", 1);
                        var locationService = DependencyService.Get<ILocationService>();
                        Model.IsLocationOn = locationService.IsGpsEnabled();
                        if (Model.IsLocationOn)
                        {
                            Uri url = null;
                            // The destination is the lower-cased name, street, city and address
                            // joined by commas; all four Model strings must be non-null here.
                            var destinationLocation = string.Format("{0},{1},{2},{3}", Model.LocationName.ToLower(), Model.Street.ToLower(), Model.City.ToLower(), Model.Locationaddress.ToLower());
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                url = new Uri(string.Format("{0}{1}", ResourceFile.GoogleMapDirectionURLAndroid, destinationLocation));
                                Xamarin.Essentials.Launcher.TryOpenAsync(url);
                            }
                            else
                            {
                                if (App.CurrentLocationLatitudes != 0 && App.CurrentLocationLongtudes != 0)
                                {
                                    url = new Uri(string.Format("{0}{1}", ResourceFile.GoogleMapDirectionSourceURLiOS, destinationLocation));
                                    Xamarin.Essentials.Launcher.TryOpenAsync(url);
                                }
                                else
                                {
                                    dialog.Confirm(ResourceFile.GPSAccessRequestText, ResourceFile.AlertHeader, ResourceFile.AlertCancelText, ResourceFile.AlertOkText, onGPSAction);
                                }
                            }
                        }
                        else
                        {
                            dialog.Confirm(ResourceFile.GPSAccessRequestText, ResourceFile.AlertHeader, ResourceFile.AlertCancelText, ResourceFile.AlertOkText, onGPSAction);
                        }
                    }
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Fills the top level of the work-request picker. Outside the demo environment it clears
        /// the old nodes and maps Model.Areas to id and name, so Model.Areas must already be
        /// loaded. The demo environment gets the nodes from the local demo methods.
        /// </summary>
        public void GetAreaNodes()
        {
            if (!userDatabaseMethods.CheckEnvironment())
            {
                Model.AreaNodes?.Clear();
            }
            if (userDatabaseMethods.CheckEnvironment()) // Demo
            {
                Model.AreaNodes = Model.DemoScheduleMaintenanceDatabaseMethods.GetAreaNodes();
            }
            else
            {
                var area = Model.Areas.Select(a => new WorkRequest { id = a.id, name = a.name});
                Model.AreaNodes = new ObservableCollection<WorkRequest>(area);
            }
        }

        /// <summary>
        /// Lists the sub-areas of the area with this id. The id must exist in Model.Areas, or
        /// FirstOrDefault returns null and the lookup throws.
        /// </summary>
        public void GetSubAreaNodes(int id)
        {
            if (!userDatabaseMethods.CheckEnvironment())
            {
                Model.SubAreaNodes?.Clear();
            }
            if (userDatabaseMethods.CheckEnvironment()) // Demo
            {
                Model.SubAreaNodes = Model.DemoScheduleMaintenanceDatabaseMethods.GetSubAreaNodes(id);
            }
            else
            {
                var subArea = Model.Areas.FirstOrDefault(a => a.id == id).subAreas.Select(a => new WorkRequest { id = a.id, name = a.name });
                Model.SubAreaNodes = new ObservableCollection<WorkRequest>(subArea);
            }
        }

        /// <summary>
        /// Lists positions under Model.SelectedArea and the given sub-area id, so SelectedArea must
        /// be set first and both ids must exist in Model.Areas.
        /// </summary>
        public void GetPositionNodes(int id)
        {
            if (!userDatabaseMethods.CheckEnvironment())
            {
                Model.PositionNodes?.Clear();
            }
            if (userDatabaseMethods.CheckEnvironment()) // Demo
            {
                Model.PositionNodes = Model.DemoScheduleMaintenanceDatabaseMethods.GetPositionNodes(Model.SelectedArea.id, id);
            }
            else
            {
                var position = Model.Areas.FirstOrDefault(a => a.id == Model.SelectedArea.id).subAreas.FirstOrDefault(s => s.id == id).positions.Select(a => new WorkRequest { id = a.id, name = a.name });
                Model.PositionNodes = new ObservableCollection<WorkRequest>(position);
            }
        }

        /// <summary>
        /// Lists complaints for the sub-area under Model.SelectedArea. The demo branch ignores the
        /// id and returns the same demo complaints each time.
        /// </summary>
        public void GetComplaintNodes(int id) 
        {
            if (!userDatabaseMethods.CheckEnvironment())
            {
                Model.ComplaintNodes?.Clear();
            }
            if (userDatabaseMethods.CheckEnvironment()) // Demo
            {
                Model.ComplaintNodes = Model.DemoScheduleMaintenanceDatabaseMethods.GetComplaintNodes();
            }
            else
            {
                var complaint = Model.Areas.FirstOrDefault(a => a.id == Model.SelectedArea.id).subAreas.FirstOrDefault(s => s.id == id).complaints.Select(a => new WorkRequest { id = a.id, name = a.name });
                Model.ComplaintNodes = new ObservableCollection<WorkRequest>(complaint);
            }
        }

        /// <summary>
        /// Sends the chosen area, sub-area, position and complaint as a new work request. On
        /// success it marks an optional item as added and reloads the pending items for this
        /// vehicle and location. On failure it logs and alerts. Either way it closes the
        /// add-service overlay.
        /// </summary>
        public async Task AddWorkRequest()
        {
            // The service call takes ids from the selected nodes and needs SelectedSubArea,
            // SelectedPosition and SelectedComplaint to be set; the demo call takes the node
            // objects.
            Model.WorkRequestResultStatus = userDatabaseMethods.CheckEnvironment() ? Model.DemoScheduleMaintenanceDatabaseMethods.AddWorkItem(Model.VehicleNumber, Model.SelectedArea, Model.SelectedSubArea, Model.SelectedPosition, Model.SelectedComplaint)
                : await serviceDetails.AddWorkRequest(Model.VehicleNumber, Model.SelectedSubArea.id, Model.SelectedPosition.id, Model.SelectedComplaint.id, Model.AdditionalComments, Model.UserName, Model.LocationNumber);          // Demo
            if (Model.WorkRequestResultStatus)
            {
                Model.IsAddedOptionalWorkItem = true;
                // Reloads through GetPendingWorkItems, not the appointment or reschedule calls
                // used in GetServiceDetails, then rebuilds the list from it.
                Model.GetPendingWorkItemsAndAvailableDates = await serviceDetails.GetPendingWorkItems(Model.VehicleNumber, Model.LocationNumber);
                GetPendingWorkItems();
            }
            else
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_OtherError", 1);
                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            Model.HeaderText = ResourceFile.ServiceDetailsText;
            Model.IsAddServiceLayoutVisible = false;
        }

        /// <summary>
        /// Sizes come from the screen size. For example, a screen width of 400 gives a LayoutWidth
        /// of 340, a ButtonWidthRequest of 340 × 0.5 − 25 = 145, a DescriptionColumnWidth of 206
        /// and a CancelButtonWidth of 190.
        /// </summary>
        public double LayoutHeight { get => BaseContentPage.screenHeight - 60; }
        public double LayoutWidth { get => BaseContentPage.screenWidth - 60; }
        public double LayoutWidthRequest { get => LayoutWidth; }
        public double LayoutHeightRequest { get => LayoutHeight / 2; }
        public double ButtonWidthRequest { get => (LayoutWidth * 0.5 - 25); }
        public double DescriptionColumnWidth { get => BaseContentPage.screenWidth - 194; }
        public double ScreenWidth { get => BaseContentPage.screenWidth; }
        public double CancelButtonWidth { get => (BaseContentPage.screenWidth - 20) * 0.5; }

        /// <summary>
        /// The answer arrives through onRescheduleOkAction, set in Prepare.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void RescheduleAppointment()
        {
            dialog.Confirm(ResourceFile.RescheduleAppointmentMsg, ResourceFile.AlertHeader, ResourceFile.OkText, ResourceFile.CancelTextAlert, onRescheduleOkAction);
        }
        /// <summary>
        /// The answer arrives through onCancelAppointmentOkAction, set in Prepare.
        /// </summary>
        public void OnCancelAppointment()
        {
            dialog.Confirm(ResourceFile.CancelAppointmentMessage, ResourceFile.AlertHeader, ResourceFile.OkText, ResourceFile.CancelTextAlert, onCancelAppointmentOkAction);
        }
        /// <summary>
        /// Handles the cancel confirmation. After a successful cancel it marks the appointment
        /// deleted, clears IsAppointment on Model and App, shows a toast and leaves the page,
        /// removing a VehicleInfo page below it as DeleteCall does. A refusal or a missing vehicle
        /// only hides the busy indicator.
        /// </summary>
        public async void OnCancelAppointmentOkActionResult(bool isConfirm)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    if (isConfirm && Model.VehicleInformation != null)
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Action", "Appointment_Cancel", 1);
                        var isSuccess = await CancelAppointment();
                        if (isSuccess)
                        {
                            // IsDeletedAppointment makes later GetServiceDetails calls skip the
                            // location refresh.
                            Model.IsDeletedAppointment = true;
                            Model.VehicleInformation.IsAppointment = false;
                            App.vehicleInformation.IsAppointment = false;
                            if (Application.Current != null)
                            {
                                DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.AppointmentCancelledAlert);
                                // Reads the entry two from the top of the stack, so navigation
                                // must be set and hold at least two pages.
                                if (navigation.NavigationStack[navigation.NavigationStack.Count - 2].GetType()==typeof(VehicleInfo) && App.IsAppointmentCreated)
                                {
                                    navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                                    await NavigationService.Close(this);

                                }
                                else
                                    await NavigationService.Close(this);
                            }
                        }
                        else
                        {
                            // A false result from CancelAppointment ends here with an
                            // internal-error alert, whether the cause was offline, a refused
                            // request or an exception.
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_OtherError", 1);
                            Model.ShowBusyIndicator = false;
                            dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_OtherError", 1);
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Handles the reschedule confirmation. It sets IsRescheduleAppointment and clears
        /// IsAppointment on Model and App, then reruns GetServiceDetails. That run switches the
        /// header, edit controls and work items to the reschedule path. A refusal only hides the
        /// busy indicator.
        /// </summary>
        public async void OnRescheduleOkActionResult(bool isConfirm)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    if (isConfirm && Model.VehicleInformation != null)
                    {
                        if(ViewModelLocator.AnalyticsService != null)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Action", "Appointment_Reschedule", 1);
                        Model.IsRescheduleAppointment = true;
                        Model.VehicleInformation.IsAppointment = false;
                        App.vehicleInformation.IsAppointment = false;
                        // Clearing IsAppointment first is what makes GetServiceDetails load
                        // GetRescheduleWorkItems instead of the appointment's items.
                        await GetServiceDetails(Model.VehicleInformation);
                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_OtherError", 1);
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Cancels the appointment with Model.VehicleInformation.AppointmentId and returns true
        /// only on a confirmed cancel. Offline, or without a vehicle, it shows the network alert
        /// and returns false. Exceptions are only logged, so the caller alerts for them.
        /// </summary>
        public async Task<bool> CancelAppointment()
        {
            bool isSuccess = false;
            try
            {
                if (Connectivity.IsConnected&&Model.VehicleInformation!=null)
                {
                    var userinfo = loginValidationBAL.GetUserInfo(userDatabaseMethods);
                    if (userinfo != null)
                    {
                        Model.UserName = userinfo.userId;
                    }
                    // The demo method takes the id as a string; the service takes it as a number.
                    var response = userDatabaseMethods.CheckEnvironment() ? Model.DemoScheduleMaintenanceDatabaseMethods.CancelAppointment(Model.VehicleInformation.AppointmentId.ToString()) : await serviceDetails.CancelAppointment(Model.VehicleInformation.AppointmentId);      // Demo
                    if (response)
                    {
                        isSuccess = true;
                        // The flag lets the caller drop a VehicleInfo page below this one when
                        // leaving.
                        App.IsAppointmentCreated = true;
                    }
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return isSuccess;
        }

        /// <summary>
        /// Deletes one pending work item on the server or in demo storage, then removes it from the
        /// list by id and recomputes the total. It needs a non-zero id, a non-empty type and a
        /// stored user; otherwise it returns without deleting. It is async void, with errors
        /// reported and alerted here.
        /// </summary>
        public async void DeleteWorkItem(GetPendingWorkItemsResult workItem)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    if (workItem.id != 0 && !string.IsNullOrEmpty(workItem.type))
                    {
                        Model.ShowBusyIndicator = true;
                        var userinfo = loginValidationBAL.GetUserInfo(userDatabaseMethods);
                        if (userinfo != null)
                        {
                            Model.UserName = userinfo.userId;
                            var result = userDatabaseMethods.CheckEnvironment() ? Model.DemoScheduleMaintenanceDatabaseMethods.DeletePendingWorkItem(Convert.ToInt32(workItem.id), workItem.type, App.vehicleInformation.VehicleNumber) :
                            await serviceDetails.DeleteWorkItem(Convert.ToInt32(workItem.id));      // Demo
                            if (result)
                            {
                                // Removes only the first entry with this id, and skips the removal
                                // if the item is no longer in the list.
                                var removeIndex = Model.GetPendingWorkItemsList.ToList().FindIndex(l => l.id == workItem.id);
                                if (removeIndex != -1)
                                {
                                    Model.GetPendingWorkItemsList.RemoveAt(removeIndex);
                                }
                                if (Model.GetPendingWorkItemsList != null && Model.GetPendingWorkItemsList.Count != 0)
                                {
                                    Model.IsGrayHeaderVisible = true;
                                    // The total here is the sum of the remaining items' eTC, not
                                    // the server's TotalEtc. For example, items of 30, 45 and 15
                                    // minutes with the 45 deleted give "45".
                                    var totalTimeInMinutes = (Model.GetPendingWorkItemsList.Sum(e => e.eTC)).ToString(new CultureInfo("en-US"));
                                    Model.TotalTime = serviceDetails.GetTotalTime(totalTimeInMinutes);
                                }
                                else
                                {
                                    Model.IsGrayHeaderVisible = false;
                                }
                                Model.SubmitButtonText = string.Empty;
                                Model.ShowBusyIndicator = false;
                            }
                            else
                            {
                                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                Model.ShowBusyIndicator = false;
                            }
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                        }
                    }
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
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
        /// Takes the navigation parameter as Model and sets its defaults: empty date and pin
        /// collections, the starting layout bounds, and 500 as the starting map altitude. It also
        /// attaches the four dialog callbacks. It must run before any command that opens a
        /// confirmation, and before anything else that reads Model.
        /// </summary>
        public override void Prepare(UnitModel parameter)
        {
            Model = parameter;
            Model.SpecialAvailableDates = new ObservableCollection<SpecialDate>();
            Model.DefaultTimeSlotIndex = 0;
            Model.HeaderText = ResourceFile.ServiceDetailsText;
            Model.SearchServiceLocation = string.Empty;
            Model.SearchEntryBordercolor = AppGlobalVariables.entrynonBorderColor;
            Model.MapPageModels = new ObservableCollection<UnitModel>();
            Model.SearchEntryLayoutBounds = new Rectangle(0, 0.01, 1, 0.40);
            // Map height and list margin scale with screen height; for example a height of 900
            // gives a map height of 0.72 and a top margin of 377.
            Model.MapLayoutBounds = new Rectangle(0, 0, 1, ((BaseContentPage.screenHeight * 0.8) / 1000));
            Model.ServiceLocationListMargin = new Thickness(0, (BaseContentPage.screenHeight * 0.55) - 118, 0, 0);
            Model.UnitModelList = new List<UnitModel>();
            Model.MapAltiude = 500;
            // The callbacks are attached with +=, so each call to Prepare adds the handlers once
            // more.
            onRescheduleOkAction += OnRescheduleOkActionResult;
            onOkAction += OnOkActionResult;
            onGPSAction += OnGPSActionResult;
            onCancelAppointmentOkAction += OnCancelAppointmentOkActionResult;
        }

        // For Availability Services get Areas API
        public async Task<List<Area>> GetAreas()
        {
            // Returns the service's area list as it is and does not store it. GetAreaNodes and the
            // other node methods read Model.Areas, so the caller has to put the list there.
            return await serviceDetails.GetWorkRequestList();
        }
    }
}
