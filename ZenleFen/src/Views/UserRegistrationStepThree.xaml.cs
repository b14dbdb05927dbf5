/*
 * Sets up the third registration page, which has password and confirm-password entries. Every text
 * change is passed through the view model's passwordTextValidation. The result is stored in the
 * model and written back into the entry, so the entry shows whatever the validation returns.
 * OnViewModelSet binds the header's delete and back images to view model commands. The hardware
 * back button runs the same BackButtonCommand.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.ViewModels;
using ZenleFen.Resources;
using ZenleFen.Utils;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [MvvmCross.Forms.Presenters.Attributes.MvxMasterDetailPagePresentation(MvvmCross.Forms.Presenters.Attributes.MasterDetailPosition.Detail)]
    public partial class UserRegistrationStepThree : MvvmCross.Forms.Views.MvxContentPage<RegistrationStepThreeViewModel>
    {
        public UserRegistrationStepThree()
        {
            InitializeComponent();
            // Keeps the page content inside the iOS safe area.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            txtPassword.IsCustomPassword = true;
            txtConfirmPassword.IsCustomPassword = true;
            pageHeader.GetheaderDetails(ResourceFile.RegistrationStepThreeText);

            txtPassword.TextChanged += (sender, e) =>
            {
                ViewModel.Model.EntryPasswordText = ViewModel.passwordTextValidation(txtPassword.Text);
                // Writing the text back raises TextChanged again. The repeat stops when the
                // validation returns the same text, because setting an equal value raises no
                // change.
                txtPassword.Text = ViewModel.Model.EntryPasswordText;
            };
            txtConfirmPassword.TextChanged += (sender, e) =>
            {
                ViewModel.Model.EntryConfirmPasswordText = ViewModel.passwordTextValidation(txtConfirmPassword.Text);
                txtConfirmPassword.Text = ViewModel.Model.EntryConfirmPasswordText;
            };
            ViewModelLocator.AnalyticsService.TrackPageInformation("User Registration Step Three");
        }
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            var deleteTapGesture = new TapGestureRecognizer();
            var backTapGesture = new TapGestureRecognizer();

            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapGesture);
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapGesture);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backTapGesture);
            pageHeader.BackImage.GestureRecognizers.Add(backTapGesture);

            deleteTapGesture.Command = ViewModel.DeleteCommand;
            // The back image uses BackButtonCommand, the same command the hardware back button
            // uses.
            backTapGesture.Command = ViewModel.BackButtonCommand;
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the platform does not pop the
            // page and navigation is left to the command.
            ViewModel.BackButtonCommand.Execute(true);
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
