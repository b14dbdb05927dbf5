/*
 * Backs a location details page with four tabs: fuel, rental, used trucks and service. Prepare, or
 * a finished login, calls LocationInformation, which loads the location's coordinates and its
 * shop, fuel, rental and used-vehicle records from the local database, fills the Model, and lets
 * UIFormation pick the tab that starts selected. The tab handlers track the selected tab in
 * iconValue, swap icon images between red and white, reload the hours list and set ButtonText, and
 * ButtonClicked chooses its action by that text. Static App fields carry state across pages, such
 * as LocationCode, Locationid, IsSchduleService and UsedVehicleSalesSummary. SetNavigatePage must
 * be called before any handler that reads navigation.NavigationStack.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.APIHelper;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.ZalvoLix;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.Utils;
using ZenleFen.Views;
using ZalvoLix.Location.Interfaces;
using Xamarin.Essentials;
using Xamarin.Forms;
using Connectivity = ZenleFen.Utils.Connectivity;
using ResourceFile = ZenleFen.Resources.ResourceFile;
using UsedVehicleSales = ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales;
using GeoLocation = ZenleFen.Models.GeoLocation;
namespace ZenleFen.ViewModels
{
    /// <summary>
    /// View model for the location details page; Model holds all bound state and the handlers below
    /// only change Model properties or navigate.
    /// </summary>
    public class LocationDetailsViewModel : BaseViewModel<LocationDetailsModel>
    {
        /// <summary>
        /// Read once in the constructor and refreshed only by CustomFuelButton; LoginSucess and
        /// ImageButtonClicked fetch their own local copies and leave this field unchanged.
        /// </summary>
        private UserInformation userInformation;
        public IManageUserService loginValidationService;
        INavigation navigation;
        IUserDatabaseMethods userDatabaseMethods;
        ILocationDatabaseMethods locationDatabaseMethods;
        private readonly IUsedVehicleApi _usedVehicle;
        /// <summary>
        /// Receives the result of the GPS access dialog shown by GetDirectionsButtonClicked; wired
        /// to OnOkActionResult in the constructor.
        /// </summary>
        private Action<bool> onOkAction;
        /// <summary>
        /// Receives the result of the browse-all-inventory confirmation in ButtonClicked; wired to
        /// OnYesActionResult.
        /// </summary>
        private Action<bool> OnYesAction;
        private IDialog dialog;
        /// <summary>
        /// Replaced by LocationInformation; its LocationCode is the key used to find this
        /// location's entry in App.UsedVehicleSalesSummary.
        /// </summary>
        CoordinatesInformation _coordinatesInformation;
        private List<UsedVehicleSales> _usedVehicleResult;
        public UsedVehicleSales SelectedUsedUsedVehicleSalesUsedVehicleSales;
        NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        public IMvxNavigationService NavigationService;
        public IMvxLogProvider LogProvider;
        private IMvxCommand fuelIconCommand;
        private IMvxCommand rentalIconCommand;
        private IMvxCommand serviceIconCommand;
        private IMvxCommand usedTruckIconCommand;
        private IMvxCommand phoneNumberCommand;
        private IMvxCommand phoneButtonCommand;
        private IMvxCommand truckNumberCommand;
        private IMvxCommand deleteCommand;
        private IMvxCommand buttonCommand;
        private IMvxCommand getdirectionsButtonCommand;
        private IMvxCommand callUsCommand;
        /// <summary>
        /// Selected tab: 1 fuel, 2 rental, 3 used truck, 4 service. It starts at 0, and UIFormation
        /// sets it, unless no tab icon is visible.
        /// </summary>
        public int iconValue { get; set; }

        [ExcludeFromCodeCoverage]
        public LocationDetailsViewModel(IDialog dialog,IManageUserService loginValidationService,IUserDatabaseMethods userDatabaseMethods,
            ILocationDatabaseMethods locationDatabaseMethods,
            IUsedVehicleApi usedVehicle,
            IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.loginValidationService = loginValidationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.locationDatabaseMethods = locationDatabaseMethods;
            this.LogProvider = logProvider;
            this.NavigationService = navigationService;
            _coordinatesInformation = new CoordinatesInformation();
            _usedVehicle = usedVehicle;
            // Both dialog callbacks are bound once here, so every Confirm call passes the same
            // delegate instance.
            onOkAction += OnOkActionResult;
            OnYesAction += OnYesActionResult;
            // Fetched at construction, before any login on this page; CustomFuelButton later reads
            // it again so the fuel tab reflects a user who has since signed in.
            userInformation = loginValidationService.GetUserInfo(userDatabaseMethods);
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
            // ReloadFromBundle raises OnLoginAction when the bundle reports "Authenticated", so a
            // login started from this page ends in LoginSucess.
            base.OnLoginAction += LoginSucess;
        }
        /// <summary>
        /// Each command is created on first read and cached through the ??= pattern, so bindings
        /// always receive the same instance.
        /// </summary>
        public IMvxCommand FuelIconCommand
        {
            get { return fuelIconCommand = fuelIconCommand ?? new MvxCommand(FuelIconClicked); }
        }
        public IMvxCommand RentalIconCommand
        {
            get { return rentalIconCommand = rentalIconCommand ?? new MvxCommand(RentalIconClicked); }
        }
        public IMvxCommand ServiceIconCommand
        {
            get { return serviceIconCommand = serviceIconCommand ?? new MvxCommand(ServiceIconClicked); }
        }
        public IMvxCommand UsedTruckIconCommand
        {
            get { return usedTruckIconCommand = usedTruckIconCommand ?? new MvxCommand(UsedTruckIconClicked); }
        }
        public IMvxCommand PhoneNumberCommand
        {
            get { return phoneNumberCommand = phoneNumberCommand ?? new MvxCommand(PhoneNumberClicked); }
        }
        public IMvxCommand PhoneButtonCommand
        {
            get { return phoneButtonCommand = phoneButtonCommand ?? new MvxCommand(PhoneButtonClicked); }
        }
        public IMvxCommand TruckNumberCommand
        {
            get { return truckNumberCommand = truckNumberCommand ?? new MvxCommand(TruckNumberClicked); }
        }

        public IMvxCommand DeleteCommand
        {
            get { return deleteCommand = deleteCommand ?? new MvxCommand(DeleteClicked); }
        }
        public IMvxCommand ButtonCommand
        {
            get { return buttonCommand = buttonCommand ?? new MvxCommand(ButtonClicked); }
        }

        public IMvxCommand GetDirectionsButtonCommand
        {
            get { return getdirectionsButtonCommand = getdirectionsButtonCommand ?? new MvxCommand(GetDirectionsButtonClicked); }
        }
        public IMvxCommand CallUsCommand
        {
            get { return callUsCommand = callUsCommand ?? new MvxCommand(CallUsClicked); }
        }


        string locationid;

        /// <summary>
        /// Stores the model, then loads the location only when Xamarin.Forms has an Application
        /// instance; without one the model is only stored. Being async void, navigation does not
        /// wait for the load to finish.
        /// </summary>
        public override async void Prepare(LocationDetailsModel model)
        {
            this.Model = model;
            if (!string.IsNullOrEmpty(Model.LocationId.ToString()) && Xamarin.Forms.Application.Current != null)
                await LocationInformation();

        }
        /// <summary>
        /// Checks the bundle values in a fixed priority: "Login" shows the overlay, "Authenticated"
        /// hides it and runs the login callback, and "SkipLogin" only hides it. A bundle with none
        /// of these leaves the overlay as it was. The base call comes last in every case.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            ICollection<string> states = state.Data.Values;

            if (states.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }

            else if (states.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();


            }
            else if (states.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }



            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Names the four location services that the tabs mirror; the tab logic itself uses the
        /// numeric iconValue codes.
        /// </summary>
        private enum LocationType
        {
            Fuel,
            Rental,
            UsedVehicleSales,
            Service
        }

        /// <summary>
        /// Runs after login. When the login began from the service button (App.IsSchduleService)
        /// and the user has a lessee, it goes on to schedule service. It then reloads the location
        /// so that user-dependent fields such as fuel price visibility are computed again, and it
        /// sets IsLoginInthisPage so that DeleteClicked later goes to location search instead of
        /// closing the page.
        /// </summary>
        async void LoginSucess()
        {
            try
            {
                if (App.IsSchduleService)
                {
                    // Swaps the injected service for a new ManageUserService and reads the user
                    // again, so the lessee check sees the account that just signed in.
                    loginValidationService = new ManageUserService();
                    var userInformation = loginValidationService.GetUserInfo(userDatabaseMethods);

                    if (userInformation.HasLessee)
                    {
                        // In the demo environment the selected service location is also stored on
                        // App as a DomicileLocation built from Geolocations.
                        if (userDatabaseMethods.CheckEnvironment())
                        {
                            // Undoes the display formatting from LocationInformation, where City
                            // gets a trailing comma and State holds "State,Zip". For example, City
                            // "Austin," becomes "Austin" and State "TX,78701" becomes "TX". Zip is
                            // only trimmed.
                            var loc = new DomicileLocation() { LocationCode = App.LocationCode, LocationName = Model.Geolocations.LocationName, Street2 = Model.Geolocations.Street2, City = Model.Geolocations.City.Contains(",") ? Model.Geolocations.City.TrimEnd(',') : Model.Geolocations.City, State = Model.Geolocations.State.Contains(",") ? Model.Geolocations.State.Split(',')[0] : Model.Geolocations.State, Zip = Model.Geolocations.Zip.Trim(), PhoneNumber = Model.PrimaryPhoneNumber };
                            App.selectedServiceLocation_Demo = loc;
                        }

                        navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                    }

                }
                if (!string.IsNullOrEmpty(Model.LocationId.ToString()))
                    await LocationInformation();
                Model.IsLoginInthisPage = true;

            }
            catch (Exception ex)
            {
                // Any failure, including a null Geolocations field in the demo branch, is reported
                // and then shown as a generic internal-error alert.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
        }

        #region ICommand Framework Members
        public IMvxCommand<string> UsedVehicleRepeaterComand { get; set; }
        [ExcludeFromCodeCoverage]
        private async void ButtonClicked()
        {
            if (Model.ButtonText == ResourceFile.LoginButtonText)
            {
                // These static values let LoginSucess continue to schedule service once the
                // overlay login completes.
                App.IsSchduleService = true;
                App.Locationid = Model.LocationId;
                // The analytics label depends on the active tab; only the fuel (1) and service (4)
                // tabs log an event here.
                if (iconValue == 1)
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromLocationFuel", 1);
                else if (iconValue == 4)
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromLocationService", 1);
                NavigateToLoginPage();
            }
            else if (Model.ButtonText == ResourceFile.RentalButtonText)
            {
                Model.ShowBusyIndicator = true;
                var tempTransactionId = string.Empty;

                // Determine which environment has been set
                var environment = (CurrentEnvironment)Convert.ToInt32(ResourceFile.CurrentEnvironment);
                var userInfo = userDatabaseMethods.GetUserInfo();
                // The saved transaction id is passed on only when it exists and the user's Rental
                // flag is "1"; otherwise the URL is built with an empty id.
                if (!string.IsNullOrEmpty(userInfo?.transactionId) && userInfo.Rental == "1")
                {
                    tempTransactionId = userInfo.transactionId;
                }

                // Get the correct Rental URL based on the environment setting               
                var rentalUri = new Uri(CommonExtentions.GetCorrectReservationUrlWithLocationCode(environment, tempTransactionId, App.LocationCode));

                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationDetails", "Location_LocationDetails_Action_Rent", 1);
                ViewModelLocator.AnalyticsService.TrackEventInformation("Rental", "Rental_Initiate", "Rental_Initiate_FromLocationDetails", 1);
                // Compares the type of the top page so a second tap does not push
                // RentalOnlineRegistration twice. This needs a non-empty stack from
                // SetNavigatePage.
                if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(RentalOnlineRegistration))
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationService.Navigate<RentalOnlineRegistrationViewModel, RentalOnlineRegistrationModel>(new RentalOnlineRegistrationModel() { RentalUri = rentalUri });
                        Model.ShowBusyIndicator = false;
                    });
                }
                // Clears the indicator right away, because navigation is queued on the main
                // thread; the queued lambda clears it again after navigating.
                Model.ShowBusyIndicator = false;


            }
            else if (Model.ButtonText == ResourceFile.UsedTruckButtonText)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "UVS_Initiate", "UVS_Initiate_FromLocationDetails", 1);

                // All items are first deselected, then the loop with break marks only the first
                // item as selected and browse-all. With three summaries, only the first gets
                // IsSelected true.
                var vehicles = Model.UsedVehicle;
                if (vehicles != null)
                {
                    foreach (var v in vehicles)
                        v.IsSelected = false;

                    foreach (var v in vehicles)
                    {
                        v.IsSelected = true;
                        v.IsBrowsAll = true;
                        break;
                    }
                }
                // Skips navigation and analytics when UsedVehicleTypeDetails is already the top
                // page.
                if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(UsedVehicleTypeDetails))
                {
                    // FirstOrDefault gives null when no summary matches this location code, and
                    // that case, like an unloaded summary, goes to the browse-all confirmation.
                    if (App.UsedVehicleSalesSummary?.Where(c => c.LocationCode == _coordinatesInformation.LocationCode).ToList().FirstOrDefault()?.HasVehiclesForSale == true)
                        await NavigationService.Navigate<UsedVehicleTypeDetailsViewModel, UsedVehicleTypeDetailsModel>(new UsedVehicleTypeDetailsModel() { SelectedUsedVehicle = vehicles });
                    else
                        dialog.Confirm(ResourceFile.USVBrowseAllInventoryConfirmation, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, OnYesAction);
                    // Logged once per tap in both branches, whether it navigated or asked for
                    // confirmation.
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationDetails", "Location_LocationDetails_Action_UVSInventory", 1);
                }

            }
            else if (Model.ButtonText == ResourceFile.LoginFuelButtonText)
            {
                
                    // Unlike the LoginButtonText branch, this one leaves App.IsSchduleService
                    // unchanged, so after login LoginSucess goes to schedule service only if an
                    // earlier tap set the flag.
                    App.Locationid = Model.LocationId;
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromLocationFuel", 1);
                    NavigateToLoginPage();
                

            }
            else if (Model.ButtonText == ResourceFile.ScheduleServiceLoginText)
            {
                // The schedule-service button shares its logic with ImageButtonClicked, which acts
                // only while the service hours list is shown.
                ImageButtonClicked();
            }

        }
        #endregion
        /// <summary>
        /// Handles the browse-all confirmation; a "no" does nothing. On "yes" it loads inventory
        /// for every location and opens the vehicle type page with the first item preselected, as
        /// in ButtonClicked.
        /// </summary>
        public async void OnYesActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                try
                {
                    // Turns off the master-detail swipe gesture while loading; it is turned back
                    // on after the connected or offline branch completes.
                    EnableMasterDetailPageGesture(false);
                    if (Connectivity.IsConnected)
                    {
                        Model.ShowBusyIndicator = true;
                        List<UsedVehicleSales> result;
                        // The demo environment reads local demo data; otherwise the API is called
                        // with an empty location name to fetch the summary for all locations.
                        if (userDatabaseMethods.CheckEnvironment())
                            result = Model.DemoUsedVehicleDatabaseMethods.GetVehicleByLocationName();
                        else
                        {
                            // Get the UVS categories
                            result = await _usedVehicle.GetVehicleByLocationName(string.Empty);
                        }
                        // Set even when the result is null, marking that an all-locations load was
                        // attempted.
                        App.IsUVSAllLocationLoaded = true;
                        if (result != null)
                        {
                            foreach (var v in result)
                                v.IsSelected = false;

                            foreach (var v in result)
                            {
                                v.IsSelected = true;
                                v.IsBrowsAll = true;
                                break;
                            }
                        }
                        Model.ShowBusyIndicator = false;
                        // Navigates only when the vehicle type page is not already on top; a null
                        // result is still passed as SelectedUsedVehicle.
                        if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(UsedVehicleTypeDetails))
                            await NavigationService.Navigate<UsedVehicleTypeDetailsViewModel, UsedVehicleTypeDetailsModel>(new UsedVehicleTypeDetailsModel() { SelectedUsedVehicle = result });

                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        // The network alert is not awaited, so the method continues at once.
                        Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    }
                    EnableMasterDetailPageGesture(true);
                }
                catch
                {
                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                finally
                {
                    Model.ShowBusyIndicator = false;
                }
            }
        }
        /// <summary>
        /// Only shows the login overlay; completion comes back through ReloadFromBundle, which then
        /// invokes LoginSucess.
        /// </summary>
        public void NavigateToLoginPage()
        {
            IsLoginOverLayVisible = true;
        }

        #region Click Event Functionality
        [ExcludeFromCodeCoverage]
        private void TruckNumberClicked()
        {
            // Prospects and customers log under separate analytics categories; a customer with
            // neither a lessee nor a rental account logs nothing, yet still gets the call.
            if (!userInformation.IsCustomer)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Prospect_Service", "Marketing_Service_LocationDetails", 1);
            }
            else
            {
                if (userInformation.HasLessee || userInformation.IsRentalCustomer)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Customer_Service", "Marketing_Service_LocationDetails", 1);
                }
            }
            // Builds a tel: URI from the resource number and does not await the launch; a null
            // number gives a bare "tel:" URI.
            Launcher.TryOpenAsync(new System.Uri("tel:" + ResourceFile.TruckNumber?.Trim()));
        }

        /// <summary>
        /// Same analytics split as TruckNumberClicked but under the fuel categories, then dials the
        /// fuel-rates number from resources.
        /// </summary>
        private void CallUsClicked()
        {
            if (!userInformation.IsCustomer)
            {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Prospect_Fuel", "Marketing_Fuel_LocationDetails", 1);
            }
            else
            {
                if (userInformation.HasLessee || userInformation.IsRentalCustomer)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Marketing", "Marketing_Customer_Fuel", "Marketing_Fuel_LocationDetails", 1);
                }
            }
            Launcher.TryOpenAsync(new System.Uri("tel:" + ResourceFile.FuelRatesCallNumber));
        }


        [ExcludeFromCodeCoverage]
        private void OnOkActionResult(bool isConfirm)
        {
            if (isConfirm == false)
            {
                ((ILocationService)Xamarin.Forms.DependencyService.Get<ILocationService>()).OpenGPSSettings();
            }
        }
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        [ExcludeFromCodeCoverage]
        void GetDirectionsButtonClicked()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    var location = ((ILocationService)Xamarin.Forms.DependencyService.Get<ILocationService>()).IsGpsEnabled();
                    Model.IsLocationOn = location;
                    if (Model.IsLocationOn == true)
                    {
                        System.Uri uri = null;
                        var geolocation = Model.Geolocations;
                        if (geolocation != null)
                        {
                            // Worked example: Street2 "12 Main St", City "Austin,", State
                            // "TX,78701" gives "12 main st+austin,+tx,78701", then "12 main
                            // st+austin++tx+78701", then "12+main+st+austin++tx+78701". The zip
                            // comes in through State.
                            var companyLocation = geolocation.Street2.ToLower() + "+" + geolocation.City.ToLower() + "+" + geolocation.State.ToLower();
                            companyLocation = companyLocation.Trim().Replace(",", "+");
                            companyLocation = companyLocation.Replace(" ", "+").Trim();
                            // Android opens directions without a known current position. Other
                            // platforms need nonzero App.CurrentLocationLatitudes and
                            // App.CurrentLocationLongtudes, so a coordinate of exactly 0 is
                            // treated as unknown and leads to the GPS prompt.
                            if (Device.RuntimePlatform == "Android")
                            {
                                // company location
                                uri = new System.Uri(ResourceFile.GoogleMapDirectionURLAndroid + companyLocation);
                                Launcher.TryOpenAsync(uri);
                            }
                            else if (App.CurrentLocationLatitudes != 0 && App.CurrentLocationLongtudes != 0)
                            {
                                uri = new System.Uri(ResourceFile.GoogleMapDirectionSourceURLiOS + companyLocation);
                                Launcher.TryOpenAsync(uri);
                            }
                            else
                            {
                                dialog.Confirm(ResourceFile.GPSAccessRequestText, ResourceFile.AlertHeader, ResourceFile.AlertCancelText, ResourceFile.AlertOkText, onOkAction);

                            }
                        }
                    }
                    else
                    {
                        dialog.Confirm(ResourceFile.GPSAccessRequestText, ResourceFile.AlertHeader, ResourceFile.AlertCancelText, ResourceFile.AlertOkText, onOkAction);
                    }
                }
                else
                {
                    dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                // Logged on every path that does not throw, including offline and GPS-off.
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationDetails", "Location_LocationDetails_Action_MapDirections", 1);
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        [ExcludeFromCodeCoverage]
        private void ImageButtonClicked()
        {
            loginValidationService = new ManageUserService();
            var userInformation = loginValidationService.GetUserInfo(userDatabaseMethods);
            if (userInformation.HasLessee && Model.ListViewTitle == ResourceFile.ServiceHoursText)
            {
                if (userDatabaseMethods.CheckEnvironment())
                {
                    var loc = new DomicileLocation() { LocationCode = App.LocationCode, LocationName = Model.Geolocations.LocationName, Street2 = Model.Geolocations.Street2, City = Model.Geolocations.City.Contains(",") ? Model.Geolocations.City.TrimEnd(',') : Model.Geolocations.City, State = Model.Geolocations.State.Contains(",") ? Model.Geolocations.State.Split(',')[0] : Model.Geolocations.State, Zip = Model.Geolocations.Zip.Trim(), PhoneNumber = Model.PrimaryPhoneNumber };
                    App.selectedServiceLocation_Demo = loc;
                }
                var pageStack = navigation.NavigationStack;
                // Skips navigation when ScheduleService is already on top; exceptions thrown while
                // starting analytics or navigation are discarded.
                if (pageStack[pageStack.Count - 1].GetType() != typeof(ScheduleService))
                {
                    try
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationDetails", "Location_LocationDetails_Action_ScheduleService", 1);
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Service_Initiate", "Service_Initiate_LocationDetails", 1);
                        NavigationService.Navigate<UnitDetailsViewModel>();
                    }
                    catch (System.Exception) { }
                }
            }
            else if (Model.ListViewTitle == ResourceFile.ServiceHoursText)
            {
                Launcher.TryOpenAsync(new Uri(ResourceFile.ScheduleServiceURL));
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationDetails", "Location_LocationDetails_Action_ScheduleService", 1);
            }
        }
        [ExcludeFromCodeCoverage]
        private void PhoneButtonClicked()
        {
            try
            {
                Launcher.TryOpenAsync(new System.Uri("tel:" + Model.PrimaryPhoneNumber?.Trim()));
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationDetails", "Location_LocationDetails_Action_Call", 1);
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        [ExcludeFromCodeCoverage]
        private void DeleteClicked()
        {
            try
            {

                if (Model.IsLoginInthisPage)
                    NavigateLocationSearch();
                else
                    NavigationService.Close(this);
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }
        [ExcludeFromCodeCoverage]
        private void NavigateLocationSearch()
        {
            if (Xamarin.Forms.Application.Current != null)
            {
                NavigationService.Navigate<LocationSearchViewModel>();
                (((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage)).IsPresented = false;
            }

        }

        [ExcludeFromCodeCoverage]
        private void PhoneNumberClicked()
        {
            Launcher.TryOpenAsync(new System.Uri("tel:" + Model.RespectiveMobileNumber?.Trim()));
            ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationDetails", "Location_LocationDetails_Action_Call", 1);

        }

        [ExcludeFromCodeCoverage]
        private void FuelIconClicked()
        {
            Model.RespectiveMobileNumber = Model.LocationShop.Phone;
            Model.IsPhoneVisible = Model.PrimaryPhoneNumber != Model.RespectiveMobileNumber;
            Model.IsUsedVehicleVisible = false;
            Model.IsButtonVisible = false;
            Model.IsTextVisible = false;
            GetDataForListView(Model.LocationShop.HoursOfOperation);
            Model.ListViewTitle = ResourceFile.FuelHoursText;
            CustomFuelButton();
            // Re-tapping the active tab refreshes data but leaves images alone. Otherwise the
            // previous tab's icon turns white, this one turns red, and iconValue changes to 1.
            if (iconValue != 1)
            {
                if (iconValue == 2)
                    Model.RentalImage = ImageSource.FromFile("LocationRentalWhite.png");
                if (iconValue == 3)
                    Model.TruckImage = ImageSource.FromFile("LocationTrucksWhite.png");
                if (iconValue == 4)
                    Model.ServiceImage = ImageSource.FromFile("LocationServiceWhite.png");
                Model.FuelImage = ImageSource.FromFile("LocationFuelRed.png");

                iconValue = 1;
            }
        }

        [ExcludeFromCodeCoverage]
        private void RentalIconClicked()
        {
            // Convert.ToString turns a null phone into "", which still differs from a non-empty
            // primary number and so shows the phone row.
            Model.RespectiveMobileNumber = Convert.ToString(Model.LocationRental.Phone);
            Model.IsPhoneVisible = Model.PrimaryPhoneNumber != Model.RespectiveMobileNumber;
            Model.IsTextFuelVisible = Model.IsUsedVehicleVisible = false;
            Model.IsButtonVisible = true;
            Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
            Model.ButtonText = ResourceFile.RentalButtonText;
            Model.IsTextVisible = false;
            GetDataForListView(Model.LocationRental.HoursOfOperation);
            Model.ListViewTitle = ResourceFile.RentalHoursText;
            if (iconValue != 2)
            {
                if (iconValue == 1)
                    Model.FuelImage = ImageSource.FromFile("LocationFuelWhite.png");
                if (iconValue == 3)
                    Model.TruckImage = ImageSource.FromFile("LocationTrucksWhite.png");
                if (iconValue == 4)
                    Model.ServiceImage = ImageSource.FromFile("LocationServiceWhite.png");
                Model.RentalImage = ImageSource.FromFile("LocationRentalRed.png");
                iconValue = 2;
            }
        }


        [ExcludeFromCodeCoverage]
        private void ServiceIconClicked()
        {
            // Service tab; CustomScheduleButton decides the button and text from the cached user.
            Model.RespectiveMobileNumber = Convert.ToString(Model.LocationShop.Phone);
            Model.IsPhoneVisible = Model.PrimaryPhoneNumber != Model.RespectiveMobileNumber;
            Model.IsUsedVehicleVisible = Model.IsTextFuelVisible = false;
            GetDataForListView(Model.LocationShop.HoursOfOperation);
            Model.ListViewTitle = ResourceFile.ServiceHoursText;
            CustomScheduleButton();
            if (iconValue != 4)
            {
                if (iconValue == 1)
                    Model.FuelImage = ImageSource.FromFile("LocationFuelWhite.png");
                if (iconValue == 2)
                    Model.RentalImage = ImageSource.FromFile("LocationRentalWhite.png");
                if (iconValue == 3)
                    Model.TruckImage = ImageSource.FromFile("LocationTrucksWhite.png");
                Model.ServiceImage = ImageSource.FromFile("LocationServiceRed.png");
                iconValue = 4;
            }
        }

        [ExcludeFromCodeCoverage]
        private void UsedTruckIconClicked()
        {
            // Used-truck tab; unlike UIFormation, it shows the button here even when
            // Model.UsedVehicle is empty.
            Model.RespectiveMobileNumber = Convert.ToString(Model.LocationUsedVehicleSale.Phone);
            Model.IsPhoneVisible = Model.PrimaryPhoneNumber != Model.RespectiveMobileNumber;
            Model.IsButtonVisible = true;
            Model.IsTextFuelVisible = Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
            Model.IsUsedVehicleVisible = true;
            Model.ButtonText = ResourceFile.UsedTruckButtonText;
            Model.IsTextVisible = false;
            GetDataForListView(Convert.ToString(Model.LocationUsedVehicleSale.HoursOfOperation));
            Model.ListViewTitle = ResourceFile.UsedVehicleHoursText;
            if (iconValue != 3)
            {
                if (iconValue == 1)
                    Model.FuelImage = ImageSource.FromFile("LocationFuelWhite.png");
                if (iconValue == 2)
                    Model.RentalImage = ImageSource.FromFile("LocationRentalWhite.png");
                if (iconValue == 4)
                    Model.ServiceImage = ImageSource.FromFile("LocationServiceWhite.png");
                Model.TruckImage = ImageSource.FromFile("LocationTrucksRed.png");
                iconValue = 3;
            }
        }
        #endregion
        #region Generating Week Days and Timings functionality & Getting Details
        /// <summary>
        /// Parses "Day:hours|Day:hours" into WeekTimings, splitting each segment only at its first
        /// colon. "Mon:8:00-17:00|Tue:Closed" gives Mon with "8:00-17:00" and Tue with "Closed",
        /// with ids auDayGrp1, auHrsGrp1 and auDayGrp2, auHrsGrp2.
        /// </summary>
        public void GetDataForListView(string data)
        {
            try
            {
                var weekTimingsList = new List<WeekTimings>();
                // Null or empty data leaves the previous WeekTimingsList in place, so the last
                // tab's hours stay shown.
                if (!string.IsNullOrEmpty(data))
                {
                    var weekdaytimingsarray = data.Split('|');
                    int counter = 0;
                    foreach (var weekdaytime in weekdaytimingsarray)
                    {
                        var day = weekdaytime.Split(new[] { ':' }, 2);
                        counter++;
                        // A segment without a colon gives a one-element array, so day[1] throws;
                        // the catch shows an alert and the list is not replaced.
                        if (day != null && day.Length > 0)
                            weekTimingsList.Add(new WeekTimings()
                            {
                                WeekDayName = day[0],
                                OpenTimings = day[1],
                                ListDayAutomationId = $"auDayGrp{counter}",
                                ListTimeAutomationId = $"auHrsGrp{counter}"
                            });
                    }
                    Model.WeekTimingsList = new ObservableCollection<WeekTimings>(weekTimingsList);
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Removes text up to and including the first colon, then splits on '|'. "Mon:8-5|Tue:9-4"
        /// gives ["8-5", "Tue:9-4"]. With no colon, IndexOf returns -1 and nothing is removed. Null
        /// or empty input returns null.
        /// </summary>
        public string[] GetDayTimings(string weekdayTimings)
        {
            if (!string.IsNullOrEmpty(weekdayTimings))
            {
                var weekdayName = weekdayTimings.Remove(0, weekdayTimings.IndexOf(':') + 1);
                string[] timings = weekdayName.Split('|');
                return timings;
            }
            else
                return null;
        }

        [ExcludeFromCodeCoverage]
        public Command CallFunction
        {

            get
            {
                return new Command(async () => await Launcher.TryOpenAsync(new System.Uri("tel:" + Model.Phone?.Trim())));
            }
        }

        /// <summary>
        /// Clears IsSelected and IsBrowsAll on every item, then selects each item whose Type
        /// matches itemSelected.Type, ignoring case, so duplicate types all get selected. It
        /// returns the same list instance and needs UsedVehicle and each Type to be non-null.
        /// </summary>
        public List<UsedVehicleSales> GetCurrentUsedVehicleSalesSearchResults(UsedVehicleSales itemSelected)
        {
            foreach (var v in Model.UsedVehicle)
            {
                v.IsSelected = false;
                v.IsBrowsAll = false;
            }
            foreach (var v in Model.UsedVehicle)
            {
                if (!v.Type.ToLower().Equals(itemSelected.Type.ToLower()))
                {
                }
                else v.IsSelected = true;
            }
            return Model.UsedVehicle;
        }

        /// <summary>
        /// Contains no await and completes synchronously. A null summary leaves Model.UsedVehicle
        /// unchanged; no entry for this LocationCode sets it to null.
        /// </summary>
        public async Task LoadUsedVehiclesForRegion()
        {
            if (App.UsedVehicleSalesSummary == null)
                return;
            Model.UsedVehicle = App.UsedVehicleSalesSummary.Where(c => c.LocationCode == _coordinatesInformation.LocationCode).ToList().FirstOrDefault()?.SalesSummary;
        }
        #endregion
        #region SQLIteQuery

        [ExcludeFromCodeCoverage]
        public async Task LocationInformation()
        {
            string locationId = Model.LocationId.ToString();
            LocationSearchService geoLocation = new LocationSearchService();
            List<CoordinatesInformation> locations = geoLocation.GetAllLocations();
            _coordinatesInformation = new CoordinatesInformation();
            _coordinatesInformation = geoLocation.GetLocationDetails(locations, Convert.ToInt32(locationId));
            Model.LocationFuel = GetLocationFuelDetails(Convert.ToInt32(locationId));
            Model.LocationShop = GetLocationShopDetails(Convert.ToInt32(locationId));
            Model.LocationRental = GetLocationRentalDetails(Convert.ToInt32(locationId));
            Model.LocationUsedVehicleSale = GetLocationUsedVehiclesSalesDetails(Convert.ToInt32(locationId));

            // Icon flags are only turned on here; UIFormation below turns off the ones the shop
            // flags rule out.
            if (_coordinatesInformation != null)
            {
                App.LocationCode = _coordinatesInformation.LocationCode;
                Model.LocationId = _coordinatesInformation.LocationId;
                if (Model.LocationShop != null)
                {
                    Model.IsServiceIconVisible = true;
                    if (Model.LocationShop.FuelServiceOnly || Model.LocationShop.RoadServiceandFuel)
                        Model.IsFuelIconVisible = true;
                }
                if (Model.LocationRental != null)
                    Model.IsRentalIconVisible = true;
                if (Model.LocationUsedVehicleSale != null)
                    Model.IsTruckIconVisible = true;
                Model.LocationName = _coordinatesInformation.LocationName;
                var street = _coordinatesInformation.Street2;
                Model.Street2 = street;
                var address = _coordinatesInformation.City + ", " + _coordinatesInformation.State + " " + _coordinatesInformation.Zip;
                // City gets a trailing comma and State becomes "State,Zip" for display;
                // LoginSucess and ImageButtonClicked strip these back off.
                Model.Geolocations = new GeoLocation
                {
                    LocationName = _coordinatesInformation.LocationName,
                    LocationCode = ResourceFile.LocationCodeText + " " + _coordinatesInformation.LocationCode,
                    Street2 = street,
                    City = _coordinatesInformation.City + ",",
                    State = _coordinatesInformation.State + "," + _coordinatesInformation.Zip,
                    Zip = _coordinatesInformation.Zip,
                    Latitude = _coordinatesInformation.Latitude,
                    Longitude = _coordinatesInformation.Longitude,
                    Address = address,
                    TimeZone = _coordinatesInformation.TimeZone
                };

                // Must run before UIFormation, since CustomFuelButton reads IsDieselStackVisible
                // and IsDEFStackVisible to choose between prices and call-us.
                AddFuelPriceToView(Model.LocationFuel);
                // Loaded before UIFormation because the truck tab's button visibility depends on
                // Model.UsedVehicle.
                if (Model.LocationUsedVehicleSale != null)
                    await LoadUsedVehiclesForRegion();

                UIFormation();
                ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "LocationInfo", "Location_Preview_" + Model.LocationName, 1);
            }
            else
            {
                // An empty GeoLocation keeps Geolocations non-null when the location is not found;
                // its fields stay at their defaults.
                Model.Geolocations = new GeoLocation();
            }

            // Sets PrimaryPhoneNumber after tab setup, so IsPhoneVisible, already computed by any
            // earlier tab handler, is not recomputed here.
            GetLocationPhoneNumber();

            // Shop, rental and used-vehicle records each overwrite Timings, IsVisible and
            // IsStackVisible in that order, so the last non-null record wins. A shop with hours
            // plus a used-vehicle sale without hours ends with IsVisible false.
            if (Model.LocationShop != null)
            {
                Model.Timings = Model.LocationShop.HoursOfOperation;
                if (Model.Timings != null)
                {
                    Model.IsVisible = true;
                    Model.IsStackVisible = false;
                }
                else
                {
                    Model.IsVisible = false;
                    Model.IsStackVisible = true;
                }
            }
            if (Model.LocationRental != null)
            {
                Model.Timings = Model.LocationRental.HoursOfOperation;
                if (Model.Timings != null)
                {
                    Model.IsVisible = true;
                    Model.IsStackVisible = false;
                }
                else
                {
                    Model.IsVisible = false;
                    Model.IsStackVisible = true;
                }
            }
            if (Model.LocationUsedVehicleSale != null)
            {
                Model.Timings = Model.LocationUsedVehicleSale.HoursOfOperation;
                if (Model.Timings != null)
                {
                    Model.IsVisible = true;
                    Model.IsStackVisible = false;
                }
                else
                {
                    Model.IsVisible = false;
                    Model.IsStackVisible = true;
                }
            }
        }
        /// <summary>
        /// Reads Model.LocationFuel. Since &amp;&amp; binds before ||, diesel is hidden when the
        /// price without "$" is "0.00", or when there are no shared accounts and the user scanned a
        /// vehicle; DEF follows the same rule with defUnitPrice == 0. With no fuel record, both
        /// price checks are false, so the stacks stay visible unless the account rule hides them.
        /// </summary>
        public void AddFuelPriceToView(LocationFuel locationFuel)
        {
            Model.DieselPrice = Model.LocationFuel?.displayDieselPrice;
            Model.IsDieselStackVisible = (Model.DieselPrice?.Replace("$", "") == "0.00" || !App.HasSharedAccounts && userInformation != null && userInformation.IsVehicleScanned == true) ? false : true;
            Model.DEFPrice = Model.LocationFuel?.displayDefPrice;
            Model.IsDEFStackVisible = (Model.LocationFuel?.defUnitPrice == 0 || !App.HasSharedAccounts && userInformation != null && userInformation.IsVehicleScanned == true) ? false : true;
        }
        /// <summary>
        /// Prefers the shop phone, then rental, then used-vehicle, then the customer-care resource.
        /// Empty strings are skipped like nulls, and the result is both stored and returned.
        /// </summary>
        public string GetLocationPhoneNumber()
        {
            if (!string.IsNullOrEmpty(Model.LocationShop?.Phone))
                Model.PrimaryPhoneNumber = Model.LocationShop.Phone;
            else if (!string.IsNullOrEmpty(Model.LocationRental?.Phone))
                Model.PrimaryPhoneNumber = Model.LocationRental.Phone;
            else if (!string.IsNullOrEmpty(Model.LocationUsedVehicleSale?.Phone))
                Model.PrimaryPhoneNumber = Model.LocationUsedVehicleSale.Phone;
            else Model.PrimaryPhoneNumber = ResourceFile.AlrarelCustomerCare;
            return Model.PrimaryPhoneNumber;
        }

        /// <summary>
        /// Uses the cached user. No user id: login button plus text. A user without a lessee: text
        /// only. A lessee: schedule-service button. A null user: everything hidden except the text.
        /// </summary>
        public void CustomScheduleButton()
        {
            if (userInformation != null && string.IsNullOrEmpty(userInformation.userId))
            {
                Model.IsTextVisible = true;
                Model.IsButtonVisible = true;
                Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
                Model.ButtonText = ResourceFile.LoginButtonText;
            }
            else if (userInformation != null && !userInformation.HasLessee)
            {
                Model.IsButtonVisible = false;
                Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
                Model.IsTextVisible = true;
            }
            else if (userInformation != null && userInformation.HasLessee)
            {
                Model.IsButtonVisible = true;
                Model.ButtonText = ResourceFile.ScheduleServiceLoginText;
                Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
            }
            else
            {
                Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
                Model.IsButtonVisible = Model.IsTextFuelVisible = false;
                Model.IsTextVisible = true;
            }
        }
        /// <summary>
        /// Reads the user again before deciding. When logged in, it shows call-us when there is no
        /// fuel record or both price stacks are hidden, and prices otherwise. These flags are only
        /// set true here; other tabs reset them.
        /// </summary>
        public void CustomFuelButton()
        {
            userInformation = loginValidationService.GetUserInfo(userDatabaseMethods);
            if (userInformation != null && !string.IsNullOrEmpty(userInformation.userId))
            {
                Model.IsTextVisible = false;
                Model.IsButtonVisible = false;
                Model.IsTextFuelVisible = false;

                if (Model.LocationFuel == null)
                    Model.IsCallUsVisible = true;
                else if (Model.IsDieselStackVisible || Model.IsDEFStackVisible)
                    Model.IsFuelPriceVisible = true;
                else Model.IsCallUsVisible = true;
            }
            else
            {
                Model.IsButtonVisible = true;
                Model.ButtonText = ResourceFile.LoginFuelButtonText;
                Model.IsTextVisible = false;
                Model.IsTextFuelVisible = true;
            }
        }

        [ExcludeFromCodeCoverage]
        private void UIFormation()
        {
            Model.FuelImage = "LocationFuelWhite.png";
            Model.RentalImage = "LocationRentalWhite.png";
            Model.ServiceImage = "LocationServiceWhite.png";
            Model.TruckImage = "LocationTrucksWhite.png";

            if (Model.LocationShop != null)
            {
                if (!Model.LocationShop.FuelServiceOnly && !Model.LocationShop.RoadServiceandFuel)
                {
                    Model.IsFuelIconVisible = false;
                }
                if (!(Model.LocationShop.MaintenanceOnly || Model.LocationShop.RoadServiceandFuel || Model.LocationShop.RoadServiceandFuel))
                {
                    Model.IsServiceIconVisible = false;
                }

            }
            else
            {
                Model.IsFuelIconVisible = false;
                Model.IsServiceIconVisible = false;
            }
            if (Model.LocationRental == null)
            {
                Model.IsRentalIconVisible = false;
            }
            if (Model.LocationUsedVehicleSale == null)
            {
                Model.IsTruckIconVisible = false;
            }
            if (Model.IsFuelIconVisible)
            {
                if (Model.LocationShop != null)
                {
                    GetDataForListView(Model.LocationShop.HoursOfOperation);
                    Model.FuelImage = ImageSource.FromFile("LocationFuelRed.png");
                    Model.ListViewTitle = ResourceFile.FuelHoursText;
                    CustomFuelButton();
                    Model.RespectiveMobileNumber = Model.LocationShop.Phone;
                }
                iconValue = 1;
            }
            else if (Model.IsRentalIconVisible)
            {
                if (Model.LocationRental != null)
                {
                    GetDataForListView(Model.LocationRental.HoursOfOperation);
                    Model.RentalImage = ImageSource.FromFile("LocationRentalRed.png");
                    Model.ListViewTitle = ResourceFile.RentalHoursText;
                    Model.IsButtonVisible = true;
                    Model.IsTextFuelVisible = Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
                    Model.ButtonText = ResourceFile.RentalButtonText;
                    Model.RespectiveMobileNumber = Convert.ToString(Model.LocationRental.Phone);
                }
                iconValue = 2;
            }
            else if (Model.IsTruckIconVisible)
            {
                if (Model.LocationUsedVehicleSale != null)
                {
                    GetDataForListView(Convert.ToString(Model.LocationUsedVehicleSale.HoursOfOperation));
                    Model.TruckImage = ImageSource.FromFile("LocationTrucksRed.png");
                    Model.ListViewTitle = ResourceFile.UsedVehicleHoursText;
                    // Convert.ToBoolean(null) is false, so the button is hidden both when the list
                    // is missing and when it is empty.
                    Model.IsButtonVisible = Convert.ToBoolean(Model.UsedVehicle?.Any());
                    Model.IsTextFuelVisible = Model.IsCallUsVisible = Model.IsFuelPriceVisible = false;
                    Model.ButtonText = ResourceFile.UsedTruckButtonText;
                    Model.RespectiveMobileNumber = Convert.ToString(Model.LocationUsedVehicleSale.Phone);
                }
                Model.IsUsedVehicleVisible = true;
                iconValue = 3;
            }
            else if (Model.IsServiceIconVisible)
            {
                if (Model.LocationShop != null)
                {
                    GetDataForListView(Model.LocationShop.HoursOfOperation);
                    Model.ServiceImage = ImageSource.FromFile("LocationServiceRed.png");
                    Model.ListViewTitle = ResourceFile.ServiceHoursText;
                    CustomScheduleButton();
                    Model.RespectiveMobileNumber = Model.LocationShop.Phone;
                }
                iconValue = 4;
            }
            // LocationInformation relies on this to clear the busy indicator once the tabs are set
            // up.
            Model.ShowBusyIndicator = false;
        }

        [ExcludeFromCodeCoverage]
        public CoordinatesInformation GetLocationDetails(int locationId)
        {
            try
            {
                CoordinatesInformation coordinatesInformation = locationDatabaseMethods.GetCoordinatesInfo(locationId);
                return coordinatesInformation;
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return null;
            }
        }

        [ExcludeFromCodeCoverage]
        public LocationFuel GetLocationFuelDetails(int locationId)
        {
            try
            {
                LocationFuel locationFuel = locationDatabaseMethods.LocationFuelInfo(locationId);
                return locationFuel;
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return null;
            }
        }

        [ExcludeFromCodeCoverage]
        public LocationShop GetLocationShopDetails(int locationId)
        {
            try
            {
                LocationShop locationShop = locationDatabaseMethods.LocationShopInfo(locationId);
                return locationShop;
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return null;
            }
        }

        [ExcludeFromCodeCoverage]
        public LocationRental GetLocationRentalDetails(int locationId)
        {
            try
            {
                LocationRental locationRental = locationDatabaseMethods.LocationRentalsInfo(locationId);
                return locationRental;
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return null;
            }
        }

        [ExcludeFromCodeCoverage]
        public LocationUsedVehicleSales GetLocationUsedVehiclesSalesDetails(int locationId)
        {
            try
            {
                LocationUsedVehicleSales locationUsedVehicleSales = locationDatabaseMethods.LocationUsedVehicleSalesInfo(locationId);
                return locationUsedVehicleSales;
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return null;
            }
        }
        #endregion
        /// <summary>
        /// Converts a "HH:mm" value to 12-hour text. "13:05" parses to a TimeSpan, is formatted
        /// back to "13:05", parsed as today's 13:05 and rendered as "01:05 PM". The AM/PM text
        /// comes from the current culture and is uppercased, and input that cannot be parsed
        /// throws.
        /// </summary>
        public string GetDate(string timing)
        {
            TimeSpan inputTime = TimeSpan.Parse(timing.Trim());
            return DateTime.ParseExact(inputTime.ToString("hh\\:mm"), "HH:mm", CultureInfo.CurrentCulture).ToString("hh:mm tt").ToUpper();

        }
    }
}
