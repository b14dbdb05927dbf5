/*
 * Code-behind for a contact page that shows an embedded chat web view, a video list, a shared page
 * header and a hamburger menu. The chat address is built from the stored user's name and email,
 * and the web view calls back with "open" or "close" to hide or show the contact header. A hidden
 * gesture switches the app's environment: five or more taps on the menu's header image arm it.
 * After that, a header swipe down calls LoadEnvironment(true) and loads demo data, but only when
 * CheckEnvironment is false. A swipe up calls LoadEnvironment(false) and deletes demo data, but
 * only when it is true. Each switch clears stored user data and home map filters, resets the tap
 * count and, from the alert callback, navigates to location search.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MvvmCross.Forms.Presenters.Attributes;
using Xamarin.Forms.Xaml;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.ApiServiceModel;
using MvvmCross.Forms.Views;
using ZalvoLix.ContactUs.Model;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentationAttribute(MasterDetailPosition.Detail)]

    public partial class ContactUs : MvxContentPage<ContactUsViewModel>
    {
        /// <summary>
        /// Stops repeated swipe downs from running the demo switch again. It is cleared when the
        /// switch starts and set back to true by a successful swipe up or by a failed swipe down.
        /// </summary>
        bool isSwipeDownFirstTime = true;
        /// <summary>
        /// Taps on the menu header image. Five or more arm both swipe handlers and the event logged
        /// in OnDisappearing. A completed switch resets it to 0.
        /// </summary>
        int alrarelIconTapCount;
        /// <summary>
        /// One recognizer is shared by four header images and layouts, so a tap on any of them runs
        /// the view model's DeleteCommand. It has no command until OnViewModelSet assigns it.
        /// </summary>
        readonly TapGestureRecognizer deleteIconTapped = new TapGestureRecognizer();
        /// <summary>
        /// This needs the view model's navigation service, so it is created in OnViewModelSet. Both
        /// alert callbacks use it.
        /// </summary>
        NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        public ContactUs()
        {
            InitializeComponent();
            videosListView.ItemTemplate = CreateVideoTemplate();
            On<iOS>().SetUseSafeArea(true);
            // The three placeholders take first name, last name and email, in that order.
            String url = "https://chat.example/chat.htm?fName={0}&lName={1}&email={2}";
            var user = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
            // Details are passed only when there is a user with a non-empty transaction id. A null
            // user or an empty id fills all three placeholders with empty strings, so no "{0}"
            // stays in the address.
            if (!string.IsNullOrEmpty(user?.transactionId))
            {
                url = string.Format(url, user.FirstName, user.LastName, user.Email);
            }
            else
            {
                url = string.Format(url, string.Empty, string.Empty, string.Empty);
            }
            hybridWebView.Uri = url;
            NavigationPage.SetHasNavigationBar(this, false);
            // HideControls becomes the callback the web view invokes with a string.
            hybridWebView.RegisterAction(HideControls);
        }

        /// <summary>
        /// Only "open" and "close" are acted on; any other string is ignored. Each header change is
        /// posted to the main thread.
        /// </summary>
        void HideControls(string data)
        {
            if (data == "open")
            {
                ViewModelLocator.AnalyticsService.TrackEventInformation("ContactUs", "Contact_Chat", "Contact_Chat", 1);
                Device.BeginInvokeOnMainThread(() =>
                {
                    contactUsHeader.IsVisible = false;
                    // On open, the header title switches to the chat text. Close only shows the
                    // contact header again and leaves the title as it is.
                    pageHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.ChatText);
                });

            }
            if (data == "close")
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    contactUsHeader.IsVisible = true;
                });

            }
        }
        /// <summary>
        /// Header, menu and swipe wiring wait for this point because they need the view model's
        /// commands and navigation service.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(ViewModel.NavigationService);
            pageHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.ContactUsText);
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.BackImage.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteIconTapped);
            deleteIconTapped.Command = ViewModel.DeleteCommand;
            // Taps on this recognizer do nothing but add to the tap count.
            var alrarelImageTapped = new TapGestureRecognizer();
            layoutHamburgerMenu.AlrarelImage.GestureRecognizers.Add(alrarelImageTapped);
            layoutHamburgerMenu.AlrarelImageStack.GestureRecognizers.Add(alrarelImageTapped);
            alrarelImageTapped.Tapped += AlrarelHeaderIconTapped;
            // Removing the handler before adding it keeps a repeated OnViewModelSet from attaching
            // it twice.
            pageHeader.SwipeUP -= ContactUs_OnSwipeUp;
            pageHeader.SwipeUP += ContactUs_OnSwipeUp;
            pageHeader.SwipeDown -= ContactUs_OnSwipeDown;
            pageHeader.SwipeDown += ContactUs_OnSwipeDown;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            ViewModelLocator.AnalyticsService.TrackPageInformation("Contact Us");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// For example, five taps bring the count to 5, which arms both swipe handlers.
        /// </summary>
        void AlrarelHeaderIconTapped(object sender, EventArgs e)
        {
            alrarelIconTapCount++;
        }

        /// <summary>
        /// Runs the switch only when the count is at least 5 and CheckEnvironment is true. It
        /// re-arms swipe down, deletes user, fuel price and demo data, and calls
        /// LoadEnvironment(false). It then turns analytics data acquisition back on and shows the
        /// app version again.
        /// </summary>
        private void ContactUs_OnSwipeUp(object sender, EventArgs e)
        {
            try
            {
                if (alrarelIconTapCount >= 5 && ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                {
                    pageLoading.IsVisible = true;
                    App.selectedServiceLocation_Demo = null;
                    isSwipeDownFirstTime = true;
                    ViewModelLocator.Locator.Dailog.Alert("You have entered into live app", ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.AlertOkText, () =>
                        {
                            loginOverLay.IsVisible = true;
                            App.IsSchduleService = false;
                            navigateToScheduleServiceAndViewFleet.NavigateToLocationSearch();
                        });
                    ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
                    ViewModelLocator.Locator.UserDatabaseMethods.DeleteFuelPriceInfo();
                    ViewModelLocator.Locator.UserDatabaseMethods.LoadEnvironment(false);
                    ViewModelLocator.Locator.DemoDatabaseMethods.DeleteDemoData();
                    ViewModelLocator.AnalyticsService.EnableDataAcquisition(true);
                    App.VersionText = ViewModel.GetAppversion();
                    App.HasSharedAccounts = false;
                    ClearHomeMapFilters();
                    versionLabel.Text = App.VersionText;
                    alrarelIconTapCount = 0;
                    loginOverLay.IsVisible = false;
                }
                // The loading indicator is hidden whether or not the switch ran.
                pageLoading.IsVisible = false;
            }
            catch (Exception ex)
            {
                pageLoading.IsVisible = false;
                loginOverLay.IsVisible = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ZenleFen.Resources.ResourceFile.InternalError, ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Leaving the page with the counter armed while CheckEnvironment is true is logged as
        /// "Demo_unsuccessful".
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            if (alrarelIconTapCount >= 5 && ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                ViewModelLocator.AnalyticsService.TrackEventInformation("ContactUs", "DemoSystem", "Demo_unsuccessful", 1);
        }

        /// <summary>
        /// This is async void, so every failure has to be handled inside. The catch below hides the
        /// overlays and re-arms the handler so the user can try again.
        /// </summary>
        private async void ContactUs_OnSwipeDown(object sender, EventArgs e)
        {
            try
            {
                if (alrarelIconTapCount >= 5 && !ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment())
                {
                    // A second swipe returns here at once until swipe up or a failure sets the
                    // flag back to true.
                    if (!isSwipeDownFirstTime)
                    {
                        return;
                    }
                    pageLoading.IsVisible = true;
                    isSwipeDownFirstTime = false;
                    var user = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
                    // The server logout and the deletion of local user and fuel price data happen
                    // only for a user with a transaction id while connected. Otherwise stored data
                    // is kept and the switch still continues.
                    if (!string.IsNullOrEmpty(user?.transactionId) && Connectivity.IsConnected)
                    {
                        var response = await ApiService.Instance.UserService.LogoutDataWithPostAsync(user.userId, user.transactionId);
                        ViewModelLocator.Locator.UserDatabaseMethods.DeleteUserInfo();
                        ViewModelLocator.Locator.UserDatabaseMethods.DeleteFuelPriceInfo();
                        App.HasSharedAccounts = false;
                    }
                    // The environment is flagged, analytics data acquisition is turned off and
                    // demo data is loaded before the alert is shown.
                    ViewModelLocator.Locator.UserDatabaseMethods.LoadEnvironment(true);
                    ViewModelLocator.AnalyticsService.TrackEventInformation("ContactUs", "DemoSystem", "Demo_Successful", 1);
                    ViewModelLocator.AnalyticsService.EnableDataAcquisition(false);
                    ViewModelLocator.Locator.DemoDatabaseMethods.LoadDemoData();
                    ClearHomeMapFilters();
                    pageLoading.IsVisible = false;
                    ViewModelLocator.Locator.Dailog.Alert("You have entered into Demo version", ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.AlertOkText, () =>
                        {
                            loginOverLay.IsVisible = true;
                            App.IsSchduleService = false;
                            navigateToScheduleServiceAndViewFleet.NavigateToLocationSearch();
                        });
                    // In this mode the version label shows the demo text instead of the version.
                    versionLabel.Text = ZenleFen.Resources.DemoData.DemoText;
                    alrarelIconTapCount = 0;
                    loginOverLay.IsVisible = false;
                    pageLoading.IsVisible = false;
                }
            }
            catch (Exception ex)
            {
                loginOverLay.IsVisible = false;
                isSwipeDownFirstTime = true;
                pageLoading.IsVisible = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ZenleFen.Resources.ResourceFile.InternalError, ZenleFen.Resources.ResourceFile.AlertHeader, ZenleFen.Resources.ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Returning true stops the platform's default back handling, so DeleteCommand, run with
        /// true, decides what back does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }

        /// <summary>
        /// Resets five app-wide filter flags so the home map starts unfiltered after an environment
        /// switch.
        /// </summary>
        private void ClearHomeMapFilters()
        {
            App.IsFilterApplied = false;
            App.IsRentalFilterApplied = false;
            App.IsFuelFilterApplied = false;
            App.IsServiceFilter = false;
            App.IsUsedTrucksFilterApplied = false;
        }

        protected void OnOpenVideo(object sender, EventArgs e)
        {
            try
            {
                // Only a tap whose parameter is a VimeoVideo opens the player. The tracked event
                // name ends with the video's title; a title of "Intro" gives
                // "Contact_Video_Intro".
                if ((e as TappedEventArgs).Parameter is VimeoVideo vimeo)
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("ContactUs", "Contact_Video", "Contact_Video_" + vimeo.Video.Title, 1);
                    var mediaPlayer = new MediaPlayer(vimeo);
                    Navigation.PushAsync(mediaPlayer);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
