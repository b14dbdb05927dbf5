/*
 * Sets up a detail page shown after a password reset or a user ID request, styling its overlay,
 * note width and header when it is built. On each appearance it gives the view model the page's
 * navigation, binds the header's delete taps to the view model's delete command, and picks the
 * header title and analytics page name from the model's PasswordReset flag.
 */
using Xamarin.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using ZenleFen.ViewModels;
using ZenleFen.Resources;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentationAttribute(MasterDetailPosition.Detail)]
    [Utils.ExcludeFromCodeCoverage]

    public partial class BackToLoginAfterReset : MvvmCross.Forms.Views.MvxContentPage<BackToLoginViewModel>
    {
        private TapGestureRecognizer deleteTapped;

        public BackToLoginAfterReset()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            // Black at 40% opacity, so the overlay dims what lies beneath it.
            overLay.BackgroundColor = Color.FromRgba(0.0, 0.0, 0.0, 0.4);
            // Leaves 20 units of width beside the note.
            lblNote.WidthRequest = BaseContentPage.screenWidth - 20;

            this.BackgroundColor = AppGlobalVariables.white;

            pageHeader.BackArrowImageLayout.IsVisible = true;
            pageHeader.BackImage.IsVisible = false;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.SetNavigatePage(Navigation);

            // OnAppearing runs on every appearance, so the recognizer is added to both
            // delete targets only on the first visit.
            if (deleteTapped == null)
            {
                deleteTapped = new TapGestureRecognizer();
                pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);
                pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapped);
            }
            // Reassigned on every appearance, so taps always run the current view model's command.
            deleteTapped.Command = ViewModel.DeleteCommand;
            pageHeader.GetheaderDetails(ViewModel.Model.HeaderText);


            // A false flag means the user ID flow, so it gets the forgot-user-ID title.
            if (!ViewModel.Model.PasswordReset)
            {
                pageHeader.GetheaderDetails(ResourceFile.ForgotUserID);
                ViewModelLocator.AnalyticsService.TrackPageInformation("Back To Login After User ID Request");
            }
            else
            {
                pageHeader.GetheaderDetails(ResourceFile.ResetPassword);
                ViewModelLocator.AnalyticsService.TrackPageInformation("Back To Login After Reset");
            }
        }
    }
}
