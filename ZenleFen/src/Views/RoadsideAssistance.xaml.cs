/*
 * Shows the roadside assistance page, with a shared header and hamburger menu, bound to
 * RoadsideAssistanceViewModel. The constructor sets up layout and header text. Once MvvmCross
 * assigns the view model, OnViewModelSet routes the header's icon and back arrow taps to
 * DeleteCommand and hides the menu's own roadside entry. Call Now dials either the user's roadside
 * number or a default number. Hardware back also runs DeleteCommand.
 */
using System;
using MvvmCross.Forms.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZenleFen.ViewModels;
using ZenleFen.DBServices;
using ZenleFen.DBModels;
using ZenleFen.Resources;

namespace ZenleFen.Views
{
    /// <summary>
    /// Roadside assistance.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoadsideAssistance : MvxContentPage<RoadsideAssistanceViewModel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="T:ZenleFen.Views.RoadsideAssistance"/> class.
        /// </summary>
        public RoadsideAssistance()
        {
            InitializeComponent();
            // Keeps the iOS page content inside the safe area.
            On<iOS>().SetUseSafeArea(true);
            // The page supplies its own header through pageHeader, so the navigation bar is
            // hidden.
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            pageHeader.GetheaderDetails(ResourceFile.RoadSideAssistanceText);
        }


        private void Yes_OnClicked(object sender, EventArgs e)
        {
            ViewModel.YesCommand.Execute(true);
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            // ViewModel members are only usable from this point, once the view model has been
            // assigned.
            ViewModel.SetNavigatePage(Navigation);
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            // Each recognizer is added to both an image and its layout, so a tap on either fires
            // the same command.
            var headerIconTapGesture = new TapGestureRecognizer();
            var backArrowTapGesture = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(headerIconTapGesture);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(headerIconTapGesture);
            headerIconTapGesture.Command = ViewModel.DeleteCommand;
            pageHeader.BackImage.GestureRecognizers.Add(backArrowTapGesture);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backArrowTapGesture);
            backArrowTapGesture.Command = ViewModel.DeleteCommand;
            // The menu's roadside entry is hidden and blanked here, since this page is already
            // open.
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text
                    = layoutHamburgerMenu.RoadsideAssistanceHelp.Text
                    = string.Empty;
        }

        void CallNow_OnClicked(object sender, EventArgs e)
        {
            var userInfo = new UserDatabaseMethods();
            var user = userInfo.GetUserInfo();

            // The user's number is used only if there is a transactionId, the user is a driver,
            // and there is either a ScannedVehicle or shared accounts; otherwise the resource
            // number is dialled.
            if (!string.IsNullOrEmpty(user?.transactionId) && user.IsDriver && (!string.IsNullOrEmpty(user.ScannedVehicle) || App.HasSharedAccounts))
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("RoadsideAssistance", "Action_Call", "Initiate_Call_FromMenu", 1);
                Launcher.TryOpenAsync(new Uri("tel:" + user.roadAssistancePhoneNumber.Trim()));
            }
            else
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("RoadsideAssistance", "Action_Call", "Initiate_Call_FromMenu", 1);
                Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.PhoneNumber.Trim()));
            }
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            // Returning true marks the back press as handled, so the default pop does not run.
            return true;
        }
    }
}
