/*
 * Code-behind for a registration form page with kiosk-mode support. The constructor sets the
 * keyboards, hides some header and menu items, chains focus between the entries, and sends
 * password text through the view model's validation. OnViewModelSet runs once the view model
 * exists. It links the header's delete taps to DeleteCommand, gives the model references to entry
 * controls, subscribes view-model handlers to entry events, and listens for EmailUpdated to fill
 * the login overlay. Five taps on the header icon open a prompt, and a valid location code there
 * leaves kiosk mode.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Forms.Views;
using MvvmCross.ViewModels;
using ZenleFen.ApiServiceModel;
using ZenleFen.Helpers.IdleTimer.Messages;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views.User
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ExpeditedRegistration : MvxContentPage<ExpeditedRegistrationViewModel>
    {
        /// <summary>
        /// Counts header icon taps; it resets to 0 on the fifth tap, so every fifth tap opens the
        /// prompt.
        /// </summary>
        private int alrarelIconTapCount = 0;

        public ExpeditedRegistration()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            this.pageHeader.GetheaderDetails(ResourceFile.TellUsAboutYourSelfText);
            pageHeader.BackImage.IsVisible = false;

            //set entry keyboard
            this.entryUserFirstName.Keyboard = Keyboard.Chat;
            this.entryUserLastName.Keyboard = Keyboard.Chat;
            this.entryUserEmail.Keyboard = Keyboard.Email;
            this.entryUserEmail.IsEmail = true;

            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            // The chained assignment clears both the assistance text and its help text.
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;

            this.entryUserPhone.Keyboard = Keyboard.Telephone;
            entryUserPhone.IsPhoneNumber = true;
            txtPassword.IsCustomPassword = true;
            txtConfirmPassword.IsCustomPassword = true;
            entryUserFirstName.Completed += EntryUserFirstName_Completed;
            entryUserLastName.Completed += EntryUserLastName_Completed;
            entryUserPhone.Completed += EntryUserPhone_Completed;
            // The handler reads ViewModel when it fires, so it relies on the view model being set
            // before the user types.
            txtPassword.TextChanged += (sender, e) =>
            {     
                // The validated string is stored in the model and written back to the entry, so
                // the validation decides what the user sees.
                this.ViewModel.Model.EntryPasswordText = ViewModel.passwordTextValidation(this.txtPassword.Text);
                this.txtPassword.Text = this.ViewModel.Model.EntryPasswordText;
            };

            txtConfirmPassword.TextChanged += (sender, e) =>
            {
                this.ViewModel.Model.EntryConfirmPasswordText = ViewModel.passwordTextValidation(this.txtConfirmPassword.Text);
                this.txtConfirmPassword.Text = this.ViewModel.Model.EntryConfirmPasswordText;   
            };
            // Records a page view each time the page is constructed.
            ViewModelLocator.AnalyticsService.TrackPageInformation("Expedited Registration");
        }

        private void EntryUserLastName_Completed(object sender, EventArgs e)
        {
            // Focus moves to the password only when the model shows the password field; otherwise
            // the keyboard's Done does nothing.
            if (ViewModel.Model.IsPasswordVisible)
                this.txtPassword.Focus();
        }

        private void EntryUserFirstName_Completed(object sender, EventArgs e)
        {
            this.entryUserLastName.Focus();
        }

        private void EntryUserPhone_Completed(object sender, EventArgs e)
        {
            // Focus jumps to first name only when an email is already present.
            if (!string.IsNullOrEmpty(this.ViewModel.Model.EmailAddress))
                this.entryUserFirstName.Focus();
        }

        private void EntryPassword_Completed(object sender, EventArgs e)
        {
            this.txtConfirmPassword.Focus();
        }


        private async void AlrarelHeaderIconTapped(object sender, EventArgs e)
        {
            ++alrarelIconTapCount;
            // Taps 1 to 4 only increment the counter; the fifth resets it and continues.
            if (alrarelIconTapCount >= 5)
            {
                //kiosk mode tap count set to 0
                alrarelIconTapCount = 0;
                // Connectivity is checked before any prompt or API call.
                if (!Connectivity.IsConnected)
                {
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                }
                else
                {
                    var pResult = await ViewModelLocator.Locator.Dailog.PromptAsync("Switch to ZenleFen", ResourceFile.KioskPasswordPlaceHolder, ResourceFile.CancelTextAlert, ResourceFile.OkText);
                    if (pResult.Ok)
                    {
                        // Empty or whitespace input shows the kiosk login error and stops.
                        if (string.IsNullOrWhiteSpace(pResult.Text))
                        {
                            ViewModelLocator.Locator.Dailog.Alert(ResourceFile.KioskLoginError, ResourceFile.AlertHeader, ResourceFile.GotItText);
                            return;
                        }
                        else if (pResult.Text.Contains("Alrarel@"))
                        {
                            // The code is the text after the last '@'; for "Alrarel@ABC" that is
                            // "ABC".
                            var locationcode = pResult.Text.Substring(pResult.Text.LastIndexOf('@') + 1);
                            DomicileLocationResponse response = await ApiVehicleInfoService.Instance.RetriveLocationByCodeUsingGetAsync(locationcode);
                            // A null response, a null summary or an empty code all count as
                            // location not found.
                            if (!string.IsNullOrEmpty(response?.LocationSummary?.LocationCode))
                            {
                                await ExitKioskMode();
                            }
                            else
                            {
                                ViewModelLocator.Locator.Dailog.Alert(ResourceFile.KioskLocationError, ResourceFile.AlertHeader, ResourceFile.GotItText);
                                return;
                            }
                        }
                        else
                        {
                            // Any text without the marker gets the SSO error.
                            ViewModelLocator.Locator.Dailog.Alert(ResourceFile.UserIDdoesnotexistinSSO, ResourceFile.AlertHeader, ResourceFile.GotItText);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Requires MainPage to be a MasterDetailPage; otherwise the cast throws. It stops the
        /// kiosk timer and closes the flyout before the view model exits kiosk mode.
        /// </summary>
        private async Task ExitKioskMode()
        {
            //stop kiosk time if still running
            MessagingCenter.Send(new StopTimerTaskMessage(), StopTimerTaskMessage.Key);
            ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
            await ViewModel.ExitKioskMode();
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            this.ViewModel.SetNavigatePage(Navigation);
            // One recognizer is shared, so taps on either the layout or the image run
            // DeleteCommand.
            var tap = new TapGestureRecognizer();
            this.pageHeader.DeleteImageLayout.GestureRecognizers.Add(tap);
            this.pageHeader.DeleteImage.GestureRecognizers.Add(tap);
            tap.Command = ViewModel.DeleteCommand;

            // On iOS the header margin is removed.
            if (Device.RuntimePlatform == Device.iOS)
            {
                this.pageHeader.Margin = 0;
            }
            // The model keeps direct references to these entries, so the view model can act on the
            // controls themselves.
            this.ViewModel.Model.EntryFirstName = this.entryUserFirstName;
            this.ViewModel.Model.EntryUserPhone = this.entryUserPhone;
            // These subscriptions are made here, not in the constructor, because the view model's
            // handlers do not exist until now.
            this.entryUserPhone.TextChanged += ViewModel.UserPhoneNumberTextChanged;
            this.entryUserPhone.Focused += ViewModel.UserPhoneNumberFocused;
            this.entryUserPhone.Unfocused += ViewModel.UserPhoneNumberUnfocused;
            this.entryUserFirstName.TextChanged += ViewModel.UserFirstNameTextChanged;
            this.entryUserLastName.TextChanged += ViewModel.UserLastNameTextChanged;
            this.entryUserEmail.TextChanged += ViewModel.UserEmailTextChanged;
            this.entryUserEmail.Unfocused += ViewModel.UserEmailUnfocused;
            this.entryUserEmail.Focused += ViewModel.UserEmailFocused;
            ViewModel.EmailUpdated += UpdateEmailOnLoginOverlay;
        }

        public void UpdateEmailOnLoginOverlay(object sender, EventArgs e)
        {
            string formattedNo = string.Empty;
            // IndexOf returns -1 when "+1" is absent, so formattedNo stays empty.
            if (!string.IsNullOrEmpty(ViewModel.Model.PhoneNumber) && ViewModel.Model.PhoneNumber.IndexOf("+1") is int index && index >= 0) //Check if +1 exists
            {
                // For "+1 555-123-4567" this gives "555-123-4567", then "5551234567".
                formattedNo = ViewModel.Model.PhoneNumber.Replace("+1", "").Trim();
                formattedNo = formattedNo.Replace("-", "").Trim();
            }

            // An email takes priority; without one, the digits-only phone (or an empty string) is
            // shown.
            login.Email = !string.IsNullOrEmpty(ViewModel.Model.EmailAddress) ? ViewModel.Model.EmailAddress : formattedNo;
        }

        protected override void OnAppearing()
        {
            // There is no page-specific work when the page appears.
            base.OnAppearing();
        }
    }
}
