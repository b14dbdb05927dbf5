/*
 * Runs the splash page: on appearing it turns off the flyout gesture, gives its navigation to the
 * view model, waits for a location request, then plays the background and logo animations together
 * before running the view model's appearing command. Each location update is copied into App-wide
 * latitude and longitude values. On Android, a tap moves on to location search, but only if a
 * stored user agreement exists and is marked agreed.
 */
using System;
using System.Threading.Tasks;
using FFImageLoading.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.DBModels;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, NoHistory = true)]
    public partial class SplashScreen : MvxContentPage<SplashScreenViewModel>
    {

        public SplashScreen()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override async void OnAppearing()
        {
            //Getting currrent main page
            Page rootPage = Application.Current.MainPage;

            //Disable flyout gesture for splash screen 
            if (rootPage is MasterDetailPage)
            {
                ((MasterDetailPage)rootPage).IsGestureEnabled = false;
            }
            // This is set before the appearing command runs, so the view model already holds this
            // page's Navigation when that command executes.
            ViewModel.SetNavigatePage(Navigation);
            await ViewModelLocator.Locator.LocationService.ObtainMyLocation();
            ViewModelLocator.Locator.LocationService.locationObtained += LocationService_locationObtained;
            // Both animations start at once: the background grows to 2.5 times over 2.5 seconds
            // while the logo's scale drops by 0.35 over 1 second. The appearing command below
            // therefore waits the full 2.5 seconds.
            await Task.WhenAll(bg.ScaleTo(2.5, 2500),
                               logo.RelScaleTo(-0.35, 1000));
            ViewModel.OnAppearingCommand.Execute(true);
        }

        protected override void OnDisappearing()
        {
            ViewModel.OnDisappearingCommand.Execute(true);
        }

        [ExcludeFromCodeCoverage]
        private void LocationService_locationObtained(object sender, ILocationEventArgs e)
        {
            App.CurrentLocationLatitudes = e.latitude;
            App.CurrentLocationLongtudes = e.longitude;
        }
        private async void OnScreenTapped(object sender, EventArgs args)
        {
            UserAgreement userAgreement = ViewModelLocator.Locator.UserDatabaseMethods.GetUserAgreeInfo();
            if (userAgreement != null)
            {
                if (userAgreement.isAgreed)
                {
                    if (Device.RuntimePlatform == "Android")
                    {
                        // Animations registered under "handle" are stopped on both views before
                        // the page is left.
                        bg.AbortAnimation("handle");
                        logo.AbortAnimation("handle");
                        // If LocationSearch is already the top page, no navigation happens, so
                        // repeated taps do not push it twice.
                        if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearch))
                        {
                            await ViewModel.NavigationService.Navigate<LocationSearchViewModel>();
                        }
                    }
                }
            }
        }
    }
}
