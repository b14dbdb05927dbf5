/*
 * A login overlay that styles its header, entries and link labels, then gets a LoginViewModel from
 * the MvvmCross IoC container and binds to it, passing email and password entry events on to it.
 * Submit ends editing in both entries before the view model submits. One tap recognizer closes the
 * overlay. It tells the top page of the detail stack to reload with a skip marker, clears the view
 * model's entry state, closes the master menu and clears two app flags. It then reports any
 * failed-attempt count to analytics and resets it.
 */
using ZenleFen.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross;
using MvvmCross.Forms.Presenters;
using MvvmCross.ViewModels;
using ZenleFen.Resources;
using MvvmCross.Forms.Views;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginOverLay : AbsoluteLayout
    {
        LoginViewModel ViewModel;
        public LoginOverLay()
        {
            InitializeComponent();
            pageHeader.BackImage.IsVisible = false;
            pageHeader.GetheaderDetails(ResourceFile.LoginText);
            txtEmail.BorderColors = Application.Current.Resources["WhiteBordercolor"].ToString();
            txtPassword.BorderColors = Application.Current.Resources["WhiteBordercolor"].ToString();
            txtPassword.IsCustomPassword = true;
            lblRegister.ShallUnderLine = true;
            lblForgotPassword.ShallUnderLine = true;
            lblSkip.ShallUnderLine = true;
            lblUserID.ShallUnderLine = true;
            // A registered view model is reused when the container can resolve one; otherwise a
            // new instance is constructed.
            ViewModel = Mvx.IoCProvider.CanResolve<ZenleFen.ViewModels.LoginViewModel>() ? 
                Mvx.IoCProvider.Resolve<ZenleFen.ViewModels.LoginViewModel>()
                : Mvx.IoCProvider.IoCConstruct<ZenleFen.ViewModels.LoginViewModel>() as ZenleFen.ViewModels.LoginViewModel;
            // Without a view model the entries keep their styling but forward no events.
            if (ViewModel != null)
            {

                this.BindingContext = ViewModel;
                txtEmail.TextChanged += ViewModel.EmailTextChanged;
                txtEmail.Unfocused += ViewModel.EmailUnFocused;
                txtPassword.TextChanged += ViewModel.PasswordTextChanged;
            }

            // The delete image, its layout, the overlay background and the skip label share this
            // recognizer, so a tap on any of them runs the same close logic.
            TapGestureRecognizer tapped = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(tapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapped);
            loginOverLayLayout.GestureRecognizers.Add(tapped);
            tapped.Tapped += DeleteIconTapped_Tapped;
            lblSkip.GestureRecognizers.Add(tapped);
     
        }

        public string Email
        {
            set
            {
                this.txtEmail.Text = value;
            }
        }

        private void LoginviewTapped_Tapped(object sender, EventArgs e)
        {
        }


        private void Submit_Clicked(object sender, EventArgs e)
        {
            this.txtEmail.Unfocus();
            this.txtPassword.Unfocus();
            ViewModel.SubmitClicked();
        }

        private void DeleteIconTapped_Tapped(object sender, EventArgs e)
        {

            // Only a non-empty detail stack has a page to notify; otherwise the menu is just
            // closed.
            if (((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count > 0)
            {
                Page page;
                // Count - 1 is the topmost page; with three pages it is index 2.
                int integ = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack.Count - 1;
                page = ((MasterDetailPage)Application.Current.MainPage).Detail.Navigation.NavigationStack[integ];
                var ContentPage = (MvxContentPage)page;
                var viewModel = ContentPage.ViewModel as IMvxViewModel;
                // The "SkipLogin" entry passed through ReloadState tells that page's view model
                // that login was skipped.
                var bundle = new MvxBundle();
                bundle.Data.Add("SkipLogin", "SkipLogin");
                viewModel.ReloadState(bundle);                                   
                    // Clears both entries, hides their visibility flags and restores white borders
                    // so a reopened overlay starts empty.
                    ViewModel.Model.IsPasswordVisible = false;
                    ViewModel.Model.IsEmailVisible = false;
                    ViewModel.Model.TxtEmail = string.Empty;
                    ViewModel.Model.TxtPassword = string.Empty;
                    ViewModel.Model.EmailEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();
                    ViewModel.Model.PasswordEntryBordercolor = Application.Current.Resources["WhiteBordercolor"].ToString();               
                ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
                App.IsSchduleService = false;
                App.IsReceiptHistory = false;
            }
            else
            {
                ((MasterDetailPage)Application.Current.MainPage).IsPresented = false;
            }

            // Reports only when a failure occurred, e.g. "Login_Fail_Attempts_3", then resets the
            // count so the next session starts at zero.
            if (ViewModel.failureAttempts!=0)
                ViewModelLocator.AnalyticsService.TrackEventInformation("Login", "Login_Attempts", "Login_Fail_Attempts_" + ViewModel.failureAttempts.ToString(), 1);
            ViewModel.failureAttempts = 0;
        }


    }
}
