/*
 * Shows the terms screen that the splash screen opens until a stored agreement says the user
 * accepted. Agree saves a UserAgreement with isAgreed set and moves on to location search; that
 * record is what lets later launches skip this page. Decline closes the app through the platform
 * service. The class also restores the login overlay from saved state, routes after a login, and
 * turns off the master-detail swipe gesture while the page is visible.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBModels;
using ZenleFen.Interfaces;
using ZenleFen.Resources;
using ZenleFen.Utils;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    [ExcludeFromCodeCoverage]
    public class TermsAndConditionsViewModel : BaseViewModel<TermsAndConditionsModel>
    {
        public INavigation navigation;
        public IMvxNavigationService NavigationService;
        /// <summary>
        /// The backing fields for IsLoading and IsLoadingFirstTime, whose setters always raise a
        /// change notification, even when the value is unchanged.
        /// </summary>
        private bool _isLoading = false;
        private bool _isLoadingFirstTime = false;
        NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;

        [ExcludeFromCodeCoverage]
        public IMvxCommand DisplayAgreementTermsCommand { get; }
        [ExcludeFromCodeCoverage]
        public IMvxCommand AgreeCommand { get; }
        [ExcludeFromCodeCoverage]
        public IMvxCommand DeclineCommand { get; }
        [ExcludeFromCodeCoverage]
        public IMvxCommand DeleteCommand { get; }
        [ExcludeFromCodeCoverage]
        public IMvxCommand OnAppearingCommand { get; }
        [ExcludeFromCodeCoverage]
        public IMvxCommand OnDisappearingCommand { get; }

        public TermsAndConditionsViewModel(IDialog dialog, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // Hides the master (menu) pane. This throws if the main page is not a
            // MasterDetailPage.
            DisplayAgreementTermsCommand = new MvxCommand(() => ((MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false);
            AgreeCommand = new MvxAsyncCommand(Agree);
            DeclineCommand = new MvxCommand(Decline);
            DeleteCommand = new MvxCommand(Delete);
            OnAppearingCommand = new MvxCommand(OnAppearing);
            OnDisappearingCommand = new MvxCommand(OnDisappearing);
            NavigationService = navigationService;
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(navigationService);
            // The subscription means that restoring a bundle marked "Authenticated" runs the
            // post-login routing.
            OnLoginAction += LoginSucess;
        }
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// The bundle values are searched, not the keys, and the first match wins in the order
        /// Login, Authenticated, SkipLogin. The base restore runs after the overlay state is set.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var data = state.Data.Values;
            if (data.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (data.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (data.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Sends the user to schedule service when App.IsSchduleService is set, and otherwise to
        /// location search. The navigation call is not awaited.
        /// </summary>
        private void LoginSucess()
        {
            try
            {
                if (App.IsSchduleService)
                {
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                }
                else
                    NavigationService.Navigate<LocationSearchViewModel>();
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        [ExcludeFromCodeCoverage]
        public async Task Agree()
        {
            var userAgreement = new UserAgreement();
            userAgreement.isAgreed = true;
            // The agreement is saved before navigating, so the next launch's splash screen sees
            // isAgreed as true.
            ViewModelLocator.Locator.UserDatabaseMethods.SaveUserAgreeInfo(userAgreement);
            await NavigationService.Navigate<LocationSearchViewModel>();
        }
        [ExcludeFromCodeCoverage]
        void Decline()
        {
            OnBackButtonPressed();
        }
        [ExcludeFromCodeCoverage]
        protected void OnBackButtonPressed()
        {
            // Android and iOS make the same CloseApp call; on any other platform Decline does
            // nothing.
            if (Device.OS == TargetPlatform.Android)
            {
                Xamarin.Forms.DependencyService.Get<ZenleFen.DependencyServices.ISystemLevelMethods>().CloseApp();
            }
            if (Device.OS == TargetPlatform.iOS)
            {
                DependencyService.Get<ZenleFen.DependencyServices.ISystemLevelMethods>().CloseApp();
            }
        }
        [ExcludeFromCodeCoverage]
        void Delete()
        {
            // The flag marks a login started for schedule service or view fleet. It is removed,
            // and location search opens unless it is already the top page. This path needs
            // SetNavigatePage to have been called. Without the flag, this view model simply
            // closes.
            if (Application.Current.Properties.ContainsKey("IsLoginForScheduleServiceOrViewFleet"))
            {
                Application.Current?.Properties.Remove("IsLoginForScheduleServiceOrViewFleet");
                if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(Views.LocationSearch))
                {
                    NavigationService.Navigate<LocationSearchViewModel>();
                }
            }
            else
            {
                NavigationService.Close(this);
            }

        }

        [ExcludeFromCodeCoverage]
        protected void OnAppearing()
        {
            var root = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
            if (root != null)
            {
                root.IsGestureEnabled = false;
            }
        }

        [ExcludeFromCodeCoverage]
        protected void OnDisappearing()
        {
            var root = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
            if (root != null)
            {
                root.IsGestureEnabled = true;
            }
        }
        
        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                RaisePropertyChanged(nameof(IsLoading));
            }
        }

        public bool IsLoadingFirstTime
        {
            get => _isLoadingFirstTime;
            set
            {
                _isLoadingFirstTime = value;
                RaisePropertyChanged(nameof(IsLoadingFirstTime));
            }
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }
        /// <summary>
        /// The TermsAndConditionsModel parameter is ignored; the page keeps no state from
        /// navigation.
        /// </summary>
        public override void Prepare(TermsAndConditionsModel parameter)
        {
        }
    }
}
