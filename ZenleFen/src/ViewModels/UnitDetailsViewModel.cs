/*
 * Backs a fleet vehicle list page, with search, display pickers, paging and routing when a vehicle
 * is tapped. The constructor fills the picker options and defaults, then starts GetVehicleList,
 * which asks unitDetailsService for vehicles. Each fetched page is placed in
 * Model.ScheduleServiceSortList and handed to GetVehiclesList. That method decorates each entry,
 * appends it to Model.ScheduleServiceList and empties the sort list, after which
 * PrepareAutomationIds numbers the visible entries. GetVehicleDataInBackground follows
 * Model.UnitInfo.nextpage to append later pages the same way, and a failed session check logs the
 * user out. Search box events, the scan command and ViewAppeared all re-run GetVehicleList.
 */
using LogHelper;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Services;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// The model is built in the constructor rather than taken from the navigation parameter,
    /// because Prepare ignores its argument.
    /// </summary>
    public class UnitDetailsViewModel : BaseViewModel<UnitDetailsModel>
    {
        /// <summary>
        /// Stays null until the view calls SetNavigatePage. It is read to check which page is on
        /// top of the stack before pushing another one. ScheduleServiceListViewItemSelected and
        /// DeleteCall index the stack without a null check, so the view must set it before those
        /// run.
        /// </summary>
        INavigation navigation;
        public Interfaces.IDialog dialog;
        private DBServices.IUserDatabaseMethods userDatabaseMethods;
        private ZalvoLix.ILocationSearchService locationSearch;
        private IFuelDetailsService fuelDetailsService;
        private IManageUserService manageUserService;
        private IUnitDetailsService unitDetailsService;
        /// <summary>
        /// Built at the end of the constructor from the same navigation service, and used by
        /// NavigateLogin.
        /// </summary>
        private readonly NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;

        public IMvxNavigationService NavigationService { get; }
        /// <summary>
        /// Width given to the vehicle column, picked by screen-width band. Example: a width of 800
        /// gives 800 / 2.25 ≈ 355.6, 414 gives 414 / 2.66 ≈ 155.6, and 360 gives 360 / 2.96 ≈
        /// 121.6. A width of exactly 750 uses the middle divisor, and exactly 400 uses the smallest
        /// one.
        /// </summary>
        public double LayoutWidth
        {
            get
            {
                if (BaseContentPage.screenWidth > 750)
                    return BaseContentPage.screenWidth / 2.25;
                else if (BaseContentPage.screenWidth > 400)
                    return BaseContentPage.screenWidth / 2.66;
                else
                    return BaseContentPage.screenWidth / 2.96;
            }
        }

        /// <summary>
        /// Set to true when a fresh fetch starts, when a tapped vehicle opens its info page, and
        /// when background paging throws.
        /// </summary>
        public bool IsExecutionCancelled = false;
        public bool IsCancelledBackgroundTread = false;

        /// <summary>
        /// Holds the search text of the last fetch that returned vehicles. SearchvehicleUnfocused
        /// uses it to notice that a search was cleared and the full list must be reloaded.
        /// </summary>
        string PreviousSearchText = string.Empty;
        /// <summary>
        /// While true, the next unfocus of the search box is ignored and the flag is reset.
        /// ViewAppeared also resets it.
        /// </summary>
        public bool VehicleTapped = false;

        [ExcludeFromCodeCoverage]
        public UnitDetailsViewModel(Interfaces.IDialog dialog, DBServices.IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, ZalvoLix.ILocationSearchService locationSearch,
            IFuelDetailsService fuelDetailsService, IUnitDetailsService unitDetailsService,
            IMvxLogProvider logProvider, MvvmCross.Navigation.IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            this.NavigationService = navigationService;
            // The model and its list must exist before GetVehicleList runs, because
            // GetVehiclesList adds to ScheduleServiceList without a null check.
            Model = new UnitDetailsModel();
            Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>();
            // These defaults are the first entries of ListDateType and ListVinType below, which
            // matches ViewAppeared resetting both picker indexes to 0.
            Model.SelectedDateType = ResourceFile.StatusText;
            Model.SelectedVinType = ResourceFile.VehicleNumberText;
            Model.SearchImage = "searchgray.png";
            Model.ListVinType = new List<string>() { ResourceFile.VehicleNumberText, ResourceFile.VINText, ResourceFile.VehicleNameText, ResourceFile.VehicleTagText };
            Model.ListDateType = new List<string>() { ResourceFile.StatusText, ResourceFile.AppointmentDateText, ResourceFile.FleetLocationName, ResourceFile.InShopText, ResourceFile.PMDueText, ResourceFile.DefectText };
            // GetVehicleList is async void, so the constructor goes on as soon as the fetch
            // reaches its first await, without waiting for the data.
            GetVehicleList();
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
        }

        #region Command

        IMvxCommand deleteCommand;
        [ExcludeFromCodeCoverage]
        public IMvxCommand DeleteCommand
        {
            get
            {
                // Built on first read and cached, so every binding gets the same command instance.
                this.deleteCommand = this.deleteCommand ?? new MvxCommand(DeleteCall);
                return this.deleteCommand;
            }
        }

        IMvxCommand viewMyGroupsCommand;
        [ExcludeFromCodeCoverage]
        public IMvxCommand ViewMyGroupsCommand
        {
            get
            {
                this.viewMyGroupsCommand = this.viewMyGroupsCommand ?? new MvxCommand(ViewsMyGroups);
                return this.viewMyGroupsCommand;
            }
        }

        IMvxCommand openScanCommand;
        public IMvxCommand OpenScanCommand
        {
            get
            {
                this.openScanCommand = this.openScanCommand ?? new MvxAsyncCommand(OpenScanTask);
                return this.openScanCommand;
            }
        }
        /// <summary>
        /// Runs the base-class scan flow and reloads the vehicle list only when the scan came back
        /// with at least one result.
        /// </summary>
        public async Task OpenScanTask()
        {
            var result = await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, false, true, true, "", false, false, false);
            if (result.Results?.Count() > 0 && result != null)
            {
                GetVehicleList();
            }
        }

        /// <summary>
        /// A user counts as logged in when the stored user has a non-empty transactionId. Otherwise
        /// the login overlay is shown and the side menu is closed instead of navigating.
        /// </summary>
        private async void ViewsMyGroups()
        {
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId))
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("VehicleGroup", "MyGroup_Initiate", "MyGroup_Initiate_FromFleet");
                // Pushes MyGroups only when it is not already on top. If navigation is null, the
                // left side evaluates to null, which is never equal to typeof(MyGroups), so the
                // push still happens.
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(Views.MyGroups))
                    await NavigationService.Navigate<MyGroupViewModel, MyGroupModel>(new MyGroupModel() { IsFromScheduleService = true });
            }
            else
            {
                App.IsReceiptHistory = true;
                IsLoginOverLayVisible = true;
                ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
            }
        }

        /// <summary>
        /// Shows the warning overlay when the search box gains focus at a speed of 10 or more,
        /// unless the user is marked as a passenger.
        /// </summary>
        public void SearchEntryFocused(object sender, FocusEventArgs e)
        {
            if (SpeedMeter.Speed >= 10 && !IsPassenger)
            {
                IsWarnUserOverLayVisible = true;
            }
        }
        #endregion
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        /// <summary>
        /// Reloads the list from the first query. It clears ScheduleServiceList first, so each call
        /// starts from an empty list rather than appending. It is async void, so callers do not
        /// wait for it, and its errors are handled by its own catch.
        /// </summary>
        public async void GetVehicleList()
        {
            try
            {
                // The side-menu swipe gesture is turned off for the whole load. It is turned back
                // on after both the online and offline branches and in the catch block.
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.ScheduleServiceList?.Clear();
                    Model.IsNoDataFound = false;
                    Model.ShowBusyIndicator = true;
                    /*------------------ Schedule Service api call for vehicle list page connection starts -------------*/
                    var userinfo = manageUserService.GetUserInfo(userDatabaseMethods);
                    if (userinfo != null)
                    {
                        string vehicleNumber = Model.GetPageQuery();
                        Model.UnitInfo = await unitDetailsService.GetScheduleService(userinfo.userId, userinfo.transactionId, vehicleNumber, string.Empty, string.Empty);
                        // Model.UnitInfo?.authenticated is a nullable bool, and a null nullable
                        // converts to an empty string. The session check therefore runs only when
                        // a response arrived with an authenticated value, and CheckEnvironment
                        // returns false.
                        if (!string.IsNullOrEmpty((Model.UnitInfo?.authenticated).ToString()) && !userDatabaseMethods.CheckEnvironment())
                            await ValidateAndHandleSession((bool)Model.UnitInfo.authenticated);

                        // A page is used only when it has vehicles and a positive count. It goes
                        // into the sort list, and GetVehiclesList then moves it into
                        // ScheduleServiceList.
                        if (Model.UnitInfo?.vehicleinfo != null && Model.UnitInfo?.count > 0)
                        {
                            // Remembered so that clearing the search box later can be told apart
                            // from never having searched.
                            this.PreviousSearchText = Model.SearchVehicleText;
                            var vehicleinformation = Model.UnitInfo.vehicleinfo;
                            Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(vehicleinformation);
                            this.GetVehiclesList(Model.SelectedVinType, Model.SelectedDateType);
                            PrepareAutomationIds();
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                            var vehiclesWithoutSharedAndScanned = Model.ScheduleServiceList?.ToList()?.FindAll(vehicle => !vehicle.IsShared && !vehicle.IsScanned);
                            // The groups button is shown when at least one listed vehicle is
                            // neither shared nor scanned.
                            Model.IsVisibleMyGroupsButton = vehiclesWithoutSharedAndScanned != null && vehiclesWithoutSharedAndScanned.Count != 0;
                            // This parses as (groups visible || HasSharedAccounts) ? false : true.
                            // The scan button is shown only when the groups button is hidden and
                            // there are no shared accounts. Example: groups hidden and no shared
                            // accounts gives true.
                            Model.IsVisibleMyScanButton = Model.IsVisibleMyGroupsButton || App.HasSharedAccounts ? false : true;
                            Model.ShowBusyIndicator = false;
                        }
                        else
                        {
                            // The "check vehicle" alert is shown only for a real search of three
                            // or more trimmed characters that found nothing. An unfiltered empty
                            // result shows no alert.
                            if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3 && Model.ScheduleServiceList.Count == 0)
                            {
                                dialog.Alert(ResourceFile.VehicleInformationCheckAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                            Model.IsVisibleMyGroupsButton = !Model.IsNoDataFound;
                            Model.IsVisibleMyScanButton = Model.IsVisibleMyGroupsButton ? false : true;
                            // The header is shown only when there is nothing to list.
                            Model.ShowHeader = Model.IsNoDataFound ? true : false;
                            Model.ShowBusyIndicator = false;
                        }
                    }
                    /*------------------ Schedule Service api call for vehicle list page connection ends -------------*/
                }
                else
                {
                    // Offline: anything already listed is kept, and only the empty-state flag is
                    // recomputed before the network alert.
                    Model.ShowBusyIndicator = false;
                    Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                // Clears the busy indicator and turns the gesture back on, so a failed load does
                // not leave the page locked.
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Acts only when a stored user with a userId exists and the server reported the session as
        /// not authenticated. The user is logged out before the dialog appears, so local data is
        /// gone whichever button is chosen. Confirming goes to login; cancelling goes to location
        /// search.
        /// </summary>
        public async Task ValidateAndHandleSession(bool authenticated)
        {
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            if (userInfo?.userId != null && !authenticated)
            {
                await LogoutUser(userInfo);
                bool isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.HandleSessionMessage, ResourceFile.LoginAlertText, ResourceFile.CancelTextAlert);
                if (isConfirm)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromTerminatedSession");
                    NavigateLogin();
                }
                else
                    NavigateLocationSearch();
            }
        }
        /// <summary>
        /// The server logout runs first. If it throws, the exception propagates and the local user
        /// and fuel price records are not deleted.
        /// </summary>
        async Task LogoutUser(UserInformation userInfo)
        {
            await ApiService.Instance.UserService.LogoutDataWithPostAsync(userInfo.userId, userInfo.transactionId);
            this.userDatabaseMethods.DeleteUserInfo();
            this.userDatabaseMethods.DeleteFuelPriceInfo();
            App.HasSharedAccounts = false;
        }
        [ExcludeFromCodeCoverage]
        private void NavigateLogin()
        {
            App.IsFromPasswordPage = false;
            if (Application.Current != null)
            {
                navigateToScheduleServiceAndViewFleet.NavigateToLocationSearch();
                // MainPage is assumed to be a MasterDetailPage. Setting IsPresented to false
                // closes its side menu after navigating.
                var masterDetailPage = (MasterDetailPage)Application.Current.MainPage;
                masterDetailPage.IsPresented = false;
            }
        }
        [ExcludeFromCodeCoverage]
        private void NavigateLocationSearch()
        {
            if (Application.Current != null)
            {
                NavigationService.Navigate<LocationSearchViewModel>();
                var masterDetailPage = (MasterDetailPage)Application.Current.MainPage;
                masterDetailPage.IsPresented = false;
            }
        }
        /// <summary>
        /// Loads the page named by Model.UnitInfo.nextpage and appends it to the list.
        /// Convert.ToString of null returns an empty string, so nothing is fetched once there is no
        /// next page. Failures are swallowed here: the catch only resets the flags.
        /// </summary>
        public async Task GetVehicleDataInBackground()
        {
            try
            {
                if (!string.IsNullOrEmpty(Convert.ToString(Model.UnitInfo?.nextpage)))
                {
                    var userinfo = manageUserService.GetUserInfo(userDatabaseMethods);
                    // Replacing UnitInfo with the new response moves nextpage forward, so repeated
                    // calls walk through the pages one by one.
                    Model.UnitInfo = await unitDetailsService.GetScheduleService(userinfo.userId, userinfo.transactionId, Model.UnitInfo?.nextpage, string.Empty, string.Empty);
                    if (Model.UnitInfo != null && !userDatabaseMethods.CheckEnvironment())
                    {
                        // Emptied before the new page is copied in. This does not touch
                        // ScheduleServiceList, which keeps the earlier pages.
                        Model.ScheduleServiceSortList.Clear();
                        if (Model.UnitInfo.count > 0)
                        {
                            var vehicleinformation = Model.UnitInfo.vehicleinfo;
                            if (vehicleinformation != null)
                            {
                                Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(vehicleinformation);
                                // GetVehiclesList appends, so the new page lands after the ones
                                // already shown. PrepareAutomationIds then renumbers the whole
                                // list.
                                GetVehiclesList(Model.SelectedVinType, Model.SelectedDateType);
                                PrepareAutomationIds();
                                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                                Model.ShowBusyIndicator = false;
                            }
                        }
                        else
                        {
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                            Model.ShowBusyIndicator = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                Model.ShowBusyIndicator = false;
                IsExecutionCancelled = true;
            }
        }
        public void PrepareAutomationIds()
        {
            if (Model.ScheduleServiceList != null)
            {
                foreach (VehicleInformation vehicleInformation in Model.ScheduleServiceList)
                {
                    // IndexOf returns the first matching position, so each entry gets its 1-based
                    // position as long as the entries are distinct. Example: the third entry gets
                    // the suffix 3.
                    int vehicleIndex = (Model.ScheduleServiceList.IndexOf(vehicleInformation)) + 1;
                    vehicleInformation.VehicleAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVechicle, vehicleIndex);
                    vehicleInformation.VinNumberAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVinNumber, vehicleIndex);
                    vehicleInformation.LocationNameAutomationId = string.Format("{0}{1}", ResourceFile.AutomationLocationName, vehicleIndex);
                    vehicleInformation.DuedateAutomationId = string.Format("{0}{1}", ResourceFile.AutomationDuedate, vehicleIndex);
                    // This ID is keyed by the displayed Vehicle text rather than by position, so
                    // GetVehiclesList must have set Vehicle before this runs.
                    vehicleInformation.WarningIconAutomationId = string.Format("{0}{1}", ResourceFile.AutomationWarningIcon, vehicleInformation.Vehicle);
                    vehicleInformation.VerticaldotsAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVerticaldots, vehicleIndex);
                    vehicleInformation.separationLineAutomationId = string.Format("{0}{1}", ResourceFile.AutomationBoxView, vehicleIndex);
                }
            }
        }
        /// <summary>
        /// Moves every entry of ScheduleServiceSortList into ScheduleServiceList, setting display
        /// fields on the way. The entries are objects that are changed in place, not copied, so the
        /// same instances end up in ScheduleServiceList. An empty or null sort list adds nothing,
        /// but the empty-state flag is still recomputed.
        /// </summary>
        public void GetVehiclesList(string selectedVehicleType, string selectedDateType)
        {
            if (Model.ScheduleServiceSortList != null && Model.ScheduleServiceSortList.Count != 0)
            {
                VehicleInformation vehicleInfo = new VehicleInformation();
                for (int i = 0; i < Model.ScheduleServiceSortList.Count; i++)
                {
                    var vehicleInformation = Model.ScheduleServiceSortList[i];
                    vehicleInfo = vehicleInformation;
                    vehicleInfo.VehicleColumnWidth = LayoutWidth;
                    vehicleInfo.IsAppointment = vehicleInformation.IsAppointment;
                    vehicleInfo.AppointmentText = vehicleInformation.IsAppointment ? ResourceFile.ViewAppointmentText : ResourceFile.ScheduleServicetext;
                    // While a search of three or more trimmed characters is active, the column
                    // shows the first field that contains the text, ignoring case. The fields are
                    // checked in the order number, VIN, name, tag. Example: searching "abc" with
                    // VehicleNumber "X1" and VIN "1ABC9" shows the VIN. If no field matches,
                    // Vehicle keeps its previous value.
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                    {
                        if (vehicleInformation.VehicleNumber != null && vehicleInformation.VehicleNumber.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInfo.Vehicle = vehicleInformation.VehicleNumber;
                        }
                        else if (vehicleInformation.VIN != null && vehicleInformation.VIN.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInfo.Vehicle = vehicleInformation.VIN;
                        }
                        else if (vehicleInformation.VehicleName != null && vehicleInformation.VehicleName.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            if (string.IsNullOrEmpty(vehicleInformation.VehicleName))
                                vehicleInfo.Vehicle = vehicleInformation.VehicleNumber;
                            else
                                vehicleInfo.Vehicle = vehicleInformation.VehicleName;
                        }
                        else if (vehicleInformation.VehicleTag != null && vehicleInformation.VehicleTag.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInfo.Vehicle = vehicleInformation.VehicleTag;
                        }
                    }
                    else
                    {
                        // Without a search, the vehicle picker chooses the field to show, and an
                        // empty name falls back to the vehicle number. A picker value outside the
                        // four options leaves Vehicle unchanged.
                        if (selectedVehicleType == ResourceFile.VehicleNumberText)
                        {
                            vehicleInfo.Vehicle = vehicleInformation.VehicleNumber;
                        }
                        else if (selectedVehicleType == ResourceFile.VINText)
                        {
                            vehicleInfo.Vehicle = vehicleInformation.VIN;
                        }
                        else if (selectedVehicleType == ResourceFile.VehicleNameText)
                        {
                            if (string.IsNullOrEmpty(vehicleInformation.VehicleName))
                                vehicleInfo.Vehicle = vehicleInformation.VehicleNumber;
                            else
                                vehicleInfo.Vehicle = vehicleInformation.VehicleName;
                        }
                        else if (selectedVehicleType == ResourceFile.VehicleTagText)
                        {
                            vehicleInfo.Vehicle = vehicleInformation.VehicleTag;
                        }
                    }

                    // In location mode the Date column shows the title-cased location instead of a
                    // date, with a narrower column and no warning icon. Example: "  NORTH   yard "
                    // splits into pieces, empty pieces are dropped, and each word is capitalised,
                    // giving "North Yard".
                    if (selectedDateType == ResourceFile.FleetLocationName)
                    {
                        vehicleInfo.ColumnWidth = LayoutWidth - 90;
                        vehicleInfo.WarningIconWidth = 60;
                        vehicleInfo.IsWarningIconVisible = false;
                        vehicleInfo.Date = !string.IsNullOrEmpty(vehicleInformation.LocationName) ? string.Join(" ", vehicleInformation.LocationName.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => w.Substring(0, 1).ToUpper() + w.Substring(1).ToLower())) : String.Empty;
                        // Date - text color for status date
                        vehicleInfo.DateTextColor = Color.FromHex("#4A4A4A");
                    }
                    else
                    {
                        // Date - text color for status date
                        vehicleInfo.DateTextColor = Color.FromHex(!vehicleInformation.IsAppointment && string.IsNullOrEmpty(vehicleInformation.currentStatus) ? "#CE1126" : "#4A4A4A");
                        vehicleInfo.IsWarningIconVisible = true;
                    }
                    // The schedule action is hidden only for scanned vehicles that are neither
                    // shared nor booked for an appointment.
                    vehicleInfo.HideScheduleService = (!vehicleInformation.IsAppointment && !vehicleInformation.IsShared && vehicleInformation.IsScanned) ? true : false;
                    Model.ScheduleServiceList.Add(vehicleInfo);
                }
                // Emptying the sort list after the move means a later call with no new page adds
                // nothing, so entries are not duplicated.
                Model.ScheduleServiceSortList.Clear();
            }
            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
        }
        /// <summary>
        /// Filters and orders a list for a pair of picker values, and returns the list unchanged
        /// for any other pair, such as the tag or location options. The second OrderBy re-sorts the
        /// whole sequence. Because LINQ ordering is stable, items with equal dates keep the first
        /// key's order. AppointmentDate must be in "M/d/yy" form, or ParseExact throws a
        /// FormatException.
        /// </summary>
        public List<VehicleInformation> SortDemoVehiclesListBasedOnSelection(List<VehicleInformation> vehicleList, string selectedVehicleType, string selectedDateType)
        {
            if (selectedVehicleType == ResourceFile.VehicleNumberText && selectedDateType == ResourceFile.StatusText)
            {
                // In the status pairs the result is assembled back to front. The final order is:
                // pending vehicles without NextPM (by key), then pending vehicles with NextPM
                // (ordered as text), then appointments by date, then vehicles with neither tasks
                // nor appointments. Appointments with an empty date are dropped.
                List<VehicleInformation> vehicleTasksNotAppHandler = vehicleList.Where(p => !p.HasPendingtasks && !p.IsAppointment).OrderBy(order => order.VehicleNumber).ToList();
                List<VehicleInformation> vehicleTasksUpcomingApp = vehicleList.Where(p => p.IsAppointment && !string.IsNullOrEmpty(p.AppointmentDate)).OrderBy(order => order.VehicleNumber).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
                vehicleTasksUpcomingApp.AddRange(vehicleTasksNotAppHandler);
                List<VehicleInformation> vehicleTasksNotAppHandlerWithDate = vehicleList.Where(p => p.HasPendingtasks && !p.IsAppointment && !string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VehicleNumber).OrderBy(r => r.NextPM).ToList();
                vehicleTasksNotAppHandlerWithDate.AddRange(vehicleTasksUpcomingApp);
                vehicleList = vehicleList.Where(p => p.HasPendingtasks && !p.IsAppointment && string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VehicleNumber).ToList();
                vehicleList.AddRange(vehicleTasksNotAppHandlerWithDate);
            }
            else if (selectedVehicleType == ResourceFile.VINText && selectedDateType == ResourceFile.StatusText)
            {
                List<VehicleInformation> vehicleTasksNotAppHandler = vehicleList.Where(p => !p.HasPendingtasks && !p.IsAppointment).OrderBy(order => order.VIN).ToList();
                List<VehicleInformation> vehicleTasksUpcomingApp = vehicleList.Where(p => p.IsAppointment && !string.IsNullOrEmpty(p.AppointmentDate)).OrderBy(order => order.VIN).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
                vehicleTasksUpcomingApp.AddRange(vehicleTasksNotAppHandler);
                List<VehicleInformation> vehicleTasksNotAppHandlerWithDate = vehicleList.Where(p => p.HasPendingtasks && !p.IsAppointment && !string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VIN).OrderBy(r => r.NextPM).ToList();
                vehicleTasksNotAppHandlerWithDate.AddRange(vehicleTasksUpcomingApp);
                vehicleList = vehicleList.Where(p => p.HasPendingtasks && !p.IsAppointment && string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VIN).ToList();
                vehicleList.AddRange(vehicleTasksNotAppHandlerWithDate);
            }
            else if (selectedVehicleType == ResourceFile.VehicleNameText && selectedDateType == ResourceFile.StatusText)
            {
                List<VehicleInformation> vehicleTasksNotAppHandler = vehicleList.Where(p => !p.HasPendingtasks && !p.IsAppointment).OrderBy(order => order.Vehicle).ToList();
                List<VehicleInformation> vehicleTasksUpcomingApp = vehicleList.Where(p => p.IsAppointment && !string.IsNullOrEmpty(p.AppointmentDate)).OrderBy(order => order.Vehicle).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
                vehicleTasksUpcomingApp.AddRange(vehicleTasksNotAppHandler);
                List<VehicleInformation> vehicleTasksNotAppHandlerWithDate = vehicleList.Where(p => p.HasPendingtasks && !p.IsAppointment && !string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.Vehicle).OrderBy(r => r.NextPM).ToList();
                vehicleTasksNotAppHandlerWithDate.AddRange(vehicleTasksUpcomingApp);
                vehicleList = vehicleList.Where(p => p.HasPendingtasks && !p.IsAppointment && string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.Vehicle).ToList();
                vehicleList.AddRange(vehicleTasksNotAppHandlerWithDate);
            }

            // This chain is separate from the one above. It keeps only pending vehicles for the
            // service-due option, or only dated appointments for the appointment option.
            if (selectedVehicleType == ResourceFile.VehicleNumberText && selectedDateType == ResourceFile.ServiceDueDateText)
            {
                vehicleList = vehicleList.Where(vehicle => vehicle.HasPendingtasks).OrderBy(order => order.VehicleNumber).OrderBy(r => r.NextPM).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VINText && selectedDateType == ResourceFile.ServiceDueDateText)
            {
                vehicleList = vehicleList.Where(Vin => Vin.HasPendingtasks).OrderBy(order => order.VIN).OrderBy(r => r.NextPM).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VehicleNameText && selectedDateType == ResourceFile.ServiceDueDateText)
            {
                vehicleList = vehicleList.Where(vehicleName => vehicleName.HasPendingtasks).OrderBy(order => order.Vehicle).OrderBy(r => r.NextPM).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VehicleNumberText && selectedDateType == ResourceFile.AppointmentDateText)
            {
                vehicleList = vehicleList.Where(vehicle => vehicle.IsAppointment && !string.IsNullOrEmpty(vehicle.AppointmentDate)).OrderBy(order => order.VehicleNumber).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VINText && selectedDateType == ResourceFile.AppointmentDateText)
            {
                vehicleList = vehicleList.Where(Vin => Vin.IsAppointment && !string.IsNullOrEmpty(Vin.AppointmentDate)).OrderBy(order => order.VIN).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VehicleNameText && selectedDateType == ResourceFile.AppointmentDateText)
            {
                vehicleList = vehicleList.Where(vehicleName => vehicleName.IsAppointment && !string.IsNullOrEmpty(vehicleName.AppointmentDate)).OrderBy(order => order.Vehicle).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
            }
            return vehicleList;
        }

        [ExcludeFromCodeCoverage]
        public async Task ScheduleServiceListViewItemSelected(VehicleInformation selectedVehicleInformation)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.SelectedIndex = Model.ScheduleServiceList.IndexOf(selectedVehicleInformation);
                    App.vehicleInformation = selectedVehicleInformation;
                    // When a location code is set and the vehicle has no appointment, that code
                    // overwrites the vehicle's own LocationNumber. Because the object is shared,
                    // this also changes the list entry.
                    if (!string.IsNullOrEmpty(App.LocationCode) && !App.vehicleInformation.IsAppointment)
                    {
                        App.vehicleInformation.LocationNumber = App.LocationCode;
                    }
                    else
                    {
                        App.vehicleInformation.LocationNumber = selectedVehicleInformation.LocationNumber;
                    }

                    // A vehicle with no pending tasks, appointment or defects opens the vehicle
                    // info page. Any of those three sends it to the unit page with
                    // IsRescheduleAppointment set.
                    if (!App.vehicleInformation.HasPendingtasks && !App.vehicleInformation.IsAppointment && !App.vehicleInformation.HasDefects)
                    {
                        // Checking the top of the stack stops a repeated tap from pushing a second
                        // copy of the same page.
                        if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(VehicleInfo))
                        {
                            IsCancelledBackgroundTread = true;
                            IsExecutionCancelled = true;
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationService.Navigate<VehicleInfoViewModel, VehicleInfoModel>(new VehicleInfoModel() { VehicleInformation = App.vehicleInformation });
                                Model.ShowBusyIndicator = false;
                            });
                        }
                    }
                    else
                    {
                        if (!App.vehicleInformation.IsAppointment)
                        {
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Service_Initiate", "Service_Initiate_FromFleet");
                        }
                        else
                        {
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "AppointmentView_Initiate", "AppointmentView_Initiate_FromFleet");
                            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                            if (userInfo != null)
                            {
                                // Each role flag is checked on its own, so a user with several
                                // roles logs one event per role.
                                if (userInfo.IsDriver)
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User", "AppointmentView_User_ByDriver");
                                if (userInfo.IsFleetManager)
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User", "AppointmentView_User_ByFleetManager");
                                if (userInfo.IsRenter)
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User", "AppointmentView_User_ByRenter");
                                if (userInfo.IsOthers)
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User", "AppointmentView_User_ByOther");
                            }
                        }
                        if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(ServiceDetails))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationService.Navigate<UnitViewModel, UnitModel>(new UnitModel() { VehicleInformation = App.vehicleInformation, IsRescheduleAppointment = true });
                                Model.ShowBusyIndicator = false;
                            });
                        }
                    }
                }
                else
                {
                    EnableMasterDetailPageGesture(true);
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        [ExcludeFromCodeCoverage]
        private void DeleteCall()
        {
            try
            {
                if (Application.Current.Properties.ContainsKey("IsLoginForScheduleServiceOrViewFleet"))
                {
                    Application.Current?.Properties.Remove("IsLoginForScheduleServiceOrViewFleet");
                    if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearch))
                    { NavigationService.Navigate<LocationSearchViewModel>(); }
                }
                else
                {
                    NavigationService.Close((this));
                }
            }
            catch (Exception e)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(e);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        [ExcludeFromCodeCoverage]
        public void VehicleNumberTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()) && Model.SearchImage == "searchgray.png")
            {
                Model.SearchImage = "CrossIcon.png";
            }
            else if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.SearchImage = "searchgray.png";
            }
        }
        [ExcludeFromCodeCoverage]
        public void SearchvehicleUnfocused(object sender, FocusEventArgs e)
        {
            if (!VehicleTapped)
            {
                if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                {
                    GetVehicleList();
                    Model.ShowLeftColumn = false;
                }
                else if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length != 0)
                {
                    Model.ShowLeftColumn = false;
                    dialog.Alert(ResourceFile.MoreInformationAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else if (!string.IsNullOrEmpty(PreviousSearchText) && Model.SearchVehicleText.Trim().Length == 0)
                {
                    Model.ShowLeftColumn = true;
                    GetVehicleList();
                    // Runs after GetVehicleList has started; that method itself only runs until
                    // its first await before control returns here. Clearing the text stops a
                    // second unfocus from triggering another full reload.
                    PreviousSearchText = string.Empty;
                }
                else if (!Model.ShowLeftColumn && Model.ScheduleServiceList != null && Model.ScheduleServiceList.Count == 0)
                {
                    GetVehicleList();
                    Model.ShowLeftColumn = true;
                }
            }
            else
            {
                VehicleTapped = false;
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
            VehicleTapped = false;
            // After an appointment is created elsewhere, the page is rebuilt from scratch. Setting
            // UnitInfo to null also stops background paging until a new fetch returns. The flag is
            // cleared afterwards, so the reset happens once per created appointment.
            if (App.IsAppointmentCreated)
            {
                try
                {
                    Model.ShowBusyIndicator = false;
                    Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>();
                    Model.SelectedVinTypeIndex = 0;
                    Model.SelectedPickerDateTypeIndex = 0;
                    Model.UnitInfo = null;
                    Model.SelectedDateType = ResourceFile.StatusText;
                    Model.SelectedVinType = ResourceFile.VehicleNumberText;
                    GetVehicleList();
                    Model.ShowHeader = true;
                    App.IsAppointmentCreated = false;
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
            }
        }
        /// <summary>
        /// The navigation parameter is not used; the model is the one created in the constructor.
        /// </summary>
        public override void Prepare(UnitDetailsModel parameter)
        {
        }
    }
}
