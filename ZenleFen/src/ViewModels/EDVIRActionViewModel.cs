/*
 * Drives the eDVIR action screen. Each time the view appears it loads the driver's scanned
 * vehicles and keeps either the first truck, or else the first tractor and the first trailer,
 * tagging each with an icon and an issue flag. The vehicle number stored on the model by that load
 * feeds the view-latest command, which fetches inspection history and opens the newest
 * inspection's details, or starts a new inspection when there is no number. Network work disables
 * the master-detail gesture and shows the busy indicator. Afterwards the gesture is re-enabled
 * only when kiosk mode is not reported true.
 */
using ZenleFen.DBServices;
using ZenleFen.ZalvoLix;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZenleFen.Resources;
using ZenleFen.Utils;
using Xamarin.Forms;
using ZenleFen.DBModels;
using MvvmCross.Commands;

namespace ZenleFen.ViewModels
{
    public class eDVIRActionViewModel : BaseViewModel<eDVIRActionModel>
    {
        INavigation navigation;
        public IMvxNavigationService NavigationService;
        public IDialog dialog;
        IUserDatabaseMethods userDatabaseMethods;
        private IUnitDetailsService unitDetailsService;
        private ILocationSearchService locationSearch;
        private IMvxAsyncCommand deleteCommand;
        /// <summary>
        /// Each command is created on first read and the same instance is returned afterwards.
        /// </summary>
        public IMvxAsyncCommand DeleteCommand
        {
            get
            {
                return deleteCommand ?? (deleteCommand = new MvxAsyncCommand(DeleteCall));
            }
        }
        private IMvxAsyncCommand viewAlleDVIRCommand;
        public IMvxAsyncCommand ViewAlleDVIRCommand
        {
            get
            {
                return viewAlleDVIRCommand ?? (viewAlleDVIRCommand = new MvxAsyncCommand(GoToLatesteDVIR));
            }
        }
        private IMvxAsyncCommand createneweDVIRCommand;
        public IMvxAsyncCommand CreateneweDVIRCommand
        {
            get
            {
                return createneweDVIRCommand ?? (createneweDVIRCommand = new MvxAsyncCommand(GoToStartInspection));
            }
        }

        public eDVIRActionViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUnitDetailsService unitDetailsService, ILocationSearchService locationSearchService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            locationSearch= locationSearchService;
            // The model is created here rather than in `Prepare`, which ignores its parameter, so
            // commands and `ViewAppeared` always have a model to write to.
            Model = new eDVIRActionModel();
        }

        private async Task GoToStartInspection()
        {
            // Proceeds only when `App.IsFromeDVIR` is set and vehicle details is not already the
            // top page. If `SetNavigatePage` was never called, the null-conditional chain yields
            // null, which is not equal to the type, so navigation still happens.
            if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(ZenleFen.Views.eDVIRVehicleDetails) && App.IsFromeDVIR)
            {
                // Starts a new inspection with an empty vehicle model.
                await NavigationService.Navigate<eDVIRVehicleDetailsViewModel, eDVIRVehicleModel>(new eDVIRVehicleModel());
            }
        }

       
        private async Task DeleteCall()
        {
            await NavigationService.Close(this);
        }

        /// <summary>
        /// Stores the page navigation that `GoToStartInspection` checks for the top page.
        /// </summary>
        public void SetNavigatePage(Xamarin.Forms.INavigation navigation)
        {
            this.navigation = navigation;
        }
        public override void Prepare(eDVIRActionModel parameter)
        {
        }

        private async Task GoToLatesteDVIR()
        {
            try
            {
                // In kiosk mode the command does nothing beyond clearing the busy indicator.
                if (!userDatabaseMethods.IsKioskMode())
                {
                    Model.ShowBusyIndicator = true;

                    // This number was set by `GetVehicleList`: the first truck's number, or else
                    // the first tractor's.
                    var vehicleNumer = Model.VehicleNumber;                    

                    await GetInspectionHistory(vehicleNumer);
                    Model.ShowBusyIndicator = false;
                }
                Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Online with a vehicle number, this fetches the history and opens the details of the
        /// first result's id. Online with no number, it falls through to `GoToStartInspection`.
        /// Offline, it shows a network alert that is not awaited.
        /// </summary>
        public async Task GetInspectionHistory(string vehicleNumber)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                Model.ShowBusyIndicator = true;
                if (Connectivity.IsConnected)
                {
                    if (!string.IsNullOrEmpty(vehicleNumber))
                    {

                        InspectionHistory AllInspections = await InspectionService.Instance.GetInspectionHistory(vehicleNumber);
                        // A missing history, inspections object or results list leaves the user on
                        // this screen with no message.
                        if (AllInspections?.inspections?.results != null)
                        {
                            List<Inspection> InspectionHistory = AllInspections.inspections.results;
                            if (InspectionHistory != null && InspectionHistory.Any())
                            {
                                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Report", "Inspection_Report_Initiate_FromeDVIRicon", 1);
                                // Uses the first inspection in the service's result order as the
                                // latest one.
                                await NavigationService.Navigate<eDVIRInspectionDetailsViewModel, eDVIRInspectionDetailsModel>(new eDVIRInspectionDetailsModel() { InspectionId = InspectionHistory.FirstOrDefault().id });
                            }
                        }
                    }
                    else
                    {
                        await GoToStartInspection();
                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                // `!= true` also re-enables the gesture when `UserDatabaseMethods` is null, so
                // only a confirmed kiosk mode keeps it disabled.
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
         /// Runs on every appearance, so returning to this screen reloads the vehicle list. Being
         /// async void, its errors are caught inside `GetVehicleList`.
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

                    // The old list is cleared before loading, so a user without a transaction id
                    // ends up with an emptied list that is not rebuilt.
                    Model.DriverVehicleInfoList?.Clear();

                    UserInformation userinfo = userDatabaseMethods.GetUserInfo();
                    if (!string.IsNullOrEmpty(userinfo?.transactionId))
                    {
                        // Inside this block the transaction id is non-empty, so the remote
                        // scanned-vehicle call is the one used here.
                        List<ScannedVehicleInformation> response = !string.IsNullOrEmpty(userinfo?.transactionId) ?
                           await locationSearch.ScannedVehiclesForRoadSideAssistanceCaseCreations() : userDatabaseMethods.GetScannedVehicle();
                        // An empty remote result falls back to the vehicles stored in the local
                        // user database.
                        if (!string.IsNullOrEmpty(userinfo?.transactionId) && response.Count == 0)
                        {
                            response = userDatabaseMethods.GetScannedVehicle();
                        }
                        if (response != null && response.Count > 0)
                        {
                            // Vehicles are grouped by exact type-name match, so other type names
                            // or casings are ignored.
                            List<ScannedVehicleInformation> vehicleTruckLists = response.Where(vehicle => vehicle.vehicleTypeName == "TRUCK")?.ToList();
                            List<ScannedVehicleInformation> vehicleTractorsLists = response.Where(vehicle => vehicle.vehicleTypeName == "TRACTOR")?.ToList();
                            List<ScannedVehicleInformation> vehicleTrailersLists = response.Where(vehicle => vehicle.vehicleTypeName == "TRAILER")?.ToList();
                            // The issue flag is true only when at least one tractor and at least
                            // one trailer exist, for example TRACTOR plus TRAILER gives true but
                            // TRUCK plus TRACTOR gives false.
                            bool isShowIssue = vehicleTractorsLists?.Count() != 0 && vehicleTrailersLists?.Count() != 0 ? true : false;
                            // A truck takes precedence: for TRUCK A, TRACTOR B and TRAILER C only
                            // A is kept, though its issue flag is still true because B and C
                            // exist.
                            if (vehicleTruckLists?.Count()!=0)
                            {
                                ScannedVehicleInformation vehicleInfo = vehicleTruckLists?.FirstOrDefault();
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
                                // With no truck, the first tractor supplies `VehicleNumber` and
                                // the first trailer supplies `TrailerNumber`, and each is added
                                // when present.
                                if (vehicleTractorsLists?.Count() != 0)
                                {
                                    ScannedVehicleInformation vehicleInfo = vehicleTractorsLists?.FirstOrDefault();
                                    if (vehicleInfo != null)
                                    {
                                        vehicleInfo.TruckIcon = "Tractor.png";
                                        vehicleInfo.IsShowIssue = isShowIssue;
                                        Model.VehicleNumber = vehicleInfo.vehicleNumber;
                                        scannedVehicles.Add(vehicleInfo);
                                    }
                                }
                                if (vehicleTrailersLists?.Count() != 0)
                                {
                                    ScannedVehicleInformation vehicleInfo = vehicleTrailersLists?.FirstOrDefault();
                                    if (vehicleInfo != null)
                                    {
                                        vehicleInfo.TruckIcon = "Trailer.png";
                                        vehicleInfo.IsShowIssue = isShowIssue;
                                        Model.TrailerNumber = vehicleInfo.vehicleNumber;
                                        scannedVehicles.Add(vehicleInfo);
                                    }
                                }
                            }
                            
                        }
                        // The model receives a new collection built from the chosen vehicles
                        // instead of being edited item by item.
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
                // Restores the swipe gesture after loading, keeping it off in kiosk mode.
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
        /// For example, screenHeight 800 gives 600 here and 480 for `LayoutHeightRequest`, and
        /// screenWidth 400 gives a width of 388.
        /// </summary>
        public double LayoutHeight
        {
            get => BaseContentPage.screenHeight - 200;
        }
        public double LayoutWidth
        {
            get => BaseContentPage.screenWidth - 12;
        }
        public double LayoutWidthRequest
        {
            get => LayoutWidth;
        }
        public double LayoutHeightRequest
        {
            get => LayoutHeight - 120;
        }



    }
}
