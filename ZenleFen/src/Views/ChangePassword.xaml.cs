/*
 * Code-behind for a password reset page that hides the navigation bar, sets up a shared header
 * with a back-arrow area, and runs both password fields through the view model's validation on
 * every edit. Once the view model is attached, the header's delete icon is bound to its delete
 * command, and the hardware back button is handed to the view model.
 */
using MvvmCross.Forms.Views;
using ZenleFen.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : MvxContentPage<ViewModels.ChangePasswordViewModel>
    {
        public ChangePassword()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            txtPassword.IsCustomPassword = true;
            txtConfirmPassword.IsCustomPassword = true;
            pageHeader.GetheaderDetails(ResourceFile.ResetPassword);
            pageHeader.BackArrowImageLayout.IsVisible = true;

            pageHeader.BackImage.IsVisible = false;

            txtPassword.TextChanged += (sender, e) =>
            {
                // The validated text is stored on the model and written back into the entry, so
                // the box shows only what the validation returns.
                ViewModel.Model.EntryPasswordText = ViewModel.passwordTextValidation(txtPassword.Text);
                txtPassword.Text = ViewModel.Model.EntryPasswordText;
            };

            txtConfirmPassword.TextChanged += (sender, e) =>
            {
                ViewModel.Model.EntryConfirmPasswordText = ViewModel.passwordTextValidation(txtConfirmPassword.Text);
                txtConfirmPassword.Text = ViewModel.Model.EntryConfirmPasswordText;
            };
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();

            // Commands are wired here rather than in the constructor because ViewModel is not yet
            // set there.
            TapGestureRecognizer deleteIconTapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer backArrowGesture = new TapGestureRecognizer();
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteIconTapGestureRecognizer);
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteIconTapGestureRecognizer);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backArrowGesture);
            deleteIconTapGestureRecognizer.Command = ViewModel.DeleteCommand;
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.BackButtonCommand.Execute(true);
            // Returning true consumes the back press, so the page is not popped automatically and
            // navigation is left to BackButtonCommand.
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
