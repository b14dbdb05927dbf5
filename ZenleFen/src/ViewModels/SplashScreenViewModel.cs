/*
 * Runs the splash screen's startup work and decides where the app goes next. When the page
 * appears, two main-thread tasks are queued. The first fetches a platform- and version-specific
 * notice from a Firebase JSON endpoint, checks the user's country against an allowed-country list,
 * and then shows the notice. The second runs once per instance and routes the user based on the
 * stored terms agreement, the deep-link path in App.NavigationPath and kiosk mode. FirebaseResult
 * is shared state: GetVersionMessage fills it and DisplayVersionMessageAsync reads it, so they
 * must run in that order. SetNavigatePage must be called before OnAppearing, because the
 * create-appointment route reads the navigation stack.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.DependencyServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using LogHelper;

namespace ZenleFen.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class SplashScreenViewModel : BaseViewModel<ObservableBase>
    {
        /// <summary>
        /// Set on the first routing pass so later OnAppearing calls on the same instance return
        /// without navigating again.
        /// </summary>
        bool isFirstTime = false;
        /// <summary>
        /// Replaced by GetVersionMessage with whatever the fetch returns, which may be null.
        /// Offline or on failure it keeps this empty instance.
        /// </summary>
        FirebaseResult FirebaseResult = new FirebaseResult();
        /// <summary>
        /// Static, so every instance shares it. It is set in the constructor and used both in the
        /// version URL path and in the saved AppVersionCheck.
        /// </summary>
        static int VersionNumber;
        string url;
        IDialog dialog;
        INavigation navigation;
        /// <summary>
        /// Each fetch replaces this client and the url field, so both only hold the most recent
        /// request.
        /// </summary>
        RestClient restClient;
        ISystemLevelMethods systemLevelMethods;
        ILocationSearchService locationService;
        public IMvxNavigationService NavigationService;
        [ExcludeFromCodeCoverage]
        public IMvxCommand OnAppearingCommand { get; }
        [ExcludeFromCodeCoverage]
        public IMvxCommand OnDisappearingCommand { get; }


        public SplashScreenViewModel(IDialog dialog, ILocationSearchService locationService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.locationService = locationService;
            NavigationService = navigationService;
            systemLevelMethods = DependencyService.Get<ISystemLevelMethods>();
            // The platform dependency service must be registered before this view model is built,
            // or the version lookup fails here.
            VersionNumber = systemLevelMethods.GetAppVersion();
            OnAppearingCommand = new MvxCommand(OnAppearing);
            OnDisappearingCommand = new MvvmCross.Commands.MvxCommand(OnDisappearing);

        }

        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Shows a warning alert when the user's country is not in the remote list. Offline, on any
        /// exception, or when no country name can be found, it does nothing.
        /// </summary>
        async Task CheckCountryName()
        {
            try
            {
                if (ZenleFen.Utils.Connectivity.IsConnected)
                {
                    // CurrentEnvironment is parsed as an int and compared with the Prod enum
                    // value. Any other value selects the QA list; a non-numeric value throws and
                    // is swallowed below.
                    var firebaseurl = Convert.ToInt32(ResourceFile.CurrentEnvironment) == (int)Models.Enums.Environment.Prod ?
                   ResourceFile.FirebaseCountries_Prod : ResourceFile.FirebaseCountries_QA;
                    restClient = new RestClient(firebaseurl);
                    // The JSON suffix is joined to the base address with a dot, not a slash.
                    url = $"{firebaseurl}.{ResourceFile.jsonText}";
                    var response = await restClient.GetAsync<List<CountryDetails>>(url);
                    var countryTask = this.GetCountryName();
                    var countryName = await countryTask;
                    // A null list or an empty country name means no alert, so users whose location
                    // cannot be resolved are never warned.
                    if (response != null && !string.IsNullOrEmpty(countryName))
                    {
                        // The comparison ignores case, e.g. "Canada" in the list matches a
                        // resolved "canada".
                        bool isCountryContains = response.Any(country => country.CountryName.ToLower() == countryName.ToLower());
                        if (!isCountryContains)
                        {
                            await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.MessageForOutSideUS, ResourceFile.AlertOkText);
                        }
                    }
                }
            }
            catch (Exception )
            {
            }
        }


        /// <summary>
        /// Loads the notice for this app version. It leaves FirebaseResult unchanged when offline
        /// or when the request throws.
        /// </summary>
        async Task GetVersionMessage()
        {
            try
            {
                if (ZenleFen.Utils.Connectivity.IsConnected)
                {
                    var firebaseurl = Convert.ToInt32(ResourceFile.CurrentEnvironment) == (int)Models.Enums.Environment.Prod ?
                    ResourceFile.FireBaseProdUrl : ResourceFile.FireBaseQAUrl;
                    restClient = new RestClient(firebaseurl);
                    // For example, on Android with version 12 this builds
                    // {base}/{AndroidText}/12.{jsonText}. Every other platform uses the IOSText
                    // segment.
                    url = Device.RuntimePlatform == "Android" ? $"{firebaseurl}/{ResourceFile.AndroidText}/{VersionNumber}.{ResourceFile.jsonText}" : $"{firebaseurl}/{ResourceFile.IOSText}/{VersionNumber}.{ResourceFile.jsonText}";
                    var response = await restClient.GetAsync<FirebaseResult>(url);
                    FirebaseResult = response;
                }
            }
            catch (Exception )
            {
            }
        }

        /// <summary>
        /// A country saved in the local database wins. Otherwise it uses the device location,
        /// reverse-geocodes it and saves the result, so the next call is answered from the
        /// database. It returns an empty string if geolocation is off or unavailable, no
        /// coordinates are found, or anything throws.
        /// </summary>
        private async Task<string> GetCountryName()
        {
            try
            {
                var details = ViewModelLocator.Locator.UserDatabaseMethods.GetCountryDetails();
                if (details != null)
                {
                    return details.CountryName;
                }
                var locator = Plugin.Geolocator.CrossGeolocator.Current;
                // This sets the accuracy on the plugin's shared singleton, so other users of
                // CrossGeolocator.Current see it too.
                locator.DesiredAccuracy = 50;
                if (locator.IsGeolocationEnabled && locator.IsGeolocationAvailable)
                {
                    // The App-level coordinates act as an app-wide cache, and 0,0 means "not yet
                    // known". A null location keeps them at zero.
                    if (App.CurrentLocationLatitudes == 0 && App.CurrentLocationLongtudes == 0)
                    {
                        var location = ViewModelLocator.Locator.LocationService.GetCurrentLocation();
                        App.CurrentLocationLatitudes = location?.latitudes ?? 0;
                        App.CurrentLocationLongtudes = location?.longitudes ?? 0;
                    }
                    // Both values must be non-zero, so a coordinate lying exactly on the equator
                    // or the prime meridian counts as unknown and skips geocoding.
                    if (App.CurrentLocationLatitudes != 0 && App.CurrentLocationLongtudes != 0)
                    {
                        var address = locationService.GetCurrentLocationCountryName(App.CurrentLocationLatitudes, App.CurrentLocationLongtudes);
                        var addresses = await address;
                        // Item1 is stored as the state and Item2 as the country; Item2 is also the
                        // return value.
                        ViewModelLocator.Locator.UserDatabaseMethods.SaveCountryDetails(new CountryDetails
                        {
                            CountryName = addresses.Item2,
                            StateName = addresses.Item1,
                            Latitude = App.CurrentLocationLatitudes,
                            Longitude = App.CurrentLocationLongtudes
                        });
                        return addresses.Item2;
                    }
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        public async override Task Initialize()
        {
            await base.Initialize();
        }

        /// <summary>
        /// Turns off the master-detail swipe gesture for the splash screen; OnDisappearing turns it
        /// back on outside kiosk mode. Each queued lambda yields at its first await, so the routing
        /// block can navigate while the version and country alerts are still pending.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void OnAppearing()
        {
            (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The order matters: DisplayVersionMessageAsync reads the FirebaseResult that
                // GetVersionMessage just stored.
                await GetVersionMessage();
                await CheckCountryName();
                await DisplayVersionMessageAsync();
            });
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (isFirstTime)
                    return;
                isFirstTime = true;
                try
                {
                    using (new Logging(this, "OnAppearing"))
                    {
                        var userAgreement = ViewModelLocator.Locator.UserDatabaseMethods.GetUserAgreeInfo();
                        if (userAgreement != null)
                        {
                            Logging.Write($" User Agreed  = {userAgreement.isAgreed}");
                            if (userAgreement.isAgreed)
                            {
                                // Deep-link matching ignores case and tests "createappointment"
                                // before "checkin", so a path containing both takes this branch.
                                if (App.NavigationPath != null && App.NavigationPath.ToLower().Contains("createappointment"))
                                {
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Service_Initiate", "Service_Initiate_FromPMEmail", 1);
                                    // Navigation is skipped when ServiceDetails is already the top
                                    // page. This reads the INavigation passed to SetNavigatePage.
                                    if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(ServiceDetails))
                                    {
                                        Device.BeginInvokeOnMainThread(async () =>
                                        {
                                            await NavigationService.Navigate<UnitViewModel, UnitModel>(new UnitModel());
                                        });
                                    }
                                }
                                else if (App.NavigationPath != null && App.NavigationPath.ToLower().Contains("checkin"))
                                {
                                    if (App.NavigationQuery != null)
                                    {
                                        // Each Get returns null for a missing key. For example, a
                                        // query of "firstName=A&phone=1" sets CheckinFirstName to
                                        // "A" and CheckinPhone to "1", and leaves the other four
                                        // null.
                                        var response = App.NavigationQuery ?? string.Empty;
                                        App.CheckinFirstName = HttpUtility.ParseQueryString(response).Get("firstName");
                                        App.CheckinLastName = HttpUtility.ParseQueryString(response).Get("lastName");
                                        App.CheckinPhone = HttpUtility.ParseQueryString(response).Get("phone");
                                        App.CheckinEmail = HttpUtility.ParseQueryString(response).Get("email");
                                        App.CheckinVehicle = HttpUtility.ParseQueryString(response).Get("vehicle");
                                        App.CheckinTrailer = HttpUtility.ParseQueryString(response).Get("trailer");
                                        await NavigatetoeDVIR();
                                    }
                                    else
                                    {
                                        // With no query, every check-in field is cleared so values
                                        // from an earlier link do not carry over into
                                        // NavigatetoeDVIR.
                                        var nullData = string.Empty;
                                        App.CheckinTrailer = nullData;
                                        App.CheckinVehicle = nullData;
                                        App.CheckinEmail = nullData;
                                        App.CheckinPhone = nullData;
                                        App.CheckinLastName = nullData;
                                        App.CheckinFirstName = nullData;
                                        await NavigatetoeDVIR();
                                    }
                                }
                                else if (ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode())
                                {
                                    // Kiosk mode is recorded app-wide and the gesture stays off
                                    // before the eDVIR welcome page opens.
                                    App.AppInspectionMode = InspectionMode.Kiosk;
                                    (Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
                                    await NavigationService.Navigate<eDVIRWelcomeViewModel>();
                                }
                                else
                                {
                                    // A user who has agreed, with no matching deep link and no
                                    // kiosk mode, goes to location search. A missing or declined
                                    // agreement leads to the terms page instead.
                                    await NavigationService.Navigate<LocationSearchViewModel>();
                                }
                            }
                            else
                                await NavigationService.Navigate<TermsAndConditionsViewModel>();
                        }
                        else
                            await NavigationService.Navigate<TermsAndConditionsViewModel>();
                    }
                }
                catch (Exception ex)
                {
                    // Any routing failure is reported and replaced by a generic alert, leaving the
                    // user on the splash screen.
                    ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            });
        }

        /// <summary>
        /// Acts on FirebaseResult.Type. An Enforce notice offers only an update button, which opens
        /// the store and closes the app. An Info notice is shown once, tracked by an
        /// AppVersionCheck record. An InfoRepeat notice is shown on every launch. Any other type,
        /// or a null result, shows nothing.
        /// </summary>
        private async Task DisplayVersionMessageAsync()
        {

            if (FirebaseResult != null && FirebaseResult.Type == ResourceFile.EnforceText)
            {
                dialog.Alert(FirebaseResult.Message, ResourceFile.AlertHeader, ResourceFile.UpdateText, new Action(() =>
                {
                    NavigateToStore();
                    systemLevelMethods.CloseApp();
                }));
            }
            else if (FirebaseResult != null && FirebaseResult.Type == ResourceFile.InfoText)
            {
                var dbMethods = new UserDatabaseMethods();
                var appVersionInfo = dbMethods.GetAppVersionInfo();
                // The record is saved before the alert appears, so the notice counts as seen even
                // if the app closes while it is open.
                if (appVersionInfo == null || appVersionInfo.IsAppVersionChecked == false)
                {
                    var appVersionCheck = new AppVersionCheck { IsAppVersionChecked = true, VersionNumber = VersionNumber };
                    dbMethods.SaveAppVersionInfo(appVersionCheck);
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, FirebaseResult.Message, ResourceFile.OkText);

                }
            }
            else if (FirebaseResult != null && FirebaseResult.Type == ResourceFile.InfoRepeatText)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, FirebaseResult.Message, ResourceFile.OkText);
            }
        }

        /// <summary>
        /// The store launch is not awaited, so in the Enforce callback CloseApp runs right after
        /// the launch request is made.
        /// </summary>
        public void NavigateToStore()
        {
            if (Device.RuntimePlatform == "Android")
            {
                var uri = ResourceFile.PlaystoreUrl;
                Launcher.TryOpenAsync(new System.Uri(uri));
            }
            else
            {
                var uri = ResourceFile.AppleStoreUrl;
                Launcher.TryOpenAsync(new System.Uri(uri));
            }
        }

        [ExcludeFromCodeCoverage]
        public void OnDisappearing()
        {
            // This cast targets the MvvmCross page type, while OnAppearing casts to the Forms
            // MasterDetailPage. If the main page is not this type, nothing is re-enabled.
            var root = Xamarin.Forms.Application.Current.MainPage as MvvmCross.Forms.Views.MvxMasterDetailPage;
            if (root != null && !ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode())
            {
                root.IsGestureEnabled = true;
            }
        }

        /// <summary>
        /// Starts the check-in inspection flow from a check-in deep link. It needs connectivity,
        /// and shows a network alert otherwise.
        /// </summary>
        private async Task NavigatetoeDVIR()
        {
            try
            {
                if (ZenleFen.Utils.Connectivity.IsConnected)
                {
                    var dbMethods = new UserDatabaseMethods();
                    var userInfo = dbMethods.GetUserInfo();
                    App.IsFromeDVIR = true;
                    App.IsFromRoadSideAssistance = false;
                    // The last known location may be null; then the lookup is skipped and
                    // App.CheckInLocation keeps its earlier value.
                    var location = await Xamarin.Essentials.Geolocation.GetLastKnownLocationAsync();
                    if (location != null)
                        App.CheckInLocation = await locationService.GetCheckinAvailableLocation(new string[] { location.Latitude.ToString(), location.Longitude.ToString() });
                    // A non-empty location code means the site supports check-in. The app then
                    // switches to kiosk mode, logs two analytics events and opens vehicle
                    // selection; otherwise it falls back to location search.
                    if (!string.IsNullOrEmpty(App.CheckInLocation.LocationCode))
                    {
                        App.CheckInLocation.ShouldCheckin = true;
                        App.AppInspectionMode = InspectionMode.Kiosk;
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Started", "eDVIR_Started_Checkin", 1);
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Initiate", "eDVIR_Initiate_FromQRCode", 1);
                        await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                    }
                    else
                    {
                        await NavigationService.Navigate<LocationSearchViewModel>();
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
        /// Nothing is passed to the splash screen, so the parameter is ignored.
        /// </summary>
        public override void Prepare(ObservableBase parameter)
        {
        }
    }
}
