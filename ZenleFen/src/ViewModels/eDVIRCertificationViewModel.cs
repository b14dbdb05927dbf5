/*
 * Drives the final certification step of a vehicle inspection. It shows the agreement text and
 * defect list, records whether the driver says the vehicle is safe, submits the inspection and
 * then routes the user onward. Prepare must run first: it installs the model, sets the default
 * radio images and submit colour, and merges PM tasks and ELD items into the defect list.
 * SubmitInspection checks connectivity and the submit colour, then SubmitRequestCall builds an
 * Inspection from the model, app-wide state and location, posts it, and sets which success pop-up
 * is visible. The pop-up commands clear those flags and navigate, choosing the destination from
 * kiosk mode and whether the stored user has a transaction id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

using ZenleFen.Interfaces;

using Xamarin.Essentials;
using Xamarin.Forms;

using static ZenleFen.ViewModels.ViewModelLocator;
using Location = Xamarin.Essentials.Location;

namespace ZenleFen.ViewModels
{
    using Models;
    using Resources;
    using ZalvoLix;
    using Utils;
    using static System.Convert;
    using static AppGlobalVariables;
    using DBModels;
    using DBServices;
    /// <summary>
    /// Model is only available once Prepare has assigned it, and every command handler and computed
    /// property below reads it.
    /// </summary>
    public class eDVIRCertificationViewModel : BaseViewModel<eDVIRCertificationModel>
    {
        public IMvxNavigationService NavigationService;
        public IDialog dialog;

        #region PrivateVariable
        private IUserDatabaseMethods userDatabaseMethods;
        private IUnitDetailsService unitDetailsService;
        private INavigation navigation;
        private ILocationSearchService locationSearch;
        private IMvxCommand deleteCommand;
        private IMvxCommand submitRequest;
        private IMvxCommand yesCommand;
        private IMvxCommand noCommand;
        private IMvxCommand closeCommand;
        private IMvxCommand continueCommand;
        private IMvxCommand continueCommandKioskMode;
        private IMvxCommand goToKioskModeHomeCommand;
        private IMvxCommand scheduleCommand;
        private IMvxCommand additionalNotesCommand;
        private IMvxCommand callShopCommand;
        private IMvxCommand surveyLinkCommand;
        #endregion

        #region Constructor
        /// <summary>
        /// Page analytics are named from kiosk mode as reported by the locator's database methods
        /// rather than the injected instance; the injected services are kept in fields for the
        /// handlers.
        /// </summary>
        public eDVIRCertificationViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUnitDetailsService unitDetailsService, ILocationSearchService locationSearch, IMvxLogProvider logProvider, IMvxNavigationService navigationService) :
            base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            AnalyticsService?.TrackPageInformation(Locator.UserDatabaseMethods.IsKioskMode() ? "Kiosk Inspection Certify" : "eDVIR Certify");
            this.locationSearch = locationSearch;
        }
        #endregion

        #region Public Variable
        /// <summary>
        /// Each command is built on first read and cached in its backing field, so bindings keep
        /// getting the same instance. Close and Continue share one handler, and the schedule, call
        /// and survey commands wrap Task-returning methods in MvxAsyncCommand.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));
        public IMvxCommand SubmitRequestCommand => submitRequest ?? (submitRequest = new MvxCommand(SubmitInspection));
        public IMvxCommand YesCommand => yesCommand ?? (yesCommand = new MvxCommand(YesClicked));
        public IMvxCommand NoCommand => noCommand ?? (noCommand = new MvxCommand(NoClicked));
        public IMvxCommand CloseTappedCommand => closeCommand ?? (closeCommand = new MvxCommand(CloseOrContinueRegisterSuccess));
        public IMvxCommand ContinueCommand => continueCommand ?? (continueCommand = new MvxCommand(CloseOrContinueRegisterSuccess));
        public IMvxCommand ContinueCommandKioskMode => continueCommandKioskMode ?? (continueCommandKioskMode = new MvxCommand(CloseOrContinueRegisterSuccessKioskMode));
        public IMvxCommand GoToKioskModeHomeCommand => goToKioskModeHomeCommand ?? (goToKioskModeHomeCommand = new MvxCommand(GoToKioskModeHome));
        public IMvxCommand ScheduleCommand => scheduleCommand ?? (scheduleCommand = new MvxAsyncCommand(TakeToScheduleService));
        public IMvxCommand AdditionalNotesCommand => additionalNotesCommand ?? (additionalNotesCommand = new MvxCommand(ShowComments));
        public IMvxCommand CallShopCommand => callShopCommand ?? (callShopCommand = new MvxAsyncCommand(CallCheckInShop));
        public IMvxCommand SurveyLinkCommand => surveyLinkCommand ?? (surveyLinkCommand = new MvxAsyncCommand(GotoSurvey));
        #endregion

        #region Private Method
        /// <summary>
        /// Only reveals the notes area; the text is read from Model.AdditionalNotes when the
        /// inspection is submitted.
        /// </summary>
        private void ShowComments()
        {
            Model.IsCommentsVisible = true;
        }

        /// <summary>
        /// Offline, a network alert is shown and the page stays open; online, this view model is
        /// closed through the navigation service.
        /// </summary>
        private async void DeleteCall()
		{
            if(!Connectivity.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                return;
            }

            await NavigationService.Close(this);
        }

        /// <summary>
        /// Clears every success pop-up flag, then navigates: kiosk mode returns to the welcome view
        /// model, while any other mode resets App.IsFromeDVIR and opens location search.
        /// </summary>
        private void CloseOrContinueRegisterSuccess()
        {
            Model.IsVisibleSuccessPopUp = false;
            Model.IsVisibleSuccessPopUpKioskMode = false;
            Model.IsVisibleSuccessPopUpCheckinMode = false;
            Model.IsVisibleSuccessContinueControls = false;
            if (userDatabaseMethods.IsKioskMode())
            {
                NavigationService.Navigate<eDVIRWelcomeViewModel>();
            }
            else
            {
                App.IsFromeDVIR = false;
                NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        /// <summary>
        /// Clears the same flags, then opens expedited registration prefilled from the stored user
        /// only in kiosk mode or when that user has no transaction id; otherwise the pop-ups close
        /// and no navigation happens. Null user info yields null name, phone and email fields, and
        /// the radio images preselect Yes.
        /// </summary>
        private void CloseOrContinueRegisterSuccessKioskMode()
        {
            Model.IsVisibleSuccessPopUp = false;
            Model.IsVisibleSuccessPopUpKioskMode = false;
            Model.IsVisibleSuccessPopUpCheckinMode = false;
            Model.IsVisibleSuccessContinueControls = false;
            var userInfo = userDatabaseMethods.GetUserInfo();
            if (userDatabaseMethods.IsKioskMode() || string.IsNullOrEmpty(userInfo?.transactionId))
            {
                NavigationService.Navigate<ExpeditedRegistrationViewModel, ExpeditedRegistrationModel>(new ExpeditedRegistrationModel
                {
                    FirstName = userInfo?.FirstName,
                    LastName = userInfo?.LastName,
                    PhoneNumber = userInfo?.PhoneNumber,
                    EmailAddress = userInfo?.Email,
                    YesRadioButtonSelected = "RadioSelected.png",
                    NoRadioButtonSelected = "RadioUnselected.png",
                    IsEnabled = true,
                });
            }
        }

        /// <summary>
        /// Same flag reset and same two destinations as CloseOrContinueRegisterSuccess.
        /// </summary>
        private void GoToKioskModeHome()
        {
            Model.IsVisibleSuccessPopUp = false;
            Model.IsVisibleSuccessPopUpKioskMode = false;
            Model.IsVisibleSuccessPopUpCheckinMode = false;
            Model.IsVisibleSuccessContinueControls = false;
            if (userDatabaseMethods.IsKioskMode())
            {
                NavigationService.Navigate<eDVIRWelcomeViewModel>();
            }
            else
            {
                App.IsFromeDVIR = false;
                NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        /// <summary>
        /// Dials the check-in shop through the tel: URI scheme. Shop.Phone is read directly here,
        /// while IsCheckinPhoneNumberAvailable checks that same chain for a non-null shop and a
        /// non-blank phone.
        /// </summary>
        private async Task CallCheckInShop()
        {
            AnalyticsService.TrackEventInformation("eDVIR", "Inspection_CheckinAction", "eDVIR_Checkin_CallShop");
            await Launcher.TryOpenAsync(new Uri("tel:" + App.CheckInLocation.AvailableCheckInLocation.Shop.Phone));
        }

        /// <summary>
        /// Logs the survey action, then opens the survey link from resources; TryOpenAsync reports
        /// false instead of opening when no app can handle the URI.
        /// </summary>
        private async Task GotoSurvey()
        {            
            AnalyticsService.TrackEventInformation("eDVIR", "Inspection_CheckinAction", "eDVIR_Checkin_Survey");
            await Launcher.TryOpenAsync(new Uri(ResourceFile.SurveyLink));
        }

        /// <summary>
        /// Hides all pop-ups, including the schedule-service one; in kiosk mode nothing else
        /// happens. Otherwise the first vehicle number in DriverVehicleInfoList (null for an empty
        /// list) is sent with the user's id and transaction id. A result with vehicle info opens
        /// the unit page with its first vehicle; anything else opens location search. Any exception
        /// clears the busy indicator and falls back to location search.
        /// </summary>
        private async Task TakeToScheduleService()
        {
            try
            {
                Model.IsVisibleSuccessPopUpScheduleService = false;
                Model.IsVisibleSuccessPopUp = false;
                Model.IsVisibleSuccessPopUpKioskMode = false;
                Model.IsVisibleSuccessPopUpCheckinMode = false;
                Model.IsVisibleSuccessContinueControls = false;

                if (!userDatabaseMethods.IsKioskMode())
                {
                    Model.ShowBusyIndicator = true;
                    var vehicleNumer = Model.DriverVehicleInfoList.Select(v => v.vehicleNumber).ToList().FirstOrDefault();
                    var userInfo = userDatabaseMethods.GetUserInfo();

                    var unitInfo = await unitDetailsService.GetScheduleService(userInfo.userId, userInfo.transactionId, "", "", vehicleNumer);
                    if (unitInfo.vehicleinfo != null)
                    {
                        AnalyticsService.TrackEventInformation("Schedule Service", "Service_Initiate", "Service_Initiate_FromeDVIRConfirmation");
                        await NavigationService.Navigate<UnitViewModel, UnitModel>(new UnitModel
                        {
                            VehicleInformation = unitInfo.vehicleinfo.FirstOrDefault()
                        });
                    }
                    else
                        await NavigationService.Navigate<LocationSearchViewModel>();
                    Model.ShowBusyIndicator = false;
                }

                Model.ShowBusyIndicator = false;
            }
            catch (Exception)
            {
                Model.ShowBusyIndicator = false;
                await NavigationService.Navigate<LocationSearchViewModel>();
            }
        }

        /// <summary>
        /// Stores the Forms navigation object handed over by the page.
        /// </summary>
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// "RolesBullets.png" is the selected image. SubmitRequestCall compares
        /// YesRadioButtonSelected with this exact name to set vehicleSafeToOperate, so the two
        /// strings must match.
        /// </summary>
        private void YesClicked()
        {
            Model.NoRadioButtonSelected = "CheckboxUnselected.png";
            Model.YesRadioButtonSelected = "RolesBullets.png";
        }

        [ExcludeFromCodeCoverage]
        private void NoClicked()
        {
            // Mirrors YesClicked. Prepare sets this same state as the default, so outside kiosk
            // mode a form left untouched submits the vehicle as not safe to operate.
            Model.NoRadioButtonSelected = "RolesBullets.png";
            Model.YesRadioButtonSelected = "CheckboxUnselected.png";
        }

        /// <summary>
        /// Offline shows the network alert. Submission goes ahead only while SubmitButtonColor
        /// equals the entryBorderErrorColor value that Prepare assigns; any other colour makes the
        /// tap do nothing. SubmitRequestCall is async void, so this returns before the request
        /// finishes.
        /// </summary>
        public async void SubmitInspection()
        {
            if (!Connectivity.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                return;
            }

            if (Model.SubmitButtonColor == Color.FromHex(entryBorderErrorColor))
            {
                SubmitRequestCall();
            }
        }

        /// <summary>
        /// Builds and posts the inspection. Page swipe gestures are disabled for the whole run and
        /// re-enabled afterwards on both success and failure, except in kiosk mode, where they stay
        /// off. Any exception is reported, the busy indicator is cleared and a generic error alert
        /// is shown.
        /// </summary>
        public async void SubmitRequestCall()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                var userInfo = userDatabaseMethods.GetUserInfo();
                // Starts from the app's stored coordinates, formatted with the current culture.
                // The last known device location replaces them only when location services are on
                // and a fix exists.
                var coordinates = new string[] { App.Latitude.ToString(), App.Longitude.ToString() };
                var isLocationServiceOn = IsLocationServiceOn();
                if (isLocationServiceOn)
                {
                    var location = await Geolocation.GetLastKnownLocationAsync();
                    if (location != null)
                        coordinates = new string[] { location.Latitude.ToString(), location.Longitude.ToString() };
                }
                var vehicleNumber = string.Empty;
                var trailerNumber = string.Empty;
                var mileage = 0;
                // Non-integer input such as "12.5" or "abc" submits 0 instead of failing.
                if (!string.IsNullOrEmpty(Model.Mileage) && int.TryParse(Model.Mileage, out int result))
                    mileage = Convert.ToInt32(Model.Mileage);

                // Entries whose type name is "trailer" in any casing fill trailerNumber, and all
                // others fill vehicleNumber. Within an entry, vehicleNumber is preferred over
                // number, and a later entry of the same kind overwrites an earlier one: [truck
                // "V1", truck "V2"] yields vehicle "V2".
                foreach (var vehicle in Model.DriverVehicleInfoList)
                {
                    if (vehicle.vehicleTypeName.ToLower() == "trailer" && !string.IsNullOrEmpty(vehicle.vehicleNumber))
                        trailerNumber = vehicle.vehicleNumber;
                    else if (vehicle.vehicleTypeName.ToLower() == "trailer" && !string.IsNullOrEmpty(vehicle.number))
                    {
                        trailerNumber = vehicle.number;
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(vehicle.vehicleNumber))
                            vehicleNumber = vehicle.vehicleNumber;
                        else if (!string.IsNullOrEmpty(vehicle.number))
                            vehicleNumber = vehicle.number;
                    }
                }

                // When no power unit has a number but a trailer does, the trailer is sent as the
                // vehicle and the trailer field is emptied. With [trailer "T1", truck "V9"] the
                // result is vehicle "V9" and trailer "T1".
                if (string.IsNullOrEmpty(vehicleNumber?.Trim()) && !string.IsNullOrEmpty(trailerNumber))
                {
                    vehicleNumber = trailerNumber;
                    trailerNumber = string.Empty;
                }
                var isAccessNeeded = false;
                string inspectionType;
                // Checking if isAccessNeeded is true if the user is not from expedited registration.
                switch (App.AppInspectionMode)
                {
                    // Kiosk inspections never request vehicle access. Pre- and post-trip
                    // inspections request it only for users with a transaction id, and any mode
                    // other than Kiosk or PreTrip is sent as "post".
                    case InspectionMode.Kiosk:
                        inspectionType = "kiosk";
                        break;
                    case InspectionMode.PreTrip:
                        inspectionType = "pre";
                        if (!string.IsNullOrEmpty(userInfo?.transactionId))
                            isAccessNeeded = true;
                        break;
                    default:
                        inspectionType = "post";
                        if (!string.IsNullOrEmpty(userInfo?.transactionId))
                            isAccessNeeded = true;
                        break;
                }

                // Kiosk mode takes the code from the stored kiosk location (null if there is
                // none); other modes use the check-in location's code.
                var locationCode = userDatabaseMethods.IsKioskMode() ? Locator.UserDatabaseMethods.GetKisokLocationInfo()?.locationCode : App.CheckInLocation.LocationCode;
                // Kiosk submissions are always marked safe; in other modes safety follows the Yes
                // radio image.
                var isSafeToOperate = userDatabaseMethods.IsKioskMode() || Model.YesRadioButtonSelected == "RolesBullets.png";
                // Without PM tasks an empty id array is sent, not null.
                var pmTasks = new int[0];
                if (Model.VehiclePMTasks != null)
                    pmTasks = Model.VehiclePMTasks.Select(v => v.taskId).ToArray();
                // Dates use en-US formatting whatever the device culture, while language carries
                // the UI culture name. pickupDate is an empty string when no pickup date was
                // chosen.
                var inspection = new Inspection
                {
                    defects = Model.InspectionDefects,
                    date = DateTime.Now.ToString(CultureInfo.GetCultureInfo("en-US")),
                    vehicleNumber = vehicleNumber,
                    type = inspectionType,
                    vehicleSafeToOperate = isSafeToOperate,
                    language = Thread.CurrentThread.CurrentUICulture.Name,
                    locationCode = locationCode,
                    mileage = mileage,
                    trailerNumber = trailerNumber,
                    comments = Model.AdditionalNotes,
                    needAccessToVehicle = isAccessNeeded,
                    pickupDate = Model.PickupDate != null ? Model.PickupDate.Value.ToString(CultureInfo.GetCultureInfo("en-US")) : "",
                    checkin = App.CheckInLocation.ShouldCheckin,
                    driverWillWait = Model.IsDriverWaiting,
                    pMTaskIds = pmTasks,
                    eldDefects = Model.EldDefects
                };

                // appointmentId is set only when the driver opted to use the upcoming appointment
                // and one exists.
                if (Model.UseUpcomingAppointment && Model.Appointment != null)
                    inspection.appointmentId = Convert.ToInt32(Model.Appointment.appointmentId);

                // The waiting event is logged only for a waiting driver in kiosk mode; every other
                // case logs the not-waiting label.
                if (Model.IsDriverWaiting && App.AppInspectionMode == InspectionMode.Kiosk)
                    AnalyticsService.TrackEventInformation("eDVIR", "Inspection_DriverWaiting", "eDVIR_DriverWaiting");
                else
                    AnalyticsService.TrackEventInformation("eDVIR", "Inspection_DriverWaiting", "eDVIR_DriverNotWaiting");

                // Chooses on-site or off-site check-in wording from IsDriverWaiting.
                Model.CheckinSuccessMessage = Model.IsDriverWaiting ? ResourceFile.CheckinSuccessMessage : ResourceFile.CheckinSuccessMessageOffSite;
                Model.ShowBusyIndicator = true;
                // The busy indicator covers only the network call; if the call throws, the catch
                // block clears it.
                var submitInspectionResponse = await InspectionService.Instance.SubmitInspection(coordinates, inspection);
                Model.ShowBusyIndicator = false;
                // A null response shows the dialog alert and sets no pop-up flag.
                if (submitInspectionResponse != null)
                {
                    // Users without a transaction id clear the shared-accounts flag; the others
                    // clear IsFromeDVIR.
                    if (string.IsNullOrEmpty(userInfo?.transactionId))
                    {
                        App.HasSharedAccounts = false;
                    }
                    else
                    {
                        App.IsFromeDVIR = false;
                    }

                    // The schedule-service pop-up appears only when the server grants vehicle
                    // access, at least one defect was submitted and the user has a lessee. It
                    // replaces the continue controls.
                    if (submitInspectionResponse.hasAccessToVehicle && inspection.defects.Count > 0 && userInfo.HasLessee)
                    {
                      Model.HasMyVehcileAccessForCurrentUser = true;
                      Model.IsVisibleSuccessPopUpScheduleService = true;
                      Model.IsVisibleSuccessContinueControls = false;
                    }

                    AnalyticsService?.TrackPageInformation(App.CheckInLocation.ShouldCheckin ? "Checkin Confirmation" : Locator.UserDatabaseMethods.IsKioskMode() ? "Kiosk Inspection Confirmation" : "eDVIR Confirmation");
                    // With check-in, the check-in pop-up shows; otherwise the general success
                    // pop-up shows, plus the kiosk pop-up for users with no transaction id. For
                    // example, no check-in and no transaction id sets both IsVisibleSuccessPopUp
                    // and IsVisibleSuccessPopUpKioskMode.
                    if (!App.CheckInLocation.ShouldCheckin && string.IsNullOrEmpty(userInfo?.transactionId))
                    {
                        Model.IsVisibleSuccessPopUpKioskMode = true;
                    }

                    if (App.CheckInLocation.ShouldCheckin)
                    {
                        Model.IsVisibleSuccessPopUpCheckinMode = true;
                    }
                    else
                    {
                        Model.IsVisibleSuccessPopUp = true;
                    }
                }
                else
                {
                    // Show dialog box to the user if api return null, Didn't find any other solution.
                    dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                
                // Gestures come back only outside kiosk mode; a null locator database counts as
                // not kiosk.
                EnableMasterDetailPageGesture(Locator.UserDatabaseMethods?.IsKioskMode() != true);
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(Locator.UserDatabaseMethods?.IsKioskMode() != true);
                Locator.ExceptionHandler.ReportException(ex);
                Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Receives the navigation parameter. It defaults the radios to No, sets the submit colour
        /// to the value SubmitInspection requires, and caches the kiosk flag on the model.
        /// </summary>
        public override void Prepare(eDVIRCertificationModel parameter)
        {
            this.Model = parameter;
            Model.NoRadioButtonSelected = "RolesBullets.png";
            Model.YesRadioButtonSelected = "CheckboxUnselected.png";
            Model.SubmitButtonColor = Color.FromHex(entryBorderErrorColor);
            Model.IsKioskMode = userDatabaseMethods.IsKioskMode();

            // An ELD defect is dropped when its taskDescription equals a defect's displayName.
            // When EldDefects is null (copy last eDVIR) every defect is kept.
            if (Model.CurrentInspectionDefects != null)
                Model.InspectionDefects = Model.CurrentInspectionDefects.Where(p => Model.EldDefects == null || Model.EldDefects.All(x => x.taskDescription != p.displayName)).ToList();

            // Runs after InspectionDefects is built. ToList produced a separate list, so PM tasks
            // and ELD items appended here reach CurrentInspectionDefects only.
            ConcatenateDefects();
        }

        /// <summary>
        /// Bundle values are checked in the order Login, Authenticated, SkipLogin, and only the
        /// first match applies. Login shows the login overlay, Authenticated hides it and runs
        /// OnLoginAction, and SkipLogin only hides it. With none present the overlay stays as it
        /// was, and the base reload runs in every case.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var iDState = state.Data.Values;
            if (iDState.Contains("Login"))
                IsLoginOverLayVisible = true;
            else if (iDState.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (iDState.Contains("SkipLogin"))
                IsLoginOverLayVisible = false;
            base.ReloadFromBundle(state);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Recomputed on each read from stored user info and the current date, which is formatted
        /// as full month name, two-digit day and four-digit year. Each vehicle number gets a '#'
        /// prefix and a trailing space, so ["101","202"] becomes "#101 #202 ". Name, vehicle list
        /// and date fill placeholders 0, 1 and 2 of CertifyAgreement.
        /// </summary>
        public string AgreementText
        {
            get
            {
                var userInfo = userDatabaseMethods.GetUserInfo();
                var userName = userInfo.FirstName + " " + userInfo.LastName;
                var date = DateTime.Now.ToString("MMMM dd, yyyy");
                var vehicleList = string.Empty;
                foreach(var vehicleInfo in Model.DriverVehicleInfoList)
                {
                    vehicleList += $"#{vehicleInfo.vehicleNumber} ";
                }
                return string.Format(ResourceFile.CertifyAgreement, userName, vehicleList, date);
            }
        }
        #endregion
        /// <summary>
        /// Appends one "PM Task" defect per PM task, creating the collection if needed, with no
        /// duplicate check. ELD items are added only when IsNewDefectsAdded is set, and an item is
        /// skipped when a defect already has the same display name: existing ["Brakes"] with ELD
        /// ["Brakes","Lights"] adds only "Lights".
        /// </summary>
        private void ConcatenateDefects()
        {
            if (Model.VehiclePMTasks != null)
            {
                foreach (var pmTask in Model.VehiclePMTasks)
                {
                    var defect = new Defect
                    {
                        displayName = "PM Task",
                        description = pmTask.description
                    };
                    if (Model.CurrentInspectionDefects != null)
                    {
                        Model.CurrentInspectionDefects.Add(defect);
                    }
                    else
                    {
                        Model.CurrentInspectionDefects = new System.Collections.ObjectModel.ObservableCollection<Defect>()
                        {
                            defect
                        };
                    }
                }
             }
            if(Model.EldDefects != null && Model.IsNewDefectsAdded)
            {
                foreach (var item in Model.EldDefects)
                {
                    var defect = new Defect
                    {
                        displayName = item?.taskDescription,
                        description = item?.comments
                    };
                    if (Model.CurrentInspectionDefects == null)
                    {
                        Model.CurrentInspectionDefects = new System.Collections.ObjectModel.ObservableCollection<Defect>()
                        {
                            defect
                        };
                    }
                    else if (!Model.CurrentInspectionDefects.Any(c => c.displayName == item?.taskDescription))
                    {
                        Model.CurrentInspectionDefects.Add(defect);
                    }
                }
            }
            
        }
         
        #region Testable Methods
        /// <summary>
        /// Layout sizes are the base page's screen size minus 60, and the height request is half
        /// the layout height. A 800×400 screen gives a 740×340 layout and a 370 height request.
        /// </summary>
        public double LayoutHeight => BaseContentPage.screenHeight - 60;
        public double LayoutWidth => BaseContentPage.screenWidth - 60;
        public double LayoutWidthRequest => LayoutWidth;
        public double LayoutHeightRequest => LayoutHeight / 2;
        /// <summary>
        /// The safety question shows only for pre- and post-trip inspections; the compliance
        /// section shows only for pre-trip.
        /// </summary>
        public bool IsSafeQuestionVisible => App.AppInspectionMode == InspectionMode.PreTrip || App.AppInspectionMode == InspectionMode.PostTrip;
        public bool IsComplianceVisible => App.AppInspectionMode == InspectionMode.PreTrip;
        /// <summary>
        /// Short-circuits so that Shop is read only when check-in applies, and is true only for a
        /// non-blank phone.
        /// </summary>
        public bool IsCheckinPhoneNumberAvailable => App.CheckInLocation.ShouldCheckin && App.CheckInLocation.AvailableCheckInLocation.Shop != null && !string.IsNullOrWhiteSpace(App.CheckInLocation.AvailableCheckInLocation.Shop.Phone);
        #endregion
    }
}
