/*
 * Runs a vehicle selection screen where the user types or scans a vehicle number or VIN, checks it
 * against a GraphQL inspection query and, on a match, stores the vehicle and moves to the next
 * screen. Text-changed events switch the clear icon and barcode icon. Unfocusing the entry, a scan
 * result or a preset check-in vehicle calls ValidateVehicleVinNumber, which fills the model and
 * the app-wide vehicle information and then calls NavigateToVehicleDetails. The next screen
 * depends on the app-wide eDVIR, roadside assistance, kiosk and check-in flags, some of which this
 * class also sets. Locally stored user, fuel price and scanned-vehicle records are cleared when
 * the view appears without a transaction id, and when kiosk mode is exited.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Web;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using Plugin.Media.Abstractions;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using System.Globalization;
using Plugin.Settings;
using ZenleFen.Utils;
using ZenleFen.APIHelper;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.ZalvoLix;
using System.Collections.Concurrent;
using ZenleFen.Resources;
using Xamarin.Essentials;
using MvvmCross.Logging;
using MvvmCross.Navigation;

namespace ZenleFen.ViewModels
{
	public class eDVIRVehicleSelectionViewModel: BaseViewModel<UnitDetailsModel>
	{
		#region Private Variables
		INavigation navigation;
		public bool IsExecutionCancelled = false;
		/// <summary>
		/// Guards the last branch of DeleteCall so that branch closes this view model at most once;
		/// after it is set, later calls that reach that branch do nothing.
		/// </summary>
		bool isNavigated = false;
		public bool IsCancelledBackgroundTread = false;
		/// <summary>
		/// Reset to false on every failed validation path in ValidateVehicleVinNumber.
		/// </summary>
		public bool IsFromBarcodeScanner = false;

		public IMvxNavigationService NavigationService;
		public IDialog dialog;
		IUserDatabaseMethods userDatabaseMethods;
		IManageUserService manageUserService;
		IUnitDetailsService unitDetailsService;
		ILocationSearchService locationSearch;
		NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
		public double entryStackHeight = 0;
		IFuelDetailsService fuelDetailsService;
	    #endregion

        #region Private Properties

        private MediaFile photo;
		private IMvxAsyncCommand deleteCommand;
		private IMvxCommand launchBarCodeScanCommand;
        #endregion


        #region Public Properties


        /// <summary>
        /// Commands are created on first access and then reused, so bindings always get the same
        /// instance.
        /// </summary>
        public IMvxAsyncCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxAsyncCommand(DeleteCall));
        public IMvxCommand LaunchBarCodeScanCommand => launchBarCodeScanCommand ?? (launchBarCodeScanCommand = new MvxAsyncCommand(LaunchBarCodeScan));
        public IMvxCommand CallNowCommand => _callNowCommand ?? (_callNowCommand = new MvxCommand(CallNowClicked));
        #endregion

        #region Private Commands
        private IMvxCommand _callNowCommand;
        #endregion

        #region OverriddenMethods
        /// <summary>
        /// Sets up the default model state for an empty search and records which flow opened the
        /// screen. When App.CheckinVehicle is set, it starts validation at once;
        /// SearchEntry_Unfocused is async void, so that lookup keeps running after the constructor
        /// returns.
        /// </summary>
        public eDVIRVehicleSelectionViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods,ILocationSearchService locationSearchService,IManageUserService manageUserService,IUnitDetailsService unitDetailsService,IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService)
                     : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            this.fuelDetailsService = fuelDetailsService;
            locationSearch = locationSearchService;

            Model = new UnitDetailsModel();
            // If Application.Current is null, the null-conditional skips the whole chain and the
            // border colour stays null.
            Model.SearchEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            Model.SearchImage = string.Empty;
            Model.BarCodeImageIsVisible = true;
            Model.DefaultIndex = 0;
            // DefaultIndex 0 selects the first option, the vehicle number text.
            Model.ListVinType = new List<string>() { ResourceFile.VehicleNumberText, ResourceFile.VINText };
            Model.ListLocationName = new List<string>() { ResourceFile.VehicleDetailsText };
            #region AnalyticsTracking
            if (App.CheckInLocation.ShouldCheckin)
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Checkin Select Vehicle");
            else if (App.AppInspectionMode == InspectionMode.Kiosk)
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Kiosk Select Vehicle");
            else
                ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Select Vehicle");
            #endregion

            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);

            // Subscribing here lets the "Authenticated" case in ReloadFromBundle run LoginSucess.
            OnLoginAction += LoginSucess;

            //Check in vehicle auto navigation
            if (App.CheckinVehicle != null)
            {
                Model.SearchVehicleText = App.CheckinVehicle;
                // Null sender and args are passed because the handler does not read them.
                SearchEntry_Unfocused(null, null);
            }
        }
        /// <summary>
        /// Looks for markers among the bundle's values, not its keys. Only the first match is acted
        /// on, in this order: Login, then Authenticated, then SkipLogin. A bundle holding both
        /// "Login" and "Authenticated" therefore only shows the overlay.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var eventType = state.Data.Values;
            if (eventType.Contains("Login"))
                IsLoginOverLayVisible = true;
            else if (eventType.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                if (OnLoginAction != null) OnLoginAction();
            }
            else if (eventType.Contains("SkipLogin"))
                IsLoginOverLayVisible = false;
            base.ReloadFromBundle(state);
        }
        /// <summary>
        /// Shows a network alert and stops when offline. Otherwise it opens the scanner and passes
        /// only the first scanned result to ValidateVehicleVinNumber. The busy indicator is cleared
        /// on both the success path and the exception path.
        /// </summary>
        public async Task LaunchBarCodeScan()
        {
			if (!Utils.Connectivity.IsConnected)
			{
				await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
				return;
			}

			try
            {
				Model.ShowBusyIndicator = true;
				if (App.IsFromeDVIR)
					ViewModelLocator.AnalyticsService.TrackEventInformation("Scan", "Scan_Initiate", "Scan_Initiate_eDVIR");
				else if (App.IsFromRoadSideAssistance)
					ViewModelLocator.AnalyticsService.TrackEventInformation("Scan", "Scan_Initiate", "Scan_Initiate_RoadsideAssistance");
				BarcodeScanResult result = await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, false, false, true, ResourceFile.eDVIRBarcodeScanText, false, true);
				// The lifted comparison is false when the result or its Results is null, so a
				// cancelled scan just falls through.
				if (result?.Results?.Count() > 0 )
				{
					if (App.IsFromeDVIR)
						ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Select Vehicle", userDatabaseMethods.IsKioskMode() ? "Kiosk_Scan_Vehicle" : "eDVIR_Scan_Vehicle");
					else if (App.IsFromRoadSideAssistance)
						ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Select_Vehicle", "Roadside_Select_Vehicle_Scan_Vehicle");
					this.Model.SearchVehicleText = result.Results.FirstOrDefault();
					// ValidateVehicleVinNumber catches its own exceptions, so the catch below
					// mostly covers the scanner and analytics calls.
					await ValidateVehicleVinNumber();
				}
				Model.ShowBusyIndicator = false;
			}
			catch (Exception e)
			{
				Model.ShowBusyIndicator = false;
				ViewModelLocator.Locator.ExceptionHandler.ReportException(e);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
			}
        }

		/// <summary>
		/// Runs after authentication through OnLoginAction. It records that login happened on this
		/// page, and DeleteCall reads that flag to pick its route.
		/// </summary>
		public void LoginSucess()
		{
			try
			{
				if (App.IsSchduleService) navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
				Model.IsLoginInthisPage = true;
			}
			catch (Exception e)
			{
				ViewModelLocator.Locator.ExceptionHandler.ReportException(e);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
			}
		}
		#endregion

		#region Public Methods
		[ExcludeFromCodeCoverage]
		public void SetNavigatePage(INavigation navigation)
		{
            this.navigation = navigation;
        }

		#endregion

		#region Private Methods
		#region Commands
		[ExcludeFromCodeCoverage]
		private async Task DeleteCall()
		{
			((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false;
            if (Model.IsLoginInthisPage)
            {
				NavigateLocationSearch();
			}
			else
			{
				if (userDatabaseMethods.IsKioskMode())
				{
					await NavigationService.Close(this);
				}
				else if (userDatabaseMethods != null && ((App.IsFromExpeditedRegistration || App.CheckInLocation.ShouldCheckin) && !userDatabaseMethods.IsKioskMode()))
				{
					NavigateLocationSearch();
				}
				else
				{
					if (!isNavigated)
					{
						await NavigationService.Close(this);
						isNavigated = true;
					}
				}
			}

		}

		[ExcludeFromCodeCoverage]
		private void NavigateLocationSearch()
		{
			// Does nothing when there is no current application. The navigation is started without
			// being awaited, and the menu is closed right after.
			if (Xamarin.Forms.Application.Current != null)
			{
				NavigationService.Navigate<LocationSearchViewModel>();
				((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false;
			}
		}
		#endregion

		/// <summary>
		/// Keeps the icons in step with the text. Example: typing "AB" while SearchImage is empty
		/// sets the cross icon and hides the barcode icon. Clearing the text empties SearchImage
		/// first, so the second check then shows the barcode icon again. The second block relies on
		/// the first having run.
		/// </summary>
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
        /// Because this is async void, a caller cannot observe exceptions from it, so every failure
        /// is handled in the catch here.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void SearchEntry_Unfocused(object sender, FocusEventArgs e)
		{
			try
			{
				if(Utils.Connectivity.IsConnected)
				{
					if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim())) await ValidateVehicleVinNumber();
				}
				else
				{
					await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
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
		/// Deletes any stored scanned vehicle first, so a failed lookup leaves none behind. Only
		/// trimmed lengths of 6 (vehicle number) or 17 (VIN) are sent to the service. Any other
		/// non-empty input gets an invalid alert, and empty input is ignored. Example: " ab1234 "
		/// trims to 6 characters and is sent as "AB1234" in the vehicle number query.
		/// </summary>
		public async Task ValidateVehicleVinNumber()
		{
			try
			{
				userDatabaseMethods.DeleteScannedVehicle();
				if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()) && (Model.SearchVehicleText?.Trim().Length == 6 || Model.SearchVehicleText?.Trim().Length == 17))
				{
					string request = string.Empty;
					Model.ShowBusyIndicator = true;
					UserInformation userInfo = userDatabaseMethods.GetUserInfo() ?? new UserInformation();
					// In kiosk mode the kiosk's stored location code is used; otherwise the
					// check-in location code is used.
					string locationId = userDatabaseMethods.IsKioskMode() ? ViewModelLocator.Locator.UserDatabaseMethods.GetKisokLocationInfo()?.locationCode : App.CheckInLocation.LocationCode;
					if (Model.SearchVehicleText?.Trim().Length == 6)
					{
						// Fills placeholders {0}, {1} and {2} with the escaped upper-cased text,
						// the location and the current local time. The time is written as
						// month/day/year and 12-hour clock with AM/PM, using the invariant culture
						// so the device locale cannot change it.
						request = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.ValidateVehicleNumberAndGetInspection.Replace("{0}", EscapeGraphQLString(Model.SearchVehicleText?.Trim().ToUpper())).Replace("{1}", locationId).Replace("{2}",DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture)));
						if (App.IsFromeDVIR)
							ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Select Vehicle", userDatabaseMethods.IsKioskMode() ? "Kiosk_Enter_VehicleNum" : "eDVIR_Enter_VehicleNum");
						else if (App.IsFromRoadSideAssistance)
						{
							ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case", "Roadside_Case_SelectVehicle");
							ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Select_Vehicle", "Roadside_Select_Vehicle_Enter_VehicleNum");
						}
					}
					else if (Model.SearchVehicleText?.Trim().Length == 17)
					{
						request = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.ValidateVinNumberAndGetInspection.Replace("{0}", EscapeGraphQLString(Model.SearchVehicleText?.Trim().ToUpper())).Replace("{1}", locationId).Replace("{2}", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.InvariantCulture)));
						if (App.IsFromeDVIR)
							ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Select Vehicle", userDatabaseMethods.IsKioskMode() ? "Kiosk_Enter_VIN" : "eDVIR_Enter_VIN");
						else if (App.IsFromRoadSideAssistance)
						{
							ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Select_Vehicle", "Roadside_Select_Vehicle_Enter_VIN");
							ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case", "Roadside_Case_SelectVehicle");
						}
					}

					GraphqlResponse response = await InspectionService.Instance.GetInspectionItems(request);
					// A lookup counts as a match only when the response has a vehicle; anything
					// else falls to the invalid alert below.
					if (response?.data?.initVehicleInspection.vehicle != null)
					{
						App.vehicleInformation = new VehicleInformation();
						// Missing number or VIN fields are stored as the hyphen resource text.
						App.vehicleInformation.VehicleNumber = response?.data?.initVehicleInspection.vehicle?.vehicleNumber ?? ResourceFile.Hyphen;
						App.vehicleInformation.VIN = response?.data?.initVehicleInspection.vehicle?.vehicleVIN ?? ResourceFile.Hyphen;
						// When at least one of year, make and model is non-empty, the three are
						// joined with single spaces and missing parts become empty. Otherwise the
						// value is " - ". Example: year "2019", empty make and model "X" give
						// "2019  X", with two spaces.
						App.vehicleInformation.YearMakeModel = $"{(!string.IsNullOrEmpty(response?.data?.initVehicleInspection.vehicle?.year) || !string.IsNullOrEmpty(response?.data?.initVehicleInspection.vehicle?.make) || !string.IsNullOrEmpty(response?.data?.initVehicleInspection.vehicle?.model) ? $"{(!string.IsNullOrEmpty(response?.data?.initVehicleInspection.vehicle?.year) ? response?.data?.initVehicleInspection.vehicle?.year : string.Empty)} {(!string.IsNullOrEmpty(response?.data?.initVehicleInspection.vehicle?.make) ? response?.data?.initVehicleInspection.vehicle?.make : string.Empty)} {(!string.IsNullOrEmpty(response?.data?.initVehicleInspection.vehicle?.model) ? response?.data?.initVehicleInspection.vehicle?.model : string.Empty)}" : " - ")}";

						// Outside kiosk mode the vehicle number is also reported to the location
						// search service.
						if (!userDatabaseMethods.IsKioskMode())
						{
							await locationSearch.ScannedVehicle(new List<string> { App.vehicleInformation.VehicleNumber });
						}
						var scannedVehicle = new ScannedVechile
						{
							vehicleNumber = response?.data?.initVehicleInspection.vehicle.vehicleNumber,
							accountNumber = response?.data?.initVehicleInspection.vehicle.accountNumber,
							vehicleTypeName = response?.data?.initVehicleInspection.vehicle.vehicleTypeName,
							vin = response?.data?.initVehicleInspection.vehicle.vehicleVIN
						};
						var scannedVehicles = new List<ScannedVechile>() { scannedVehicle };
						// The user record is marked scanned and saved before the scanned-vehicle
						// list is stored.
						userInfo.IsVehicleScanned = true;
						userDatabaseMethods.SaveUserInfo(userInfo);
						userDatabaseMethods.SaveScannedVehicle(scannedVehicles);
                        // This must run before the open-defect filter below, because it fills
                        // Model.LastInspectionDefects.
                        ConcatDefects(response?.data?.initVehicleInspection.lastInspectionDefects, response?.data?.initVehicleInspection.eldDefects);

						if(response?.data?.initVehicleInspection?.lastInspection != null)
						{
							Model.LastInspection = response?.data?.initVehicleInspection.lastInspection;
							// A defect counts as current when its status starts with "open",
							// ignoring case.
							var currentInspectionDefects = Model.LastInspectionDefects?.ToList()?.FindAll(x => x.status.ToLower().StartsWith("open", StringComparison.InvariantCultureIgnoreCase));

							// In kiosk mode, if open defects exist and the last submitter has both
							// a first and last name, the stored user takes over the submitter's
							// contact details. The user is read again so it includes the
							// IsVehicleScanned save above.
							if (userDatabaseMethods.IsKioskMode() && currentInspectionDefects?.Count > 0 && !string.IsNullOrEmpty(Model.LastInspection.submittedBy?.firstName) && !string.IsNullOrEmpty(Model.LastInspection.submittedBy?.lastName))
							{
								var user = userDatabaseMethods.GetUserInfo() ?? new UserInformation();
								user.FirstName = Model.LastInspection.submittedBy?.firstName;
								user.LastName = Model.LastInspection.submittedBy?.lastName;
								user.PhoneNumber = Convert.ToString(Model.LastInspection.submittedBy?.phone);
								user.Email = Convert.ToString(Model.LastInspection.submittedBy?.email);
								userDatabaseMethods.SaveUserInfo(user);
							}
						}
						if (response?.data?.initVehicleInspection?.inspectionItems != null) Model.InspectionItems = new ObservableCollection<InspectionItem>(response?.data?.initVehicleInspection.inspectionItems);
						if (response?.data?.initVehicleInspection != null) Model.HasPreviousInspections = response?.data?.initVehicleInspection?.hasPreviousInspections ?? false;
						if (response?.data?.initVehicleInspection?.appointment?.appointmentId != null) Model.Appointment = response?.data?.initVehicleInspection?.appointment;

						// Both lists are reset on every validation and filled only in kiosk or
						// check-in mode. NavigateToVehicleDetails copies them into
						// ObservableCollections.
						Model.VehiclePMTasks = new List<VehiclePMTask>();
						Model.EldDefects = new List<EldDefect>();
						if (userDatabaseMethods.IsKioskMode() ||  App.CheckInLocation.ShouldCheckin)
						{
							Model.VehiclePMTasks = response.data.initVehicleInspection.vehiclePMTasks ?? new List<VehiclePMTask>();
							Model.EldDefects = response.data.initVehicleInspection.eldDefects ?? new List<EldDefect>();

						}
						Model.ShowBusyIndicator = false;
						// NavigateToVehicleDetails is async void, so validation returns before the
						// navigation finishes.
						if (Xamarin.Forms.Application.Current != null) NavigateToVehicleDetails();
					}

					else
					{
						Model.ShowBusyIndicator = false;
						IsFromBarcodeScanner = false;
						dialog.Alert(ResourceFile.InvalidVehicleorVINAlertText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
					}
				}
				else
				{
					// An empty entry gives no alert; only non-empty text of the wrong length does.
					if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()))
					{
						Model.ShowBusyIndicator = false;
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
		/// In the eDVIR flow there are three outcomes. With a transaction id and earlier
		/// inspections, outside kiosk and check-in and not editing, it opens the action screen.
		/// Outside kiosk and check-in, with a last inspection and at least one defect, it opens the
		/// kiosk action screen. Otherwise it opens vehicle details and clears the edit flag.
		/// Roadside assistance gets a location, and any other flow just closes this screen.
		/// </summary>
		[ExcludeFromCodeCoverage]
		public async void NavigateToVehicleDetails()
		{
			bool isLocationServiceOn = IsLocationServiceOn();
			var userInfo = userDatabaseMethods.GetUserInfo();
			if (App.IsFromeDVIR)
			{
				// Only kiosk and check-in keep just the open defects; other modes pass every
				// last-inspection defect.
				var currentInspectionDefects = userDatabaseMethods.IsKioskMode() || App.CheckInLocation.ShouldCheckin ? Model.LastInspectionDefects?.ToList()?.FindAll(x => x.status.ToLower().StartsWith("open", StringComparison.InvariantCultureIgnoreCase)) : Model.LastInspectionDefects?.ToList();
				if (!string.IsNullOrEmpty(userInfo?.transactionId) && !userDatabaseMethods.IsKioskMode() && !App.CheckInLocation.ShouldCheckin && Model.HasPreviousInspections && !App.IsFromEdvirEditVehicle)
					await NavigationService.Navigate<eDVIRActionViewModel>();
				else if (!userDatabaseMethods.IsKioskMode() && !App.CheckInLocation.ShouldCheckin && Model.LastInspection != null && currentInspectionDefects?.Count > 0 && !App.IsFromEdvirEditVehicle)
					await NavigationService.Navigate<eDVIRKioskActionViewModel, eDVIRKioskActionModel>(new eDVIRKioskActionModel { CurrentInspectionDefects = new ObservableCollection<Defect>(currentInspectionDefects), LastInspection = Model.LastInspection, Appointment = Model.Appointment });
				else
				{
					App.IsFromEdvirEditVehicle = false;
					await NavigationService.Navigate<eDVIRVehicleDetailsViewModel, eDVIRVehicleModel>(new eDVIRVehicleModel
					{
						LastInspectionDefects = Model.LastInspectionDefects,
						InspectionItems = Model.InspectionItems,
						Appointment = Model.Appointment,
						VehiclePMTasks = new ObservableCollection<VehiclePMTask>(Model.VehiclePMTasks),
						EldDefects = new ObservableCollection<EldDefect>(Model.EldDefects)
					});
				}
			}
			else if (App.IsFromRoadSideAssistance)
			{
				// Uses the device's current coordinates when location service is on; otherwise it
				// uses this fixed coordinate pair.
				await NavigationService.Navigate<RoadSideAssistanceDetailsViewmodel, RoadsideAssistanceModel>(new RoadsideAssistanceModel
				{
					Latitude = isLocationServiceOn ? App.CurrentLocationLatitudes : 25.868131,
					Longitude = isLocationServiceOn ? App.CurrentLocationLongtudes : -80.385210
				});
			}
			else
			{
				await NavigationService.Close(this);
			}
			// Runs after the awaited navigation, so a later return to this screen shows an empty
			// search.
			Model.SearchVehicleText = string.Empty;
			Model.ShowBusyIndicator = false;
		}
		
		/// <summary>
		/// Turns kiosk mode off and deletes the stored user, fuel price and scanned-vehicle
		/// records. It then resets the mode to PreTrip, clears the eDVIR flag, re-enables the menu
		/// swipe gesture and goes to location search.
		/// </summary>
		public async Task ExitKioskMode()
		{
			userDatabaseMethods?.LoadKioskMode(false);
			ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
			ViewModelLocator.Locator.UserDatabaseMethods.DeleteFuelPriceInfo();
			ViewModelLocator.Locator.UserDatabaseMethods.DeleteScannedVehicle();
			App.AppInspectionMode = InspectionMode.PreTrip;
			App.IsFromeDVIR = false;
			(Xamarin.Forms.Application.Current?.MainPage as Xamarin.Forms.MasterDetailPage).IsGestureEnabled = true;
			await NavigationService.Navigate<LocationSearchViewModel>();
		}

		#endregion

		/// <summary>
		/// The parameter is ignored; the model is built in the constructor.
		/// </summary>
		public override void Prepare(UnitDetailsModel parameter)
		{
		}

		public override void ViewAppeared()
		{
			// Reads the user before base.ViewAppeared. A missing user record counts the same as an
			// empty transaction id, so the stored records are wiped in both cases.
			UserInformation userInfo = userDatabaseMethods.GetUserInfo();
			base.ViewAppeared();
			if (string.IsNullOrEmpty(userInfo?.transactionId))
			{
				ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
				ViewModelLocator.Locator.UserDatabaseMethods.DeleteFuelPriceInfo();
				ViewModelLocator.Locator.UserDatabaseMethods.DeleteScannedVehicle();
			}
		}

		/// <summary>
		/// In kiosk or check-in mode it keeps only the open defects and appends each ELD defect as
		/// an open Defect. Example: three defects, one of them open, plus two ELD defects give
		/// three items. In other modes it keeps every defect and leaves out the ELD defects. A null
		/// defect list becomes empty.
		/// </summary>
		private void ConcatDefects(List<Defect> defects, List<EldDefect> eldDefects)
		{
			if (userDatabaseMethods.IsKioskMode() || App.CheckInLocation.ShouldCheckin)
			{
				var currentInspectionDefects = defects == null ? new List<Defect>() : defects.FindAll(x => x.status.ToLower().StartsWith("open", StringComparison.InvariantCultureIgnoreCase));
				if (eldDefects != null)
				{
					foreach (var item in eldDefects)
					{
						var defect = new Defect
						{
							id = item.defectId,
							displayName = item.taskDescription,
							description = item.comments,
							status = "open"

						};
						currentInspectionDefects.Add(defect);
					}
				}
				Model.LastInspectionDefects = new ObservableCollection<Defect>(currentInspectionDefects);
			}
			else
			{
				Model.LastInspectionDefects = new ObservableCollection<Defect>((defects == null) ? new List<Defect>() :defects);
			}
		}

		private static string EscapeGraphQLString(string value)
		{
			if (value == null) return null;
			var builder = new System.Text.StringBuilder(value.Length);
			foreach (char c in value)
			{
				if (c == '\\') builder.Append("\\\\");
				else if (c == '"') builder.Append("\\\"");
				else if (char.IsControl(c)) builder.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
				else builder.Append(c);
			}
			return builder.ToString();
		}

		/// <summary>
		/// Logs the event, then dials the stored roadside number when the user, its userId and that
		/// number are all present; otherwise it dials the resource phone number. TryOpenAsync is
		/// not awaited, so whether the dialer opened is not checked.
		/// </summary>
		private void CallNowClicked()
		{
			ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Call_Abandon", "Roadside_Action_Call_Abandon");
			UserInformation user = userDatabaseMethods.GetUserInfo();
			if (user != null && user.userId != null && user.roadAssistancePhoneNumber != null)
				Launcher.TryOpenAsync(new Uri("tel:" + user.roadAssistancePhoneNumber.Trim()));
			else
				Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.PhoneNumber.Trim()));
		}
	}
}
