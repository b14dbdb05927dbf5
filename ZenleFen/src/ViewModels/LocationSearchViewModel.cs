/*
 * Backs a map page that centers on the user or a searched place, loads nearby locations, filters
 * them and shows them as pins, and routes icon taps to other screens. Initialize picks a center
 * and calls FetchMapData. FetchMapData may first offer a check-in, then asks GetGeoLocations for
 * data. GetGeoLocations either calls the search service and caches the result in the local
 * database, or reads that cache, and applies any active filters through GetFilteredData.
 * PrepareViewModelData and PrepareMapCoordinates then turn the result into pins on the main
 * thread. State is shared through the bound Model and through static App flags such as the filter
 * flags, CheckInLocation, the cached coordinates and HasSharedAccounts, so the order in which
 * these methods set and read them matters.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Logging;
using MvvmCross.ViewModels;

using ZenleFen.DBModels;
using ZenleFen.Utils.Enumerations;
using ZenleFen.Resources;
using ZenleFen.Views;
using ZenleFen.Helpers;
using ZenleFen.Utils;
using ZenleFen.Models;
using Acr.UserDialogs;
using LogHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.Interfaces;
using Rg.Plugins.Popup.Services;
using Plugin.Geolocator;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Essentials;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.DBServices;
using ZenleFen.ZalvoLix;
using ZalvoLix.UsedVehicles.Models.Dto;
using ZalvoLix;
using UsedVehicleSales = ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales;
using GeoLocation = ZenleFen.Models.GeoLocation;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// View model for the location search map. Every bound value lives on Model. The constructor
    /// fills Model with empty collections, but Prepare replaces it with the navigation parameter,
    /// so later code works on whichever model Prepare supplied.
    /// </summary>
    public class LocationSearchViewModel : BaseViewModel<LocationSearchModel>
    {
        #region Fields

        /// <summary>
        /// Built in the constructor from the navigation service; LoginSucess uses it to open the
        /// schedule-service flow when a login was started from the My Vehicles icon.
        /// </summary>
        NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        /// <summary>
        /// Same navigation service instance that is passed to the base class; used for every
        /// Navigate call here and handed to RoadSideAssistancePopUp.
        /// </summary>
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// Working list shared by FetchMapData, GetGeoLocations and GetFilteredData. Each of them
        /// reassigns it, so the last writer decides what is returned. FetchMapData resets it to an
        /// empty list at the start of every fetch.
        /// </summary>
        List<GeoLocation> geolocationlist;
        /// <summary>
        /// Last response from the location fetch. It starts as an empty instance. GetGeoLocations
        /// replaces it whenever it is online, and Initialize writes the roadside assistance number
        /// into it.
        /// </summary>
        DriverDetails driverDetails;

        IUserDatabaseMethods userDatabaseMethods;
        /// <summary>
        /// Callback given to the confirm dialog in NavigateScheduleMaintenance; the constructor
        /// attaches OnOkActionResult to it.
        /// </summary>
        System.Action<bool> onOkAction;
        IDialog dialog;
        ILocationSearchService locationSearch;
        ILocationDatabaseMethods locationDatabaseMethods;
        IRentalFilter rentalFilter;
        IShopFilter shopFilter;
        IUsedVehiclesSalesFilter usedVehiclesSalesFilter;
        IFuelDetailsService fuelDetailsService;

        /// <summary>
        /// Backing fields for the command properties below; each getter creates its command on
        /// first access and returns that same instance afterwards.
        /// </summary>
        IMvxCommand filterTappedCommand;
        IMvxCommand towTruckTappedCommand;
        IMvxCommand currentLocationTappedCommand;
        IMvxCommand filterRentalTappedCommand;
        IMvxCommand filterServiceTappedCommand;
        IMvxCommand filterUsedTruckTappedCommand;
        IMvxCommand filterFuelTappedCommand;
        IMvxCommand hamburgerMenuTappedCommand;
        IMvxCommand redoSearchTappedCommand;
        IMvxCommand fleetManagementCommand;
        public IMvxCommand logFuelReceiptsCommand;
        IMvxCommand navigatetoLogInCommand;
        IMvxCommand navigatetoeDVIRCommand;
        IMvxCommand checkinCommand;
        IMvxCommand closeCommand;
        IMvxCommand continueCommand;
        IMvxCommand startTrackingSpeedMeter;
        IMvxCommand stoptTrackingSpeedMeter;

        /// <summary>
        /// Holds the most recent per-location model built in PrepareViewModelData; the loop
        /// overwrites it for every location.
        /// </summary>
        LocationSearchModel locationSearchModel;
        /// <summary>
        /// Backing field for IsCheckinAvailable; it starts false, so the fuel icon is not hidden
        /// for check-in until a fetch finds a check-in location.
        /// </summary>
        bool isCheckinAvailable = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the injected services and builds an empty Model so that bindings and the
        /// list-building code can add items without null checks. It then restores the filter chips
        /// from the static App flags, shows the registration-success popup when the user arrives
        /// from the password page, and subscribes to two map messages.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public LocationSearchViewModel(IDialog dialog, ILocationSearchService locationSearch, IRentalFilter rentalFilter, IShopFilter shopFilter, IUsedVehiclesSalesFilter usedVehiclesSalesFilter,
            IUserDatabaseMethods userDatabaseMethods, ILocationDatabaseMethods locationDatabaseMethods, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            // Adding to a null delegate with += yields a delegate that calls OnOkActionResult
            // alone.
            onOkAction += OnOkActionResult;
            this.rentalFilter = rentalFilter;
            this.shopFilter = shopFilter;
            this.usedVehiclesSalesFilter = usedVehiclesSalesFilter;
            this.userDatabaseMethods = userDatabaseMethods;
            this.locationDatabaseMethods = locationDatabaseMethods;
            this.NavigationService = navigationService;
            // Model must exist before the property assignments below and before RetainedFilter,
            // which writes to it.
            Model = new LocationSearchModel();

            Model.CurrentLocationImage = "SearchLocation.png";
            Model.MapPageModels = new ObservableCollection<LocationSearchModel>();
            Model.GeoLocationList = new List<GeoLocation>();
            driverDetails = new DriverDetails();
            Model.LocationSearchModelList = new List<LocationSearchModel>();

            // The search box starts with the non-highlighted border colour.
            Model.SearchEntryBordercolor = AppGlobalVariables.entrynonBorderColor;
            RetainedFilter();
            // The registration-success popup follows App.IsFromPasswordPage.
            // CloseOrContinueRegisterSuccess and NavigateLogin clear that flag, so a later
            // instance of this view model does not show the popup again.
            Model.IsVisibleRegisterSuccessPopUp = App.IsFromPasswordPage;
            if (Model.IsVisibleRegisterSuccessPopUp)
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Registration", "RegistrationConfirmation", "RegistrationConfirmation");
            // "ChangedLocation" carries the visible map's center, zoom radius and a flag that asks
            // for the redo-search button. EnableRedoSearch decides whether the button is really
            // shown.
            Xamarin.Forms.MessagingCenter.Subscribe<ZenleFen.Models.MapCoordinates>(this, "ChangedLocation", (sender) =>
            {
                EnableRedoSearch(sender);
            });

            // Recenters the map on fixed fallback coordinates with a 500-mile radius. The move is
            // posted to the main thread because it touches the map control.
            Xamarin.Forms.MessagingCenter.Subscribe<ZenleFen.Models.MapCoordinates>(this, "SetDefaultLocation", (sender) =>
            {
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    Model.MyMap.MoveToRegion(Xamarin.Forms.Maps.MapSpan.FromCenterAndRadius(
                    new Xamarin.Forms.Maps.Position(25.868131, -80.38521), Xamarin.Forms.Maps.Distance.FromMiles(500)));
                });
            });
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
            // ReloadFromBundle invokes OnLoginAction when it receives the "Authenticated" marker,
            // so a finished login ends up in LoginSucess.
            OnLoginAction += LoginSucess;
        }

        #endregion

        #region Methods
        /// <summary>
        /// Subscribes to two messages that switch the search component on or off. OnAppearing calls
        /// it on each appearance.
        /// </summary>
        void ChangeValue()
        {

            MessagingCenter.Subscribe<ListeningLocationSearchComponent>(this, ListeningLocationSearchComponent.Key, (sender) =>
            {

                // The component is disabled only when the message reports both a change and a
                // block; any other combination enables it again.
                if (sender.IsChanged && sender.Isblocked)
                {
                    Model.IsLocationSearchComponentEnabled = false;
                }
                else
                {
                    Model.IsLocationSearchComponentEnabled = true;
                }
            });

            // The speed message can only re-enable the component, once the message reports that
            // tracking stopped; it never disables it.
            MessagingCenter.Subscribe<ListeningSpeed>(this, ListeningSpeed.Key, (sender) =>
            {

                if (sender.IsStopped)
                {
                    Model.IsLocationSearchComponentEnabled = true;
                }
            });
        }

        /// <summary>
        /// Checks the values in the bundle, not its keys, for the markers "Login", "Authenticated"
        /// and "SkipLogin". They are tested in that order, so the first marker found wins. The base
        /// method runs afterwards in every case.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var dic = state.Data.Values;
            if (dic.Contains("Login"))
            {
                // A pending login keeps the login overlay on screen when the page is restored.
                IsLoginOverLayVisible = true;
            }
            else if (dic.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                // The overlay is hidden before OnLoginAction runs, so LoginSucess starts with the
                // map already visible.
                OnLoginAction?.Invoke();
            }
            else if (dic.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
                // SkipLoginOverlay loads the map only if Initialize has not already run.
                SkipLoginOverlay();
            }
            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Runs after the maintenance marketing dialog. A cancel does nothing. On confirm, a
        /// logged-in user (one with a transactionId) is tracked as a prospect if not a customer, or
        /// as a customer if a rental customer. In every confirm case the phone dialer then opens
        /// with the call-today number.
        /// </summary>
        private void OnOkActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                if (!string.IsNullOrEmpty(userInfo?.transactionId))
                {
                    // Customers who are not rental customers fall through both branches and send
                    // no event.
                    if (!userInfo.IsCustomer)
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Prospect_MyVehicles", "Marketing_Prospect_MyVehicles");
                    else if (userInfo.IsRentalCustomer)
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Customer_MyVehicles", "Marketing_Customer_MyVehicles");
                }
                // The dialer launch is not awaited and its result is ignored; the method returns
                // at once.
                Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.CallTodayNumber));

            }
        }
        
        /// <summary>
        /// Called after a successful login. If the login was started from the My Vehicles icon
        /// (NavigateScheduleMaintenance sets App.IsSchduleService), it opens schedule service;
        /// otherwise it reloads the map. It then reloads again when the "IsLoadLocationSearch"
        /// application property exists, so in the non-schedule path Initialize can run twice in one
        /// call.
        /// </summary>
        public void LoginSucess()
        {
            try
            {
                if(App.IsSchduleService)
                {
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                }
                else
                {
                    Initialize();
                }
                if (Application.Current.Properties.ContainsKey("IsLoadLocationSearch"))
                {
                    // Removing the property before the extra Initialize means the extra reload
                    // happens once for each time the property is set.
                    Application.Current?.Properties.Remove("IsLoadLocationSearch");
                    Initialize();
                }              

            }
            catch (Exception ex)
            {
                // Any failure here is reported and shown as a generic internal-error alert instead
                // of reaching the login flow.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Handles map-move messages. The zoom radius is recorded on every message. The redo button
        /// appears only when the message asks for it, no load is running, and the move was not
        /// caused by the current-location button. Otherwise the button is hidden and
        /// IsCurrentLocationTapped is cleared, so the map move that CurrentLocationTapped triggers
        /// suppresses exactly one redo prompt.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void EnableRedoSearch(ZenleFen.Models.MapCoordinates sender)
        {
            Model.RadiusWhileZooming = sender.radiusWhileZooming;
            if (sender.isShowRedoSearchButton && !Model.ShowBusyIndicator && !Model.IsCurrentLocationTapped)
            {
                DisPlayRedosearchButton(true);
                // The saved center becomes the search point when RedoSearchTappedAsync runs.
                Model.RedoSearchLocationLatitude = sender.latitudes;
                Model.RedoSearchLocationLongitude = sender.longitudes;
            }
            else
            {
                DisPlayRedosearchButton(false);
                Model.IsCurrentLocationTapped = false;
            }
        }
        #endregion
        #region Commands
        /// <summary>
        /// Toggles the filter panel. The remaining command properties follow the same lazy pattern,
        /// each wrapping one handler below.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public IMvxCommand FilterTappedCommand
        {
            get
            {
                return filterTappedCommand = filterTappedCommand ?? new MvxCommand(() => ToggleFilter());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand TowTruckTappedCommand
        {
            get
            {
                // TowTruckTapped is async void inside a synchronous command, so the command
                // finishes before the popup is pushed.
                return towTruckTappedCommand = towTruckTappedCommand ?? new MvxCommand(() => TowTruckTapped());
            }
        }
        [ExcludeFromCodeCoverage]
        public IMvxCommand CurrentLocationTappedCommand
        {
            get
            {
                // The async command wraps the Task-returning handler, so the command stays busy
                // until the whole current-location lookup ends.
                return currentLocationTappedCommand = currentLocationTappedCommand ?? new MvxAsyncCommand(() => CurrentLocationTapped());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand FilterRentalTappedCommand
        {
            get
            {
                return filterRentalTappedCommand = filterRentalTappedCommand ?? new MvxAsyncCommand(() => RentalTapped());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand FilterServiceTappedCommand
        {
            get
            {
                return filterServiceTappedCommand = filterServiceTappedCommand ?? new MvxAsyncCommand(() => ServiceTapped());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand FilterUsedTruckTappedCommand
        {
            get
            {
                return filterUsedTruckTappedCommand = filterUsedTruckTappedCommand ?? new MvxAsyncCommand(() => UsedTrucksTapped());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand FilterFuelTappedCommand
        {
            get
            {
                return filterFuelTappedCommand = filterFuelTappedCommand ?? new MvxAsyncCommand(() => FuelTapped());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand HamburgerMenuTappedCommand
        {
            get
            {
                return hamburgerMenuTappedCommand = hamburgerMenuTappedCommand ?? new MvxCommand(() => HamburgerTapped());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand RedoSearchTappedCommand
        {
            get
            {
                // RedoSearchTappedAsync is async void, so this synchronous command returns before
                // the fetch completes; the handler catches its own errors.
                return redoSearchTappedCommand = redoSearchTappedCommand ?? new MvxCommand(() => RedoSearchTappedAsync());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand FleetManagementCommand
        {
            get
            {
                return fleetManagementCommand = fleetManagementCommand ?? new MvxCommand(() => NavigateScheduleMaintenance());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand CloseTappedCommand
        {
            get
            {
                // Close and continue on the registration-success popup run the same handler.
                return closeCommand = closeCommand ?? new MvxCommand(() => CloseOrContinueRegisterSuccess());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand ContinueCommand
        {
            get
            {
                // Same handler as CloseTappedCommand: clear the popup flag, hide the popup and
                // load the map.
                return continueCommand = continueCommand ?? new MvxCommand(() => CloseOrContinueRegisterSuccess());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand LogFuelReceiptsCommand
        {
            get
            {
                return logFuelReceiptsCommand = logFuelReceiptsCommand ?? new MvxCommand(() => NavigateToLogFuelReceipts());
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand NavigatetoLogInCommand
        {
            get
            {
                // Despite its name, this command runs the fuel icon handler. That handler shows
                // the login overlay only when no user is logged in.
                return navigatetoLogInCommand = navigatetoLogInCommand ?? new MvxCommand(() => UnlockAlrarelFuelIconClick());
            }
        }

        public IMvxCommand NavigatetoeDVIRCommand
        {
            get
            {
                return navigatetoeDVIRCommand = navigatetoeDVIRCommand ?? new MvxAsyncCommand(() => NavigatetoeDVIR());
            }
        }

        /// <summary>
        /// For Checkin location service.
        /// </summary>
        public IMvxCommand CheckinCommand
        {
            get
            {
                return checkinCommand = checkinCommand ?? new MvxAsyncCommand(() => CheckinForService());
            }
        }
        #endregion

        #region SelectedFilters
        /// <summary>
        /// Flips the filter panel. Any state other than FilterShow, including the initial one,
        /// becomes FilterShow. Redo-search mode is cleared so that the next fetch is not treated as
        /// a redo.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void ToggleFilter()
        {

            Model.IsRedoSearch = false;
            if (Model.FilterToggleType == FilterToggleEnum.FilterShow)
            {
                Model.FilterToggleType = FilterToggleEnum.FilterHide;
                Model.ISFilterVisibile = false;
            }
            else
            {
                Model.FilterToggleType = FilterToggleEnum.FilterShow;
                Model.ISFilterVisibile = true;
            }

        }

        /// <summary>
        /// Toggles the rental filter and reloads pins around the current user location. Turning it
        /// off recomputes App.IsFilterApplied from the other three flags, so the global flag stays
        /// true while any filter is on. For example, with rental and fuel on, tapping rental gives
        /// false || false || true = true.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task RentalTapped()
        {
            Model.ShowBusyIndicator = true;
            if (Model.ISRentalFilterVisibile)
            {
                Model.ISRentalFilterVisibile = false;
                App.IsRentalFilterApplied = false;
                App.IsFilterApplied = App.IsServiceFilter || App.IsFuelFilterApplied || App.IsUsedTrucksFilterApplied;
                // Turning a filter off leaves IsSearched as it was, so whether this reload goes to
                // the service or to the cache depends on the previous search.
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
            else
            {
                Model.ISRentalFilterVisibile = true;
                App.IsFilterApplied = true;
                App.IsRentalFilterApplied = true;
                // Clearing IsSearched makes GetGeoLocations read the cached database instead of
                // calling the service, so enabling a filter narrows the data already loaded.
                Model.IsSearched = false;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;

            }
        }

        /// <summary>
        /// Same toggle pattern as RentalTapped, for the service filter (App.IsServiceFilter).
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task ServiceTapped()
        {
            Model.ShowBusyIndicator = true;
            if (Model.ISServiceFilterVisibile)
            {
                Model.ISServiceFilterVisibile = false;
                App.IsServiceFilter = false;
                App.IsFilterApplied = App.IsRentalFilterApplied || App.IsFuelFilterApplied || App.IsUsedTrucksFilterApplied;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
            else
            {
                Model.ISServiceFilterVisibile = true;
                App.IsFilterApplied = true;
                App.IsServiceFilter = true;
                Model.IsSearched = false;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
        }

        /// <summary>
        /// Same toggle pattern as RentalTapped, for the used-trucks filter.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task UsedTrucksTapped()
        {
            Model.ShowBusyIndicator = true;
            if (Model.ISUsedTrucksFilterVisible)
            {
                Model.ISUsedTrucksFilterVisible = false;
                App.IsUsedTrucksFilterApplied = false;
                App.IsFilterApplied = App.IsServiceFilter || App.IsRentalFilterApplied || App.IsFuelFilterApplied;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
            else
            {
                Model.ISUsedTrucksFilterVisible = true;
                App.IsFilterApplied = true;
                App.IsUsedTrucksFilterApplied = true;
                Model.IsSearched = false;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
        }

        /// <summary>
        /// Same toggle pattern as RentalTapped, for the fuel filter.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async Task FuelTapped()
        {
            Model.ShowBusyIndicator = true;
            if (Model.ISFuelFilterVisible)
            {
                Model.ISFuelFilterVisible = false;
                App.IsFuelFilterApplied = false;
                App.IsFilterApplied = App.IsServiceFilter || App.IsRentalFilterApplied || App.IsUsedTrucksFilterApplied;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
            else
            {
                Model.ISFuelFilterVisible =  true;
                App.IsFilterApplied = true;
                App.IsFuelFilterApplied =  true;
                Model.IsSearched = false;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
        }

        /// <summary>
        /// Restores the four chip states from the static App flags when a new instance is created.
        /// When no filter is applied, the chips keep the defaults of the new model.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void RetainedFilter()
        {

            if (App.IsFilterApplied)
            {
                Model.ISRentalFilterVisibile = App.IsRentalFilterApplied;
                Model.ISFuelFilterVisible = App.IsFuelFilterApplied;
                Model.ISServiceFilterVisibile = App.IsServiceFilter;
                Model.ISUsedTrucksFilterVisible = App.IsUsedTrucksFilterApplied;
            }

        }
        #endregion

        #region UnlockAlrarelFuelIconClick
        /// <summary>
        /// For a logged-in user, offers a call to customer care. If the user confirms, a
        /// non-customer is tracked as a prospect, and a customer with a lessee or a rental account
        /// is tracked as a customer, before the dialer opens. Without a logged-in user, the login
        /// overlay opens instead and the login start is tracked.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void UnlockAlrarelFuelIconClick()
        {
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId))
            {
                dialog.Confirm(ResourceFile.AlrarelFuelOffersText, string.Empty, ResourceFile.CallUsText, ResourceFile.CancelTextAlert, (isConfirm) =>
                {
                    if (isConfirm)
                    {
                        if (!userInfo.IsCustomer)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Prospect_Fuel", "Marketing_Fuel_Icon");
                        else if (userInfo.HasLessee || userInfo.IsRentalCustomer)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Customer_Fuel", "Marketing_Fuel_Icon");
                        Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.AlrarelCustomerCare));
                    }
                });
            }
            else
            {
                IsLoginOverLayVisible = true;
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromIconFuelRates");
            }
        }
        #endregion

        #region NavigateToLogFuelReceipts
        /// <summary>
        /// Opens fuel receipts. The detail navigation stack is checked so that a second
        /// FuelReceipts page is never pushed: an empty stack or a different top page navigates,
        /// while FuelReceipts on top does nothing. Analytics are skipped when CheckEnvironment() is
        /// true, and the flyout menu is closed after navigating.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void NavigateToLogFuelReceipts()
        {
            try
            {
                // Marks the flow as not coming from an inspection, so pages further on do not
                // treat it as eDVIR.
                App.IsFromeDVIR = false;
                if (((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    if(!userDatabaseMethods.CheckEnvironment())
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Initiate", "FuelReceipts_Initiate_FromHomePage");
                    NavigationService.Navigate<FuelReceiptsViewModel, UnitDetailsModel>(new UnitDetailsModel());
                    ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
                }
                else if (((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 &&
                    ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(FuelReceipts))
                {
                    if(!userDatabaseMethods.CheckEnvironment())
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("FuelReceipts", "FuelReceipts_Initiate", "FuelReceipts_Initiate_FromHomePage");
                    NavigationService.Navigate<FuelReceiptsViewModel, UnitDetailsModel>(new UnitDetailsModel());
                    ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }
        #endregion
        #region NavigatetoeDVIR
        /// <summary>
        /// Starts a normal pre-trip inspection. It needs connectivity, turns check-in off and sets
        /// the App flags the inspection pages read. It navigates to vehicle selection only when the
        /// detail stack is non-empty and its top page is not eDVIRVehicleDetails, so an empty stack
        /// leads to no navigation.
        /// </summary>
        private async Task NavigatetoeDVIR()
        {
            try
            {
                if (Utils.Connectivity.IsConnected)
                {
                    App.IsFromeDVIR = true;
                    App.IsFromRoadSideAssistance = false;
                    App.AppInspectionMode = InspectionMode.PreTrip;
                    // Clearing ShouldCheckin keeps the inspection in pre-trip mode even if a
                    // check-in location was found earlier.
                    App.CheckInLocation.ShouldCheckin = false;
                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Initiate", "eDVIR_Initiate_FromIcon");
                    if (((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 &&
                        ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleDetails))
                    {
                        await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                    }
                    
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion
        #region CheckInforLocationService
        /// <summary>
        /// For Checkin location service.
        /// </summary>
        /// <returns></returns>
        private async Task CheckinForService()
        {
            // Needs connectivity and requests location permission if it is not yet granted. A
            // stored user record without a transactionId is deleted. With location services on,
            // the last known position is sent to the check-in lookup; a location code switches to
            // kiosk check-in, and no code shows an alert and stops. With location services off,
            // the user either opens settings, which stops here, or continues into a plain
            // inspection with ShouldCheckin unchanged.
            try
            {
                if (Utils.Connectivity.IsConnected)
                {
                    var permissionStatus = await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync<LocationPermission>();

                    if (permissionStatus != Plugin.Permissions.Abstractions.PermissionStatus.Granted)
                    {
                        permissionStatus = await Plugin.Permissions.CrossPermissions.Current.RequestPermissionAsync<LocationPermission>();
                    }

                    // A new UserDatabaseMethods instance is created here rather than using the
                    // injected userDatabaseMethods field.
                    var userDbMethods = new UserDatabaseMethods();
                    var userInfo = userDbMethods.GetUserInfo();
                    if (string.IsNullOrEmpty(userInfo?.transactionId))
                    {
                        userDbMethods.DeleteUserInfo();
                    }
                    App.IsFromeDVIR = true;
                    App.IsFromRoadSideAssistance = false;
                    if (IsLocationServiceOn())
                    {
                        Model.ShowBusyIndicator = true;
                        Xamarin.Essentials.Location location = await Geolocation.GetLastKnownLocationAsync();
                        if (location != null)
                        {
                            // When no last known position exists, App.CheckInLocation keeps its
                            // earlier value, and the code check below uses that value.
                            App.CheckInLocation = await locationSearch.GetCheckinAvailableLocation(new string[] { location.Latitude.ToString(), location.Longitude.ToString() });
                        }
                        Model.ShowBusyIndicator = false;
                        if (!string.IsNullOrEmpty(App.CheckInLocation.LocationCode))
                        {
                            // Raising the change makes bindings re-read eDVIRMenuText, which now
                            // returns the check-in text. The flyout menu's own command refreshes
                            // its copy of the entry.
                            await this.RaisePropertyChanged("eDVIRMenuText");
                            var masterDetailPage = Application.Current.MainPage as MasterDetailPage;
                            ((MasterDetailMenuViewModel)masterDetailPage.Master.BindingContext).UpdateeDVIRMenuCommand.Execute();
                            App.CheckInLocation.ShouldCheckin = true;
                            // Kiosk mode together with ShouldCheckin is what the later inspection
                            // pages use to run a check-in rather than a pre-trip.
                            App.AppInspectionMode = InspectionMode.Kiosk;
                            ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Initiate", "eDVIR_Initiate_CheckinPrompt");
                        }
                        else
                        {
                            dialog.Alert(ResourceFile.UserNotatAlrarelLocation,"", ResourceFile.OkText);
                            return;
                        }
                    }
                    else
                    {
                        var confirmLocationServices= await dialog.ConfirmAsync(ResourceFile.CheckInLocationServiceWarning, ResourceFile.AlertHeader, ResourceFile.GoAppSettings,ResourceFile.ContinueEdvir);

                        if (confirmLocationServices)
                        {
                            ILocationService setting = DependencyService.Get<ILocationService>(
                         DependencyFetchTarget.GlobalInstance);
                            setting.OpenGPSSettings();
                            return;
                        }
                    }
                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Initiate", "eDVIR_Initiate_FromIcon");
                    // Same duplicate guard as NavigatetoeDVIR: navigate only when the top page is
                    // not eDVIRVehicleDetails.
                    if (((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 &&
                        ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleDetails))
                    {
                        await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                    }
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }

            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        #endregion

        #region TowTruckTapped
        /// <summary>
        /// Tracks who asked for roadside help and opens the roadside popup. The user record is read
        /// before the try block.
        /// </summary>
        [ExcludeFromCodeCoverage]
        async void TowTruckTapped()
        {
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            try
            {
                // Only a logged-in driver gets the first label; every other case, including no
                // logged-in user, is tracked under the second.
                if (!string.IsNullOrEmpty(userInfo?.transactionId) && userInfo.IsDriver)
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_User", "Roadside_User_LoggedInDriver");
                else
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_User", "Roadside_User_LoggedInNotDriver");

                ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Initiate", "Roadside_Initiate_Call_FromIcon");

                // The popup is pushed when the detail stack is empty or its top page is not
                // RoadsideAssistance, which avoids stacking the popup over that page.
                if (((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count == 0)
                {
                    await PopupNavigation.Instance.PushAsync(new RoadSideAssistancePopUp(NavigationService));
                    ((FlyoutPage)Application.Current.MainPage).IsPresented = false;

                } else if (((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof  (RoadsideAssistance))
                {
                    await PopupNavigation.Instance.PushAsync(new RoadSideAssistancePopUp(NavigationService));
                    ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }
        #endregion

        #region Search text entered

        /// <summary>
        /// Gets the search coordinates.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async Task GetSearchCoordinates()
        {
            // Sets IsSearched so the fetch goes to the service, and leaves redo mode. The geocoder
            // result is read as [0] latitude and [1] longitude, so any non-empty result must hold
            // both. For example, a result of [41.5, -81.7] moves the user location there, clears
            // the box and reloads pins. An empty result shows "location not found", and an empty
            // search box shows its own alert before any network check.
            try
            {
                Model.IsSearched = true;
                Model.IsRedoSearch = false;

                if (!string.IsNullOrEmpty(Model.SearchText))
                {
                    // The typed name is kept because in demo mode GetGeoLocations looks locations
                    // up by this name.
                    Model.SearchByLocationName = Model.SearchText;
                    Model.ShowBusyIndicator = true;

                    if (Utils.Connectivity.IsConnected)
                    {
                        List<double> coordinates = await locationSearch.GetLocationCoordinates(Model.SearchText);

                        if (coordinates.Count > 0)
                        {
                            Model.UserLocationLatitude = coordinates[0];
                            Model.UserLocationLongitude = coordinates[1];
                            Model.SearchText = string.Empty;

                            Model.CurrentLocationImage = "SearchLocation.png";
                            await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                            Model.ShowBusyIndicator = false;
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            dialog.Alert(ResourceFile.LocationNotFound, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }

                    // Clears the busy indicator after every branch above, including offline and
                    // not-found.
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    dialog.Alert(ResourceFile.SearchBoxEmpty, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion

        #region HamburgerTapped

        /// <summary>
        /// Opens the flyout menu on the main thread. The menu's logout text is refreshed first, so
        /// it matches the current login state. MainPage may be the MasterDetailPage itself or a
        /// NavigationPage whose current page is one; any other layout leaves the menu closed.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void HamburgerTapped()
        {
            if (Application.Current != null)
                Device.BeginInvokeOnMainThread(() =>
                {
                    MasterDetailPage masterDetailPage = Application.Current.MainPage as MasterDetailPage;
                    if (masterDetailPage != null)
                    {
                        ((MasterDetailMenuViewModel)masterDetailPage.Master.BindingContext).CheckLogoutTextCommand.Execute();
                        masterDetailPage.IsPresented = true;
                    }
                    else
                    {
                        NavigationPage navigationPage = Application.Current.MainPage as NavigationPage;
                        if (navigationPage != null)
                        {
                            if (navigationPage.CurrentPage is MasterDetailPage childMasterDetailPage)
                            {
                                ((MasterDetailMenuViewModel)childMasterDetailPage.Master.BindingContext).CheckLogoutTextCommand.Execute();
                                childMasterDetailPage.IsPresented = true;
                            }
                        }
                    }
                });
        }
        #endregion

        #region RedoSearchTapped
        /// <summary>
        /// Searches around the center saved by EnableRedoSearch. IsSearched forces a service call,
        /// and IsRedoSearch makes FetchMapData use the zoom radius and report when nothing lies
        /// inside it. The redo button is hidden before loading so it cannot be tapped twice.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private async void RedoSearchTappedAsync()
        {
            try
            {
                
                Model.SearchByLocationName = "Florida"; // To Send Florida for Search Service call when redosearch is selected.
                Model.IsSearched = true;
                Model.IsRedoSearch = true;
                DisPlayRedosearchButton(false);
                Model.ShowBusyIndicator = true;
                Model.UserLocationLatitude = Model.RedoSearchLocationLatitude;
                Model.UserLocationLongitude = Model.RedoSearchLocationLongitude;
                await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion
        /// <summary>
        /// Handles the My Vehicles icon. Without a logged-in user it shows the login overlay and
        /// sets App.IsSchduleService, so LoginSucess opens schedule service after login. For
        /// logged-in users it chooses between a vehicle scan, fleet navigation and a marketing call
        /// prompt.
        /// </summary>
        public async void NavigateScheduleMaintenance()
        {            
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId))
            {
                // Each grouped alternative requires IsDriver, and the last one is IsDriver alone,
                // so this test reduces to: the user is a driver, has no lessee, is not a customer,
                // and there are no shared accounts.
                if ((userInfo.IsDriver && userInfo.IsOthers || (userInfo.IsDriver && userInfo.IsOthers ||
                    (userInfo.IsDriver && userInfo.IsFleetManager ||
                    (userInfo.IsDriver && userInfo.IsOthers ||
                    (userInfo.IsDriver && userInfo.IsRenter ||
                    userInfo.IsDriver))))) &&
                    (!userInfo.HasLessee && !userInfo.IsCustomer) && !App.HasSharedAccounts)
                {
                    // The selected location code and demo service location are cleared so the next
                    // flow starts without a chosen location.
                    App.LocationCode = string.Empty;
                    App.selectedServiceLocation_Demo = null;
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Scan", "Scan_Initiate", "Scan_Initiate_MyVehicles");
                    var scanDriverVehicle = await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, true, false, true, string.Empty, false, false, false);

                    // Unit details opens only when the scan returned at least one result or the
                    // shared-accounts flag is set.
                    if ((scanDriverVehicle?.Results?.Count > 0) || App.HasSharedAccounts)
                        await NavigationService.Navigate<UnitDetailsViewModel>();
                }
                else if (userInfo.approval_status == "approved" && (userInfo.HasLessee || App.HasSharedAccounts))
                {
                    App.LocationCode = string.Empty;
                    App.selectedServiceLocation_Demo = null;
                    var stack = ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack;
                    if (stack[stack.Count - 1].GetType() != typeof(ScheduleService))
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Initiate", "Fleet_Initiate_FromIcon");
                        await NavigationService.Navigate<UnitDetailsViewModel>();
                    }

                    ((FlyoutPage)Application.Current.MainPage).IsPresented = false;
                }
                else
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Marketing", "Marketing_Prospect_MyVehicles", "Marketing_Prospect_MyVehicles");
                    // Three resource messages joined with blank lines between them make up the
                    // prompt; confirming runs OnOkActionResult.
                    string message = $"{ResourceFile.NeedMaintenanceMessage}\n \n{ResourceFile.RyderofferMessage}\n \n{ResourceFile.CallusMessage}";
                    dialog.Confirm(message, string.Empty, ResourceFile.CallTodayText, ResourceFile.CancelTextAlert,
                        onOkAction);
                }
            }
            else
            {
                    IsLoginOverLayVisible = true;
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromIconMyVehicles");
                    App.IsSchduleService = true;
            }
        }
        #region DisPlayRedosearchButton
        /// <summary>
        /// The redo button and the fuel price date label share screen space. Showing the button
        /// hides the label. Hiding it brings the label back only when FuelPriceDateText holds text,
        /// so an empty date never shows an empty label.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DisPlayRedosearchButton(bool isVisible)
        {
            if (isVisible)
            {
                Model.IsVisibleRedoSerach = true;
                Model.IsVisibleFuelPriceDate = false;
            }
            else
            {
                Model.IsVisibleRedoSerach = false;
                Model.IsVisibleFuelPriceDate = !string.IsNullOrEmpty(Model.FuelPriceDateText);
            }
        }
        #endregion

        #region NavigateLogin

        /// <summary>
        /// Prepares a fresh login after a session ends. Clearing IsLoadLocationSearch lets
        /// SkipLoginOverlay reload the map later. Clearing IsSchduleService keeps LoginSucess from
        /// opening schedule service. IsFromRegistration is set for the login flow to read.
        /// IsFromPasswordPage is cleared even when there is no current application.
        /// </summary>
        private void NavigateLogin()
        {
            App.IsFromPasswordPage = false;
            if (Application.Current != null)
            {
                App.IsLoadLocationSearch = false;
                App.IsSchduleService = false;
                App.IsFromRegistration = true;
                Model.IsVisibleRegisterSuccessPopUp = false;
                IsLoginOverLayVisible = true;
            }
        }

        #endregion
        #region CloseRegisterSuccess
        /// <summary>
        /// Both popup buttons clear the password-page flag so a new instance does not show the
        /// popup again, then hide it and load the map.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void CloseOrContinueRegisterSuccess()
        {
            App.IsFromPasswordPage = false;
            Model.IsVisibleRegisterSuccessPopUp = false;
            Initialize();
        }
        #endregion
        #region CurrentLocationTapped
        /// <summary>
        /// Currents the location tapped.
        /// </summary>
        [ExcludeFromCodeCoverage]
        internal async Task CurrentLocationTapped()
        {
            // The button has two roles. While the icon is the cross and text is present, it only
            // clears the search box. Otherwise it centers on the device location and reloads pins.
            // IsCurrentLocationTapped suppresses the redo button for the map move this causes, and
            // the analytics event is sent whether or not a position was found.
            try
            {
                if (Model.CurrentLocationImage == "CrossIcon.png"
                    && !string.IsNullOrEmpty(Model.SearchText))
                {
                    Model.SearchText = string.Empty;
                    Model.CurrentLocationImage = "SearchLocation.png";
                }
                else
                {
                    Model.SearchByLocationName = "Florida";

                    Model.ShowBusyIndicator = true;
                    DisPlayRedosearchButton(false);
                    Model.IsSearched = true;
                    Model.IsRedoSearch = false;
                    Model.IsCurrentLocationTapped = true;
                    var locator = CrossGeolocator.Current;
                    locator.DesiredAccuracy = 50;
                    if (locator.IsGeolocationEnabled && locator.IsGeolocationAvailable)
                    {
                        // Coordinates of 0 mean "unknown" here. Only Android fetches a fresh
                        // position, with a 10-second timeout, when the cache is empty; on other
                        // platforms an empty cache falls through to the GPS prompt. For example,
                        // on iOS with a cached (0, 0), the check below fails and RequestGPS runs.
                        if (App.CurrentLocationLatitudes == 0 && App.CurrentLocationLongtudes == 0)
                        {
                            if (Device.RuntimePlatform == Device.Android)
                            {
                                var currentPosition = await locator.GetPositionAsync(TimeSpan.FromSeconds(10));
                                App.CurrentLocationLatitudes = currentPosition.Latitude;
                                App.CurrentLocationLongtudes = currentPosition.Longitude;
                            } 
                        }
                        // Both values must be non-zero, so a real position with a latitude or
                        // longitude of exactly 0 is also treated as unknown.
                        if (App.CurrentLocationLatitudes != 0 && App.CurrentLocationLongtudes != 0)
                        {
                            Model.UserLocationLatitude = App.CurrentLocationLatitudes;
                            Model.UserLocationLongitude = App.CurrentLocationLongtudes;

                            // The map moves before the fetch, and FetchMapData moves it again
                            // afterwards using the radius computed from the results.
                            Model.MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Model.UserLocationLatitude, Model.UserLocationLongitude),
                                    Distance.FromMiles(500)));
                            await FetchMapData(Model.UserLocationLatitude, Model.UserLocationLongitude);
                            Model.ShowBusyIndicator = false;

                        }
                        else
                        {
                            await RequestGPS();
                            Model.ShowBusyIndicator = false;
                        }
                    }
                    else
                    {
                        await RequestGPS();
                        Model.ShowBusyIndicator = false;
                    }

                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_CurrentLocation");
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        #endregion
        #region Request GPS

        [ExcludeFromCodeCoverage]
        public async Task<bool> RequestGPS()
        {

            try
            {
                // A false result from the alert opens the device GPS settings. The method returns
                // true in every case, including after an error, and the callers here ignore the
                // value.
                bool shallSwitchGPS = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.GPSAccessRequestText, ResourceFile.AlertCancelText, ResourceFile.AlertOkText);
                if (!shallSwitchGPS)
                {
                    ViewModelLocator.Locator.LocationService.OpenGPSSettings();
                }

            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            return true;
        }
        #endregion
        #region Overrides
        /// <summary>
        /// Prepare
        /// </summary>
        /// <param name="parameter"></param>
        public override void Prepare(LocationSearchModel parameter)
        {
            // MvvmCross calls Prepare after the constructor, so this discards the model built
            // there. Later code adds to LocationSearchModelList and MapPageModels and calls MyMap
            // on the passed model, so those must be set on it.
            Model = parameter;
        }
        #endregion
        #region get MacAddress
        /// <summary>
        /// Gets MAC Address
        /// </summary>
        public string GetMacAddress()
        {
            // Reads the address from the platform IAppVersionProvider and upper-cases it; without
            // a running application it returns an empty string.
            if (Application.Current != null)
            {
                var appVersionProvider = DependencyService.Get<ZenleFen.Utils.Interfaces.IAppVersionProvider>(DependencyFetchTarget.GlobalInstance);
                var macAdd = appVersionProvider.MacAddress.ToUpper();
                return !string.IsNullOrEmpty(macAdd) ? macAdd : string.Empty;
            }
            return string.Empty;
        }
        #endregion
        #region popup for modal
        private async Task<bool> OpenModal()
        {
            // Wraps the driver prompt in a modal whose task completes with true when the scan
            // button is pressed and false when cancel is pressed. The method pushes the popup,
            // waits for one of the buttons, pops it, and returns that choice.
            var contentView = new DriverPromptOverLay();
            var popup = new ModalBase<bool>(contentView);

            contentView.ScanButtonEventHandler += (object sender, EventArgs obj) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult(true);
            };

            contentView.CancelButtonEventHandler += (object sender, EventArgs obj) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult(false);
            };

            await PopupNavigation.Instance.PushAsync(popup);
            bool result = await popup.PageClosedTask;

            await PopupNavigation.Instance.PopAsync();
            return result;
        }
        #endregion
        #region initalize

        /// <summary>
        /// Loads the map. The work is posted to the main thread and this async void method returns
        /// immediately, so callers cannot await it or see its errors. It sets
        /// App.IsLoadLocationSearch so SkipLoginOverlay does not load again. It chooses a center,
        /// fetches pins, resolves the roadside number, and may scan the driver's vehicle, which can
        /// lead to navigation in the finally block.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void Initialize()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                BarcodeScanResult scanDriverVehicle = new BarcodeScanResult();
                App.IsLoadLocationSearch = true;
                
                double latitude = 0;
                double longitude = 0;
                Model.IsSearched = true;
                try
                {
                    Model.ShowBusyIndicator = true;
                    EnableMasterDetailPageGesture(false);
                    var locator = CrossGeolocator.Current;
                    locator.DesiredAccuracy = 50;
                    // The radius in miles used for the first map move; FetchMapData later replaces
                    // it with a radius derived from the results.
                    Model.MapAltiude = 500;

                    
                    if (locator.IsGeolocationEnabled && locator.IsGeolocationAvailable)
                    {
                        // The device position is cached in App on first use, so later loads and
                        // CurrentLocationTapped reuse it.
                        if (App.CurrentLocationLatitudes == 0 && App.CurrentLocationLongtudes == 0)
                        {
                            var location = ViewModelLocator.Locator.LocationService.GetCurrentLocation();
                            App.CurrentLocationLatitudes = location.latitudes;
                            App.CurrentLocationLongtudes = location.longitudes;
                        }

                        ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LoadMap", "LocationService_On");
                        // Demo mode uses fixed coordinates. Otherwise the last searched center
                        // (App.Latitude/App.Longitude, written by GetGeoLocations) is preferred
                        // over the device position. For example, with App.Latitude 0 and the
                        // device at (40.1, -75.2), the center is (40.1, -75.2).
                        latitude = userDatabaseMethods.CheckEnvironment() ? 25.868131 : App.Latitude != 0 ? App.Latitude : App.CurrentLocationLatitudes;
                        longitude = userDatabaseMethods.CheckEnvironment() ? -80.38521 : App.Longitude != 0 ? App.Longitude : App.CurrentLocationLongtudes;
                        Model.MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latitude,
                                longitude), Distance.FromMiles(Model.MapAltiude)));
                    }
                    else
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LoadMap", "LocationService_Off");
                        // Without location services, the last searched center is used, or else the
                        // fixed fallback coordinates.
                        latitude = App.Latitude != 0 ? App.Latitude : 25.868131;
                        longitude = App.Longitude != 0 ? App.Longitude : -80.38521;
                        Model.MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(latitude,
                                longitude), Distance.FromMiles(Model.MapAltiude)));
                       
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            var isPermission = Application.Current.Properties["IsLocPermission"].ToString();

                            // The property is switched to "SecondTime" before the prompt is shown,
                            // so Android users are asked to enable GPS only once.
                            if (isPermission == "FirstTime")
                            {
                                Application.Current.Properties["IsLocPermission"] = "SecondTime";
                                bool isSelect = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.GPSAccessRequestText, ResourceFile.AlertCancelText, ResourceFile.AlertOkText);
                                if (!isSelect)
                                {
                                    ViewModelLocator.Locator.LocationService.OpenGPSSettings();
                                }
                            }
                        }

                    }

                    // Both branches fetch the same way. A (0, 0) center ends up at the fallback
                    // coordinates through FetchMapData's final recentering.
                    if (latitude != 0 && longitude != 0)
                    {
                        await FetchMapData(latitude, longitude);
                        Model.ShowBusyIndicator = false;

                    }
                    else
                    {
                       

                        await FetchMapData(latitude, longitude);
                        Model.ShowBusyIndicator = false;

                    }

                   

                    Model.UserLocationLatitude = latitude;
                    Model.UserLocationLongitude = longitude;
                    if (Utils.Connectivity.IsConnected && driverDetails != null)
                    {
                        // The roadside number is requested for the same center with a fixed radius
                        // string of "500". Demo mode uses the number from resources, and a
                        // non-empty result is saved to the logged-in user's record.
                        string[] geoLocationRequest = { latitude.ToString(), longitude.ToString(), "500" };
                        driverDetails.roadAssistancePhoneNumber = userDatabaseMethods.CheckEnvironment() ? ResourceFile.PhoneNumber :
                            await locationSearch.GetRoadsideAssistance(geoLocationRequest);
                        if (!string.IsNullOrEmpty(driverDetails?.roadAssistancePhoneNumber))
                            SaveRoadAssistancePhoneNumber(driverDetails.roadAssistancePhoneNumber);
                    }

                    // The vehicle scan is skipped for shared-account users and when the load
                    // follows roadside assistance; the two flags are then reset for the next load.
                    if (!App.HasSharedAccounts && !App.IsFromRoadSideAssistance)
                    {
                        scanDriverVehicle =  await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, true, true, true, string.Empty, false, false, false);
                        App.IsFromRoadSideAssistance = false;
                        App.IsFromExpeditedRegistration = false;
                    }
                } 
                catch(Exception ex)
                {
                    // On failure the map is still recentered, because FetchMapData with (0, 0)
                    // falls back to the fixed coordinates.
                    await FetchMapData(0, 0);
                    Model.ShowBusyIndicator = false;
                    ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                finally
                {
                    // Gestures are re-enabled on every path. If the scan found vehicles and none
                    // is marked scanned yet, unit details opens. After a login or logout the map
                    // page is shown instead, and that setting is cleared.
                    EnableMasterDetailPageGesture(true);
                    if (scanDriverVehicle?.Results?.Count > 0 && !HasVehicleScanned && !ZenleFen.Helpers.Settings.IsFromLoginLogout)
                    {
                        await NavigationService.Navigate<UnitDetailsViewModel>();
                    }
                    else if (scanDriverVehicle?.Results?.Count > 0 && !HasVehicleScanned && ZenleFen.Helpers.Settings.IsFromLoginLogout)
                    {
                        await NavigationService.Navigate<LocationSearchViewModel>();
                        ZenleFen.Helpers.Settings.IsFromLoginLogout = false;
                    }
                }

            });
        }
        #endregion
        #region Appearing
        [ExcludeFromCodeCoverage]
        public override async Task OnAppearing()
        {
            // Attached on every appearance and detached in OnDisappearing, so the handler is never
            // attached twice.
            Model.MyMap.MapRefreshed += MapRefreshed;
            // Subscribes the component and speed messages each time the page appears.
            ChangeValue();
            await base.OnAppearing();
        }
        #endregion

        #region set and update fuel info
        /// <summary>
        /// Stores the first scanned vehicle number on the logged-in user's record, or clears it
        /// when the number is empty, then decides whether the fuel icon shows. The icon is hidden
        /// while check-in is available. Otherwise it shows for users without a stored record, or
        /// for a non-customer fleet manager, renter or other who has no scanned vehicle, no shared
        /// accounts and is not a driver. For example, a logged-in renter with no vehicle gets the
        /// icon.
        /// </summary>
        public void SetAndUpadateFuelInfo(string vehicle)
        {
            var userInfo = userDatabaseMethods.GetUserInfo() ;
            if (!string.IsNullOrEmpty(userInfo?.transactionId))
            {
                userInfo.ScannedVehicle = !string.IsNullOrEmpty(vehicle) ? vehicle : string.Empty;
                userInfo.IsVehicleScanned = !string.IsNullOrEmpty(vehicle);
                // The record is saved only for logged-in users. A record without a transactionId
                // is still used for the visibility rule below.
                userDatabaseMethods.SaveUserInfo(userInfo);
            }
            Model.IsAlrarelFuelIconVisible = !IsCheckinAvailable && (userInfo == null || (!userInfo.IsCustomer && (userInfo.IsFleetManager || userInfo.IsRenter || userInfo.IsOthers) &&
                (!userInfo.IsVehicleScanned && !App.HasSharedAccounts) && !userInfo.IsDriver));
        }
        #endregion

        /// <summary>
        /// After a map redraw the busy indicator is cleared, but only while the filter panel is
        /// visible.
        /// </summary>
        private void MapRefreshed()
        {
            if (Model.ISFilterVisibile)
                Model.ShowBusyIndicator = false;
        }
        #region disappearing
        [ExcludeFromCodeCoverage]
        public override Task OnDisappearing()
        {
            // Clears the map-loaded flag and detaches the redraw handler that OnAppearing
            // attached.
            App.IsMapLoaded = false;
            Model.MyMap.MapRefreshed -= MapRefreshed;
            return base.OnDisappearing();
        }
        #endregion

        #region Clear All Alrarel Pins
        [ExcludeFromCodeCoverage]
        public void ClearAllAlrarelPins()
        {
            // Removing every bound pin model clears the pins from the map; a null collection is
            // ignored.
            Model.MapPageModels?.Clear();
        }
        #endregion

        #region Fetch Map Locations

        /// <summary>
        /// Fetches the map data.
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        [ExcludeFromCodeCoverage]
        public async Task FetchMapData(double latitude, double longitude)
        {
            // Resets the fuel-date label, the radius and the redo button, and starts a new working
            // list. Flyout gestures stay disabled until the load ends. It proceeds when online, or
            // when IsSearched is false, because cached data needs no network.
            Model.IsVisibleFuelPriceDate = false;
            Model.FuelPriceDateText = string.Empty;
            Model.MapAltiude = 500;
            DisPlayRedosearchButton(false);
            geolocationlist = new List<GeoLocation>();
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Utils.Connectivity.IsConnected || !Model.IsSearched)
                {
                    // The check-in offer is made only when the user is not already checking in and
                    // no location code is known, so it is not repeated once a code has been stored
                    // in App.CheckInLocation.
                    if (!App.CheckInLocation.ShouldCheckin && string.IsNullOrEmpty(App.CheckInLocation.LocationCode))
                    {
                        Xamarin.Essentials.Location location = await Geolocation.GetLastKnownLocationAsync();
                        if (location != null)
                        {
                            App.CheckInLocation = await locationSearch.GetCheckinAvailableLocation(new string[] { location.Latitude.ToString(), location.Longitude.ToString() });
                        }

                        if (!string.IsNullOrEmpty(App.CheckInLocation.LocationCode))
                        {
                            await this.RaisePropertyChanged("eDVIRMenuText");
                            var masterDetailPage = Application.Current.MainPage as MasterDetailPage;
                            ((MasterDetailMenuViewModel)masterDetailPage.Master.BindingContext).UpdateeDVIRMenuCommand.Execute();
                            // The answer sets both ShouldCheckin and the inspection mode: yes
                            // selects kiosk, no selects pre-trip.
                            bool result = await dialog.ConfirmAsync(ResourceFile.CheckinConfirmationMessage, ResourceFile.CheckinAlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText);
                            App.CheckInLocation.ShouldCheckin = result;
                            App.AppInspectionMode = result ? InspectionMode.Kiosk : InspectionMode.PreTrip;
                            if (result)
                                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Started", "eDVIR_Started_Checkin");
                            else
                                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_CheckinAction", "eDVIR_Checkin_Decline");
                            if (result)
                            {
                                App.IsFromeDVIR = true;
                                App.IsFromRoadSideAssistance = false;
                                App.AppInspectionMode = InspectionMode.Kiosk;
                                if (((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 &&
                                    ((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[((FlyoutPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleDetails))
                                {
                                    // Accepting check-in opens vehicle selection and returns
                                    // early. That skips loading pins, the recentering below and
                                    // the gesture re-enable at the end of this method.
                                    await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();

                                    Model.ShowBusyIndicator = false;
                                    return;
                                }
                            }
                        }
                    }
                    // Set before GetGeoLocations, whose call to SetAndUpadateFuelInfo then applies
                    // the full fuel icon rule on top of this setter's simpler one.
                    IsCheckinAvailable = !string.IsNullOrEmpty(App.CheckInLocation.LocationCode);
                    geolocationlist = await GetGeoLocations(latitude, longitude);

                    if (geolocationlist != null && geolocationlist.Count > 0)
                    {
                        // The list is trimmed by GetMaximumLocations, and the radius in miles for
                        // the map comes from GetMapAltitudeFromLocations, both before the pins are
                        // built.
                        geolocationlist = locationSearch.GetMaximumLocations(geolocationlist);
                        Model.MapAltiude = locationSearch.GetMapAltitudeFromLocations(geolocationlist);
                        PrepareViewModelData(geolocationlist);

                        if (userDatabaseMethods.CheckEnvironment())
                        {
                            // In demo mode the map centers on the first returned location instead
                            // of the requested point.
                            latitude = geolocationlist.FirstOrDefault().Latitude;
                            longitude = geolocationlist.FirstOrDefault().Longitude;

                        }
                    }
                    else
                    {
                        // With no results, pins are cleared on the main thread and one message is
                        // chosen. An active filter shows the filter message. A redo shows the redo
                        // message and leaves redo mode. Otherwise the generic not-found alert
                        // shows, but not while the login overlay is up.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ClearAllAlrarelPins();
                            if (App.IsFilterApplied)
                            {
                                dialog.Alert(ResourceFile.LocationsNotFoundWhenFilterApplied, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                Model.ShowBusyIndicator = false;
                            }
                            else if (Model.IsRedoSearch)
                            {
                                Model.IsRedoSearch = false;
                                dialog.Alert(ResourceFile.RedoSearchLocationNotFound, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                Model.ShowBusyIndicator = false;
                            }
                            else
                            {

                                if (!IsLoginOverLayVisible)
                                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.LocationNotFound, ResourceFile.AlertOkText);

                                Model.ShowBusyIndicator = false;

                            }

                        });
                    }
                    if (Model.IsRedoSearch)
                    {
                        // A redo keeps the zoom level the user chose, taken from the last
                        // ChangedLocation message, instead of the computed radius.
                        Model.MapAltiude = Model.RadiusWhileZooming;

                        // iOS checks availability with 90% of the zoom radius, while the map
                        // itself uses the full value set above. For example, with a radius of 20,
                        // the map uses 20 and iOS checks within 18.
                        Model.RadiusWhileZooming = Device.RuntimePlatform == Device.iOS ? Model.RadiusWhileZooming * 0.9 : Model.RadiusWhileZooming;


                        if (!locationSearch.IsLocationsAvailable(geolocationlist, Model.RadiusWhileZooming))
                        {
                            dialog.Alert(ResourceFile.RedoSearchLocationNotFound, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

                            Model.ShowBusyIndicator = false;
                        }
                    }
                }
                else
                {
                    // This path is reached only for a fresh search while offline.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        Model.ShowBusyIndicator = false;
                        Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);

                    });
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    // A non-zero center is applied and stored in
                    // App.LocationLatitude/LocationLongtude. A zero coordinate selects the fixed
                    // fallback center, which is stored instead.
                    if (latitude != 0 && longitude != 0)
                    {
                        Model.MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(latitude, longitude), Distance.FromMiles(Model.MapAltiude)));
                        App.LocationLatitude = latitude;
                        App.LocationLongtude = longitude;
                    }
                    else
                    {
                        Model.MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(
                        new Position(25.868131, -80.38521), Distance.FromMiles(Model.MapAltiude)));
                        App.LocationLatitude = 25.868131;
                        App.LocationLongtude = -80.38521;
                    }
                    // The busy indicator is cleared here only when the radius equals the previous
                    // call's. For example, 500 after 500 clears it, while 500 after 12 leaves it
                    // to MapRefreshed or to the caller.
                    if (Model.PreviousMapAltiude == Model.MapAltiude)
                    {
                        Model.ShowBusyIndicator = false;
                    }
                    Model.PreviousMapAltiude = Model.MapAltiude;
                });
                EnableMasterDetailPageGesture(true);

            }
            catch (Exception ex)
            {
                // Errors restore gestures, leave redo mode and clear the busy indicator before
                // they are reported.
                EnableMasterDetailPageGesture(true);
                Model.IsRedoSearch = false;
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Gets the geo locations.
        /// </summary>
        /// <param name="latitude"></param>
        /// <param name="longitude"></param>
        public async Task<List<GeoLocation>> GetGeoLocations(double latitude, double longitude)
        {
            // Works in two modes. With IsSearched set, it queries the service (or the demo
            // database), caches the locations and applies filters. Otherwise it reads the cache,
            // but only if an earlier search stored data. When neither applies, it returns the
            // current working list, which is empty when called from FetchMapData.
            if (Model.IsSearched)
            {
                // Demo mode remembers the searched name; otherwise the center is stored as
                // App.Latitude/Longitude, which Initialize reuses on the next load.
                if (userDatabaseMethods.CheckEnvironment())
                    App.SearchByLocationName = Model.SearchByLocationName;
                else
                {
                    App.Latitude = latitude;
                    App.Longitude = longitude;
                }
                string[] geoLocationRequest = { latitude.ToString(), longitude.ToString(), "500"};

                if (Utils.Connectivity.IsConnected)
                {
                    // Demo lookups use the location name with all spaces removed; the live request
                    // sends latitude, longitude and "500" as strings.
                    driverDetails = userDatabaseMethods.CheckEnvironment() ? Model.DemoLocationSearchDatabaseMethods.GetLocationsByLocationName(Model.SearchByLocationName.Replace(" ", string.Empty))
                        : await locationSearch.GetGraphqlLocations(geoLocationRequest);
                   
                    App.HasSharedAccounts = driverDetails?.sharedAccounts?.Count > 0;
                    if (driverDetails?.scannedVehicles != null && driverDetails.scannedVehicles.Count > 0)
                    {
                        // Only the first scanned vehicle's number is stored; no scanned vehicles
                        // clears the stored value.
                        SetAndUpadateFuelInfo(driverDetails?.scannedVehicles[0].vehicle.number);
                    }
                    else
                    {
                        SetAndUpadateFuelInfo(string.Empty);
                    }
                }
                else
                {
                    // While offline, driverDetails keeps the previous response, and the block
                    // below works on that.
                    Model.ShowBusyIndicator = false;
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }

                if (driverDetails?.contract?.geoLocations != null && driverDetails.contract.geoLocations.Any())
                {
                    ExtractUsedVehicleDetails();
                    // The session check runs only outside demo mode and only when the response
                    // includes an authenticated value.
                    if (driverDetails.authenticated.HasValue && !userDatabaseMethods.CheckEnvironment())
                        await ValidateAndHandleSession(driverDetails.authenticated.Value);

                    SaveRoadAssistancePhoneNumber(driverDetails.roadAssistancePhoneNumber);
                    // Only the locations from GetAllIsCaptiveGeoLocations are kept and written to
                    // the database. Filters read through locationDatabaseMethods, so
                    // GetFilteredData must run after AddLocationsToDatabase.
                    geolocationlist = locationSearch.GetAllIsCaptiveGeoLocations(driverDetails.contract.geoLocations);
                    AddLocationsToDatabase(geolocationlist);
                    Model.DoesDBHasData = true;

                    if (App.IsFilterApplied)
                    {
                        geolocationlist = await GetFilteredData();
                    }

                    // IsMatchingRates returns false at most once per day, so the rate prompt is
                    // not repeated within the same day. A false result from the alert dials the
                    // fuel phone number.
                    if (!IsMatchingRates(driverDetails.contract.IsMatchingRates))
                    {
                        bool shallCall = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.MatchingRatesText, ResourceFile.OkText,
                                                            ResourceFile.CallNowText);
                        if (!shallCall)
                        {
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Customer_Fuel", "Marketing_Fuel_MultipleFuelRates");
                            await Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.MultipleFuelPhone));
                        }
                    }

                }
                else
                {
                    // A response without locations marks the cache empty, so the cached mode
                    // returns nothing until a later search succeeds.
                    Model.DoesDBHasData = false;
                }

            }
            else if (Model.DoesDBHasData)
            {
                // The cached mode serves filter changes. With filters it runs the database filter
                // queries; without them it returns the limited list from
                // GetLimitedGeoLocationsFromDB.
                if (App.IsFilterApplied)
                {
                    geolocationlist = await GetFilteredData();
                }
                else
                {
                    geolocationlist = locationSearch.GetLimitedGeoLocationsFromDB();
                }
            }

            return geolocationlist;
        }

        private void ExtractUsedVehicleDetails()
        {
            // Builds one summary per location that has used-vehicle data; locations without it are
            // skipped. Locations with vehicles get their alias with spaces replaced by %20 (for
            // example "North Yard" becomes "North%20Yard") and their mapped vehicle types.
            // Locations without vehicles get an empty alias and zero-count entries. The result
            // replaces App.UsedVehicleSalesSummary.
            List<UsedVehicleSalesSummary> UVSSummaryDetails = new List<UsedVehicleSalesSummary>();
            foreach (GeoLocation item in driverDetails.contract.geoLocations)
            {
                if (item.LocationUsedVehicleSales?.HasVehiclesForSale == true)
                {
                    var uvsSummary = new UsedVehicleSalesSummary
                    {
                        LocationCode = item.LocationCode,
                        LocationAlias = item.LocationUsedVehicleSales.Alias.Replace(" ", "%20"),
                        HasVehiclesForSale = item.LocationUsedVehicleSales.HasVehiclesForSale,
                        SalesSummary = item.LocationUsedVehicleSales.MapUsedVehicleTypes()
                    };
                    UVSSummaryDetails.Add(uvsSummary);
                }
                else if (item.LocationUsedVehicleSales != null && !item.LocationUsedVehicleSales.HasVehiclesForSale)
                {
                    var emptyUvsSummary = new UsedVehicleSalesSummary
                    {
                        LocationCode = item.LocationCode,
                        LocationAlias = string.Empty,
                        HasVehiclesForSale = item.LocationUsedVehicleSales.HasVehiclesForSale,
                        SalesSummary = GetUVSDataforNoVehicles()
                    };
                    UVSSummaryDetails.Add(emptyUvsSummary);
                }

            }
            App.UsedVehicleSalesSummary = UVSSummaryDetails;
        }
        private List<UsedVehicleSales> GetUVSDataforNoVehicles()
        {
            // Builds one zero-count entry for each '|'-separated type in the resource string; for
            // example, two names produce two entries. Image and display text are looked up by the
            // lower-cased type name.
            List<UsedVehicleSales> resultSummary = new List<UsedVehicleSales>();
            var splittedText = ResourceFile.UsedVehicleDisplayedTypes.Split('|');
            foreach (var type in splittedText)
            {
                UsedVehicleSales result = new UsedVehicleSales
                {
                    Count = 0,
                    FirstPageUrl = "",
                    Type = type,
                    Image = CommonExtentions.VehicleImageSelector[type.ToLower()],
                    CurrentLocationAlias = "",
                    HasCount = false,
                    FormattedVehicleTypeDisplay = CommonExtentions.VehicleDisplay[type.ToLower()]
                };
                resultSummary.Add(result);
            }
            return resultSummary;
        }
        /// <summary>
        /// Validates the and handle session.
        /// </summary>
        /// <param name="authenticated"></param>
        public async Task ValidateAndHandleSession(bool authenticated)
        {
            // Acts only when a local user is logged in and the server reports the session as not
            // authenticated. The user is logged out on the server and locally, then asked to log
            // in again. Yes opens the login overlay through NavigateLogin; no reloads the map as
            // an anonymous user.
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId) && !authenticated)
            {
                await LogoutUser(userInfo);
                bool isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.HandleSessionMessage, ResourceFile.LoginAlertText,
                ResourceFile.CancelTextAlert);
                if (isConfirm)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromTerminatedSession");
                    NavigateLogin();
                }
                else
                    Initialize();
            }
        }

        private async Task LogoutUser(UserInformation userInfo)
        {
            // The server logout runs first. If it throws, the exception propagates and the local
            // user, vehicle and fuel records stay in place.
            await ApiService.Instance.UserService.LogoutDataWithPostAsync(userInfo.userId, userInfo.transactionId);
            userDatabaseMethods.DeleteUserInfo();
            userDatabaseMethods.DeleteScannedVehicle();
            userDatabaseMethods.DeleteFuelPriceInfo();
            App.HasSharedAccounts = false;
            App.IsFromRoadSideAssistance = false;
        }

        /// <summary>
        /// Saves the road assistance phone number.
        /// </summary>
        /// <param name="roadAssistancePhoneNumber"></param>
        public void SaveRoadAssistancePhoneNumber(string roadAssistancePhoneNumber)
        {

            // Only non-empty numbers are stored, and only on a logged-in user's record.
            if (!string.IsNullOrEmpty(roadAssistancePhoneNumber))
            {
                UserInformation userDetails = userDatabaseMethods.GetUserInfo();
                if (!string.IsNullOrEmpty(userDetails?.transactionId))
                {
                    userDetails.roadAssistancePhoneNumber = roadAssistancePhoneNumber;
                    userDatabaseMethods.SaveUserInfo(userDetails);
                }
            }
        }

        /// <summary>
        /// Determines whether the rates in geolocations are the same or not
        /// </summary>
        public bool IsMatchingRates(bool isMatchingRates)
        {

            if (!isMatchingRates) //isMatchingRates == false means rates are not same
            {
                
                // Mismatched rates are reported at most once per day. If the stored check was
                // updated today the method returns true and suppresses the prompt; otherwise it
                // stores today's date and returns false. For example, a first mismatch today
                // returns false, and a second mismatch today returns true. Only the date of the
                // stored record is compared, not its stored flag.
                FuelPriceCheck fuelPriceInfo = userDatabaseMethods.GetFuelPriceInfo();
                if (fuelPriceInfo != null && fuelPriceInfo.UpdatedDate.Date.Equals(DateTime.Now.Date))
                {
                    return true;
                }
                else
                {
                    var fpce = new FuelPriceCheck
                    {
                        IsMatchingRates = isMatchingRates,
                        UpdatedDate = DateTime.Now.Date
                    };
                    userDatabaseMethods.SaveFuelPriceInfo(fpce);
                    return false;
                }
            }
            else
            {
                return true;
            }
        }
        #endregion

        #region AddLocations to Database
        /// <summary>
        /// Adds the locations to database.
        /// </summary>
        /// <param name="locations">The locations.</param>
        [ExcludeFromCodeCoverage]
        private void AddLocationsToDatabase(List<GeoLocation> locations)
        {
            // Hands the list to the search service for storage; GetFilteredData and the cached
            // mode read it back later.
            locationSearch.AddLocationsToDatabase(locations);
        }
        #endregion

        #region Prepare the data to display

        /// <summary>
        /// Prepares the view model data.
        /// </summary>
        /// <param name="locations">The locations.</param>
        [ExcludeFromCodeCoverage]
        public void PrepareViewModelData(List<GeoLocation> locations)
        {

            // Rebuilds the list models from the locations, then on the main thread clears the old
            // pins and adds one pin per model. Null or empty input leaves the current pins in
            // place. Exceptions are only logged, so a failed rebuild shows no alert.
            try
            {
                if (locations?.Count > 0)
                {
                    Model.LocationSearchModelList?.Clear();

                    foreach (GeoLocation location in locations)
                    {
                        locationSearchModel = new LocationSearchModel(location);
                        Model.LocationSearchModelList.Add(locationSearchModel);
                    }
                    if (Model.LocationSearchModelList != null && Model.LocationSearchModelList.Count > 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ClearAllAlrarelPins();
                            foreach (var item in Model.LocationSearchModelList)
                            {
                                item.AlrarelPin = PrepareMapCoordinates(item);
                                Model.MapPageModels.Add(item);
                            }
                        });
                    }

                }

            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        public CustomPin PrepareMapCoordinates(LocationSearchModel location)
        {
            // Builds a pin from one location; a null location yields an empty CustomPin. The
            // address is joined as Street2, a newline, "City, ", the state followed by two spaces,
            // and "Zip, ", and then the trailing separator is trimmed.
            CustomPin alrarelPin = new CustomPin();

            bool isRentalAvailable = false;
            bool isUvsAvailable = false;
            bool isFuelAvailable = false;
            bool isServiceAvailable = false;
            bool isDieselAvailable = false;

            string dieselPrice = string.Empty;
            string effectiveDate = string.Empty;
            if (location != null)
            {
                string StreetAddr = "";
                StreetAddr += !string.IsNullOrEmpty(location.Street2) ? location.Street2 : "";
                StreetAddr += !string.IsNullOrEmpty(StreetAddr) ? "\n" : string.Empty;
                StreetAddr += !string.IsNullOrEmpty(location.City) ? $"{location.City}{", "}" : "";
                StreetAddr += !string.IsNullOrEmpty(location.State) ? $"{location.State}{" "}" + " " : "";
                StreetAddr += !string.IsNullOrEmpty(location.Zip) ? $"{location.Zip}{", "}" : "";
                // Without a zip only the last character is removed, with a zip the final ", " is
                // removed. For example, "Suite 1\nTown, ST  12345, " becomes "Suite 1\nTown, ST
                // 12345", and without a zip "Suite 1\nTown, ST  " becomes "Suite 1\nTown, ST ".
                if (string.IsNullOrEmpty(location.Zip))
                {
                    StreetAddr = !string.IsNullOrEmpty(StreetAddr) ? StreetAddr.Remove(StreetAddr.Length - 1) : string.Empty;
                }
                else
                {
                    StreetAddr = !string.IsNullOrEmpty(StreetAddr) && StreetAddr.Length >= 2 ? StreetAddr.Remove(StreetAddr.Length - 2) : string.Empty;
                }

                // Rental and used-vehicle availability depend only on whether those sub-objects
                // exist, not on their contents.
                if (location.LocationRentals != null)
                    isRentalAvailable = true;
                if (location.LocationUsedVehicleSales != null)
                    isUvsAvailable = true;

                if (location.LocationShop != null)
                {
                    // Fuel counts as available for fuel-only or road-service-and-fuel shops;
                    // service for maintenance-only or road-service-and-fuel shops.
                    isFuelAvailable = location.LocationShop.FuelServiceOnly || location.LocationShop.RoadServiceandFuel ? true : false;
                    isServiceAvailable = location.LocationShop.MaintenanceOnly || location.LocationShop.RoadServiceandFuel || location.LocationShop.RoadServiceandFuel ? true : false;
                }
                if (location.LocationFuel != null)
                {
                    // Diesel is shown for locations where IsAlrarel is false, or when there are
                    // shared accounts or no scanned vehicle, and only if LocationDiesel is set.
                    isDieselAvailable = (!location.IsAlrarel || App.HasSharedAccounts || !Model.IsVehicleScanned) && location.LocationDiesel;
                    dieselPrice = !string.IsNullOrEmpty(location.LocationFuel.displayDieselPrice) ? location.LocationFuel.displayDieselPrice : string.Empty;
                    // The pin shows the date as MM/dd/yyyy, unlike the unpadded format that
                    // DisplayFuelPriceDate uses for the page label.
                    effectiveDate = location.LocationFuel.effectiveDate.ToString("MM/dd/yyyy");
                }
                // Id is the formatted address, so two locations with the same address produce pins
                // with the same Id.
                alrarelPin = new CustomPin
                {
                    pin = new Pin
                    {
                        Position = new Position(location.Latitude, location.Longitude),
                        Address = StreetAddr,
                        Label = location.LocationName,
                        Type = PinType.Place,
                    },
                    IsAlrarel = location.IsAlrarel,
                    Id = StreetAddr,
                    IsRentalAvailable = isRentalAvailable,
                    IsFuelAvailable = isFuelAvailable,
                    IsServiceAvailable = isServiceAvailable,
                    IsUVSAvailable = isUvsAvailable,
                    LocationId = Convert.ToString(location.LocationId),
                    Distance = location.DrivingDistance,
                    IsDieselAvailable = isDieselAvailable,
                    dieselPrice = dieselPrice,
                    effectiveDate = effectiveDate
                };

                if (location.LocationFuel != null)
                {
                    // This reduces to: IsAlrarel is false, or there are shared accounts, or no
                    // vehicle is scanned. It matches the diesel rule without the LocationDiesel
                    // requirement.
                    alrarelPin.IsAvailableFuelPrice = !(location.IsAlrarel && !App.HasSharedAccounts) || !Model.IsVehicleScanned;
                    alrarelPin.FuelPrice = location.LocationFuel.displayDieselPrice;
                }

                // A stale price date at an IsAlrarel location sets the page's date label. Pins are
                // built in a loop, so the last stale location processed sets the text.
                if (location.LocationFuel != null && location.LocationFuel.effectiveDate.Date < DateTime.Now.Date && location.IsAlrarel)
                {
                    DisplayFuelPriceDate(location.LocationFuel);
                }
            }
            return alrarelPin;
        }

        public void DisplayFuelPriceDate(Fuel locationFuel)
        {
            // A null fuel object makes the comparison false, so nothing changes. The date is
            // written as month/day/year without leading zeros and prefixed with the fuel price
            // resource text.
            if (locationFuel?.effectiveDate.Date < DateTime.Now.Date)
            {
                string date = $"{locationFuel.effectiveDate.Month}/{locationFuel.effectiveDate.Day}/{locationFuel.effectiveDate.Year}";
                Model.FuelPriceDateText = $"{ResourceFile.FuelPriceText} {date}";
                Model.IsVisibleFuelPriceDate = true;
            }

        }
        #endregion

        #region Filter Logic

        /// <summary>
        /// Gets the filtered data.
        /// </summary>
        /// <returns></returns>
        public async Task<List<GeoLocation>> GetFilteredData()
        {
            // Each of the 15 non-empty combinations of the four filter flags maps to exactly one
            // filter query, because every condition fixes all four flags. With no flag set, no
            // branch matches and the current working list is returned unchanged. Analytics are
            // sent only when the analytics service exists.
            if (App.IsRentalFilterApplied && !App.IsServiceFilter && !App.IsFuelFilterApplied && !App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = rentalFilter.FilterRentalLocations(locationDatabaseMethods);
            }
            else if (App.IsServiceFilter && !App.IsRentalFilterApplied && !App.IsFuelFilterApplied && !App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = shopFilter.FilterServiceLocations(locationDatabaseMethods);
            }
            else if (App.IsFuelFilterApplied && !App.IsRentalFilterApplied && !App.IsServiceFilter && !App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = shopFilter.FilterFuelLocations(locationDatabaseMethods);
            }
            else if (App.IsUsedTrucksFilterApplied && !App.IsRentalFilterApplied && !App.IsServiceFilter && !App.IsFuelFilterApplied)
            {
                geolocationlist = usedVehiclesSalesFilter.FilterUsedVehiclesSalesLocations(locationDatabaseMethods);
            }
            else if (App.IsRentalFilterApplied && App.IsServiceFilter && !App.IsFuelFilterApplied && !App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = rentalFilter.FilterRentalAndServiceLocations(locationDatabaseMethods);
            }
            else if (App.IsRentalFilterApplied && App.IsFuelFilterApplied && !App.IsServiceFilter && !App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = rentalFilter.FilterRentalAndFuelLocations(locationDatabaseMethods);
            }
            else if (App.IsServiceFilter && App.IsFuelFilterApplied && !App.IsRentalFilterApplied && !App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = shopFilter.FilterServiceAndFuelLocations(locationDatabaseMethods);
            }
            else if (App.IsRentalFilterApplied && App.IsUsedTrucksFilterApplied && !App.IsFuelFilterApplied && !App.IsServiceFilter)
            {
                geolocationlist = rentalFilter.FilterRentalAndUVSLocations(locationDatabaseMethods);
            }
            else if (App.IsUsedTrucksFilterApplied && App.IsServiceFilter && !App.IsRentalFilterApplied && !App.IsFuelFilterApplied)
            {
                geolocationlist = usedVehiclesSalesFilter.FilterUVSAndServiceLocations(locationDatabaseMethods);
            }
            else if (App.IsUsedTrucksFilterApplied && App.IsFuelFilterApplied && !App.IsServiceFilter && !App.IsRentalFilterApplied)
            {
                geolocationlist = usedVehiclesSalesFilter.FilterUVSAndFuelLocations(locationDatabaseMethods);
            }
            else if (App.IsServiceFilter && App.IsFuelFilterApplied && App.IsRentalFilterApplied && !App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = rentalFilter.FilterRentalAndServiceAndFuelLocations(locationDatabaseMethods);
            }
            else if (App.IsFuelFilterApplied && App.IsRentalFilterApplied && App.IsUsedTrucksFilterApplied && !App.IsServiceFilter)
            {
                geolocationlist = rentalFilter.FilterRentalAndFuelAndUVSLocations(locationDatabaseMethods);
            }
            else if (App.IsServiceFilter && App.IsRentalFilterApplied && App.IsUsedTrucksFilterApplied && !App.IsFuelFilterApplied)
            {
                geolocationlist = rentalFilter.FilterRentalAndServiceAndUVSLocations(locationDatabaseMethods);
            }
            else if (App.IsServiceFilter && App.IsFuelFilterApplied && App.IsUsedTrucksFilterApplied && !App.IsRentalFilterApplied)
            {
                geolocationlist = usedVehiclesSalesFilter.FilterUVSAndFuelAndServiceLocations(locationDatabaseMethods);
            }
            else if (App.IsServiceFilter && App.IsFuelFilterApplied && App.IsRentalFilterApplied && App.IsUsedTrucksFilterApplied)
            {
                geolocationlist = rentalFilter.FilterRentalAndFuelAndServiceAndUVSLocations(locationDatabaseMethods);
            }


            if (ViewModelLocator.AnalyticsService != null)
            {
                SendAnalyticsDataForLocationFilter();
            }

            return geolocationlist;
        }
        /// <summary>
        /// This method is for tracking analytics data for filters logic.
        /// </summary>
        public void SendAnalyticsDataForLocationFilter()
        {
            // Sends one summary event when any filter is on, then one event for each active
            // filter. For example, rental plus fuel sends three events.
            if (App.IsRentalFilterApplied || App.IsServiceFilter || App.IsFuelFilterApplied
                || App.IsUsedTrucksFilterApplied)
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "Search_WithFilters");
            if (App.IsRentalFilterApplied)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Filter", "Filter_Rental");
            }
            if (App.IsServiceFilter)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Filter", "Filter_Service");
            }
            if (App.IsFuelFilterApplied)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Filter", "Filter_Fuel");
            }
            if (App.IsUsedTrucksFilterApplied)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Filter", "Filter_UsedTrucks");
            }
        }
        #endregion

        #region Used For UI Elements
        [ExcludeFromCodeCoverage]
        public void SearchLocation_TextChanged(object sender, TextChangedEventArgs e)
        {
            // A non-blank entry swaps the search icon for the clear icon, which makes
            // CurrentLocationTapped clear the text. Blank or whitespace-only text restores the
            // search icon.
            if (!string.IsNullOrEmpty(Model.SearchText.Trim()) && Model.CurrentLocationImage == "SearchLocation.png")
            {
                Model.CurrentLocationImage = "CrossIcon.png";

            }
            else if (string.IsNullOrEmpty(Model.SearchText.Trim()))
            {
                Model.CurrentLocationImage = "SearchLocation.png";
            }

        }

        #endregion
        public void SkipLoginOverlay()
        {
                // App.IsLoadLocationSearch is set by Initialize and cleared by NavigateLogin, so
                // skipping login loads the map only if it has not been loaded yet.
                if (!App.IsLoadLocationSearch)
                    Initialize();
        }

        #region GetEdvirMenuText
        /// <summary>
        /// This will show edvir menu text base on current location.If in geo location.
        /// </summary>
        public string eDVIRMenuText
        {
            get
            {
                // Chooses the check-in menu text whenever App.CheckInLocation holds a location
                // code; it reads that object directly, so it must not be null.
                return string.IsNullOrEmpty(App.CheckInLocation.LocationCode) ? ResourceFile.eDVIR : ResourceFile.CheckinOrEdvir;
            }
        }
        #endregion

        #region For Checkin Available
        /// <summary>
        /// This property is used for check checkin location service is avaliable or not.
        /// If it is available then the ryderfuel icon is hidden.
        /// </summary>
        public bool IsCheckinAvailable
        {
            get
            {
                return isCheckinAvailable;
            }
            set
            {
                // The setter can hide the fuel icon but shows it whenever check-in is unavailable.
                // SetAndUpadateFuelInfo later applies the full visibility rule, and in
                // FetchMapData it runs after this setter.
                isCheckinAvailable = value;
                if (Model != null)
                    Model.IsAlrarelFuelIconVisible = !IsCheckinAvailable;
                RaisePropertyChanged(nameof(IsCheckinAvailable));
            }
        }
        #endregion
    }
}
