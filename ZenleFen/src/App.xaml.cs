/*
 * Hosts the Xamarin.Forms/MvvmCross application object and a large set of static values that view
 * models read and write as shared state: navigation origins, filter flags, coordinates, deep-link
 * query values, check-in data and demo mode. The constructor registers the dialog service, clears
 * several Properties keys, hooks network loss to a single alert and starts creating the locator
 * and API service. OnStart creates database tables, reacts to a "Terminated" marker left by
 * OnSleep by switching to demo data, starts the speed meter and App Center for the stored
 * environment, then refreshes approval status. OnResume repeats the network check and approval
 * refresh and clears that marker. UpdateApprovalStatus rebuilds the stored user record from the
 * profile API for pending users, using RemoveLessee_NRFromLesseeList and FormatLesseeNumber to
 * derive role flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acr.UserDialogs;
using Microsoft.AppCenter;
using Microsoft.AppCenter.Crashes;
using Microsoft.AppCenter.Distribute;
using MvvmCross;
using MvvmCross.Forms.Core;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Geolocator.Abstractions;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.Common;
using ZenleFen.DBModels;
using ZenleFen.ServiceModels;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.Utils;
using System.Threading.Tasks;
using ZenleFen.Interfaces;
using AppCenter = Microsoft.AppCenter.AppCenter;

namespace ZenleFen
{
    [ExcludeFromCodeCoverage]
    public partial class App : MvxFormsApplication
    {
        /// <summary>
        /// Static members live for the whole process, so they keep their values across OnSleep and
        /// OnResume and return to these initial values only when a new process starts.
        /// </summary>
        public static bool IsFromPasswordPage = false;
        public static bool IsFromRegistration = false;
        public static bool IsFuelFilterApplied = false;
        public static bool IsRentalFilterApplied = false;
        public static bool IsFilterApplied { get; set; } = false;
        /// <summary>
        /// Stays null until some caller assigns it, unlike the model fields below, which start as
        /// empty instances.
        /// </summary>
        public static List<global::ZalvoLix.UsedVehicles.Models.Dto.UsedVehicleSalesSummary> UsedVehicleSalesSummary { get; set; }
        public static bool IsFromRoadSideAssistance { get; set; } = false;
        /// <summary>
        /// Instance property, created once with the App object and never replaced because it has no
        /// setter.
        /// </summary>
        public AppUserInterface AppUserInterface { get; } = new AppUserInterface();

        public static bool IsUsedTrucksFilterApplied = false;
        public static bool IsFromFuelReceipts { get; set; } = false;

        public static bool IsFromeDVIR { get; set; } = false;
        /// <summary>
        /// Starts true, unlike the other navigation flags here, which start false.
        /// </summary>
        public static bool IsLoadLocationSearch { get; set; } = true;

        /// <summary>
        /// Read by ConnectivityChanged, which shows no network alert while this is true.
        /// </summary>
        public static bool IsEnteredBackground { get; set; } = false;

        public static bool IsMapLoaded { get; set; } = false;

        public static bool IsServiceFilter = false;

        /// <summary>
        /// These coordinate pairs all start at 0.0 and keep that value until a caller assigns a
        /// real position.
        /// </summary>
        public static double CurrentLocationLatitudes { get; set; } = 0.0;

        public static double CurrentLocationLongtudes { get; set; } = 0.0;

        public static double EditLocationLatitudes { get; set; } = 0.0;

        public static double EditLocationLongtudes { get; set; } = 0.0;

        public static double LocationLatitude { get; set; } = 0.0;

        public static double LocationLongtude { get; set; } = 0.0;

        public static bool IsAppointmentCreated { get; set; } = false;
        public static bool IsMygroupsRefreshed { get; set; } = false;

        public static string LocationCode { get; set; }
        public static int Locationid { get; set; }

        public static double Latitude { get; set; } = 0.0;

        public static double Longitude { get; set; } = 0.0;

        public static string SearchByLocationName { get; set; }

        public static bool IsUVSAllLocationLoaded { get; set; } = false;

        /// <summary>
        /// Starts true for each new process; nothing in this class resets it.
        /// </summary>
        public static bool FirstLaunchApplication { get; set; } = true;

        /// <summary>
        /// Shared model instances are created eagerly, so readers get an empty object rather than
        /// null before the first assignment.
        /// </summary>
        public static ZenleFen.Models.VehicleInformation vehicleInformation = new ZenleFen.Models.VehicleInformation();

        public static ZenleFen.ServiceModels.GetUserProfile getUserProfile = new ZenleFen.ServiceModels.GetUserProfile();

        public static ZenleFen.Models.Group groupInformation = new ZenleFen.Models.Group();

        public static bool IsSubmitedReceipt { get; set; } = false;

        public static bool IsPreviousReceipts { get; set; } = false;

        public static string VersionText { get; set; }

        public static bool IsSchduleService { get; set; } = false;

        public static bool IsReceiptHistory { get; set; } = false;

        public static bool IsFromExpeditedRegistration { get; set; } = false;

        public static string KioskLocationCode { get; set; }

        /// <summary>
        /// Order matters: InitializeComponent loads the XAML resources first, then the dialog
        /// service is registered, and only then can connectivity alerts and InitializeApp resolve
        /// services.
        /// </summary>
        public App()
        {
            InitializeComponent();
            // Registers Dialogs as the single IDialog implementation in the MvvmCross container,
            // using a factory so it is created on first resolve.
            Mvx.IoCProvider.RegisterSingleton<IDialog>(() => new Dialogs());
            ((IDictionary<string, object>)Application.Current.Properties)["IsLocPermission"] = null;
            ((IDictionary<string, object>)Application.Current.Properties)["UserSelectedRoles"] = null;
            ((IDictionary<string, object>)Application.Current.Properties)["Entitlements"] = null;
            ((IDictionary<string, object>)Application.Current.Properties)["TempLesseeAndAcountList"] = null;
            ((IDictionary<string, object>)Application.Current.Properties)["IsSearchLocPermission"] = null;
            // AlertAction is a private delegate that only ever invokes AlertCloseAction here.
            AlertAction += AlertCloseAction;
            // The handler stays attached for the life of the App object; it is never detached in
            // this class.
            CrossConnectivity.Current.ConnectivityChanged += ConnectivityChanged;
            // The locator and the API service must exist before the first view model needs them.
            InitializeApp();
        }

        /// <summary>
        /// Passed as the dismiss callback of the network alert, so clearing the flag lets the next
        /// disconnect show a new alert.
        /// </summary>
        private void AlertCloseAction()
        {
            isAlertDisplay = false;
        }
        /// <summary>
        /// Guards against stacking alerts: true from the moment an alert is shown until the user
        /// dismisses it.
        /// </summary>
        private bool isAlertDisplay;
        private Action AlertAction;

        /// <summary>
        /// Acts only on loss of connection; regaining it does nothing. Example: two disconnect
        /// events before the first alert is closed produce one alert, because the second sees
        /// isAlertDisplay true.
        /// </summary>
        private void ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if(!Connectivity.IsConnected)
            {
                if (!isAlertDisplay && !App.IsEnteredBackground)
                {
                    isAlertDisplay = true;
                    ViewModelLocator.Locator.Dailog.Alert(ZenleFen.Resources.ResourceFile.NetworkErrorMessage, ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.GotItText, AlertCloseAction);
                }
            }
        }

        /// <summary>
        /// Creates the view model locator synchronously, then awaits creation of the shared
        /// ApiService instance, both inside a logging scope that is disposed once both finish.
        /// </summary>
        async Task InitializeApp()
        {
            using (new LogHelper.Logging(this))
            {
                ViewModelLocator.CreateLocator();
                await ApiService.CreateInstanceAsync();
            }
        }

        /// <summary>
        /// async void lifecycle override: work after the first await runs later, and exceptions
        /// raised there are not returned to the caller.
        /// </summary>
        protected override async void OnStart()
        {
            // Takes the shared geolocator; the desired accuracy set next is 50 meters.
            IGeolocator locator = Plugin.Geolocator.CrossGeolocator.Current;

            // Set accuracy to the meters.
            locator.DesiredAccuracy = 50;

            ((IDictionary<string, object>)Application.Current.Properties)["IsLocPermission"] = "FirstTime";

            // Common screen loading permission set to true.
            ((IDictionary<string, object>)Application.Current.Properties)["IsSearchLocPermission"] = true;

            // Tables of both the main and demo databases are created before any user or demo data
            // is read or loaded below.
            ViewModelLocator.Locator.DatabaseMethods.CreateTables();
            ViewModelLocator.Locator.DemoDatabaseMethods.CreateTables();
            // Routes the shared data acquisition service to the locator's analytics service.
            DataAcquisitionService.Instance = ViewModelLocator.AnalyticsService;

            // Variables To Help unsave local data if app is restarted after terminate.
            if (((IDictionary<string, object>)Properties).ContainsKey("Terminated"))
            {
                ((IDictionary<string, object>)Properties).Remove("Terminated");
                // The user and fuel price data are wiped and demo data loaded only when
                // CheckEnvironment returns true; otherwise the Terminated marker is just removed.
                if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                {
                    ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
                    ViewModelLocator.Locator.UserDatabaseMethods.DeleteFuelPriceInfo();
                    ViewModelLocator.Locator.DemoDatabaseMethods.LoadDemoData();
                    // Clearing shared accounts and setting demo mode here feed the driver check a
                    // few lines down.
                    HasSharedAccounts = false;
                    IsDemoApp = true;
                }
            }

            // On iOS the speed meter starts right away; on other platforms it starts only through
            // the PermissionMessage subscription below.
            if (Device.RuntimePlatform == Device.iOS)
                //Speed Meter function should work only in iOS, because of permissions.
                ViewModelLocator.Locator.SpeedMeter.StartSpeedMeter();

            // Starts the speed meter on any platform once a PermissionMessage arrives whose
            // askLocationPermissionsMessage is false.
            MessagingCenter.Subscribe<PermissionMessage>(this, PermissionMessage.Key, (sender) =>
            {
                if (sender.askLocationPermissionsMessage == false)
                {
                    ViewModelLocator.Locator.SpeedMeter.StartSpeedMeter();
                }
            });
            // Tracks a scan-initiate analytics event with count 1 only for a pure driver: no other
            // role, no shared accounts, no lessee, no vehicle scanned and a scan expiry already
            // past. Example: a driver whose expiry was yesterday is tracked; one whose expiry is
            // tomorrow is not.
            UserInformation user = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
            if (user != null && user.IsDriver && !user.IsOthers && !user.IsCustomer && !user.IsFleetManager && !user.IsRenter && !HasSharedAccounts && !user.HasLessee
                && user.IsVehicleScanned == false && user.ScannedVehicleExpiry < DateTime.Now)
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation(nameof(TransactionName.Scan), nameof(TransactionName.Scan_Initiate), nameof(TransactionName.Scan_Initiate_OpenApp), 1);
            }
            // Set before AppCenter.Start so the Distribute module, when started, uses the private
            // update track.
            Distribute.UpdateTrack = UpdateTrack.Private;

            //To restore previous api environment
            var environment = APISettings.Instance.GetCurrentEnvironment();
            // Prod starts Crashes only; QA in automation mode ("1") uses the dev keys with Crashes
            // only; QA otherwise adds Distribute; any other environment uses the dev keys with
            // Crashes and Distribute.
            switch (environment)
            {
                case CurrentEnvironment.Prod:
                    //Prod
                    AppCenter.Start("android=<prod-android-app-secret>;" + "ios=<prod-ios-app-secret>", typeof(Crashes));
                    break;
                case CurrentEnvironment.QA:
                    //QA
                    if (ZenleFen.Resources.ResourceFile.IsAutomationMode == "1")
                    {
                        AppCenter.Start("android=<dev-android-app-secret>;" + "ios=<dev-ios-app-secret>", typeof(Crashes));
                    }
                    else
                    {
                        AppCenter.Start("android=<qa-android-app-secret>;" + "ios=<qa-ios-app-secret>", typeof(Crashes), typeof(Distribute));
                    }
                    break;
                default:
                    //DEV
                    AppCenter.Start("android=<dev-android-app-secret>;" + "ios=<dev-ios-app-secret>", typeof(Crashes), typeof(Distribute));
                    break;
            }

            //To check user approval status on app start
            await UpdateApprovalStatus();

            //To clear the expedited registration page navigation path
            if ((Application.Current.MainPage as MasterDetailPage).Detail.Navigation.NavigationStack.Count != 0)
                if (NavigationPath != null && (NavigationPath.ToLower().Contains("createappointment") || NavigationPath.ToLower().Contains("checkin")))
                    if (ViewModelLocator.Locator?.Navigation != null)
                        await ViewModelLocator.Locator?.Navigation?.Navigate<SplashScreenViewModel>();
        }

        /// <summary>
        /// Marks the app as possibly terminated; OnResume removes the marker, so only a fresh
        /// launch after sleep without resume finds it in OnStart. Also drops the
        /// ViewModelInitialized key.
        /// </summary>
        protected override void OnSleep()
        {
            //To Help unsave local data if app is restarted after terminate.
            ((IDictionary<string, object>)Properties).Add("Terminated", true);
            ((IDictionary<string, object>)Properties).Remove("ViewModelInitialized");
        }

        /// <summary>
        /// async void like OnStart; the approval refresh and navigation check after the await
        /// complete after this method has returned.
        /// </summary>
        protected override async void OnResume()
        {
            // Unlike ConnectivityChanged, this check ignores IsEnteredBackground, since the app is
            // coming to the foreground.
            if(!Connectivity.IsConnected)
            {
                if (!isAlertDisplay)
                {
                    isAlertDisplay = true;
                    ViewModelLocator.Locator.Dailog.Alert(ZenleFen.Resources.ResourceFile.NetworkErrorMessage, ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.GotItText, AlertCloseAction);
                }
            }
            //Message center unsubscribed GeoLocationmodel activation function, unsubscribe before OnStart
            MessagingCenter.Unsubscribe<PermissionMessage>(this, PermissionMessage.Key);
            // Unsubscribing first keeps a single handler registered, so repeated resumes do not
            // start the speed meter more than once per message.
            MessagingCenter.Subscribe<PermissionMessage>(this, PermissionMessage.Key, (sender) =>
            {
                if (sender.askLocationPermissionsMessage == false)
                {
                    ViewModelLocator.Locator.SpeedMeter.StartSpeedMeter();
                }
            });
            // Clearing the marker here means OnStart later treats only a sleep that never resumed
            // as a termination.
            if (((IDictionary<string, object>)Properties).ContainsKey("Terminated"))
            {
                //To Help unsave local data if app is restarted after terminate.
                ((IDictionary<string, object>)Properties).Remove("Terminated");
            }

            //To check user approval status on app resume
            await UpdateApprovalStatus();

            //To clear the expedited registration page navigation path
            if ((Application.Current.MainPage as MasterDetailPage).Detail.Navigation.NavigationStack.Count != 0)
                if (NavigationPath != null && (NavigationPath.ToLower().Contains("createappointment") || NavigationPath.ToLower().Contains("checkin")))
                    if (ViewModelLocator.Locator?.Navigation != null)
                        await ViewModelLocator.Locator?.Navigation?.Navigate<SplashScreenViewModel>();
        }

        /// <summary>
        /// OnStart and OnResume compare this, lowercased, against "createappointment" and "checkin"
        /// to decide whether to navigate back to the splash screen.
        /// </summary>
        public static string NavigationPath { get; set; } = string.Empty;

        public static string NavigationQuery { get; set; } = string.Empty;

        public static string PMVehicle { get; set; } = string.Empty; //To store checkin vehicle from the checkin deep link URL query parameter.

        public static string PMToken { get; set; } = string.Empty; //To store pm token from the checkin deep link URL query parameter.

        public static string UserEmailAddress { get; set; } = string.Empty;

        //Expedited Registration properties
        public static string CheckinFirstName { get; set; } = string.Empty;

        /// <summary>
        /// Check-in fields start empty and are filled by whatever handles the expedited
        /// registration flow.
        /// </summary>
        public static string CheckinLastName { get; set; } = string.Empty;

        public static string CheckinPhone { get; set; } = string.Empty;

        public static string CheckinEmail { get; set; } = string.Empty;

        public static string CheckinVehicle { get; set; } = string.Empty;

        public static string CheckinTrailer { get; set; } = string.Empty;

        public static ZenleFen.Models.CheckInLocation CheckInLocation { get; set; } = new ZenleFen.Models.CheckInLocation();

        /// <summary>
        /// Defaults to a pre-trip inspection until a caller chooses another mode.
        /// </summary>
        public static InspectionMode AppInspectionMode { get; set; } = InspectionMode.PreTrip;

        public static bool IsFromEdvirEditVehicle { get; set; } = false;

        public static bool IsFromRoadSideAssistanceEditVehicle { get; set; } = false;

        //Demo Mode
        public static ZenleFen.Models.DomicileLocation selectedServiceLocation_Demo = new ZenleFen.Models.DomicileLocation();

        /// <summary>
        /// Set to true by OnStart when a restart after termination loads demo data.
        /// </summary>
        public static bool IsDemoApp { get; set; } = false;

        /// <summary>
        /// Part of the driver-only condition in OnStart; the demo path resets it to false.
        /// </summary>
        public static bool HasSharedAccounts { get; set; } = false;

        /// <summary>
        /// Refreshes the stored user only while its approval status is "pending" or
        /// "pending_new_user"; once a saved record carries a status from the API that is neither,
        /// later calls do nothing.
        /// </summary>
        async Task UpdateApprovalStatus()
        {
            using (new LogHelper.Logging(this))
            {
                // Any exception is caught and logged, so none propagates to OnStart or
                // OnResume.
                try
                {
                    // Check in DB for user login transaction Id.
                    var DBdata = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
                    // Comparison is exact and case-sensitive; any other status, or no stored user,
                    // skips the API call.
                    if (DBdata != null && (DBdata.approval_status == "pending" || DBdata.approval_status == "pending_new_user"))
                    {
                        // Built from scratch: only the ID, transaction, scanned vehicle and
                        // roadside phone fields are copied from the stored record, and every other
                        // field comes from the API or stays at its default.
                        UserInformation userInfo = new UserInformation();
                        // Get user details with transaction id.
                        var userInfoFromApi = await ApiService.Instance.UserService.ReadProfileUsingPostAsync(new LoginTransactionId { transactionId = DBdata.transactionId });

                        if (userInfoFromApi != null)
                        {
                            // Success is judged from the first element of StatusCode only.
                            if (userInfoFromApi.StatusCode[0] == ZenleFen.Resources.ResourceFile.SuccessStatus)
                            {
                                ZenleFen.ServiceModels.Entitlements tempEntitlement = null;
                                // Without entitlements nothing is saved, so the stored record
                                // keeps its pending status and is checked again next time.
                                if (userInfoFromApi?.Result?.entitlements != null)
                                {
                                    tempEntitlement = userInfoFromApi.Result.entitlements;
                                    // The stored uid goes into userId, while the API profile uid
                                    // goes into uid below.
                                    userInfo.userId = DBdata.uid;
                                    userInfo.transactionId = DBdata.transactionId;
                                    userInfo.IsVehicleScanned = DBdata.IsVehicleScanned;
                                    userInfo.ScannedVehicle = DBdata.ScannedVehicle;
                                    userInfo.ScannedVehicleExpiry = DBdata.ScannedVehicleExpiry;
                                    userInfo.roadAssistancePhoneNumber = DBdata.roadAssistancePhoneNumber;

                                    if (userInfoFromApi?.Result?.UserProfile != null)
                                    {
                                        // Each profile field falls back to an empty string so the
                                        // saved record never carries a null for these.
                                        userInfo.uid = (!string.IsNullOrEmpty(userInfoFromApi.Result.UserProfile.uid)) ? userInfoFromApi.Result.UserProfile.uid : string.Empty;
                                        userInfo.FirstName = userInfoFromApi?.Result?.UserProfile?.givenName != null ? userInfoFromApi?.Result?.UserProfile?.givenName : string.Empty;
                                        userInfo.LastName = userInfoFromApi?.Result?.UserProfile?.sn != null ? userInfoFromApi?.Result?.UserProfile?.sn : string.Empty;
                                        // Phone falls back from mobile to home phone to telephone
                                        // number. Example: mobile empty and home phone "555" gives
                                        // "555".
                                        userInfo.PhoneNumber = (!string.IsNullOrEmpty(userInfoFromApi?.Result?.UserProfile?.mobile)) ? userInfoFromApi?.Result?.UserProfile?.mobile :
                                            (!string.IsNullOrEmpty(userInfoFromApi?.Result?.UserProfile?.homePhoneNumber)) ? userInfoFromApi?.Result?.UserProfile?.homePhoneNumber :
                                            (!string.IsNullOrEmpty(userInfoFromApi?.Result?.UserProfile?.telephoneNumber)) ? userInfoFromApi?.Result?.UserProfile?.telephoneNumber :
                                             string.Empty;

                                        userInfo.Email = userInfoFromApi?.Result?.UserProfile?.mail != null ? userInfoFromApi?.Result?.UserProfile?.mail : string.Empty;
                                        userInfo.Guid = userInfoFromApi?.Result?.UserProfile?.guid != null ? userInfoFromApi?.Result?.UserProfile?.guid : string.Empty;
                                    }

                                    // Runs before the flags below, so lessee numbers also present
                                    // in Lessee_NR no longer count as lessee entries.
                                    tempEntitlement = this.RemoveLessee_NRFromLesseeList(tempEntitlement);

                                    // Either a remaining lessee entry or any Lessee_NR entry marks
                                    // the user as having a lessee.
                                    if (tempEntitlement?.lessee?.Count > 0 || tempEntitlement?.Lessee_NR?.Count > 0) userInfo.HasLessee = true;
                                    // Role flags are set only when the role list has entries; an
                                    // empty or null list leaves all four false.
                                    if (tempEntitlement?.Mobile_Fleet_Role?.Count > 0)
                                    {
                                        userInfo.IsFleetManager = tempEntitlement.Mobile_Fleet_Role.Contains(ZenleFen.Resources.ResourceFile.FleetRole) ? true : false;
                                        userInfo.IsOthers = tempEntitlement.Mobile_Fleet_Role.Contains(ZenleFen.Resources.ResourceFile.OthersRole) ? true : false;
                                        userInfo.IsDriver = tempEntitlement.Mobile_Fleet_Role.Contains(ZenleFen.Resources.ResourceFile.DriverRole) ? true : false;
                                        userInfo.IsRenter = tempEntitlement.Mobile_Fleet_Role.Contains(ZenleFen.Resources.ResourceFile.RentalRole) ? true : false;
                                    }
                                    // A lessee, FIS account or FIS rental entitlement makes the
                                    // user a customer.
                                    if (tempEntitlement?.lessee?.Count > 0 || tempEntitlement?.RG_FIS_Account?.Count > 0 || tempEntitlement?.FIS_Rental?.Count > 0)
                                        userInfo.IsCustomer = true;
                                    // Lessee_NR or FIS account entitlements mark a rental
                                    // customer; the FIS account list sets both this and
                                    // IsCustomer.
                                    if (tempEntitlement?.Lessee_NR?.Count > 0 || tempEntitlement?.RG_FIS_Account?.Count > 0)
                                        userInfo.IsRentalCustomer = true;

                                    userInfo.UserBusinessName = userInfoFromApi?.Result?.UserProfile?.Company_entered_byUser;
                                    // Taking the status from the API is what ends the pending loop
                                    // once the account has been approved.
                                    userInfo.approval_status = userInfoFromApi?.Result?.UserProfile?.approval_status;
                                    userInfo.Rental = tempEntitlement?.Rental;

                                    // Overwrites the stored user with the rebuilt record; fields
                                    // not set above are saved with their defaults.
                                    ViewModelLocator.Locator.UserDatabaseMethods.SaveUserInfo(userInfo);
                                }
                                tempEntitlement = null;
                            }
                        }
                        userInfoFromApi = null;
                    }
                    DBdata = null;
                }
                catch (Exception ex)
                {
                    // Any failure, whether network, parsing or database, is only logged, so
                    // OnStart and OnResume carry on.
                    LogHelper.Logging.WriteException(ex);
                }
            }
        }

        /// <summary>
        /// Mutates the lessee list of the given object in place and returns that same instance;
        /// null input is returned as null.
        /// </summary>
        private ZenleFen.ServiceModels.Entitlements RemoveLessee_NRFromLesseeList(ZenleFen.ServiceModels.Entitlements entitlements)
        {
            if (entitlements != null)
            {
                if (entitlements.Lessee_NR != null)
                {
                    foreach(var lessee in entitlements.Lessee_NR)
                    {
                        // Lessee_NR values are normalized through FormatLesseeNumber so they match
                        // the format used in the lessee list.
                        var removeFromLessee = FormatLesseeNumber(lessee);
                        // Remove drops only the first matching entry. An unparsable Lessee_NR
                        // entry yields an empty string, which can match only an empty lessee
                        // entry.
                        if (entitlements.lessee != null && entitlements.lessee.Contains(removeFromLessee)) entitlements.lessee.Remove(removeFromLessee);                        
                    }
                }
            }

            return entitlements;
        }

        /// <summary>
        /// Parses the number as an int and renders it with the format string from resources, so the
        /// output has a fixed layout whatever the input had. Example: "0042" parses to 42 and is
        /// then formatted.
        /// </summary>
        public string FormatLesseeNumber(string lesseeNumber)
        {
            try
            {
                var lesseeFormat = ZenleFen.Resources.ResourceFile.RoleSelectionLesseeFormat;
                // Null, non-numeric or out-of-range input throws here and is turned into an empty
                // string by the catch below.
                var lesseeNumberInInt = int.Parse(lesseeNumber);
                var formattedNumber = lesseeNumberInInt.ToString(lesseeFormat);
                return formattedNumber;
            }
            catch(Exception)
            {
                return string.Empty;
            }
        }
    }
}
