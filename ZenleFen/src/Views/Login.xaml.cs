/*
 * Sets up the login page: the constructor hides the navigation bar, underlines the register and
 * forgot-password labels, marks the password entry as a custom password and reports the page view
 * to analytics. Each time the page appears, header taps and entry events are routed to the view
 * model. The hardware back button closes the app.
 */
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.DependencyServices;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Login : MvxContentPage<LoginViewModel>
    {
        ISystemLevelMethods systemLevelMethods;
        [ExcludeFromCodeCoverage]
        public Login()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            lblRegister.ShallUnderLine = true;
            lblForgotPassword.ShallUnderLine = true;
            txtPassword.IsCustomPassword = true;

            ViewModels.ViewModelLocator.AnalyticsService.TrackPageInformation("Login");
        }

        /// <summary>
        /// Overrides the hardware back button to close the app.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // The platform implementation is resolved through the dependency service on each back
            // press.
            systemLevelMethods = DependencyService.Get<ISystemLevelMethods>();
            systemLevelMethods.CloseApp();          
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }

        protected override void OnAppearing()
        {
            pageHeader.BackImage.IsVisible = false;
            pageHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.LoginText);

            // One recognizer is shared by the delete image and its layout, so a tap on either runs
            // the view model's delete command.
            TapGestureRecognizer imageTapped = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(imageTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(imageTapped);
            imageTapped.Command = ViewModel.DeleteCommand;

            txtEmail.TextChanged += ViewModel.EmailTextChanged;
            txtEmail.Unfocused += ViewModel.EmailUnFocused;
            txtPassword.TextChanged += ViewModel.PasswordTextChanged;
        }
    }
}
