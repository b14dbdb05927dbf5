/*
 * Code-behind for a page where a user enters an email to recover a user ID. The constructor sets
 * up layout, styling, the header title and the email keyboard, and logs a page view. Each time the
 * page appears, it gives the view model the page's navigation and points the header's tap targets
 * at view model commands. Edits to the email entry recolour its border from the view model's
 * model.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using ZenleFen.Resources;
using ZenleFen.Views;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;


namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class ForgotUserID : MvxContentPage<ForgotUserIDViewModel>
    {
        private TapGestureRecognizer deleteTapped;
        private TapGestureRecognizer BackTapped;
        public ForgotUserID()
        {
            InitializeComponent();
            // The iOS platform configuration keeps content inside the safe area, clear of the
            // notch and status bar.
            var uiPageIOSOverride = On<iOS>();
            uiPageIOSOverride.SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // Black at 0.4 alpha gives a semi-transparent dimming overlay.
            overLay.BackgroundColor = Color.FromRgba(0d, 0d, 0d, 0.4);
            // Leaves a 20-unit margin, so a 375-wide screen gives a 355-wide note.
            lblNote.WidthRequest = BaseContentPage.screenWidth - 20;
            BackgroundColor = AppGlobalVariables.white;
            pageHeader.GetheaderDetails(ResourceFile.ForgotUserID);
            entryUserEmail.Keyboard = Keyboard.Email;
            entryUserEmail.IsEmail = true;
            ViewModelLocator.AnalyticsService.TrackPageInformation("Forgot UserID");
        }

        private void EntryUserEmail_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            // If ViewModel or Model is null, the border colours are set to null.
            entryUserEmail.BorderColors = ViewModel?.Model?.EntryBorderColor;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.SetNavigatePage(Navigation);
            // Recognizers are added to the header images the first time the page appears only.
            if (deleteTapped == null)
            {
                deleteTapped = new TapGestureRecognizer();
                BackTapped = new TapGestureRecognizer();

                pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);
                pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapped);
                pageHeader.BackArrowImageLayout.GestureRecognizers.Add(BackTapped);
                pageHeader.BackImage.GestureRecognizers.Add(BackTapped);
            }
            // Commands are reassigned on every appearance, so both the layout and the image of
            // each header control run the current view model's command.
            deleteTapped.Command = ViewModel?.DeleteCommand;
            BackTapped.Command = ViewModel?.BackButtonCommand;
            // Refreshes the border colour when the page reappears.
            entryUserEmail.BorderColors = ViewModel?.Model.EntryBorderColor;

        }
    }
}
