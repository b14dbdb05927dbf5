/*
 * Drives the vehicle detail screen. Prepare takes a VehicleInfoModel and starts
 * GetVehicleInformation, which fetches the domicile location through IUnitService, fills the
 * display fields, loads the inspection history and places a map pin. Three tabs (vehicle info,
 * service, eDVIR) are switched through iconValue, which also swaps their active and inactive
 * icons. The commands open the phone dialer or map directions, navigate to scheduling, defects,
 * contact and inspection details, and start or stop a geolocator listener that updates speed.
 * App.vehicleInformation is static state written by GetVehicleInformation and read by OnAppearing
 * and NavigateToServiceDetails, and SetNavigatePage must be called before any handler that reads
 * the navigation stack.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Plugin.Geolocator;
using Rg.Plugins.Popup.Extensions;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Connectivity = ZenleFen.Utils.Connectivity;

namespace ZenleFen.ViewModels
{
    public class VehicleInfoViewModel : BaseViewModel<VehicleInfoModel>
    {
        /// <summary>
        /// Xamarin navigation is used only to read the top of the navigation stack. It is assigned
        /// only by SetNavigatePage, so NavigateToServiceDetails and
        /// InspectionHistoryListViewItemSelected depend on that call having happened first.
        /// </summary>
        private INavigation navigation;
        private readonly IDialog dialog;
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// Holds the selected tab: 1 is vehicle info, 2 is service and 3 is eDVIR. Each tab handler
        /// reads it to know which icon to switch back to inactive before it takes over, and Prepare
        /// resets it to 1.
        /// </summary>
        public int iconValue { get; set; } = 1;
        IMvxCommand startTrackingSpeedMeter;
        IMvxCommand stoptTrackingSpeedMeter;
        /// <summary>
        /// Callback handed to dialog.Confirm from LocationAddressClicked. The constructor
        /// subscribes OnGPSActionResult, so the dialog's answer decides whether the GPS settings
        /// open.
        /// </summary>
        Action<bool> onGPSAction;
        private readonly IUnitService serviceDetails;
        readonly IUserDatabaseMethods userDatabaseMethods;
        /// <summary>
        /// True from Prepare until the first ViewAppearing finishes, which lets that first
        /// appearance skip a duplicate history fetch.
        /// </summary>
        private bool firstLoad = false;
        [ExcludeFromCodeCoverage]
        public VehicleInfoViewModel(IDialog dialog, IUnitService serviceDetails, IUserDatabaseMethods userDatabaseMethods, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.serviceDetails = serviceDetails;
            this.userDatabaseMethods = userDatabaseMethods;
            this.NavigationService = navigationService;
            // Subscribed once here, so every Confirm call in LocationAddressClicked reaches
            // OnGPSActionResult through the same delegate.
            this.onGPSAction += OnGPSActionResult;
        }

        IMvxCommand deleteCommand;
        /// <summary>
        /// Each command property builds its MvxCommand on first read and reuses it afterwards
        /// through the null-coalescing assignment. DeleteCommand only closes this view model.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public IMvxCommand DeleteCommand => deleteCommand ??
            (deleteCommand = new MvxCommand(DeleteCall));


        IMvxCommand locationAddressTapCommand;
        [ExcludeFromCodeCoverage]
        public IMvxCommand LocationAddressTapCommand => locationAddressTapCommand ??
            (locationAddressTapCommand = new MvxCommand(LocationAddressClicked));

        IMvxCommand phoneNumberTapCommand;
        [ExcludeFromCodeCoverage]
        public IMvxCommand PhoneNumberTapCommand => phoneNumberTapCommand ??
            (phoneNumberTapCommand = new MvxCommand(LocationNumberCall));

        IMvxCommand scheduleAppointmentCommand;
        [ExcludeFromCodeCoverage]
        public IMvxCommand ScheduleAppointmentCommand => scheduleAppointmentCommand ??
            (scheduleAppointmentCommand = new MvxCommand(NavigateToServiceDetails));

        /// <summary>
        /// The start and stop speed-meter commands share the isTracking flag and the
        /// CurrentPositionChanged subscription. Start toggles the listener, while Stop always tears
        /// it down.
        /// </summary>
        public IMvxCommand StartTrackingSpeedMeterCommand => startTrackingSpeedMeter ??
       (startTrackingSpeedMeter = new MvxCommand(StartSpeedMeter));

        public IMvxCommand StoptTrackingSpeedMeterCommand => stoptTrackingSpeedMeter ??
      (stoptTrackingSpeedMeter = new MvxCommand(StoptSpeedMeter));

        IMvxCommand vehicleInfoIconCommand;
        public IMvxCommand VehicleInfoIconCommand => vehicleInfoIconCommand ??
            (vehicleInfoIconCommand = new MvxCommand(VehicleInfoIconClicked));

        IMvxCommand edVIRIconCommand;
        public IMvxCommand eDVIRIconCommand => edVIRIconCommand ??
            (edVIRIconCommand = new MvxCommand(eDVIRIconClicked));

        IMvxCommand serviceIconCommand;
        public IMvxCommand ServiceIconCommand => serviceIconCommand ??
            (serviceIconCommand = new MvxCommand(ServiceIconClicked));

        IMvxCommand openDefectsCommand;
        public IMvxCommand OpenDefectsCommand => openDefectsCommand ??
            (openDefectsCommand = new MvxCommand(OpenDefects));

        /// <summary>
        /// Keeps the busy indicator up while the navigation to the defects list is awaited. It
        /// passes the displayed vehicle number, which is the hyphen placeholder when the record has
        /// none.
        /// </summary>
        private async void OpenDefects()
        {
            this.Model.ShowBusyIndicator = true;
            ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_View_DefectsList", 1);
            ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Defects");
            await NavigationService.Navigate<eDVIRDefectsViewModel, eDVIRDefectsModel>(new eDVIRDefectsModel()
            {
                VehicleNumber = this.Model.AlrarelVehicleNumber
            });
            this.Model.ShowBusyIndicator = false;

        }

        IMvxCommand helpToContactUsCommand;
        public IMvxCommand HelpToContactUsCommand => helpToContactUsCommand ??
            (helpToContactUsCommand = new MvxCommand(NavigateToContactUs));

        private void NavigateToContactUs()
        {
            NavigationService.Navigate<ContactUsViewModel>();
        }

        /// <summary>
        /// Activates the vehicle info tab. Only the icon of the tab being left is reset, so one
        /// image shows as active at a time, and tapping the tab that is already active does
        /// nothing. For example, coming from service (2), this puts ServiceImage back to the white
        /// icon, marks vehicle info active and sets iconValue to 1.
        /// </summary>
        private void VehicleInfoIconClicked()
        {
            if (iconValue != 1)
            {
                if (iconValue == 2)
                    Model.ServiceImage = ImageSource.FromFile("LocationServiceWhite.png");

                if (iconValue == 3)
                    Model.eDVIRImage = ImageSource.FromFile("EdvirInActive.png");

                Model.VehicleInfoImage = ImageSource.FromFile("VehicleInfoActive.png");
                iconValue = 1;
                Model.IsVehcileInfoStackVisible = true;
                Model.IsServiceVisible = false;
                Model.IseDVIRVisible = false;
            }
        }

        /// <summary>
        /// Same pattern for the service tab. The analytics event is recorded only when the tab
        /// actually changes.
        /// </summary>
        private void ServiceIconClicked()
        {
            if (iconValue != 2)
            {
                if (iconValue == 1)
                    Model.VehicleInfoImage = ImageSource.FromFile("VehicleInfoInActive.png");

                if (iconValue == 3)
                    Model.eDVIRImage = ImageSource.FromFile("EdvirInActive.png");

                Model.ServiceImage = ImageSource.FromFile("LocationServiceRed.png");
                iconValue = 2;
                Model.IsVehcileInfoStackVisible = false;
                Model.IsServiceVisible = true;
                Model.IseDVIRVisible = false;
                ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_View_Service", 1);
            }
        }

        /// <summary>
        /// Activates the eDVIR tab. GetInspectionHistory and ViewAppearing also call it when the
        /// model arrives flagged IsFromeDVIR, so a screen opened from the eDVIR flow lands on this
        /// tab once the history is loaded.
        /// </summary>
        private void eDVIRIconClicked()
        {
            if (iconValue != 3)
            {
                if (iconValue == 1)
                    Model.VehicleInfoImage = ImageSource.FromFile("VehicleInfoInActive.png");

                if (iconValue == 2)
                    Model.ServiceImage = ImageSource.FromFile("LocationServiceWhite.png");

                Model.eDVIRImage = ImageSource.FromFile("EdvirActive.png");
                iconValue = 3;
                Model.IsVehcileInfoStackVisible = false;
                Model.IsServiceVisible = false;
                Model.IseDVIRVisible = true;
                ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR History");
                ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_View_InspectionHistory", 1);
            }
        }

        /// <summary>
        /// Toggles GPS listening. The position handler is attached when isTracking is false and
        /// detached when it is true. isTracking becomes true only when StartListeningAsync reports
        /// success. Any exception is swallowed, which leaves the flag and the subscription as they
        /// were at the throw.
        /// </summary>
        async void StartSpeedMeter()
        {
            try
            {
                if (isTracking)
                {
                    CrossGeolocator.Current.PositionChanged -= CurrentPositionChanged;
                }
                else
                {
                    CrossGeolocator.Current.PositionChanged += CurrentPositionChanged;
                }
                // Start or stop follows CrossGeolocator.Current.IsListening rather than
                // isTracking, so a listener that is already running is stopped by this command.
                if (CrossGeolocator.Current.IsListening)
                {
                    await CrossGeolocator.Current.StopListeningAsync();
                    isTracking = false;
                }
                else
                {

                    // Requests updates roughly every second and for each metre of movement,
                    // without heading. Updates are foreground only, with no deferral and no
                    // automatic pausing.
                    if (await CrossGeolocator.Current.StartListeningAsync(TimeSpan.FromSeconds(1), 1, false, new Plugin.Geolocator.Abstractions.ListenerSettings
                    {
                        ActivityType = Plugin.Geolocator.Abstractions.ActivityType.AutomotiveNavigation,
                        AllowBackgroundUpdates = false,
                        DeferLocationUpdates = false,
                        DeferralDistanceMeters = 1,
                        DeferralTime = TimeSpan.FromSeconds(1),
                        ListenForSignificantChanges = false,
                        PauseLocationUpdatesAutomatically = false
                    }))
                    {
                        isTracking = true;
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Runs on each position update. The reported speed is scaled and made non-negative on a
        /// background task. A speed below 10 clears the passenger flag and hides the warning
        /// overlay.
        /// </summary>
        [ExcludeFromCodeCoverage]
        void CurrentPositionChanged(object sender, Plugin.Geolocator.Abstractions.PositionEventArgs e)
        {
            Task.Run(() =>
            {
                var position = e.Position;
                speed = Math.Abs(position.Speed * 2.23693629);
            });

            if (Math.Abs(speed) < 10)
            {
                IsPassenger = false;
                IsWarnUserOverLayVisible = false;
            }
        }
        /// <summary>
        /// Last computed speed. It is written only in CurrentPositionChanged.
        /// </summary>
        double speed;
        /// <summary>
        /// True once StartSpeedMeter has started listening. StartSpeedMeter reads it to choose
        /// between subscribing and unsubscribing the position handler.
        /// </summary>
        bool isTracking;
        /// <summary>
        /// Clears the flag and detaches the handler before stopping the listener, so it can run
        /// even if tracking never started, because removing a handler that was never added has no
        /// effect. Errors are ignored.
        /// </summary>
        async void StoptSpeedMeter()
        {
            try
            {
                isTracking = false;
                CrossGeolocator.Current.PositionChanged -= CurrentPositionChanged;
                await CrossGeolocator.Current.StopListeningAsync();
            }
            catch (Exception)
            {
            }
        }



        /// <summary>
        /// This code write for call the ServiceDetails screen
        /// </summary>
        /// <returns></returns>
        [ExcludeFromCodeCoverage]
        private async void NavigateToServiceDetails()
        {
            // When offline, only the network alert is shown and the busy indicator is never turned
            // on.
            if (Connectivity.IsConnected)
            {
                Model.ShowBusyIndicator = true;
                // Skips the push when ServiceDetails is already the top page, so repeated taps
                // cannot stack it twice. The busy indicator is still reset below.
                if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(ServiceDetails))
                {
                    // The analytics event depends on whether the vehicle already has an
                    // appointment, matching the button text chosen in OnAppearing.
                    if (!App.vehicleInformation.IsAppointment)
                    {
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Service_Initiate", "Service_Initiate_FromVehicleInfo", 1);
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_ScheduleService", 1);
                    }
                    else
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "AppointmentView_Initiate", "AppointmentView_Initiate_FromVehicleInfo", 1);

                    // Passes the static App.vehicleInformation, which GetVehicleInformation copied
                    // from the model.
                    await NavigationService.Navigate<UnitViewModel, UnitModel>(new UnitModel()
                    {
                        VehicleInformation = App.vehicleInformation
                    });
                }
                Model.ShowBusyIndicator = false;
            }
            else
            {
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// The page must call this before any service-details or inspection-detail navigation,
        /// since those handlers read navigation.NavigationStack.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Loads everything the screen shows. With the swipe gesture disabled, it fetches the
        /// domicile location by the vehicle's location number and fills the header, address and
        /// appointment fields. It then hands the detail fields to VehicleInformation, awaits
        /// GetInspectionHistory and places the map pin on the main thread. When LocationNumber is
        /// null none of that runs and the body is simply revealed. Any exception re-enables the
        /// gesture, hides the indicator and is reported with an internal-error alert.
        /// </summary>
        public async Task GetVehicleInformation()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                // Published to the static App.vehicleInformation first, so OnAppearing and
                // NavigateToServiceDetails see this vehicle even if the rest of the load fails.
                App.vehicleInformation = Model.VehicleInformation;
                Model.ShowBusyIndicator = true;
                Model.IsBodyVisible = false;

                if (Connectivity.IsConnected)
                {
                    if (Model.VehicleInformation.LocationNumber != null)
                    {
                        Model.Domicilelocation = await serviceDetails.GetLocationByCode(Model.VehicleInformation.LocationNumber);
                        // When CheckEnvironment returns true, the load pauses two seconds before
                        // filling the fields.
                        if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                            await Task.Delay(2000);

                        // A null year or make becomes empty through ?., so the worst case is a
                        // single space.
                        Model.VehicleYearMakeModel = string.Format("{0} {1}", Model.VehicleInformation.VehicleYear?.Trim(), Model.VehicleInformation.VehicleMake?.Trim());
                        Model.AlrarelVehicleNumber = !string.IsNullOrEmpty(Model.VehicleInformation.VehicleNumber) ? Model.VehicleInformation.VehicleNumber : ResourceFile.Hyphen;
                        Model.VehicleName = !string.IsNullOrEmpty(Model.VehicleInformation.CustomerUnitNumber) ? Model.VehicleInformation.CustomerUnitNumber : ResourceFile.Hyphen;
                        Model.AlrarelVIN = !string.IsNullOrEmpty(Model.VehicleInformation.VIN) ? Model.VehicleInformation.VIN.Trim() : ResourceFile.Hyphen;
                        // Shows the mileage as a whole number with group separators. For example,
                        // "123456" is converted to 123456 and formatted as "123,456" under comma
                        // grouping, and Split('.') keeps everything before any decimal point. A
                        // non-integer string makes Convert.ToInt32 throw, and the outer catch
                        // turns that into an alert.
                        Model.CurrentMileage = !string.IsNullOrEmpty(Model.VehicleInformation.CurrentMileage) ? Convert.ToInt32(Model.VehicleInformation.CurrentMileage).ToString("N0").Split('.')[0] : ResourceFile.Hyphen;
                        Model.VehicleDetailsText = ResourceFile.SeeVehicleDetailsText;
                        if (Model.Domicilelocation != null)
                        {
                            // Title-cases each word. Splitting on single spaces leaves empty
                            // pieces for runs of spaces, and the Length filter drops them, so "
                            // NORTH   main " becomes "North Main". A missing value becomes an
                            // empty string, not the hyphen placeholder.
                            Model.LocationName = !string.IsNullOrEmpty(Model.Domicilelocation.LocationName) ? string.Join(" ", Model.Domicilelocation.LocationName.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => $"{w.Substring(0, 1).ToUpper()}{w.Substring(1).ToLower()}")) : string.Empty;
                            Model.Street = !string.IsNullOrEmpty(Model.Domicilelocation.Street2) ? string.Join(" ", Model.Domicilelocation.Street2.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => $"{w.Substring(0, 1).ToUpper()}{w.Substring(1).ToLower()}")) : string.Empty;
                            Model.City = !string.IsNullOrEmpty(Model.Domicilelocation.City) ? string.Join(" ", Model.Domicilelocation.City.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => $"{w.Substring(0, 1).ToUpper()}{w.Substring(1).ToLower()}")) : string.Empty;
                            // Builds "City, State  Zip" with two spaces before the zip. Only City
                            // is title-cased; State and Zip are used as stored.
                            var sb = new StringBuilder();
                            sb.Append(Model.City);
                            sb.Append(", ");
                            sb.Append(Model.Domicilelocation.State);
                            sb.Append("  ");
                            sb.Append(Model.Domicilelocation.Zip);
                            Model.Locationaddress = sb.ToString();
                            Model.ShopPhone = Model.Domicilelocation.PhoneNumber;
                        }
                        // Cleared first, so a vehicle without a parsable appointment date shows an
                        // empty line.
                        Model.NextAppointment = "";
                        if (Model.VehicleInformation.IsAppointment)
                        {
                            Model.AppointmentText = ResourceFile.ViewAppointmentText;
                            // TryParse only gates the branch. The displayed date comes from
                            // ParseExact with the M/d/yy pattern, formatted as full weekday, full
                            // month name, two-digit day and four-digit year, followed by " @ " and
                            // the start time.
                            if (DateTime.TryParse(Model.VehicleInformation.AppointmentDate, out var day))
                            {
                                Model.NextAppointment = string.Format("{0:dddd, MMMM dd, yyyy} @ {1}", DateTime.ParseExact(Model.VehicleInformation.AppointmentDate, "M/d/yy", CultureInfo.InvariantCulture), Model.VehicleInformation.AppointmentStartTime);
                            }
                        }
                        else
                            Model.AppointmentText = ResourceFile.ScheduleServicetext;

                        Model.IsNextAppointmentVisible = Model.VehicleInformation.IsAppointment;
                        // Scheduling is offered only when there is no appointment, and then only
                        // for shared vehicles or ones not scanned. A scanned, unshared vehicle
                        // never shows it.
                        Model.IsScheduleServiceVisible = (Model.VehicleInformation.IsShared || !Model.VehicleInformation.IsScanned) && !Model.VehicleInformation.IsAppointment;
                        // Recomputes the header fields and then fills the detail fields. It has to
                        // run after Domicilelocation is set, because it reads it for the address.
                        VehicleInformation();
                        // GetInspectionHistory also clears the busy indicator, shows the body and
                        // re-enables the gesture on its own, before the map work below is queued.
                        await GetInspectionHistory();
                        // Map objects are touched only on the main thread. The pin collection is
                        // emptied and the model itself is added back as the item carrying the new
                        // pin. The map centres on the location with a five-mile radius only when
                        // both coordinates are non-zero and a map is attached.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ClearAllAlrarelPins();
                            Model.AlrarelPin = PrepareMapCoordinates(Model.Domicilelocation);
                            Model.MapPageModels?.Add(Model);
                            if (Model.Domicilelocation != null && Model.Domicilelocation.Latitude != 0 && Model.Domicilelocation.Longitude != 0 && Model.MyMap != null)
                            {
                                Model.MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Model.Domicilelocation.Latitude, Model.Domicilelocation.Longitude), Distance.FromMiles(5)));
                            }
                        });
                    }
                    // Reached both after a successful load and when there is no location number.
                    Model.ShowBusyIndicator = false;
                    Model.IsBodyVisible = true;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                // Runs on every path that does not throw, including the offline one.
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;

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
        private async void DeleteCall()
        {
            // Removes this view model through the MvvmCross navigation service.
            await NavigationService.Close(this);
        }

        [ExcludeFromCodeCoverage]
        private void LocationNumberCall()
        {
            ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_CallDomicile", 1);
            // A null ShopPhone gives the bare "tel:" URI. The launch is not awaited.
            Launcher.TryOpenAsync(new Uri("tel:" + Model.ShopPhone));
        }

        /// <summary>
        /// Opens directions when GPS is on. The query is appended to a map URL taken from the
        /// resources. Android opens it directly. Other platforms also need a non-zero current
        /// position stored in App; otherwise, as when GPS is off, the user is asked to enable
        /// location and onGPSAction receives the answer.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void LocationAddressClicked()
        {
            try
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_MapDirections", 1);
                ILocationService locationService = DependencyService.Get<ILocationService>();
                Model.IsLocationOn = locationService.IsGpsEnabled();
                if (Model.IsLocationOn)
                {
                    Uri uri = null;
                    // Joins the lower-cased location name, street, city and the "City, State  Zip"
                    // line with commas. After VehicleInformation has run with a location number,
                    // these hold strings rather than null; any throw here becomes the
                    // internal-error alert.
                    string query = string.Format("{0},{1},{2},{3}",
                        Model.LocationName.ToLower(), Model.Street.ToLower(), Model.City.ToLower(), Model.Locationaddress.ToLower());
                    if (Device.RuntimePlatform == "Android")
                    {
                        uri = new Uri(string.Format("{0}{1}", ResourceFile.GoogleMapDirectionURLAndroid, query));
                        Launcher.TryOpenAsync(uri);
                    }
                    else
                    {
                        // A zero latitude or longitude in App's stored current location is treated
                        // as having no position, and the code shows the GPS request dialog
                        // instead.
                        if (App.CurrentLocationLatitudes != 0 && App.CurrentLocationLongtudes != 0)
                        {
                            uri = new Uri(string.Format("{0}{1}", ResourceFile.GoogleMapDirectionSourceURLiOS, query));
                            Launcher.TryOpenAsync(uri);
                        }
                        else
                        {
                            dialog.Confirm(ResourceFile.GPSAccessRequestText,
                            ResourceFile.AlertHeader,
                            ResourceFile.AlertCancelText,
                            ResourceFile.AlertOkText, onGPSAction);
                        }
                    }
                }
                else
                {
                    dialog.Confirm(ResourceFile.GPSAccessRequestText,
                           ResourceFile.AlertHeader,
                           ResourceFile.AlertCancelText,
                           ResourceFile.AlertOkText, onGPSAction);
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Invoked by the confirm dialog. A false answer opens the device GPS settings through the
        /// platform ILocationService; a true answer does nothing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        void OnGPSActionResult(bool isConfirm)
        {
            if (!isConfirm)
            {
                ILocationService locationService = DependencyService.Get<ILocationService>();
                locationService.OpenGPSSettings();
            }
        }

        /// <summary>
        /// firstLoad is set by Prepare, so the first appearance skips this fetch when a location
        /// number is present, because GetVehicleInformation then already loads the history.
        /// Later appearances refresh it.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            if (Model.VehicleInformation.VehicleNumber != null && (!firstLoad || Model.VehicleInformation.LocationNumber == null))
            {
                Model.AllInspections = await InspectionService.Instance.GetInspectionHistory(Model.VehicleInformation.VehicleNumber);
                // Same null-conditional guard as GetInspectionHistory: a missing or partial
                // response leaves the previous InspectionHistory in place.
                if (Model.AllInspections?.inspections?.results != null)
                {
                    Model.InspectionHistory = Model.AllInspections.inspections.results;
                    // IsFromeDVIR is used once: it switches to the eDVIR tab on the first
                    // successful history load and is then cleared.
                    if (Model.IsFromeDVIR && Model.InspectionHistory != null)
                    {
                        Model.IsFromeDVIR = false;
                        eDVIRIconClicked();
                    }
                }
            }
            // Cleared on every appearance, so only the first one after Prepare can be skipped.
            firstLoad = false;
        }

        /// <summary>
        /// Sets the button text from App.vehicleInformation, so the label follows the appointment
        /// flag of the record last published by GetVehicleInformation.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public override Task OnAppearing()
        {
            Model.AppointmentText = App.vehicleInformation.IsAppointment ? ResourceFile.ViewAppointmentText
                    : ResourceFile.ScheduleServicetext;
            return base.OnAppearing();
        }

        [ExcludeFromCodeCoverage]
        public override Task OnDisappearing()
        {
            return base.OnDisappearing();
        }

        /// <summary>
        ///  This method is to prepare the coordinates for pin of selected location
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public CustomPin PrepareMapCoordinates(DomicileLocation location)
        {
            // Never returns null. With no location the result is an empty CustomPin whose inner
            // pin is unset, so callers can assign it directly. Coordinates of 0,0 still produce a
            // pin; only the map move in GetVehicleInformation checks for zeros.
            CustomPin pin = new CustomPin();
            if (location != null)
            {
                pin = new CustomPin()
                {
                    pin = new Pin()
                    {
                        Position = new Position(location.Latitude, location.Longitude),
                        Type = PinType.Place,
                    }
                };
            }
            return pin;
        }

        public void ClearAllAlrarelPins()
        {
            // Empties the collection bound to the map. The null-conditional is needed because
            // MapPageModels exists only after Prepare.
            Model.MapPageModels?.Clear();
        }

        /// <summary>
        /// Fills the header and address fields from the record and the already fetched
        /// Domicilelocation, then the detail section. Nothing happens unless the record has a
        /// location number. Every Domicilelocation access is null-conditional, so a missing
        /// location leaves the name, street and city empty and the address as ", " followed by two
        /// spaces. Failures are reported and shown as an alert without rethrowing, so
        /// GetVehicleInformation continues.
        /// </summary>
        public void VehicleInformation()
        {
            try
            {
                if (Model.VehicleInformation != null && Model.VehicleInformation.LocationNumber != null)
                {
                    Model.VehicleYearMakeModel = String.Format("{0} {1}", Model.VehicleInformation.VehicleYear?.Trim(), Model.VehicleInformation.VehicleMake?.Trim());
                    Model.AlrarelVehicleNumber = !String.IsNullOrEmpty(Model.VehicleInformation.VehicleNumber) ? Model.VehicleInformation.VehicleNumber : ResourceFile.Hyphen;
                    Model.VehicleName = !String.IsNullOrEmpty(Model.VehicleInformation.CustomerUnitNumber) ? Model.VehicleInformation.CustomerUnitNumber : ResourceFile.Hyphen;
                    Model.AlrarelVIN = !String.IsNullOrEmpty(Model.VehicleInformation.VIN) ? Model.VehicleInformation.VIN.Trim() : ResourceFile.Hyphen;
                    // Uses "N" rather than "N0", which gives two decimals, such as "123,456.00".
                    // Split('.') drops the fraction, giving the same text as GetVehicleInformation
                    // when the culture uses a period as the decimal separator.
                    Model.CurrentMileage = !String.IsNullOrEmpty(Model.VehicleInformation.CurrentMileage) ? Convert.ToInt32(Model.VehicleInformation.CurrentMileage).ToString("N").Split('.')[0] : ResourceFile.Hyphen;

                    Model.LocationName = !string.IsNullOrEmpty(Model.Domicilelocation?.LocationName) ? string.Join(" ", Model.Domicilelocation.LocationName.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => $"{w.Substring(0, 1).ToUpper()}{w.Substring(1).ToLower()}")) : string.Empty;
                    Model.Street = !string.IsNullOrEmpty(Model.Domicilelocation?.Street2) ? string.Join(" ", Model.Domicilelocation.Street2.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => $"{w.Substring(0, 1).ToUpper()}{w.Substring(1).ToLower()}")) : string.Empty;
                    Model.City = !string.IsNullOrEmpty(Model.Domicilelocation?.City) ? string.Join(" ", Model.Domicilelocation.City.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => $"{w.Substring(0, 1).ToUpper()}{w.Substring(1).ToLower()}")) : string.Empty;
                    var sb = new StringBuilder();
                    sb.Append(Model.City);
                    sb.Append(", ");
                    sb.Append(Model.Domicilelocation?.State);
                    sb.Append("  ");
                    sb.Append(Model.Domicilelocation?.Zip);
                    Model.Locationaddress = sb.ToString();
                    VehicleDetailsViewFormation(Model.VehicleInformation);
                }
            }
            catch (Exception e) {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(e);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }

        /// <summary>
        /// Fills the detail section, putting the hyphen placeholder in every field that has no
        /// value. When vehicleDetailsData is null, one chained assignment sets the placeholder
        /// everywhere. A null record or a Gvw that is not an integer throws; the error is reported
        /// and alerted, and fields after the failing one keep their previous values.
        /// </summary>
        public void VehicleDetailsViewFormation(VehicleInformation vehicleInformation)
        {
            try
            {
                if (vehicleInformation.vehicleDetailsData != null)
                {
                    // Dates go through the resource DateFormat with month, day and year as
                    // arguments 0, 1 and 2. A null date shows the placeholder.
                    Model.LastServiceDate = vehicleInformation.vehicleDetailsData.LastServiceDate == null ? ResourceFile.Hyphen : String.Format(ResourceFile.DateFormat, vehicleInformation.vehicleDetailsData.LastServiceDate?.Month, vehicleInformation.vehicleDetailsData.LastServiceDate?.Day, vehicleInformation.vehicleDetailsData.LastServiceDate?.Year);
                    Model.NextServiceDate = vehicleInformation.vehicleDetailsData.NextServiceDate == null ? ResourceFile.Hyphen : String.Format(ResourceFile.DateFormat, vehicleInformation.vehicleDetailsData.NextServiceDate?.Month, vehicleInformation.vehicleDetailsData.NextServiceDate?.Day, vehicleInformation.vehicleDetailsData.NextServiceDate?.Year);
                    Model.Tag = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.Tag) ? vehicleInformation.vehicleDetailsData.Tag : ResourceFile.Hyphen;
                    // The resource months suffix is appended to the stored term, for example "36"
                    // followed by Monthstext.
                    Model.LeaseTerm = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.LeaseTerm) ? vehicleInformation.vehicleDetailsData.LeaseTerm + ResourceFile.Monthstext : ResourceFile.Hyphen;
                    Model.TagExpiration = vehicleInformation.vehicleDetailsData.TagExpiration == null ? ResourceFile.Hyphen : String.Format(ResourceFile.DateFormat, vehicleInformation.vehicleDetailsData.TagExpiration?.Month, vehicleInformation.vehicleDetailsData.TagExpiration?.Day, vehicleInformation.vehicleDetailsData.TagExpiration?.Year);
                    Model.LeaseExpirationDate = vehicleInformation.vehicleDetailsData.LeaseExpirationDate == null ? ResourceFile.Hyphen : String.Format(ResourceFile.DateFormat, vehicleInformation.vehicleDetailsData.LeaseExpirationDate?.Month, vehicleInformation.vehicleDetailsData.LeaseExpirationDate?.Day, vehicleInformation.vehicleDetailsData.LeaseExpirationDate?.Year);
                    Model.AccountManager = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.AccountManager) ? vehicleInformation.vehicleDetailsData.AccountManager : ResourceFile.Hyphen;
                    Model.EngineMake = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.EngineMake) ? vehicleInformation.vehicleDetailsData.EngineMake : ResourceFile.Hyphen;
                    Model.EngineModel = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.EngineModel) ? vehicleInformation.vehicleDetailsData.EngineModel : ResourceFile.Hyphen;
                    Model.EngineLife = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.EstimatedEngineLife) ? vehicleInformation.vehicleDetailsData.EstimatedEngineLife : ResourceFile.Hyphen;
                    Model.EngineHP = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.EngineHP) ? vehicleInformation.vehicleDetailsData.EngineHP : ResourceFile.Hyphen;
                    Model.Cylinders = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.Cylinders) ? vehicleInformation.vehicleDetailsData.Cylinders : ResourceFile.Hyphen;
                    Model.SuspensionMake = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.SuspensionMake) ? vehicleInformation.vehicleDetailsData.SuspensionMake : ResourceFile.Hyphen;
                    Model.SuspensionModel = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.SuspensionModel) ? vehicleInformation.vehicleDetailsData.SuspensionModel : ResourceFile.Hyphen;
                    Model.SuspensionType = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.SuspensionType) ? vehicleInformation.vehicleDetailsData.SuspensionType : ResourceFile.Hyphen;
                    Model.TransmissionMake = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.TransmissionMake) ? vehicleInformation.vehicleDetailsData.TransmissionMake : ResourceFile.Hyphen;
                    Model.TransmissionModel = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.TransmissionModel) ? vehicleInformation.vehicleDetailsData.TransmissionModel : ResourceFile.Hyphen;
                    Model.TransmissionSpeed = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.TransmissionSpeed) ? vehicleInformation.vehicleDetailsData.TransmissionSpeed : ResourceFile.Hyphen;
                    Model.GearRatio = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.GearRatio) ? vehicleInformation.vehicleDetailsData.GearRatio : ResourceFile.Hyphen;
                    Model.FrontTireSize = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.FrontTireSize) ? vehicleInformation.vehicleDetailsData.FrontTireSize : ResourceFile.Hyphen;
                    Model.RearTireSize = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.RearTireSize) ? vehicleInformation.vehicleDetailsData.RearTireSize : ResourceFile.Hyphen;
                    Model.AxleCount = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.AxleCount) ? vehicleInformation.vehicleDetailsData.AxleCount : ResourceFile.Hyphen;
                    // Shown as a grouped integer plus the pounds suffix; for example, "33000"
                    // becomes "33,000" under comma grouping.
                    Model.Gvw = !string.IsNullOrEmpty(vehicleInformation.vehicleDetailsData.Gvw) ? Convert.ToInt32(vehicleInformation.vehicleDetailsData.Gvw).ToString("N0") + ResourceFile.LbsText : ResourceFile.Hyphen;
                }
                else
                {
                    Model.LastServiceDate = Model.NextServiceDate = Model.Tag = Model.LeaseTerm = Model.TagExpiration = Model.LeaseExpirationDate = Model.AccountManager = Model.EngineMake = Model.EngineModel = Model.EngineLife = Model.EngineHP = Model.Cylinders = Model.SuspensionMake = Model.SuspensionModel = Model.SuspensionType = Model.TransmissionMake = Model.TransmissionModel =
                        Model.TransmissionSpeed = Model.GearRatio = Model.FrontTireSize = Model.RearTireSize = Model.AxleCount = Model.Gvw = ResourceFile.Hyphen;
                }

            }
            catch (Exception e) {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(e);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }

        /// <summary>
        /// Opens the inspection details for the tapped row when the device is online. The
        /// navigation is queued onto the main thread and not awaited here, so this task completes
        /// before the page is pushed. When offline or on error, the gesture is re-enabled, the
        /// indicator is hidden and an alert is shown.
        /// </summary>
        public async Task InspectionHistoryListViewItemSelected(int inspectionId)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    // The top-of-stack check stops a second tap from pushing a second details
                    // page. It needs SetNavigatePage to have been called.
                    if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRInspectionDetails))
                    {
                        ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Details");
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_View_InspectionDetails", 1);
                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Report", "Inspection_Report_Initiate_FromMyVehicles", 1);

                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.Navigate<eDVIRInspectionDetailsViewModel, eDVIRInspectionDetailsModel>(new eDVIRInspectionDetailsModel()
                            {
                                InspectionId = inspectionId
                            });
                        });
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

        /// <summary>
        /// Fetches the vehicle's inspection history through the InspectionService singleton while
        /// the busy indicator is up and the swipe gesture is off. A null vehicle number skips the
        /// fetch but still reveals the body. When offline, the network alert is shown; exceptions
        /// are reported and alerted. Every path re-enables the gesture and hides the indicator.
        /// </summary>
        public async Task GetInspectionHistory()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                Model.ShowBusyIndicator = true;

                if (Connectivity.IsConnected)
                {
                    if (Model.VehicleInformation.VehicleNumber != null)
                    {
                        Model.AllInspections = await InspectionService.Instance.GetInspectionHistory(Model.VehicleInformation.VehicleNumber);
                        // InspectionHistory is replaced only when every link of the response chain
                        // is present.
                        if (Model.AllInspections?.inspections?.results != null)
                        {
                            Model.InspectionHistory = Model.AllInspections.inspections.results;
                            if (Model.IsFromeDVIR && Model.InspectionHistory != null)
                            {
                                Model.IsFromeDVIR = false;
                                eDVIRIconClicked();
                            }
                        }
                    }
                    Model.ShowBusyIndicator = false;
                    Model.IsBodyVisible = true;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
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
        /// Entry point from MvvmCross navigation. The parameter becomes the model, gets a fresh map
        /// collection, and loading starts. The load is not awaited, so Prepare continues once
        /// GetVehicleInformation reaches its first pending await. It then makes vehicle info the
        /// active tab and sets firstLoad.
        /// </summary>
        public override void Prepare(VehicleInfoModel parameter)
        {
            this.Model = parameter;
            Model.HeaderText = ResourceFile.VehicleInfoText;
            // Must exist before the map step in GetVehicleInformation adds the model to it.
            Model.MapPageModels = new System.Collections.ObjectModel.ObservableCollection<VehicleInfoModel>();
            GetVehicleInformation();
            // Assigned as file names. The tab handlers later swap these using ImageSource.FromFile
            // with the same names.
            Model.VehicleInfoImage = "VehicleInfoActive.png";
            Model.eDVIRImage = "EdvirInActive.png";
            Model.ServiceImage = "LocationServiceWhite.png";
            Model.IsVehcileInfoStackVisible = true;
            Model.IsServiceVisible = false;
            Model.IseDVIRVisible = false;
            iconValue = 1;
            // Set last, after the load has started, so the first ViewAppearing can skip its own
            // history fetch.
            firstLoad = true;
        }
    }
}
