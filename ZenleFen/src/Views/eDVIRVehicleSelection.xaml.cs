/*
 * Code-behind for a detail page where the user searches for and picks a vehicle, with a hidden
 * exit from kiosk mode. The constructor sizes and wires the header and menu controls. Once the
 * view model is set, OnViewModelSet hands it the navigation, the entry height and the search
 * events, and binds the header delete image to its DeleteCommand. Five taps on the header icon
 * open a password prompt whose location code is checked against a remote service before
 * ExitKioskMode stops the idle timer, closes the menu and lets the view model leave kiosk mode.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Helpers.IdleTimer.Messages;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZenleFen.Utils;
using ZenleFen.Views;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(
        MasterDetailPosition.Detail)]
    public partial class eDVIRVehicleSelection : MvxContentPage<eDVIRVehicleSelectionViewModel>
    {
        /// <summary>
        /// Static initializers read the base page's screen size once, when the type is first used,
        /// so later changes to those values are not seen here.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;

        /// <summary>
        /// Counts header icon taps; it goes back to zero only when the fifth tap fires the kiosk
        /// prompt, so taps add up over the page's lifetime.
        /// </summary>
        int alrarelIconTapCount = 0;

        /// <summary>
        /// initialize EDVIR Vehicle selection page
        /// </summary>
        public eDVIRVehicleSelection()
        {
            InitializeComponent();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // OnViewModelSet copies this height into the view model and uses it to size the list.
            entryStackMain.HeightRequest = 130;
            // This width is replaced below by 60% of the screen width.
            searchEntry.WidthRequest = ScreenWidth - 100;
            pageHeader.BackImage.IsVisible = false;
            pageHeader.GetheaderDetails(ResourceFile.AboutTheVehicle);
            searchEntry.WidthRequest = BaseContentPage.screenWidth * 0.6;
            var alrarelIconTapGesture = new TapGestureRecognizer();
            // One recognizer is shared by the image and its stack, so a tap on either one counts
            // toward the five.
            layoutHamburgerMenu.AlrarelImage.GestureRecognizers.Add(alrarelIconTapGesture);
            layoutHamburgerMenu.AlrarelImageStack.GestureRecognizers.Add(alrarelIconTapGesture);
            alrarelIconTapGesture.Tapped += AlrarelHeaderIconTapped;
            lblcallusnow.ShallUnderLine = true;
        }

        /// <summary>
        /// viewmodel bindings
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            ViewModel.entryStackHeight = entryStackMain.HeightRequest;
            var tapGestureRecognizer = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(tapGestureRecognizer);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapGestureRecognizer);
            // The delete image and its layout both run the view model's DeleteCommand, which the
            // back button also runs.
            tapGestureRecognizer.Command = ViewModel.DeleteCommand;
            // Example: a screen height of 800 with the 130 entry height gives 800 - (130 + 200) =
            // 470 for the list.
            ViewModel.Model.ListViewHeight = ScreenHeight - (ViewModel.entryStackHeight + 200);
            searchEntry.TextChanged += ViewModel.SearchEntry_TextChanged;
            searchEntry.Unfocused += ViewModel.SearchEntry_Unfocused;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            // The chained assignment clears both the roadside text and its help text.
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
        }

        /// <summary>
        /// delete image button press action
        /// </summary>
        /// <returns></returns>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            // Returning true marks the back press as handled, so only DeleteCommand acts and the
            // default back navigation does not run.
            return true;
        }

        /// <summary>
        /// tapped event of search entry stack
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SearchEntryStackTapped(object sender, EventArgs e)
        {
            searchEntry.Focus();
        }

        /// <summary>
        /// exit kiosk mode
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void AlrarelHeaderIconTapped(object sender, EventArgs e)
        {
            try
            {
                alrarelIconTapCount++;
                if (alrarelIconTapCount >= 5)
                {
                    // The count is reset before any await, so taps made while the dialogs are open
                    // start a new sequence.
                    alrarelIconTapCount = 0;
                    if (!Connectivity.IsConnected)
                    {//if not connected with internet
                        await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                    }
                    else
                    {
                        Acr.UserDialogs.PromptResult pResult = await ViewModelLocator.Locator.Dailog.PromptAsync("Switch to ZenleFen", ResourceFile.KioskPasswordPlaceHolder, ResourceFile.CancelTextAlert, ResourceFile.OkText);
                        // If the prompt is cancelled, nothing further happens.
                        if (pResult.Ok)
                        {
                            if (string.IsNullOrWhiteSpace(pResult.Text))
                            {
                                //invalid empty login details
                                ViewModelLocator.Locator.Dailog.Alert(ResourceFile.KioskLoginError, ResourceFile.AlertHeader, ResourceFile.GotItText);
                            }
                            else
                            {
                                // Input that lacks the fixed prefix is reported as an unknown user
                                // ID.
                                if (pResult.Text.Contains("Alrarel@"))
                                {
                                    ViewModel.Model.ShowBusyIndicator = true;
                                    // The location code is whatever follows the last '@'; for
                                    // example, "a@b@XY9" gives "XY9", and text ending in '@' gives
                                    // an empty code, which is still sent.
                                    string locationcode = pResult.Text.Substring(pResult.Text.LastIndexOf('@') + 1);
                                    var response = await ApiServiceModel.ApiVehicleInfoService.Instance.RetriveLocationByCodeUsingGetAsync(locationcode);
                                    // Only a response whose location summary has a non-empty code
                                    // leads to the exit; a null response or a null summary takes
                                    // the error branch.
                                    if (!string.IsNullOrEmpty(response?.LocationSummary?.LocationCode))
                                    {
                                        //valid details to continue to exit kiosk mode
                                        await ExitKioskMode();
                                    }
                                    else
                                    {
                                        ViewModel.Model.ShowBusyIndicator = false;
                                        ViewModelLocator.Locator.Dailog.Alert(ResourceFile.KioskLocationError, ResourceFile.AlertHeader, ResourceFile.GotItText);
                                    }
                                }
                                else
                                {
                                    ViewModel.Model.ShowBusyIndicator = false;
                                    //invalid login details
                                    ViewModelLocator.Locator.Dailog.Alert(ResourceFile.UserIDdoesnotexistinSSO, ResourceFile.AlertHeader, ResourceFile.GotItText);
                                }

                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure, including a failed service call or the page cast in ExitKioskMode,
                // clears the busy indicator and shows a generic error.
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// message the timer task and redirect back to main page
        /// </summary>
        /// <returns></returns>
        async System.Threading.Tasks.Task ExitKioskMode()
        {
            // The timer message goes out first, then the master menu is closed, and only then does
            // the view model exit; the cast throws if the main page is not a MasterDetailPage.
            MessagingCenter.Send(new StopTimerTaskMessage(), StopTimerTaskMessage.Key);
            ((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage).IsPresented = false;
            await ViewModel.ExitKioskMode();
        }

        /// <summary>
        /// clear search bar tap event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ClearImagetapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The search is cleared only when the icon shows the cross and there is text; in
                // every other case the tap focuses the entry.
                if (ViewModel.Model.SearchImage == "CrossIcon.png" && !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
                {
                    ViewModel.Model.SearchVehicleText = string.Empty;
                    // Both the model text and the entry text are cleared, and the entry then loses
                    // focus.
                    searchEntry.Text = string.Empty;
                    searchEntry.Unfocus();
                }
                else
                    searchEntry.Focus();
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
    }
}
