/*
 * Backs the screen where a user picks the vehicle a fuel receipt is logged for. The vehicle list
 * loads from the unit details service, sorted by the chosen identifier and then by location. When
 * that returns nothing, the list is rebuilt from the user's receipt history over GraphQL, and
 * further history pages are then fetched in the background. A typed or scanned 6-character unit
 * number or 17-character VIN is checked by the fuel details service instead. Either path stores
 * the vehicle in App.vehicleInformation before opening LogFuelReceiptViewModel, and two cancel
 * flags let a fresh load make pending background results be dropped.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Plugin.Media.Abstractions;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Utils.Interfaces;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Model is created and filled in the constructor; Prepare ignores its parameter, so nothing
    /// passed during navigation reaches the model.
    /// </summary>
    public class FuelReceiptsViewModel : BaseViewModel<UnitDetailsModel>
    {
        /// <summary>
        /// Set only through SetNavigatePage. ViewHistory reads the top of its stack; while this is
        /// null, that check passes and the history page opens.
        /// </summary>
        private INavigation navigation;
        public MvvmCross.Navigation.IMvxNavigationService NavigationService;
        public IDialog dialog;
        private IUserDatabaseMethods userDatabaseMethods;
        private IManageUserService manageUserService;
        private IUnitDetailsService unitDetailsService;
        /// <summary>
        /// Set to true when GetVehicleList or GetHistory starts a load or when background paging
        /// fails, and cleared by GetReceiptDataInBackground before it fetches. If it is true when a
        /// fetched page arrives, the continuation empties both lists instead of showing that page.
        /// </summary>
        public bool IsExecutionCancelled;
        /// <summary>
        /// Guards DeleteCall so NavigationService.Close runs at most once for this instance.
        /// </summary>
        bool isNavigated;
        /// <summary>
        /// Set and cleared together with IsExecutionCancelled. While it is true, a background
        /// receipt page that arrives is dropped without touching the lists at all.
        /// </summary>
        public bool IsCancelledBackgroundTread;
        /// <summary>
        /// Set by LaunchBarCodeScan before validation so ValidateVehicleVinNumber can choose its
        /// scan analytics labels. That method resets it on each invalid outcome but leaves it set
        /// after a valid one.
        /// </summary>
        public bool IsFromBarcodeScanner;
        NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        /// <summary>
        /// Bottom margin given to the list when it holds ten or fewer vehicles. This class only
        /// reads it, so it stays 0 until the view assigns it.
        /// </summary>
        public double entryStackHeight;
        private IFuelDetailsService fuelDetailsService;
        private MediaFile photo;
        private IMvxAsyncCommand deleteCommand;
        private IMvxCommand viewHistoryCommand;
        private IMvxCommand launchBarCodeScanCommand;
        private IMvxCommand helpToContactUsCommand;
        /// <summary>
        /// Maps a picker label to the unit-service sort field used by GetPageQuery. Keys are
        /// ResourceFile strings, so they match SelectedVinType because the picker list is built
        /// from the same resources.
        /// </summary>
        private Dictionary<string, string> _searchFields;
        /// <summary>
        /// Sort fields for GetHistoryPageQuery; it covers only the two labels offered in
        /// ListVinType.
        /// </summary>
        private Dictionary<string, string> _HistoryFields;
        /// <summary>
        /// Each command is created on first read and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        public IMvxAsyncCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxAsyncCommand(DeleteCall));
        public IMvxCommand ViewHistoryCommand => viewHistoryCommand ?? (viewHistoryCommand = new MvxCommand(ViewHistory));
        public IMvxCommand LaunchBarCodeScanCommand => launchBarCodeScanCommand ?? (launchBarCodeScanCommand = new MvxAsyncCommand(LaunchBarCodeScan));
        public IMvxCommand HelpToContactUsCommand => helpToContactUsCommand ?? (helpToContactUsCommand = new MvxCommand(NavigateToContactUs));

        private void NavigateToContactUs()
        {

            NavigationService.Navigate<ContactUsViewModel>();
        }

        /// <summary>
        /// Reacts to marker values in the restored bundle, checked in the order Login,
        /// Authenticated, SkipLogin, and the first one found wins. Authenticated also runs
        /// OnLoginAction, to which the constructor attached LoginSucess, so a completed login
        /// reloads the list. Contains compares whole values, so a value that merely includes one of
        /// these words does not match.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var basedNaviagte = state.Data.Values;
            if (basedNaviagte.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (basedNaviagte.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (basedNaviagte.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }

        [ExcludeFromCodeCoverage]
        public FuelReceiptsViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods,
            IManageUserService manageUserService, IUnitDetailsService unitDetailsService, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // All state flags start false, so nothing counts as cancelled, navigated or scanned
            // until a load, close or scan sets them.
            IsExecutionCancelled = false;
            isNavigated = false;
            IsCancelledBackgroundTread = false;
            IsFromBarcodeScanner = false;
            _searchFields = new Dictionary<string, string>
            {
                {ResourceFile.VINText, "UnitSummary.VehicleVin" },
                {ResourceFile.VehicleNumberText, "UnitSummary.UnitNumber" },
                {ResourceFile.VehicleNameText, "UnitSummary.CustomerUnitNumber" },
                {ResourceFile.VehicleTagText, "UnitDetail.VehicleLicenseTag" }
            };

            _HistoryFields = new Dictionary<string, string>
            {
                {ResourceFile.VINText, "vehicleVIN" },
                {ResourceFile.VehicleNumberText, "vehicleNumber" },
            };

            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            this.fuelDetailsService = fuelDetailsService;
            Model = new UnitDetailsModel();
            // With no running Application, the null-conditional skips the resource lookup and
            // leaves the border colour null.
            Model.SearchEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            Model.SelectedDateType = ResourceFile.VehicleDetailsText;
            Model.SelectedDateType = ResourceFile.VehicleDetailsText;
            // Vehicle number is the default identifier, so the first query sorts by
            // UnitSummary.UnitNumber and each row shows VehicleNumber.
            Model.SelectedVinType = ResourceFile.VehicleNumberText;
            Model.SearchImage = string.Empty;
            // The scan icon shows while the search box is empty; SearchEntry_TextChanged hides it
            // once text is entered.
            Model.BarCodeImageIsVisible = true;
            Model.DefaultIndex = 0;
            // Only two identifier types are offered here, although GetVehicleListBasedonType and
            // _searchFields also handle name and tag.
            Model.ListVinType = new List<string>
                    {
                        ResourceFile.VehicleNumberText,
                        ResourceFile.VINText
                    };
            Model.ListLocationName = new List<string>
                    {
                        ResourceFile.VehicleDetailsText
                    };

            // GetVehicleList is async void, so construction finishes while the request is still
            // running; its errors are caught and reported inside it, not here.
            GetVehicleList();
            // Used only by LoginSucess to open the schedule-service flow.
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);

            // LoginSucess runs whenever OnLoginAction is invoked, which ReloadFromBundle does for
            // an Authenticated marker.
            OnLoginAction += LoginSucess;
        }


        /// <summary>
        /// Opens the scanner page and waits for its ScannedVehicle result. A result with a vehicle
        /// becomes the search text and goes through the same validation as typed text, with
        /// IsFromBarcodeScanner set so the scan analytics labels are used. A null result or null
        /// vehicle leaves the search text unchanged. ValidateVehicleVinNumber is async void and not
        /// awaited, so this method moves on while that request is still pending.
        /// </summary>
        public async Task LaunchBarCodeScan()
        {
            try
            {
                Model.ShowBusyIndicator = true;
                BarCodeScanModel model = new BarCodeScanModel();
                model.BarCodeScanTitle = ResourceFile.FuelReceiptBarCodeScanTitle;
                model.HorizontalTextAlignment = TextAlignment.Center;
                model.FontAttr = FontAttributes.Bold;
                model.IsFromFuelReceipts = true;
                var result = await NavigationService.Navigate<BarCodeScanViewModel, BarCodeScanModel, ScannedVehicle>(model);
                // Recorded each time the scanner page returns, with or without a scanned vehicle.
                ViewModelLocator.AnalyticsService.TrackEventInformation("Scan", "Scan_Initiate", "Scan_Initiate_FuelReceipts", 1);

                if (result != null && result.vehicle != null)
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Select_Vehicle", "FuelReceipts_Select_Vehicle_Scan_Vehicle", 1);
                    Model.SearchVehicleText = result?.vehicle?.ToString();
                    IsFromBarcodeScanner = true;

                    ValidateVehicleVinNumber();
                }
                Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Chooses what follows a login from the App flags. The schedule-service flag jumps
        /// straight to that flow without reloading, and the receipt-history flag reloads this list
        /// and opens the history page. With neither flag set, the list just reloads.
        /// IsLoginInthisPage then makes DeleteCall go to location search instead of closing the
        /// page.
        /// </summary>
        public void LoginSucess()
        {
            try
            {
                if (App.IsSchduleService)
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                else if (App.IsReceiptHistory)
                {
                    GetVehicleList();
                    NavigationService.Navigate<FuelReceiptHistoryViewModel>();
                }
                else GetVehicleList();
                Model.IsLoginInthisPage = true;
            }
            catch (Exception e)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(e);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// The view passes its Xamarin.Forms navigation here so ViewHistory can inspect the current
        /// page stack.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Handles the close action. Leaving with text in the search box is logged as abandoning
        /// vehicle selection. After a login on this page it goes to location search; otherwise it
        /// closes this view model once, and isNavigated makes later taps do nothing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task DeleteCall()
        {

            if (!string.IsNullOrEmpty(Model.SearchVehicleText))
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Abandon", "FuelReceipts_Abandon_SelectingVehicle", 1);
            if (Model.IsLoginInthisPage)
                NavigateLocationSearch();
            else
            {
                if (!isNavigated)
                {
                    await NavigationService.Close(this);
                    isNavigated = true;
                }
            }
        }


        /// <summary>
        /// Loads the vehicle list from the unit details service with the sort from GetPageQuery.
        /// Setting both cancel flags first makes any receipt page still being fetched by
        /// GetReceiptDataInBackground be discarded. Vehicles in the response go through
        /// GetFleetManagerVehicleList and PrepareAutomationIds; when there are none, GetHistory
        /// rebuilds the list from receipts. Offline it only shows a network alert. Callers cannot
        /// await this async void method, so every failure is caught and shown here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void GetVehicleList()
        {
            try
            {
                // Gestures are turned off during the load and turned back on at the end or in the
                // catch block.
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.IsNoDataFound = false;
                    // The visible list is emptied first because GetFleetManagerVehicleList appends
                    // to a non-empty list rather than replacing it.
                    Model.ScheduleServiceList?.Clear();
                    Model.ShowBusyIndicator = true;
                    var userinfo = manageUserService.GetUserInfo(userDatabaseMethods);
                    if (userinfo != null)
                    {
                        var query = GetPageQuery();
                        Model.UnitInfo = await unitDetailsService.GetScheduleService(userinfo.userId, userinfo.transactionId, query, "", "");
                        // The session check runs only when the response carries an authenticated
                        // value and CheckEnvironment returns false.
                        if (Model.UnitInfo?.authenticated != null && !userDatabaseMethods.CheckEnvironment())
                        {
                            await ValidateAndHandleSession((bool)Model.UnitInfo.authenticated);
                        }
                        if ((Model.UnitInfo?.vehicleinfo != null && Model.UnitInfo.count > 0))
                        {
                            // Marks the list as coming from the unit service. GetHistory sets this
                            // to true, and ViewAppearing reloads only while it is true.
                            App.IsPreviousReceipts = false;
                            var schduleserviceresponse = Model.UnitInfo.vehicleinfo;
                            Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(schduleserviceresponse);
                            GetFleetManagerVehicleList(Model.SelectedVinType, Model.SelectedDateType);
                            PrepareAutomationIds();
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                            // A null list makes this comparison false, so the margin is set only
                            // for 0 to 10 vehicles. With 7 vehicles the bottom margin becomes
                            // entryStackHeight; with 11 the previous margin stays.
                            if (Model.ScheduleServiceList?.Count <= 10)
                                Model.Listmargin = new Thickness(0, 0, 0, entryStackHeight);
                            Model.ShowBusyIndicator = false;
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            // A response with no vehicles or a zero count falls back to the
                            // receipt history, which is not awaited.
                            GetHistory();
                        }
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Acts only when a transactionId is stored locally but the server reports the session as
        /// not authenticated. The user is logged out first, so local user data is gone before the
        /// dialog appears. Confirming logs a login analytics event and goes through NavigateLogin;
        /// declining goes to location search.
        /// </summary>
        public async Task ValidateAndHandleSession(bool authenticated)
        {
            var userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId) && !authenticated)
            {
                await LogoutUser(userInfo);

                var isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.HandleSessionMessage, ResourceFile.LoginAlertText, ResourceFile.CancelTextAlert);
                if (isConfirm)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromTerminatedSession", 1);
                    NavigateLogin();
                }
                else
                    NavigateLocationSearch();
            }
        }
        /// <summary>
        /// Posts the logout before removing local data. If that call throws, the stored user and
        /// fuel price info stay and the exception reaches the caller's catch block.
        /// </summary>
        async Task LogoutUser(UserInformation userInfo)
        {
            await ApiService.Instance.UserService.LogoutDataWithPostAsync(userInfo.userId, userInfo.transactionId);
            userDatabaseMethods.DeleteUserInfo();
            userDatabaseMethods.DeleteFuelPriceInfo();
            App.HasSharedAccounts = false;
        }

        /// <summary>
        /// Same target as NavigateLocationSearch, but it also clears App.IsFromPasswordPage.
        /// MainPage must be a FlyoutPage here or the cast throws; setting IsPresented to false
        /// closes the flyout menu.
        /// </summary>
        [ExcludeFromCodeCoverage]
        void NavigateLogin()
        {
            App.IsFromPasswordPage = false;
            if (Application.Current != null)
            {
                NavigationService.Navigate<LocationSearchViewModel>();
                ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
            }
        }
        /// <summary>
        /// Opens location search and closes the flyout menu; nothing happens when there is no
        /// running Application.
        /// </summary>
        [ExcludeFromCodeCoverage]
        void NavigateLocationSearch()
        {
            if (Application.Current != null)
            {
                NavigationService.Navigate<LocationSearchViewModel>();
                ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
            }
        }
        /// <summary>
        /// Builds the unit-service query: sort by the selected identifier field, then by location
        /// name, both ascending, with an empty filter, passed as the two arguments of the
        /// ResourceFile.PageQuery format. For the vehicle number label the sort is
        /// "UnitSummary.UnitNumber ASC, UnitSummary.locationName ASC". For a label missing from
        /// _searchFields it becomes ", UnitSummary.locationName ASC".
        /// </summary>
        string GetPageQuery()
        {
            var locationnamesort = "UnitSummary.locationName ASC";
            var vinNumberType = _searchFields.ContainsKey(Model.SelectedVinType) ? _searchFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value + " ASC" : string.Empty;
            var sort = $"{vinNumberType}, {locationnamesort}";
            var filter = string.Empty;
            var query = string.Format(ResourceFile.PageQuery, sort, filter);
            return query;
        }

        /// <summary>
        /// Always asks for page 1 with up to 20 rows. For the VIN label the result is
        /// "?maximumRows=20&amp;startPageIndex=1&amp;sortBy=vehicleVIN ASC". A label not in
        /// _HistoryFields gives a null field, so sortBy is followed only by " ASC".
        /// </summary>
        string GetHistoryPageQuery()
        {
            return string.Format("?maximumRows=20&startPageIndex=1&sortBy={0}", (_HistoryFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value + " ASC"));
        }

        /// <summary>
        /// Fetches the unit-service page named by nextpage in the last response and replaces
        /// UnitInfo with it. The new vehicles are appended to the visible list when that list is
        /// already non-empty. Failures are swallowed: they only set IsExecutionCancelled and
        /// refresh the no-data and busy flags.
        /// </summary>
        public async Task GetVehicleDataInBackground()
        {
            try
            {
                // Convert.ToString turns a null nextpage into an empty string, so a missing next
                // page ends the fetch.
                if (!string.IsNullOrEmpty(Convert.ToString(Model.UnitInfo?.nextpage)))
                {
                    var userinfo = manageUserService.GetUserInfo(userDatabaseMethods);
                    Model.UnitInfo = await unitDetailsService.GetScheduleService(userinfo.userId, userinfo.transactionId, Model.UnitInfo?.nextpage, "", "");
                    if (Model.UnitInfo != null && !userDatabaseMethods.CheckEnvironment())
                    {
                        // The staging list is emptied before the count check, even when the new
                        // response has no vehicles.
                        Model.ScheduleServiceSortList.Clear();

                        if (Model.UnitInfo.count > 0)
                        {
                            var schduleserviceresponse = Model.UnitInfo.vehicleinfo;
                            if (schduleserviceresponse != null)
                            {
                                Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(schduleserviceresponse);
                                GetFleetManagerVehicleList(Model.SelectedVinType, Model.SelectedDateType);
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
        /// <summary>
        /// Turns the staging list into display rows through GetVehicleListBasedonType, then appends
        /// them to a non-empty visible list or replaces an empty or null one. An empty batch leaves
        /// the visible list as it was, and IsNoDataFound is recomputed either way.
        /// </summary>
        public void GetFleetManagerVehicleList(string selectedVehicleType, string selectedVehicleDetailsType)
        {
            var ScheduleListBasedOnTypes = GetVehicleListBasedonType(selectedVehicleType, selectedVehicleDetailsType);
            if (ScheduleListBasedOnTypes != null && ScheduleListBasedOnTypes.Count != 0)
            {
                if (Model.ScheduleServiceList != null && Model.ScheduleServiceList.Count > 0)
                {
                    foreach (var item in ScheduleListBasedOnTypes)
                        Model.ScheduleServiceList.Add(item);
                }
                else
                    Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>(ScheduleListBasedOnTypes);
            }
            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
        }
        /// <summary>
        /// Gives each row automation ids made of a ResourceFile prefix plus its 1-based position,
        /// and sets Id to the 0-based position. The third row gets the AutomationVechicle prefix
        /// with suffix 3 and Id 2. It is rerun after each load so the ids follow the current order.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void PrepareAutomationIds()
        {
            if (Model.ScheduleServiceList != null)
            {
                foreach (var item in Model.ScheduleServiceList)
                {
                    var index = Model.ScheduleServiceList.IndexOf(item) + 1;
                    item.VehicleAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVechicle, index);
                    item.VinNumberAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVinNumber, index);
                    item.LocationNameAutomationId = string.Format("{0}{1}", ResourceFile.AutomationLocationName, index);
                    item.VerticaldotsAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVerticaldots, index);
                    item.separationLineAutomationId = string.Format("{0}{1}", ResourceFile.AutomationBoxView, index);
                    item.Id = index - 1;
                }
            }
        }

        /// <summary>
        /// Consumes ScheduleServiceSortList. For each entry it sets Vehicle to the identifier that
        /// matches the selected label, title-cases LocationName, and keeps only the first entry for
        /// each VehicleNumber. The sort list is then cleared, so a second call returns an empty
        /// list. A label matching none of the four types leaves Vehicle as it was.
        /// </summary>
        public List<VehicleInformation> GetVehicleListBasedonType(string selectedVehicleType, string selectedVehicleDetailsType)
        {
            List<VehicleInformation> ScheduleListBasedOnTypes = new List<VehicleInformation>();
            if (Model.ScheduleServiceSortList != null && Model.ScheduleServiceSortList.Count != 0)
            {
                for (int i = 0; i < Model.ScheduleServiceSortList.Count; i++)
                {
                    var item = Model.ScheduleServiceSortList[i];
                    var schedulelistbasedontype = Model.ScheduleServiceSortList[i];
                    //Set selected vehicle number type
                    if (selectedVehicleType == ResourceFile.VehicleNumberText)
                    {
                        schedulelistbasedontype.Vehicle = item.VehicleNumber;
                    }
                    else if (selectedVehicleType == ResourceFile.VINText)
                    {
                        schedulelistbasedontype.Vehicle = item.VIN;
                    }
                    else if (selectedVehicleType == ResourceFile.VehicleNameText)
                    {
                        // Name mode falls back to the vehicle number when the vehicle has no name.
                        if (string.IsNullOrEmpty(item.VehicleName))
                            schedulelistbasedontype.Vehicle = item.VehicleNumber;
                        else
                            schedulelistbasedontype.Vehicle = item.VehicleName;

                    }
                    else if (selectedVehicleType == ResourceFile.VehicleTagText)
                    {
                        schedulelistbasedontype.Vehicle = item.VehicleTag;
                    }

                    schedulelistbasedontype.LocationName = item.LocationName;
                    // Splits on single spaces, drops the empty pieces left by repeated spaces and
                    // capitalises each word: "  NORTH   yard " becomes "North Yard". An empty or
                    // null name becomes an empty string.
                    schedulelistbasedontype.LocationName = !string.IsNullOrEmpty(schedulelistbasedontype.LocationName) ? string.Join(" ", schedulelistbasedontype.LocationName.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => w.Substring(0, 1).ToUpper() + w.Substring(1).ToLower())) : string.Empty;
                    // Duplicates are judged by VehicleNumber only, so two entries with a null
                    // number also count as the same vehicle and the later one is dropped.
                    var isCarInList = ScheduleListBasedOnTypes.Any(Vehicle => Vehicle.VehicleNumber == (item.VehicleNumber));

                    if (!isCarInList)
                        ScheduleListBasedOnTypes.Add(schedulelistbasedontype);
                }
                Model.ScheduleServiceSortList?.Clear();
            }
            return ScheduleListBasedOnTypes;
        }
        /// <summary>
        /// Handles a tap on a list row. The tapped vehicle becomes App.vehicleInformation, its
        /// position goes into SelectedIndex, and the log receipt page opens. The search text is
        /// cleared first so it is not left behind. Offline, only an alert is shown and gestures are
        /// turned back on.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async Task FuelReceiptsListViewItemSelected(VehicleInformation selectedVehicleInformation)
        {
            try
            {
                Model.SearchVehicleText = string.Empty;
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    // IndexOf gives -1 if the tapped item is not in the current list.
                    Model.SelectedIndex = Model.ScheduleServiceList.IndexOf(selectedVehicleInformation);
                    App.vehicleInformation = selectedVehicleInformation;
                    if (!userDatabaseMethods.CheckEnvironment())
                    {
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_SelectedVehicle", "FuelReceipts_Vehicle_AlrarelFleet", 1);
                        AnalyticsForVehicleTappedOrSearched();
                    }
                    NavigateToLogFuelReceipt();
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    EnableMasterDetailPageGesture(true);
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
        /// <summary>
        /// Keeps the two icons in step with the search text, treating whitespace-only text as
        /// empty. Typing "A" into an empty box shows CrossIcon.png and hides the scan icon;
        /// clearing the box removes the cross and shows the scan icon again.
        /// </summary>
        [ExcludeFromCodeCoverage]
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
        /// Leaving the search box triggers validation when online. That call is async void, so its
        /// own catch block handles request errors.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SearchEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Connectivity.IsConnected)
                    ValidateVehicleVinNumber();
                else
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Decides by trimmed length: 6 characters are checked as a unit number and 17 as a VIN.
        /// Any other non-empty text is rejected with an alert without a request, and empty text is
        /// ignored. The trimmed value is upper-cased and put in place of "{0}" in the matching
        /// ResourceFile query, so " ab12cd " is sent as "AB12CD". A vehicle returned by the service
        /// is saved to App.vehicleInformation, and the log receipt page opens.
        /// </summary>
        public async void ValidateVehicleVinNumber()
        {
            try
            {
                if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()) && (Model.SearchVehicleText?.Trim().Length == 6 || Model.SearchVehicleText?.Trim().Length == 17))
                {
                    var requestData = string.Empty;
                    Model.ShowBusyIndicator = true;

                    if (Model.SearchVehicleText?.Trim().Length == 6)
                    {
                        requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVehicleNumberQuery.Replace("{0}", Model.SearchVehicleText?.Trim().ToUpper()));
                        ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Select_Vehicle", "FuelReceipts_Select_Vehicle_Enter_VehicleNum", 1);
                    }
                    else if (Model.SearchVehicleText?.Trim().Length == 17)
                    {
                        requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVinNumberQuery.Replace("{0}", Model.SearchVehicleText?.Trim().ToUpper()));
                        ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_Select_Vehicle", "FuelReceipts_Select_Vehicle_Enter_VIN", 1);
                    }
                    ValidateVehicleResponse validateResposne = await fuelDetailsService.GetVehicleInfo(requestData);
                    if (validateResposne?.data?.validateVehicle != null)
                    {
                        // A new object, so that a list vehicle tapped before is not overwritten.
                        // Missing fields show as a hyphen.
                        App.vehicleInformation = new VehicleInformation();
                        App.vehicleInformation.VehicleNumber = validateResposne?.data?.validateVehicle?.vehicleNumber != null ? validateResposne?.data?.validateVehicle?.vehicleNumber : ResourceFile.Hyphen;
                        App.vehicleInformation.VIN = validateResposne?.data?.validateVehicle?.vehicleVIN != null ? validateResposne?.data?.validateVehicle?.vehicleVIN : ResourceFile.Hyphen;
                        // Year, make and model are joined with single spaces, with empty parts
                        // left blank. Year "2019", no make and model "X" give "2019  X"; if all
                        // three are empty the value is " - ".
                        App.vehicleInformation.YearMakeModel = (!string.IsNullOrEmpty(validateResposne?.data?.validateVehicle?.year) || !string.IsNullOrEmpty(validateResposne?.data?.validateVehicle?.make)
                            || !string.IsNullOrEmpty(validateResposne?.data?.validateVehicle?.model)) ? (string.Format("{0} {1} {2}", (!string.IsNullOrEmpty(validateResposne?.data?.validateVehicle?.year) ? validateResposne?.data?.validateVehicle?.year : string.Empty),
                                (!string.IsNullOrEmpty(validateResposne?.data?.validateVehicle?.make) ? validateResposne?.data?.validateVehicle?.make : string.Empty),
                                (!string.IsNullOrEmpty(validateResposne?.data?.validateVehicle?.model) ? validateResposne?.data?.validateVehicle?.model : string.Empty))) : " - ";

                        if (!userDatabaseMethods.CheckEnvironment())
                        {
                            AnalyticsForEnteredVinOrVehicleNumber(Model.SearchVehicleText);
                            AnalyticsForVehicleTappedOrSearched();
                        }
                        Model.ShowBusyIndicator = false;
                        // IsFromBarcodeScanner is reset only on the invalid paths, so after a
                        // valid scan it stays true for the next validation.
                        if (IsFromBarcodeScanner)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_ScannedVehicle", "FuelReceipts_Vehicle_Valid", 1);
                        // Navigation is skipped when there is no running Application.
                        if (Application.Current != null)
                            NavigateToLogFuelReceipt();
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        if (IsFromBarcodeScanner)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_ScannedVehicle", "FuelReceipts_Vehicle_Invalid", 1);
                        IsFromBarcodeScanner = false;
                        dialog.Alert(ResourceFile.InvalidVehicleorVINAlertText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    // Non-empty text of the wrong length; the analytics label depends on whether
                    // the text came from a scan.
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()))
                    {
                        Model.ShowBusyIndicator = false;
                        if (IsFromBarcodeScanner)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_ScannedVehicle", "FuelReceipts_Vehicle_Invalid", 1);
                        else
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_ScannedVehicle", "FuelReceipts_Vehicle_Valid", 1);
                        IsFromBarcodeScanner = false;
                        dialog.Alert(ResourceFile.InvalidVehicleorVINAlertText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Rebuilds the vehicle list from the user's fuel receipt history. The query is keyed by
        /// the stored user Guid, with hyphens removed and upper-cased, or by the device MAC address
        /// when there is no Guid. Each receipt becomes a vehicle, and GetVehicleListBasedonType
        /// removes duplicates. When any vehicle remains, GetReceiptDataInBackground fetches the
        /// next pages. Setting IsPreviousReceipts marks the list as history-based for
        /// ViewAppearing.
        /// </summary>
        public async void GetHistory()
        {
            App.IsPreviousReceipts = true;
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.IsNoDataFound = false;
                    Model.ShowBusyIndicator = true;
                    var userInfo = userDatabaseMethods.GetUserInfo();
                    // A Guid "ab-12" becomes "AB12". The MAC address is already upper-cased by
                    // GetMacAddress, so only its hyphens are removed.
                    var Guid = userInfo?.Guid?.Replace("-", string.Empty).ToUpper() ?? GetMacAddress().Replace("-", string.Empty);
                    var requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.FuelReceiptQuery.Replace("{0}", Guid), GetHistoryPageQuery(), getReceiptHistory: true);
                    GraphqlResponse response = await fuelDetailsService.GetReceiptHistory(requestData);

                    Model.Receipts = response?.data?.driver?.fuelReceipts;
                    // The converted vehicles are stored only into an existing UnitInfo; when
                    // UnitInfo is null, the check below fails and the screen shows no data.
                    if (Model.UnitInfo != null)
                        Model.UnitInfo.vehicleinfo = GetVehicleListFromReceiptHistoryList(Model.Receipts?.results.ToList());
                    if (Model.UnitInfo?.vehicleinfo != null && Model.UnitInfo?.vehicleinfo.Count > 0)
                    {
                        var schduleserviceresponse = Model.UnitInfo.vehicleinfo;
                        Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(schduleserviceresponse);
                        GetFleetManagerVehicleList(Model.SelectedVinType, Model.SelectedDateType);
                        PrepareAutomationIds();
                        Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                        if (Model.ScheduleServiceList?.Count <= 10)
                            Model.Listmargin = new Thickness(0, 0, 0, entryStackHeight);
                        Model.ShowBusyIndicator = false;
                        // Started after the first page is shown; it returns at once and applies
                        // its results later on the UI context.
                        GetReceiptDataInBackground();
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Fetches the next receipt page on a thread pool task and applies it in a continuation on
        /// the captured UI context. The continuation runs only when the fetch completes without
        /// fault, so a failed request leaves the list unchanged. Each applied page replaces the
        /// visible list and calls this method again, so paging goes on until Receipts.next is
        /// empty. The catch block only sees errors raised while scheduling.
        /// </summary>
        public void GetReceiptDataInBackground()
        {
            try
            {
                // Both flags are cleared before the fetch starts, so a reload that sets them
                // while the request is pending makes the continuation discard the result.
                if (!string.IsNullOrEmpty(Convert.ToString(Model.Receipts?.next)))
                {
                    IsCancelledBackgroundTread = false;
                    IsExecutionCancelled = false;
                }
                var data = Task.Run(async () =>
                {
                    // The next-page check is repeated inside the task. Without a next page it
                    // returns null, which the continuation ignores.
                    if (!string.IsNullOrEmpty(Convert.ToString(Model.Receipts?.next)))
                    {
                        var userInfo = userDatabaseMethods.GetUserInfo();
                        var Guid = userInfo?.Guid?.Replace("-", string.Empty).ToUpper() ?? GetMacAddress().Replace("-", string.Empty);
                        var requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.FuelReceiptQuery.Replace("{0}", Guid), GetHistoryPageQuery(), getReceiptHistory: true);
                        return await fuelDetailsService.GetReceiptHistory(requestData);
                    }
                    else
                    {
                        return null;
                    }
                });

                // FromCurrentSynchronizationContext needs a current synchronization context, so
                // this method must be called from the UI thread.
                var UIData = data.ContinueWith((antecedent) =>
                {
                    if (antecedent.Result != null && !IsCancelledBackgroundTread && !userDatabaseMethods.CheckEnvironment())
                    {
                        if (!IsExecutionCancelled)
                        {
                            // Emptied so GetFleetManagerVehicleList replaces the list with this
                            // page instead of appending to it.
                            Model.ScheduleServiceList.Clear();
                            var response = antecedent.Result;
                            Model.Receipts = response?.data?.driver?.fuelReceipts;
                            if (Model.Receipts.count > 0)
                            {
                                var receipts = Model.Receipts?.results;
                                if (receipts != null)
                                {
                                    var vehicleNumbers = GetVehicleListFromReceiptHistoryList(Model.Receipts.results.ToList());
                                    if (vehicleNumbers != null)
                                    {
                                        Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(vehicleNumbers);
                                        GetFleetManagerVehicleList(Model.SelectedVinType, Model.SelectedDateType);
                                        PrepareAutomationIds();
                                        Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                                        Model.ShowBusyIndicator = false;
                                        GetReceiptDataInBackground();
                                    }
                                }
                            }
                            else
                            {
                                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                                Model.ShowBusyIndicator = false;
                            }
                        }
                        else
                        {
                            // Reached when IsExecutionCancelled is set but
                            // IsCancelledBackgroundTread is not, as the failure paths of the
                            // background methods leave them; both lists are then emptied.
                            Model.ScheduleServiceList?.Clear();
                            Model.ScheduleServiceSortList?.Clear();
                        }
                    }
                }, System.Threading.CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext()); ;
            }
            catch (Exception)
            {
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                Model.ShowBusyIndicator = false;
                IsExecutionCancelled = true;
            }
        }
        /// <summary>
        /// Maps each receipt to one vehicle and keeps duplicates; GetVehicleListBasedonType removes
        /// them later by vehicle number. A null list gives an empty collection. YearMakeModel
        /// follows the same rule as in ValidateVehicleVinNumber, giving " - " when year, make and
        /// model are all empty.
        /// </summary>
        public ObservableCollection<VehicleInformation> GetVehicleListFromReceiptHistoryList(List<Result> results)
        {
            var vehicleList = new ObservableCollection<VehicleInformation>();
            if (results != null)
            {
                foreach (var item in results)
                {
                    vehicleList.Add(
                        new VehicleInformation()
                        {
                            VehicleNumber = item.vehicleNumber,
                            VIN = item.vehicleVIN,
                            VehicleModel = item.vehicleModel,
                            VehicleMake = item.vehicleMake,
                            VehicleYear = item.vehicleYear,
                            YearMakeModel = (string.IsNullOrEmpty(item.vehicleYear) && string.IsNullOrEmpty(item.vehicleMake) && string.IsNullOrEmpty(item.vehicleModel)) ? " - " : (string.Format("{0} {1} {2}", (!string.IsNullOrEmpty(item.vehicleYear) ? item.vehicleYear : string.Empty),
                                (!string.IsNullOrEmpty(item.vehicleMake) ? item.vehicleMake : string.Empty),
                                (!string.IsNullOrEmpty(item.vehicleModel) ? item.vehicleModel : string.Empty)))
                        });
                }
            }
            return vehicleList;
        }
        /// <summary>
        /// App.vehicleInformation must already be set by the caller. The search text and busy
        /// indicator are reset only after the navigation call completes. Because this method is
        /// async void, its callers continue right away.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void NavigateToLogFuelReceipt()
        {
            App.vehicleInformation.IsFromFuelReceipts = true;
            await NavigationService.Navigate<LogFuelReceiptViewModel>();

            Model.SearchVehicleText = string.Empty;
            Model.ShowBusyIndicator = false;
        }

        /// <summary>
        /// With a stored transactionId it opens receipt history, unless the top page of the view's
        /// stack is already FuelReceiptHistory. Without one it sets App.IsReceiptHistory and shows
        /// the login overlay, so LoginSucess opens the history after a successful login. The flyout
        /// is closed.
        /// </summary>
        public async void ViewHistory()
        {
            var userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId))
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(FuelReceiptHistory))
                    await NavigationService.Navigate<FuelReceiptHistoryViewModel>();
            }
            else
            {
                App.IsReceiptHistory = true;
                IsLoginOverLayVisible = true;
                ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
            }
        }
        /// <summary>
        /// Reads the MAC address from the platform IAppVersionProvider and upper-cases it,
        /// returning an empty string when there is no running Application. GetHistory uses it as
        /// the receipt owner id when there is no user Guid.
        /// </summary>
        public string GetMacAddress()
        {
            if (Application.Current != null)
            {
                IAppVersionProvider appVersionProvider = DependencyService.Get<IAppVersionProvider>();
                string macAddress = appVersionProvider.MacAddress.ToUpper();
                return !string.IsNullOrEmpty(macAddress) ? macAddress : string.Empty;
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// When a receipt was submitted while the list is history-based, the list is reloaded once.
        /// Clearing IsSubmitedReceipt stops repeat reloads on later appearances.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            if (App.IsPreviousReceipts && App.IsSubmitedReceipt)
            {
                GetVehicleList();
                App.IsSubmitedReceipt = false;
            }
        }

        /// <summary>
        /// The fleet check uses string.Contains, an ordinal, case-sensitive substring test, so
        /// "AB12CD" matches a stored number "AB12CD" but not "ab12cd".
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void AnalyticsForEnteredVinOrVehicleNumber(string vehicleOrVinNumber)
        {
            // 6 and 17 match the unit number and VIN lengths used in validation. The analytics
            // check whether the entered value is part of the loaded fleet list. A vehicle with no
            // number or VIN counts as no match.
            if (vehicleOrVinNumber?.Trim().Length == 6)
                if (Model.ScheduleServiceList?.Count > 0 && Model.ScheduleServiceList.Any(number => number.VehicleNumber?.Contains(vehicleOrVinNumber) == true))
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_EnteredVehicleNo", "FuelReceipts_Vehicle_AlrarelFleet", 1);
                else
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_EnteredVehicleNo", "FuelReceipts_Vehicle_AlrarelOther", 1);
            else if (vehicleOrVinNumber?.Trim().Length == 17)
                if (Model.ScheduleServiceList?.Count > 0 && Model.ScheduleServiceList.Any(number => number.VIN?.Contains(vehicleOrVinNumber) == true))
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_EnteredVIN", "FuelReceipts_Vehicle_AlrarelFleet", 1);
                else
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts_Vehicle", "FuelReceipts_EnteredVIN", "FuelReceipts_Vehicle_AlrarelOther", 1);
        }

        /// <summary>
        /// Logs who started the receipt flow. Role flags are tested in the order fleet manager,
        /// driver, other, renter, and the first set flag decides. No user, or a user with none of
        /// these flags, is logged as not logged in.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void AnalyticsForVehicleTappedOrSearched()
        {
            var UserInfo = manageUserService.GetUserInfo(userDatabaseMethods);
            if (UserInfo != null && UserInfo.IsFleetManager)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_User", "FuelReceipts_Initiated_ByFleetManager", 1);
            }
            else if (UserInfo != null && UserInfo.IsDriver)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_User", "FuelReceipts_Initiated_ByDriver", 1);
            }
            else if (UserInfo != null && UserInfo.IsOthers)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_User", "FuelReceipts_Initiated_ByOther", 1);
            }
            else if (UserInfo != null && UserInfo.IsRenter)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_User", "FuelReceipts_Initiated_ByRenter", 1);
            }
            else
                ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_User", "FuelReceipts_Initiated_ByNotLoggedIn", 1);
        }

        /// <summary>
        /// The parameter is ignored; the model comes from the constructor.
        /// </summary>
        public override void Prepare(UnitDetailsModel parameter)
        {
        }
    }
}
