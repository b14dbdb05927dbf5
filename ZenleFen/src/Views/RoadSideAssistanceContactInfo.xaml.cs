/*
 * Code-behind for a contact-information form that collects first name, last name, phone and email.
 * The constructor sets up the header, the hamburger menu, the keyboards and the focus order, and
 * it logs a page view to analytics. Once MvvmCross assigns the view model, OnViewModelSet connects
 * the entry events and a shared tap recognizer to that view model. Back taps and the hardware back
 * button both run DeleteCommand. Coordinates left in App are copied into the model when the page
 * appears.
 */
namespace ZenleFen.Views
{
    using System;
    using Xamarin.Forms;
    using Xamarin.Forms.PlatformConfiguration;
    using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
    using Xamarin.Forms.Xaml;
    using ViewModels;
    using MvvmCross.Forms.Presenters.Attributes;

    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class RoadsideAssistanceContactInfo
    {
        /// <summary>
        /// These static copies are taken once, when the type is initialized, so later changes to
        /// the BaseContentPage values are not reflected here.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;

        /// <summary>
        /// One recognizer is shared by the delete and back images and by their layouts, so all four
        /// run the same command. Taps run no command until OnViewModelSet assigns it.
        /// </summary>
        TapGestureRecognizer deleteTapped = new TapGestureRecognizer();
        public RoadsideAssistanceContactInfo()
        {

            InitializeComponent();
            var test = On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);

            this.pageHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.ContactInfo);
            this.pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapped);
            this.pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);
            this.pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteTapped);
            this.pageHeader.BackImage.GestureRecognizers.Add(deleteTapped);
            EditText.ShallUnderLine = true;
            this.layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            this.layoutHamburgerMenu.RoadsideAssistanceText.Text = this.layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            
            // The check-in flag is tested before kiosk mode, so a check-in in kiosk mode is logged
            // as "Checkin Contact Info".
            if (App.CheckInLocation.ShouldCheckin)
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Checkin Contact Info");
            else if (App.AppInspectionMode == InspectionMode.Kiosk)
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Kiosk Contact Info");
            else
                ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Contact Info");

            this.layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            this.layoutHamburgerMenu.RoadsideAssistanceText.Text = this.layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            
            this.pageHeader.BackImage.IsVisible = true;
            entryUserFirstName.Keyboard = Keyboard.Chat;
            entryUserLastName.Keyboard = Keyboard.Chat;
            entryUserPhoneNumber.Keyboard = Keyboard.Telephone;
            entryUserPhoneNumber.IsPhoneNumber = true;
            entryUserEmail.Keyboard = Keyboard.Email;
            entryUserEmail.IsEmail = true;
            // Pressing return moves focus from first name to last name, then to phone, then to
            // email. Email has no Completed handler, so the chain stops there.
            entryUserFirstName.Completed +=EntryUserFirstName_Completed;
            entryUserLastName.Completed += EntryUserLastName_Completed;
            entryUserPhoneNumber.Completed += EntryPhoneNumber_Completed;
        }

        void EntryUserFirstName_Completed(object sender, EventArgs e)
        {
            entryUserLastName.Focus();
        }

        void EntryUserLastName_Completed(object sender, EventArgs e)
        {
            entryUserPhoneNumber.Focus();
        }

        void EntryPhoneNumber_Completed(object sender, EventArgs e)
        {
            entryUserEmail.Focus();
        }

        /// <summary>
        /// These handlers are attached here rather than in the constructor because they need the
        /// view model, which is assigned after construction.
        /// </summary>
        protected override void OnViewModelSet()
        {
            this.deleteTapped.Command = ViewModel.DeleteCommand;
            ViewModel.SetNavigatePage(this.Navigation);
            this.entryUserFirstName.TextChanged += ViewModel.UserFirstNameTextChanged;
            this.entryUserLastName.TextChanged += ViewModel.UserLastNameTextChanged;
            this.entryUserPhoneNumber.TextChanged += ViewModel.UserPhoneNumberTextChanged;
            this.entryUserPhoneNumber.Focused += ViewModel.UserPhoneNumberFocused;
            this.entryUserPhoneNumber.Unfocused += ViewModel.UserPhoneNumberUnfocused;
            this.entryUserEmail.TextChanged += ViewModel.UserEmailTextChanged;
            this.entryUserEmail.Unfocused += ViewModel.UserEmailUnfocused;
            this.entryUserEmail.Focused += ViewModel.UserEmailFocused;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true suppresses the default navigation pop, so leaving the page is left to
            // DeleteCommand.
            this.ViewModel.DeleteCommand.Execute(true);
            return true;
        }

        protected override void OnAppearing()
        {
            // Both values must be nonzero to apply. For example, latitude 0 with longitude 10 is
            // ignored. They are reset to zero afterwards, so a later OnAppearing does not apply
            // them again.
            if (App.EditLocationLatitudes != 0 && App.EditLocationLongtudes != 0)
            {
                this.ViewModel.Model.Latitude = App.EditLocationLatitudes;
                this.ViewModel.Model.Longitude = App.EditLocationLongtudes;
                App.EditLocationLongtudes = App.EditLocationLatitudes = 0;
            }
            base.OnAppearing();
        }
        void SubmitRequest_OnClicked(System.Object sender, System.EventArgs e)
        {
            // The submit button and its parameter value true go straight to the view model's
            // SubmitCommand.
            ViewModel.SubmitCommand.Execute(true);
        }
    }
}
