/*
 * Runs the eDVIR welcome screen. The user picks a language, and the app then starts a fresh
 * inspection session. NavigatetoeDVIR requires connectivity. It sets the UI culture, resets
 * app-wide flow flags, clears the stored scanned vehicle and any stored user info, starts the idle
 * timer, and navigates to vehicle selection. When the view appears, the idle timer is stopped and
 * the side-menu gesture is disabled. Appversion shows demo text or the real version.
 */
using System;
using Xamarin.Forms;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Logging;

using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.Views;
using ZenleFen.Utils;
using ZenleFen.Utils.Interfaces;
using ZenleFen.Helpers.IdleTimer.Messages;
using ZenleFen.Services;
using ZenleFen.DBServices;
using System.Globalization;
using FFImageLoading.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// EDVIR WelcomePage ViewModel Implementation
    /// </summary>
    public class eDVIRWelcomeViewModel : BaseViewModel<eDVIRInspectionModel>
    {
        IMvxCommand<string> navigatetoeDVIRCommand;  //MvxCommand
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// These codes are matched exactly against the command parameter and passed to
        /// CultureInfo.GetCultureInfo.
        /// </summary>
        private const string EnglishLangCode="en";
        private const string SpanishLangCode="es";
        private const string FrenchLangCode="fr-CA";
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="logProvider">log Provider.</param>
        /// <param name="navigationService">navigation Service</param>
        public eDVIRWelcomeViewModel(IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.NavigationService = navigationService;
        }
        public IMvxCommand<string> NavigatetoeDVIRCommand => navigatetoeDVIRCommand ?? (navigatetoeDVIRCommand = new MvxCommand<string>(NavigatetoeDVIR));

        private async void NavigatetoeDVIR(string lang)
        {
            // The alert is shown and the method returns before any session state is touched, so an
            // offline tap changes nothing.
            if (!Connectivity.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                return;
            }

            try
            {
                // Only "es" and "fr-CA" select their own culture. Any other value, including null
                // or "fr", falls to English.
                switch (lang)
                {
                    case SpanishLangCode:
                        LocalizedStrings.Instance.SetCulture(CultureInfo.GetCultureInfo(SpanishLangCode));
                        break;
                    case FrenchLangCode:
                        LocalizedStrings.Instance.SetCulture(CultureInfo.GetCultureInfo(FrenchLangCode));
                        break;
                    default:
                        LocalizedStrings.Instance.SetCulture(CultureInfo.GetCultureInfo(EnglishLangCode));
                        break;
                }
                // These static flags mark the session as eDVIR rather than roadside assistance and
                // turn off the location check-in, so later screens behave accordingly.
                App.IsFromeDVIR = true;
                App.IsFromRoadSideAssistance = false;
                App.CheckInLocation.ShouldCheckin = false;
                ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_Initiate", "eDVIR_Initiate_Kiosk",1);               
                // Clearing the stored scanned vehicle and, if present, the user info makes each
                // inspection start without data from a previous user.
                ViewModelLocator.Locator.UserDatabaseMethods.DeleteScannedVehicle();
                // The idle timer is started here as the session begins, and ViewAppeared stops it
                // while this welcome screen is showing.
                MessagingCenter.Send(new StartTimerTaskMessage(), StartTimerTaskMessage.Key);
                if (ViewModelLocator.Locator.UserDatabaseMethods?.GetUserInfo() != null)
                {
                    ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
                }
                await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        public override void Prepare(eDVIRInspectionModel parameter)
        {
        }
        public override void ViewAppeared() 
        {
            try
            {
                // If the main page is not a MasterDetailPage, the cast yields null and setting the
                // gesture throws. The empty catch absorbs that, so base.ViewAppeared still runs.
                MessagingCenter.Send(new StopTimerTaskMessage(), StopTimerTaskMessage.Key);
                ((MasterDetailPage)(((Application)Application.Current).MainPage as MasterDetailPage)).IsGestureEnabled = false;
             }
            catch (Exception)
            {
               
            }                   
            base.ViewAppeared();       
        }
        public String Appversion 
        {
            get 
            {
                // In the demo environment the demo text is shown instead of the version. Otherwise
                // the version is shown as the resource label, a space, and the provider's version
                // string.
                if (ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                    return DemoData.DemoText;
                else
                   return  GetAppversion();
            }
            // The setter discards any value, so bindings can only read this property.
            set
            { 
            }
        }
        public string GetAppversion()
        {

            var appVersionProvider = DependencyService.Get<IAppVersionProvider>();
            return ResourceFile.AppVersionText + " " + appVersionProvider.AppVersion;
        }
    }
}
