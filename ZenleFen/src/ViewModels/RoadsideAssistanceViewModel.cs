/*
 * Drives the roadside assistance prompt popup. YesCommand checks connectivity, marks the flow as
 * roadside rather than eDVIR and, after closing the popup, opens equipment selection.
 * ScheduleServiceCommand sends the user one of three ways based on the stored user record: with no
 * record, to the login overlay; a plain driver first scans a vehicle, then goes to unit details;
 * anyone else goes straight to unit details. DeleteCommand and CancelCommand log analytics and
 * close the popup. Each handler reports exceptions through the shared exception handler and shows
 * an internal-error alert instead of throwing.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Rg.Plugins.Popup.Services;
using System;
using System.Linq;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class RoadsideAssistanceViewModel : BaseViewModel<RoadsideAssistanceModel>
    {
        INavigation navigation;
        IDialog dialog;
        Action<bool> onOkAction;
        public IUserDatabaseMethods DatabaseMethods;
        public IMvxNavigationService NavigationService { get; }
        ILocationSearchService locationSearch;
        IFuelDetailsService fuelDetailsService;
        IMvxCommand deleteCommand;
        IMvxCommand cancelCommand;
        IMvxCommand _scheduleServiceCommand;
        IMvxCommand yescommand;
        public RoadsideAssistanceViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods,
            ILocationSearchService locationSearch, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            Model = new RoadsideAssistanceModel();
            NavigationService = navigationService;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            this.dialog = dialog;
            DatabaseMethods = userDatabaseMethods;
            // Passing false to onOkAction opens the device GPS settings. Passing true does
            // nothing.
            onOkAction += OnOkActionResult;
        }
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// The parameter is ignored, so Model stays the empty instance created in the constructor.
        /// </summary>
        public override void Prepare(RoadsideAssistanceModel parameter) { }
        [ExcludeFromCodeCoverage]
        void OnOkActionResult(bool isConfirm)
        {
            if (!isConfirm)
            {
                var gpsSettings = DependencyService.Get<ILocationService>();
                gpsSettings.OpenGPSSettings();
            }
        }

        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(
                                                DeleteCall));
        public IMvxCommand CancelCommand => cancelCommand ?? (cancelCommand = new MvxCommand(
                                               () => { ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Action_Call_Cancel", "Roadside_Action_Call_Cancel", 1); DeleteCall(); }));

        public IMvxCommand ScheduleServiceCommand => _scheduleServiceCommand ?? (_scheduleServiceCommand = new MvxCommand(
                                                     ScheduleServiceClicked));
        public IMvxCommand YesCommand => yescommand ?? (yescommand = new MvxCommand(
                                              YesClicked));

        async void YesClicked()
        {
            try
            {
                // When offline, only the network alert shows: no flag changes and the popup stays
                // open.
                if (Connectivity.IsConnected)
                {
                    var dbMethods = new UserDatabaseMethods();
                    UserInformation userInfo = dbMethods.GetUserInfo();
                    // These flags are set before any navigation, so they already hold when the
                    // next screen opens.
                    App.IsFromRoadSideAssistance = true;
                    App.IsFromeDVIR = false;
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Initiate", "Roadside_Initiate_Call_FromIcon", 1);
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case", "Roadside_Case_ChooseExpedite", 1);
                    // icon call so need to show equipment selection directly
                    if (!string.IsNullOrEmpty(userInfo?.transactionId))
                    {
                        // The casts assume MainPage is a MasterDetailPage. Any other type throws,
                        // and the catch below handles it.
                        if (((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.NavigationStack.Count != 0 && ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.NavigationStack[((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1].GetType() != typeof(eDVIRVehicleDetails))
                        {
                            await PopupNavigation.Instance.PopAsync(true);
                            await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                        }
                    }
                    else
                    {
                        await PopupNavigation.Instance.PopAsync(true);
                        await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                    }
                }
                else
                {
                    dialog.Alert(Resources.ResourceFile.NetworkError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }
        [ExcludeFromCodeCoverage]
        async void ScheduleServiceClicked()
        {
            // The popup is closed before the try, so a failure in PopAsync or GetUserInfo is not
            // handled by this method's catch.
            await PopupNavigation.Instance.PopAsync(true);
            UserInformation userInfo = DatabaseMethods.GetUserInfo();            
            try
            {
                // With no stored user, the Login value is handed to the root detail page's view
                // model. ReloadState passes it to ReloadFromBundle, which, in a view model like
                // the confirmation one, shows the login overlay. App.IsSchduleService records
                // where the login was started from.
                if (userInfo == null)
                {
                    App.IsSchduleService = true;
                    var bundle = new MvxBundle();
                    // FirstOrDefault takes the bottom, root page of the stack. If that page is not
                    // an MvxContentPage, the null-conditional call skips the reload.
                    var navpage = Enumerable.FirstOrDefault((Xamarin.Forms.Application.Current.MainPage as MasterDetailPage).Detail.Navigation.NavigationStack);
                    bundle.Data.Add("Login", "Login");
                    (navpage as MvvmCross.Forms.Views.MvxContentPage)?.ViewModel.ReloadState(bundle);
                    bundle = null;
                    navpage = null;
                }
                else
                {
                    // Only a driver with no lessee, no customer role and no shared accounts must
                    // scan a vehicle first. A null scan result, or one with no results, leaves the
                    // user on the current screen.
                    if (userInfo.IsDriver && !userInfo.HasLessee && !userInfo.IsCustomer && !App.HasSharedAccounts)
                    {
                        BarcodeScanResult res = await ScanDriverVehicle(DatabaseMethods,NavigationService,locationSearch,fuelDetailsService,dialog,true);
                        if (res?.Results?.Count > 0)
                        {
                            await NavigationService.Navigate<UnitDetailsViewModel>();
                        }
                        res = null;
                    }
                    else
                    {
                        await NavigationService.Navigate<UnitDetailsViewModel>();
                    }
                }
                
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }
        [ExcludeFromCodeCoverage]
        private void DeleteCall()
        {
            try
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case_Abandon", "Roadside_Action_Case_Cancel_InitialPrompt", 1);
                // PopAsync is not awaited, so DeleteCall returns before the popup has closed.
                PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(Resources.ResourceFile.InternalError, Resources.ResourceFile.AlertHeader, Resources.ResourceFile.AlertOkText);
            }
        }
    }
}
