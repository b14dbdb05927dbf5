/*
 * A view model for a kiosk screen. When its view appears, it loads the driver's scanned vehicles
 * and keeps at most two for display: one truck, or else one tractor and one trailer. It also
 * stores their numbers on the shared model. Commands then start a new inspection, copy the last
 * inspection into the contact-info step, or close the screen. GetInspectionHistory opens the first
 * returned inspection for a vehicle number, or starts a new inspection when no number is given.
 * Prepare must supply Model first, and while network work runs the busy indicator is shown and the
 * master-detail swipe gesture is disabled.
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
using ZenleFen.DBModels;
using ZenleFen.Interfaces;
using ZenleFen.DBServices;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class eDVIRKioskActionViewModel : BaseViewModel<eDVIRKioskActionModel>
    {
        /// <summary>
        /// Xamarin navigation handle, supplied through SetNavigatePage; it stays null until that
        /// call and is only read to inspect the top page of the stack.
        /// </summary>
        INavigation navigation;
        public IMvxNavigationService NavigationService;
        public IDialog dialog;
        IUserDatabaseMethods userDatabaseMethods;
        IUnitDetailsService unitDetailsService;
        ILocationSearchService locationSearch;
        IMvxAsyncCommand deleteCommand;
        IMvxAsyncCommand copyLasteDVIRCommand;
        IMvxAsyncCommand createneweDVIRCommand;

        public eDVIRKioskActionViewModel(IDialog dialog,
                                      IUserDatabaseMethods userDatabaseMethods,
                                      IUnitDetailsService unitDetailsService,
                                      ILocationSearchService locationSearchService,
                                      IMvxLogProvider logProvider,
                                      IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            this.locationSearch = locationSearchService;
        }

        /// <summary>
        /// Each command is created on first access and then reused, so bindings always see the same
        /// instance.
        /// </summary>
        public IMvxAsyncCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxAsyncCommand(DeleteCall));
        public IMvxAsyncCommand CopyLasteDVIRCommand => copyLasteDVIRCommand ?? (copyLasteDVIRCommand = new MvxAsyncCommand(CopyLasteDVIR));

        public IMvxAsyncCommand CreateneweDVIRCommand => createneweDVIRCommand ?? (createneweDVIRCommand = new MvxAsyncCommand(GoToStartInspection));

        async Task GoToStartInspection()
        {
            // Avoids pushing vehicle details again when that page is already on top. If navigation
            // was never set, the null-conditional chain yields null, which differs from the type,
            // so the push still happens whenever App.IsFromeDVIR is true.
            if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleDetails) && App.IsFromeDVIR)
            {
                await NavigationService.Navigate<eDVIRVehicleDetailsViewModel, eDVIRVehicleModel>(new eDVIRVehicleModel { });
            }
        }
        /// <summary>
        /// Despite the name, this only closes this view model through the navigation service;
        /// nothing is removed from storage here.
        /// </summary>
        async Task DeleteCall()
        {
            await NavigationService.Close(this);
        }
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        public override void Prepare(eDVIRKioskActionModel parameter)
        {
            // Every other method reads or writes Model, so this must have run before any command
            // or load executes.
            this.Model = parameter;
        }

        async Task CopyLasteDVIR()
        {
            try
            {
                // The navigation is queued on the main thread and not awaited, so the method
                // returns at once. Mileage is "0" when the last inspection has none; otherwise its
                // value is converted to text, so 12500 becomes "12500". Vehicles, defects and the
                // appointment are passed on, with the upcoming-appointment and new-defects flags
                // set to false.
                Device.BeginInvokeOnMainThread(async () => await NavigationService.Navigate<eDVIRContactInfoViewModel, eDVIRContactInfoModel>(new eDVIRContactInfoModel { DriverVehicleInfoList = Model.DriverVehicleInfoList, CurrentInspectionDefects = Model.CurrentInspectionDefects, Mileage = Model.LastInspection.mileage == null ? "0" : Convert.ToString(Model.LastInspection.mileage), Appointment = Model.Appointment, UseUpcomingAppointment = false, IsNewDefectsAdded = false }));
            }
            catch (Exception)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Returns true when every character is a decimal digit; by LINQ's All, a string with no
        /// characters also returns true.
        /// </summary>
        public static bool IsNumber(string s) => s.All(char.IsDigit);

        public async Task GetInspectionHistory(string vehicleNumber)
        {
            try
            {
                // The swipe gesture is turned off so the side menu cannot be opened while the
                // history is loading.
                EnableMasterDetailPageGesture(false);
                Model.ShowBusyIndicator = true;
                if (Connectivity.IsConnected)
                {
                    if (!string.IsNullOrEmpty(vehicleNumber))
                    {
                        InspectionHistory AllInspections = await InspectionService.Instance.GetInspectionHistory(vehicleNumber);
                        if (AllInspections?.inspections?.results != null)
                        {
                            List<Inspection> InspectionHistory = AllInspections.inspections.results;
                            // Navigation happens only when at least one inspection comes back;
                            // with no results the user stays on this screen and no message is
                            // shown.
                            if (InspectionHistory != null && InspectionHistory.Any())
                            {
                                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Report", "Inspection_Report_Initiate_FromeDVIRicon", 1L);
                                await NavigationService.Navigate<eDVIRInspectionDetailsViewModel, eDVIRInspectionDetailsModel>(new eDVIRInspectionDetailsModel
                                {
                                    InspectionId = InspectionHistory.FirstOrDefault().id,
                                });
                            }
                        }
                    }
                    else
                    {
                        // A missing vehicle number takes the new-inspection path instead of
                        // looking up history.
                        await GoToStartInspection();
                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // The offline alert is started but not awaited, so the code below runs while
                    // it is still showing.
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                // The gesture comes back only outside kiosk mode. If the database service is null,
                // the comparison with true is still true, so the gesture is re-enabled.
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
                Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// ViewAppeared returns void, so the load is awaited inside an async void; GetVehicleList
        /// catches its own exceptions, so none escape from here.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();

            await GetVehicleList();
        }
        public async Task GetVehicleList()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    List<ScannedVehicleInformation> scannedVehicles = new List<ScannedVehicleInformation>();
                    // The old list is cleared before loading, and it is replaced with a new
                    // collection once the load finishes.
                    Model.DriverVehicleInfoList?.Clear();
                    UserInformation userinfo = userDatabaseMethods.GetUserInfo();
                    if (userinfo != null)
                    {
                        // When the user has a transaction id, vehicles come from the location
                        // search service; otherwise they come from the local scanned-vehicle
                        // store.
                        var response = !string.IsNullOrEmpty(userinfo.transactionId) ? await locationSearch.ScannedVehiclesForRoadSideAssistanceCaseCreations() : userDatabaseMethods.GetScannedVehicle();
                        // An empty remote result falls back to the locally stored scanned
                        // vehicles.
                        if (!string.IsNullOrEmpty(userinfo.transactionId) && response.Count == 0)
                        {
                            response = userDatabaseMethods.GetScannedVehicle();
                        }
                        if (response != null && response.Count > 0)
                        {
                            // Vehicles are grouped by their exact uppercase type names; any other
                            // type name is ignored.
                            List<ScannedVehicleInformation> vehicleTruckLists = response.Where(vehicle => vehicle.vehicleTypeName == "TRUCK").ToList();
                            List<ScannedVehicleInformation> vehicleTractorsLists = response.Where(vehicle => vehicle.vehicleTypeName == "TRACTOR").ToList();
                            List<ScannedVehicleInformation> vehicleTrailersLists = response.Where(vehicle => vehicle.vehicleTypeName == "TRAILER").ToList();
                            // The issue flag is true only when at least one tractor and one
                            // trailer are both present. For example, one tractor with one trailer
                            // gives true, while one truck with one trailer gives false.
                            bool isShowIssue = vehicleTractorsLists?.Count != 0 && vehicleTrailersLists?.Count != 0;
                            // A truck takes precedence: if any truck exists, only the first truck
                            // is shown and tractors and trailers are skipped. Otherwise the first
                            // tractor and the first trailer can both be shown.
                            if (vehicleTruckLists?.Count != 0)
                            {
                                ScannedVehicleInformation vehicleInfo = vehicleTruckLists.FirstOrDefault();
                                if (vehicleInfo != null)
                                {
                                    vehicleInfo.TruckIcon = "truck.png";
                                    vehicleInfo.IsShowIssue = isShowIssue;
                                    Model.VehicleNumber = vehicleInfo.vehicleNumber;
                                    scannedVehicles.Add(vehicleInfo);
                                }
                            }
                            else
                            {
                                if (vehicleTractorsLists?.Count != 0)
                                {
                                    ScannedVehicleInformation vehicleInfo = vehicleTractorsLists.FirstOrDefault();
                                    if (vehicleInfo != null)
                                    {
                                        vehicleInfo.TruckIcon = "Tractor.png";
                                        vehicleInfo.IsShowIssue = isShowIssue;
                                        Model.VehicleNumber = vehicleInfo.vehicleNumber;
                                        scannedVehicles.Add(vehicleInfo);
                                    }
                                }
                                if (vehicleTrailersLists?.Count != 0)
                                {
                                    ScannedVehicleInformation vehicleInfo = vehicleTrailersLists.FirstOrDefault();
                                    if (vehicleInfo != null)
                                    {
                                        vehicleInfo.TruckIcon = "Trailer.png";
                                        vehicleInfo.IsShowIssue = isShowIssue;
                                        // The trailer's number goes into TrailerNumber, while a
                                        // truck or tractor fills VehicleNumber.
                                        Model.TrailerNumber = vehicleInfo.vehicleNumber;
                                        scannedVehicles.Add(vehicleInfo);
                                    }
                                }
                            }

                        }
                        // A new collection is assigned even when nothing matched, so the view then
                        // shows an empty list; this step is skipped when no user information is
                        // stored.
                        Model.DriverVehicleInfoList = new ObservableCollection<ScannedVehicleInformation>(scannedVehicles);
                        Model.ShowBusyIndicator = false;
                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                // As in GetInspectionHistory, the gesture is restored after both the online and
                // the offline paths, and only outside kiosk mode.
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
            }
            catch (Exception ex)
            {
                EnableMasterDetailPageGesture(ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode() != true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Bundle values are checked in a fixed order: Login shows the overlay; Authenticated hides
        /// it and runs OnLoginAction if one is set; SkipLogin only hides it. If none is present,
        /// the overlay is left unchanged.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var values = state.Data.Values;
            if (values.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (values.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (values.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }

            base.ReloadFromBundle(state);
        }
        /// <summary>
        /// Sizes are derived from the stored screen size. For a screen height of 800, LayoutHeight
        /// is 600 and LayoutHeightRequest is 480; for a width of 400, both width values are 388.
        /// </summary>
        public double LayoutHeight { get => BaseContentPage.screenHeight - 200; }
        public double LayoutWidth { get => BaseContentPage.screenWidth - 12; }
        public double LayoutWidthRequest { get => LayoutWidth; }
        public double LayoutHeightRequest { get => LayoutHeight - 120; }
    }
}
