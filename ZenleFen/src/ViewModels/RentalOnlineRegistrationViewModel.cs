/*
 * A view model for an online rental registration screen that reacts to login state and exposes a
 * reservation address through RentalUri. When the page is restored, the bundle values decide
 * whether the login overlay shows or whether the login-success handler runs. That handler builds
 * the reservation address from the current environment, the stored user's transaction id and
 * possibly a location code. A flag set by that handler decides whether the delete command moves to
 * location search or just closes the page.
 */
using ZenleFen.APIHelper;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using Microsoft.AppCenter.Crashes;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class RentalOnlineRegistrationViewModel : BaseViewModel<RentalOnlineRegistrationModel>
    {        
        public IUserDatabaseMethods userDatabaseMethods;
        private NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        public IMvxNavigationService NavigationService;
        private readonly IManageUserService manageUserService;
        private INavigation navigation;
        private IMvxCommand deleteCommand;
        private string rentalUri;
        private bool isLoginInthisPage = false;

        [ExcludeFromCodeCoverage]
        public RentalOnlineRegistrationViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // Subscribing here lets the "Authenticated" branch of ReloadFromBundle reach
            // LoginSucess through OnLoginAction.
            OnLoginAction += LoginSucess;
            NavigationService = navigationService;
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
            this.manageUserService = manageUserService;
            this.userDatabaseMethods = userDatabaseMethods;
        }

        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(Delete));

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            // Only the bundle's values are checked, not its keys. "Login", "Authenticated" and
            // "SkipLogin" are tested in that order and the first match wins; with no match the
            // overlay keeps its current visibility.
            ICollection<string> text = state.Data.Values;
            if (text.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (text.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (text.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            
            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Any exception is reported and shown as an internal-error alert instead of leaving the
        /// handler.
        /// </summary>
        private async void LoginSucess()
        {
            try
            {
                // The schedule-service navigation does not end the method, so the address below is
                // still rebuilt afterwards.
                if (App.IsSchduleService)
                {
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                }

                string temporaryTransactionId = string.Empty;
                var currentEnvironment = (CurrentEnvironment)Convert.ToInt32(ResourceFile.CurrentEnvironment);
                UserInformation userInfo = userDatabaseMethods.GetUserInfo();

                // The transaction id is passed on only when the stored user has one and Rental is
                // "1"; otherwise an empty id goes into the address.
                if (!string.IsNullOrEmpty(userInfo?.transactionId) && userInfo.Rental == "1")
                {
                    temporaryTransactionId = userInfo.transactionId;
                }

                // The choice depends on the current RentalUri, so the location-code form is used
                // only when the existing address already contains "locationcode". If RentalUri is
                // null, Contains throws and the catch shows the alert.
                var rentalUri = RentalUri.Contains("locationcode") ? new Uri(CommonExtentions.GetCorrectReservationUrlWithLocationCode(currentEnvironment, temporaryTransactionId, App.LocationCode)) : new Uri(CommonExtentions.GetCorrectReservationUrl(currentEnvironment, temporaryTransactionId));
                getRentalUri(rentalUri);
                // This flag makes Delete send the user to location search instead of closing the
                // page.
                isLoginInthisPage = true;
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// A null Uri leaves RentalUri unchanged; otherwise the absolute form is stored, which
        /// raises a property change.
        /// </summary>
        public void getRentalUri(Uri rentalUri)
        {
            if (rentalUri != null)
                RentalUri = rentalUri.AbsoluteUri;
        }

        public string RentalUri
        {
            get => rentalUri;
            set
            {
                rentalUri = value;
                RaisePropertyChanged();
            }
        }

        private void Delete()
        {
            try
            {
                // Before any login on this page, Delete only closes this view model.
                if (isLoginInthisPage)
                    NavigateLocationSearch();
                else
                    NavigationService.Close(this, default);
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        [ExcludeFromCodeCoverage]
        private void NavigateLocationSearch()
        {
            // Without a running Application nothing happens. After navigating, the main page is
            // cast to MasterDetailPage so that its menu can be hidden.
            if (Application.Current != null)
            {
                NavigationService.Navigate<LocationSearchViewModel>(default, default);
                ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
            }
        }

        /// <summary>
        /// The parameter is only stored as Model; nothing else is prepared here.
        /// </summary>
        public override void Prepare(RentalOnlineRegistrationModel parameter)
        {
            Model = parameter;
        }
    }
}
