/*
 * Shared base for the app's view models. It exposes page-lifecycle hooks, orientation flags and
 * overlay and passenger state that views bind to, and reacts to messaging-center speed and
 * location-search messages. It also drives the barcode scan of a driver's vehicle.
 * ScanDriverVehicle scans a code and hands it to ValidateVehicleVinNumber for a server check; for
 * tractor or trailer codes that method calls ScanDriverVehicle again to collect a second vehicle.
 * The two methods pass state through instance fields (vehicleNumbers, res, isSkip, scanTwice,
 * vehicleType) as well as return values, so the order in which they set and reset those fields
 * decides what the outermost call returns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using Plugin.Geolocator.Abstractions;
using ZenleFen.APIHelper;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// The warn-overlay, passenger and speed-component flags are static fields of a generic class,
    /// so each closed type BaseViewModel&lt;T&gt; keeps its own copy shared by all of its
    /// instances, not one copy across every view model.
    /// </summary>
    public abstract class BaseViewModel<TParameter> : MvxNavigationViewModel<TParameter> where TParameter : class
    {
        private TParameter _mModel;

        /// <summary>
        /// Backing fields for the two commands; each is created on the first read of its property
        /// and the same instance is returned afterwards.
        /// </summary>
        private IMvxCommand closeWarnUserCommand;
        private IMvxCommand blockUiLocationServiceCommand;
        private bool isLoading;
        /// <summary>
        /// Static: setting one of these from an instance changes what every instance of the same
        /// closed generic type reads, but each setter raises PropertyChanged only on the instance
        /// that made the change.
        /// </summary>
        private static bool isWarnUserOverLayVisible;
        private static bool isPassenger;
        /// <summary>
        /// Starts true, so the speed component is enabled until CloseWarnUser,
        /// BlockLocationSearchUI or a speed message changes it; being public, it can also be
        /// written directly, which raises no PropertyChanged.
        /// </summary>
        public static bool _speedComponentEnabled = true;
        private bool isVehicleScanned;
        private bool hasVehicleScanned;


        [ExcludeFromCodeCoverage]
        public IMvxCommand CloseWarnUserCommand
        {
            get
            {
                closeWarnUserCommand = closeWarnUserCommand ?? new MvxCommand(CloseWarnUser);
                return closeWarnUserCommand;
            }
        }

        [ExcludeFromCodeCoverage]
        public IMvxCommand BlockUiLocationServiceCommand
        {
            get
            {
                blockUiLocationServiceCommand = blockUiLocationServiceCommand ?? new MvxCommand(BlockLocationSearchUI);
                return blockUiLocationServiceCommand;
            }
        }

        /// <summary>
        /// Plain field-backed property: unlike IsLoading, assigning Model raises no change
        /// notification, so bound views do not refresh when it is replaced.
        /// </summary>
        public TParameter Model 
        {
            get { return _mModel; }
            set { _mModel = value; }
        }

        public bool IsLoading
        {
            get
            {
                return isLoading;
            }
            set
            {
                // SetProperty stores the value and raises PropertyChanged only when it differs
                // from the current one.
                SetProperty(ref isLoading, value);
            }
        }
        /// <summary>
        /// Dependencies captured by ScanDriverVehicle so that ValidateVehicleVinNumber can start a
        /// nested scan with the same services; they stay null until the first scan call.
        /// </summary>
        private IUserDatabaseMethods userDatabaseMethods;
        private IMvxNavigationService NavigationService;
        private ILocationSearchService  locationSearch;
        private IFuelDetailsService fuelDetailsService;
        private bool isLoginOverLayVisible = false;
        private IDialog dialog;
        private  bool isLandscape = false;
        private  bool isPortrait = false;
        public Action OnLoginAction { get; set; }
        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged, and each
        /// assignment of true records a "Login" page view with the analytics service when one is
        /// registered.
        /// </summary>
        public bool IsLoginOverLayVisible
        {
            get => isLoginOverLayVisible;
            set
            {
                isLoginOverLayVisible = value;
                 RaisePropertyChanged("IsLoginOverLayVisible");

                if (value == true)
                {
                    ViewModelLocator.AnalyticsService?.TrackPageInformation("Login");
                }
            }
        }

         public bool IsWarnUserOverLayVisible
        {
            get => isWarnUserOverLayVisible;
            set
            {
                isWarnUserOverLayVisible = value;
                RaisePropertyChanged("IsWarnUserOverLayVisible");
            }
        }
        public bool IsPassenger
        {
            get
            {
                return isPassenger; 
            }
            set
            {
                isPassenger = value;
                RaisePropertyChanged(nameof(IsPassenger));
            }
        }
        public bool SpeedComponentEnabled
        {
            get
            {
                return _speedComponentEnabled;
            }
            set
            {
                _speedComponentEnabled = value;
                RaisePropertyChanged(nameof(SpeedComponentEnabled));
            }
        }

        /// <summary>
        /// Vehicle numbers validated so far in the current scan sequence; a tractor or trailer adds
        /// one entry and waits for a second, and the list is cleared once submitted.
        /// </summary>
        private List<string> vehicleNumbers = new List<string>();
        /// <summary>
        /// Last list returned by locationSearch.ScannedVehicle; a nested ScanDriverVehicle call
        /// leaves its pair result here, and the outer ValidateVehicleVinNumber returns it after
        /// that call finishes.
        /// </summary>
        private List<string> res = new List<string>();
        /// <summary>
        /// True means no validation in this sequence has taken charge of vehicleNumbers, so the end
        /// of ScanDriverVehicle may submit a single leftover number; the validation paths set it
        /// false and ScanDriverVehicle sets it back to true before returning normally.
        /// </summary>
        private bool isSkip = true;
        /// <summary>
        /// Set once a pair or an edit-vehicle list has been submitted; after that, invalid scans
        /// are reported through ExceptionHandler.ShowAlert and NotValid is not set. Neither scan
        /// method sets it back to false.
        /// </summary>
        private bool scanTwice = false;
        /// <summary>
        /// Type name ("TRACTOR" or "TRAILER") of the first vehicle of a pair; while it is set, the
        /// nested scan uses the prompt resource for that type instead of the caller's title. The
        /// normal path of ScanDriverVehicle clears it at the end.
        /// </summary>
        private string vehicleType = string.Empty;

        public bool IsVehicleScanned
        {
            get
            {
                return isVehicleScanned;
            }
            set
            {
                isVehicleScanned = value;
                RaisePropertyChanged(nameof(IsVehicleScanned));
            }
        }
        public bool HasVehicleScanned
        {
            get
            {
                return hasVehicleScanned;
            }
            set
            {
                hasVehicleScanned = value;
                RaisePropertyChanged(nameof(HasVehicleScanned));
            }
        }

        protected BaseViewModel(IMvxLogProvider logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
        }

        /// <summary>
        /// Empty hooks for derived view models to override; OnAppearing awaits RegisterEvents
        /// before subscribing to speed messages, and OnDisappearing awaits UnRegisterEvents.
        /// </summary>
        public virtual async Task RegisterEvents()
        {
        }

        public virtual async Task UnRegisterEvents()
        {
        }

        /// <summary>
        /// Turns the swipe gesture of the master-detail page on or off, whether that page is the
        /// application's root page or the current page of a root NavigationPage; any other root
        /// page is left unchanged.
        /// </summary>
        public void EnableMasterDetailPageGesture(bool isGestureEnabled)
        {
            // With no running application there is no page to change, so it returns before queuing
            // any work.
            if (Application.Current is null)
                return;
            // The page change is posted to the UI thread, so this method returns before the
            // gesture flag is actually set.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Application.Current.MainPage is MasterDetailPage masterDetailPage)
                {
                    masterDetailPage.IsGestureEnabled = isGestureEnabled;
                }
                else if (Application.Current.MainPage is NavigationPage navigationPage && navigationPage.CurrentPage is MasterDetailPage
                    masterDetailPage2)
                {
                    masterDetailPage2.IsGestureEnabled = isGestureEnabled;
                }
            });
        }

        /// <summary>
        /// Subscribes this instance to ListeningSpeed messages; a message with IsStopped true
        /// restores the defaults (not a passenger, speed component enabled, warning hidden), and
        /// one with IsStopped false is ignored. OnAppearing calls this on every appearance.
        /// </summary>
        public void ListenForChanges()
        {
            MessagingCenter.Subscribe<ListeningSpeed>(this, ListeningSpeed.Key, (sender) =>
            {
                if (sender.IsStopped)
                {
                    IsPassenger = false;
                    SpeedComponentEnabled = true;
                    IsWarnUserOverLayVisible = false;
                }
            });
        }

        /// <summary>
        /// Dismisses the warning as a passenger: the speed component stays enabled, IsPassenger
        /// becomes true, and location search is told it is no longer blocked.
        /// </summary>
        private void CloseWarnUser()
        {
            IsWarnUserOverLayVisible = false;
            SpeedComponentEnabled = true;
            IsPassenger = true;
            // This is sent under ListeningLocationSearchComponent.Key, matching the block message.
            MessagingCenter.Send(new ListeningLocationSearchComponent
            {
                IsChanged = true,
                Isblocked = false
            }, ListeningLocationSearchComponent.Key);
        }

        /// <summary>
        /// Counterpart of CloseWarnUser: hides the warning but disables the speed component, clears
        /// IsPassenger and tells location search to block itself.
        /// </summary>
        private void BlockLocationSearchUI()
        {
            IsWarnUserOverLayVisible = false;
            SpeedComponentEnabled = false;
            IsPassenger = false;
            MessagingCenter.Send(new ListeningLocationSearchComponent
            {
                IsChanged = true,
                Isblocked = true
            }, ListeningLocationSearchComponent.Key);
            
         }
        public Boolean IsDriver(IUserDatabaseMethods userDatabase)
        {
            UserInformation userInfo = userDatabase.GetUserInfo();
            // Operator precedence makes this read as (transaction and pure-driver flags) OR a set
            // scan expiry. A year of 1 means ScannedVehicleExpiry still holds default(DateTime),
            // so any real expiry date counts as a driver. If userInfo is null, the result is
            // false.
            return (!string.IsNullOrEmpty(userInfo?.transactionId) && (userInfo.HasLessee == false && userInfo.IsDriver == true && App.HasSharedAccounts == false && userInfo.IsFleetManager == false && userInfo.IsOthers == false && userInfo.IsRenter == false && userInfo.IsCustomer == false) || (userInfo != null && userInfo.ScannedVehicleExpiry.Year != 1));
        }

        /// <summary>
        /// The order matters: the derived RegisterEvents completes before the speed subscription is
        /// made.
        /// </summary>
        public virtual async Task OnAppearing()
        {
            await RegisterEvents();
            ListenForChanges();
        }

        public virtual async Task OnDisappearing()
        {
            await UnRegisterEvents();
        }

        public virtual bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>
        /// A square size counts as portrait: 400 by 800 gives portrait, 800 by 400 landscape, and
        /// 500 by 500 portrait, so exactly one flag is true after each call.
        /// </summary>
        public virtual void OnSizeAllocated(double width, double height) 
        {
            IsLandscape = width > height;
            IsPortrait = width <= height;
        }

        public virtual bool IsLandscape
        {
            get
            {
                return isLandscape;
            }
            set
            {
                SetProperty(ref isLandscape, value);
            }
        }

        public virtual bool IsPortrait
        {
            get
            {
                return isPortrait;
            }
            set
            {
                SetProperty(ref isPortrait, value);
            }
        }

        /// <summary>
        /// Reports whether location services are on and a position is known: geolocation must be
        /// enabled and available, and the cached App position must be set.
        /// </summary>
        public bool IsLocationServiceOn()
        {
            var locator = Plugin.Geolocator.CrossGeolocator.Current;
            locator.DesiredAccuracy = 50;

            if (locator.IsGeolocationEnabled && locator.IsGeolocationAvailable)
            {
                // A cached position of exactly 0 latitude and 0 longitude is taken as not yet
                // fetched, so the location service is asked once and its coordinates are cached on
                // App.
                if (App.CurrentLocationLatitudes == 0.00 && App.CurrentLocationLongtudes == 0.00)
                {
                    var currentPosition = ViewModelLocator.Locator.LocationService.GetCurrentLocation();
                    App.CurrentLocationLatitudes = currentPosition.latitudes;
                    App.CurrentLocationLongtudes = currentPosition.longitudes;
                }

                // If the service also returned (0, 0), no position is known and the method reports
                // false.
                if (App.CurrentLocationLatitudes == 0.00 && App.CurrentLocationLongtudes == 0.00)
                {
                    return false;

                }
                else
                {
                    return true;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Scans a vehicle barcode and returns what was found. Results holds the server's vehicle
        /// list, NotValid marks a rejected code, and HasBeenCanceled and HasPermission come from
        /// the scanner result. With getScannedVehicleDetails it first returns any previously
        /// scanned vehicles for a plain driver. With multipleScan it scans only when the validation
        /// chain allows it; otherwise it does a single scan. Any exception is swallowed after
        /// hiding the busy indicator, and the partly filled result is returned.
        /// </summary>
        public async Task<BarcodeScanResult> ScanDriverVehicle(IUserDatabaseMethods userDatabaseMethods, IMvxNavigationService NavigationService, ILocationSearchService locationSearch, IFuelDetailsService fuelDetailsService, IDialog dialog, bool getScannedVehicleDetails = false, bool multipleScan = false, bool isFromDriverScan = true, string BarcodeScanTitle = "" , bool isFromEditVehicle = false, bool isFromeDVIRSelection = false, bool isFromUVSSearch = false)
        {
            BarcodeScanResult scannedvehicle = new BarcodeScanResult();
            ScannedVehicle result = null;
            try
            {
                // The services are stored on the instance whenever any of the checked references
                // is null, because ValidateVehicleVinNumber starts the nested second scan from
                // these fields.
                if(!(this.userDatabaseMethods != null && this.NavigationService != null && this.locationSearch!= null && fuelDetailsService != null))
                {
                    this.userDatabaseMethods = userDatabaseMethods as IUserDatabaseMethods;
                    this.NavigationService = NavigationService as IMvxNavigationService;
                    this.locationSearch = locationSearch as ILocationSearchService;
                    this.fuelDetailsService = fuelDetailsService as IFuelDetailsService;
                    this.dialog = dialog;
                }
                BarCodeScan barcode = new BarCodeScan();
                // A missing user record is replaced by an empty UserInformation, so userInfo is
                // not null below.
                UserInformation userInfo = userDatabaseMethods.GetUserInfo()?? new UserInformation(); 
                IsVehicleScanned = userInfo?.IsVehicleScanned ?? false;
                VehicleValidationScanOnce locationValidation = new VehicleValidationScanOnce();
                VehicleValidationMultipleScan multipleScanValidation = new VehicleValidationMultipleScan();
                // The scan-once validator can hand the request on to the multiple-scan validator.
                // The chain is consulted only for multiple scans; for single scans
                // validationResult stays false and the else branch below performs the scan.
                locationValidation.SetSuccessor(multipleScanValidation);
                bool validationResult = multipleScan ? locationValidation.Execute(userInfo, multipleScan) : false;

                if (userInfo != null)
                {
                    if(getScannedVehicleDetails)
                    {
                        // Every alternative in the first group requires IsDriver, so the group
                        // holds exactly when the user is a driver; the second group then excludes
                        // lessees, customers and shared accounts.
                        if((userInfo.IsDriver && userInfo.IsOthers || userInfo.IsDriver && userInfo.IsOthers || userInfo.IsDriver && userInfo.IsFleetManager || userInfo.IsDriver && userInfo.IsOthers || userInfo.IsDriver && userInfo.IsRenter || userInfo.IsDriver)
                            && (userInfo.HasLessee == false && userInfo.IsCustomer == false && App.HasSharedAccounts == false))
                        {
                            scannedvehicle.Results = await locationSearch.GetScannedVehicleDetails();
                            IsVehicleScanned = userInfo.IsVehicleScanned ? true : scannedvehicle?.Results?.Count > 0;
                            HasVehicleScanned = scannedvehicle?.Results?.Count > 0;
                            // Existing vehicles are returned at once, skipping the indicator hide
                            // and the isSkip and vehicleType reset at the end.
                            if (HasVehicleScanned)
                                return scannedvehicle;
                        }
                    }
                   
                    if (validationResult && multipleScan)
                    {
                        // An empty vehicleType means this is the first scan of a sequence, so the
                        // caller's title is shown; otherwise a tractor or trailer was already
                        // validated and the prompt resource for that type is used.
                        if (string.IsNullOrEmpty(vehicleType))
                        {
                            result = await barcode.Scan(userInfo, NavigationService, BarcodeScanTitle, isFromDriverScan: isFromDriverScan);
                            if (result != null)
                                scannedvehicle.HasPermission = result.HasPermission;
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(vehicleType) &&
                                vehicleType.Equals("TRAILER"))
                            {
                                result = await barcode.Scan(userInfo, NavigationService, ResourceFile.DriverPromptTrailer, isFromDriverScan: isFromDriverScan);
                            }
                            else if (!string.IsNullOrEmpty(vehicleType) &&
                                vehicleType.Equals("TRACTOR"))
                            {
                                result = await barcode.Scan(userInfo, NavigationService, ResourceFile.DriverPromptTractor, isFromDriverScan: isFromDriverScan);
                            }
                        }

                        if (!string.IsNullOrEmpty(result?.vehicle))
                        {
                            // Validation needs the server, so with no connection only a network
                            // error is shown and Results stays unset.
                            if (Connectivity.IsConnected)
                            {
                                var vehicleNumberResponse =  await ValidateVehicleVinNumber(result.vehicle, fuelDetailsService, locationSearch, dialog, isFromEditVehicle);

                                // A non-null list means the code was accepted (for a tractor or
                                // trailer, after the nested second scan has run), and the user's
                                // scanned flag is saved to the local database.
                                if (vehicleNumberResponse != null)
                                {
                                    userInfo.IsVehicleScanned = true;
                                    IsVehicleScanned = true;
                                    scannedvehicle.Results = vehicleNumberResponse;
                                    userDatabaseMethods.SaveUserInfo(userInfo);
                                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Valid", 1);
                                }
                                else if (!scanTwice)
                                {
                                    // Before any pair or edit-vehicle submission on this instance,
                                    // a rejection marks the result NotValid, hides the indicator
                                    // and awaits an alert on the main page.
                                    scannedvehicle.NotValid = true; 
                                    dialog.HideIndicator();
                                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.ScanError, ResourceFile.AlertOkText);
                                }
                                else
                                {
                                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.ScanError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                }
                            }
                            else
                            {
                                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                        }
                        else
                        {
                            // No vehicle text: a user cancel is passed on to the caller, a scan
                            // without permission is handled next, and anything else counts as an
                            // unreadable scan.
                            if (result is not null && result.IsCanceled)
                            {
                                scannedvehicle.HasBeenCanceled = result.IsCanceled;
                            }
                            else if (result is not null && !result.HasPermission)
                            {
                                scannedvehicle.HasBeenCanceled = result.HasPermission;
                            }
                            else
                            {
                                ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.ScanError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                        }
                    }
                    else
                    {
                        // Reached when multipleScan is false, or when it is true but the
                        // validation chain refused; only the first case scans.
                        if (!multipleScan)
                        {
                            result = await barcode.Scan(userInfo, NavigationService, BarcodeScanTitle, isFromDriverScan: isFromDriverScan);
                            if (result != null)
                                scannedvehicle.HasPermission = result.HasPermission;
                            
                            if (!string.IsNullOrEmpty(result?.vehicle))
                            {
                                if (Connectivity.IsConnected)
                                {
                                    // isFromeDVIRSelection is passed as true, so validation
                                    // returns just the single vehicle number and never starts a
                                    // tractor or trailer pair.
                                    var vehicleNumberResponse = await ValidateVehicleVinNumber(result.vehicle, fuelDetailsService, locationSearch, dialog, isFromEditVehicle, isFromeDVIRSelection:true);

                                    if (vehicleNumberResponse != null)
                                    {
                                        userInfo.IsVehicleScanned = true;
                                        IsVehicleScanned = true;
                                        scannedvehicle.Results = vehicleNumberResponse;
                                        userDatabaseMethods.SaveUserInfo(userInfo);
                                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Valid", 1);
                                    }
                                    else if (!scanTwice)
                                    {
                                        scannedvehicle.NotValid = true; 
                                        dialog.HideIndicator();
                                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.ScanError, ResourceFile.AlertOkText);
                                    }
                                    else
                                    {
                                        ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                        ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.ScanError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                    }

                                    // For a UVS search, Results is replaced by the raw scanned
                                    // text whether or not validation accepted it; this happens
                                    // only while connected.
                                    if(isFromUVSSearch)
                                    {
                                        scannedvehicle.Results = new List<string>() { result?.vehicle };

                                    }
                                }
                            }
                            else
                            {
                                if (result is not null && result.IsCanceled)
                                {
                                    scannedvehicle.HasBeenCanceled = result.IsCanceled;
                                }
                                else if (result is not null && !result.HasPermission)
                                {
                                    scannedvehicle.HasBeenCanceled = result.HasPermission;
                                }
                                else
                                {
                                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Scan", "ScannedVehicle", "ScannedVehicle_Invalid", 1);
                                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.ScanError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                }
                            }
                        }
                    }
                }

                // Hidden here because validation may have shown the indicator and returned without
                // hiding it.
                dialog.HideIndicator();
                // isSkip still true means no validation in this sequence claimed vehicleNumbers.
                // For example, a tractor is scanned and the nested second scan is cancelled; that
                // nested call sets isSkip back to true on its way out, so this outer call finds
                // one number left and submits it alone, replacing Results.
                if(isSkip)
                {
                    if(vehicleNumbers.Count() == 1)
                    {
                        scannedvehicle.Results = await locationSearch.ScannedVehicle(vehicleNumbers);
                    }

                    // Cleared whether or not anything was submitted, so a leftover list of two or
                    // more numbers is dropped here.
                    vehicleNumbers.Clear();
                }
                
                // Reset for the next sequence; a nested call does this too, which is why the outer
                // call sees isSkip true again after the nested call returns.
                isSkip = true;
                vehicleType = string.Empty;
            }
            catch(Exception ex)
            {
                // Nothing is rethrown; the caller gets whichever fields were set before the
                // failure.
                dialog.HideIndicator();
            }
            return scannedvehicle;
        }

        /// <summary>
        /// Checks a scanned code with the server and returns the vehicle list to use, or null when
        /// the code is rejected. For tractors and trailers it records the first vehicle and starts
        /// a nested ScanDriverVehicle for the second; the pair's result then comes back through the
        /// res field.
        /// </summary>
        private async Task<List<string>> ValidateVehicleVinNumber(string vinNumber, IFuelDetailsService fuelDetailsService, ILocationSearchService locationSearch, IDialog dialog, bool isFromEditVehicle = false, bool isFromeDVIRSelection = false)
        {
            // Only 6-character vehicle numbers and 17-character VINs are checked; any other
            // length, such as 8 characters, returns null without contacting the server.
            if (!string.IsNullOrEmpty(vinNumber.Trim()) && (vinNumber?.Trim().Length == 6 || vinNumber?.Trim().Length == 17))
            {

                string requestobj = string.Empty;

                dialog.ShowIndicator();
                // The "{0}" placeholder in the query resource is filled with the trimmed,
                // upper-cased code; for example " ab12cd " becomes "AB12CD" in the vehicle-number
                // query.
                if (vinNumber?.Trim().Length == 6)
                    requestobj = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVehicleNumberQuery.Replace("{0}", vinNumber?.Trim().ToUpper()));
                else if (vinNumber?.Trim().Length == 17)
                    requestobj = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.ValidateVinNumberQuery.Replace("{0}", vinNumber?.Trim().ToUpper()));

                if (requestobj != null)
                {

                    var response = await fuelDetailsService.GetVehicleInfo(requestobj);
                    // A missing validateVehicle entry means the server did not recognise the code;
                    // null is returned and the indicator is left for the caller to hide.
                    if (response?.data?.validateVehicle != null)
                    {
                        // The DVIR path returns only the validated number; ToList copies it before
                        // the shared list is cleared, since returning vehicleNumbers itself would
                        // hand back an empty list.
                        if(isFromeDVIRSelection)
                        {
                            vehicleNumbers.Clear();
                            vehicleNumbers.Add(response?.data?.validateVehicle.vehicleNumber);
                            isSkip = false;
                            var validated = vehicleNumbers.ToList();
                            vehicleNumbers.Clear();
                            return validated;
                        }
                        else
                        { 
                            // A truck is complete on its own: it is appended to any numbers
                            // already collected, submitted, and the list is cleared.
                            if (response?.data?.validateVehicle?.vehicleTypeName == "TRUCK")
                            {
                                vehicleNumbers.Add(response?.data?.validateVehicle.vehicleNumber);
                                res = await locationSearch.ScannedVehicle(vehicleNumbers);
                                vehicleNumbers.Clear();
                                isSkip = false;
                               return res;
                            }
                            else if (response?.data?.validateVehicle?.vehicleTypeName == "TRACTOR" || response?.data?.validateVehicle?.vehicleTypeName == "TRAILER")
                            {
                                // Remembers the type so the nested scan prompts with the matching
                                // resource.
                                vehicleType = response?.data?.validateVehicle?.vehicleTypeName;

                                if (!string.IsNullOrEmpty(vinNumber))
                                {
                                    vehicleNumbers.Add(response?.data?.validateVehicle.vehicleNumber);
                                }

                                // Second vehicle of a pair: both numbers are submitted together,
                                // the result is kept in res, and scanTwice is set.
                                if (vehicleNumbers.Count() == 2)
                                {
                                    res = await locationSearch.ScannedVehicle(vehicleNumbers);
                                    vehicleNumbers.Clear();
                                    isSkip = false;
                                    scanTwice = true;
                                    return res; 
                                }
                                else
                                {
                                    // First vehicle of a pair: isSkip false keeps the end of the
                                    // calling ScanDriverVehicle from submitting this number alone
                                    // while the nested scan runs.
                                    dialog.HideIndicator();
                                    isSkip = false;
                                }
                            }
                            else
                            {
                                // Any other vehicle type is rejected with an internal-error alert.
                                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                                dialog.HideIndicator();
                                return null;
                            }
                        }
                    }
                    else
                    {
                        return null;
                    }

                    dialog.HideIndicator();

                    // From edit vehicle, the first tractor or trailer is submitted at once without
                    // a second scan.
                    if (isFromEditVehicle)
                    {
                        res = await locationSearch.ScannedVehicle(vehicleNumbers);
                        vehicleNumbers.Clear();
                        isSkip = false;
                        scanTwice = true;
                        return res;
                    }

                    // The object this nested call returns is discarded; on success it leaves the
                    // pair's list in res, which this method returns below. The nested call also
                    // resets isSkip and vehicleType when it finishes.
                    await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, multipleScan: true, isFromDriverScan:true);
                }
                else
                {
                    return null;
                }
                dialog.HideIndicator();
                requestobj = null;
            }
            else
            {
                return null;
            }

            dialog.HideIndicator();
            // When the nested scan added nothing, for example after a cancel, res still holds
            // whatever an earlier submission left there; the outer ScanDriverVehicle then replaces
            // Results with the single leftover number.
            return res;    
        }
    }
    /// <summary>
    /// Message sent through MessagingCenter under Key; ListenForChanges acts only when IsStopped is
    /// true.
    /// </summary>
    public class ListeningSpeed
    {
        /// <summary>
        /// Key is a public static field rather than a constant, so any assignment changes the
        /// channel used by later subscribers and senders.
        /// </summary>
        public static string Key = "speed";
        public bool IsStopped { get; set; }
    }
}
