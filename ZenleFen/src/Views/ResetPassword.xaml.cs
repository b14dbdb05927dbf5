using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [MvvmCross.Forms.Presenters.Attributes.MvxMasterDetailPagePresentationAttribute(MvvmCross.Forms.Presenters.Attributes.MasterDetailPosition.Detail)]
    [XamlFilePath("Views\\User\\ResetPassword.xaml")]
    public class ResetPassword : MvvmCross.Forms.Views.MvxContentPage<ResetPasswordViewModel>
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private PageHeader pageHeader;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout NoteAndSocial;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private CustomLabel lblNote;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout stackBody;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private CustomEntry entryUserEmail;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label lblUserEmail;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Button btnSubmitIOS;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private BoxView btnSubmitAndroid;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ContentView overLay;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ActivityIndicator activityIndicator;

        private bool gestureRecognizersAdded;

        public ResetPassword()
        {
            InitializeComponent();

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
            NavigationPage.SetHasNavigationBar(this, false);
            overLay.BackgroundColor = Color.FromRgba(0, 0, 0, 0.4);

            lblNote.WidthRequest = BaseContentPage.screenWidth - 20;

            BackgroundColor = AppGlobalVariables.white;
            pageHeader.GetheaderDetails(ResourceFile.ResetPassword);
            entryUserEmail.Keyboard = Keyboard.Email;
            entryUserEmail.IsEmail = true;
            ViewModelLocator.AnalyticsService.TrackPageInformation("Reset Password");
        }

        private void EntryUserEmail_OnTextChanged(object sender, TextChangedEventArgs e)
        {
            entryUserEmail.BorderColors = ViewModel.Model.EntryBorderColor;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.SetNavigatePage(Navigation);
            if (!gestureRecognizersAdded)
            {
                gestureRecognizersAdded = true;
                var tapGestureRecognizer = new TapGestureRecognizer();
                var backTapGestureRecognizer = new TapGestureRecognizer();
                pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapGestureRecognizer);
                pageHeader.DeleteImage.GestureRecognizers.Add(tapGestureRecognizer);
                pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backTapGestureRecognizer);
                pageHeader.BackImage.GestureRecognizers.Add(backTapGestureRecognizer);
                tapGestureRecognizer.Command = ViewModel.DeleteCommand;
                backTapGestureRecognizer.Command = ViewModel.BackButtonCommand;
            }
            entryUserEmail.BorderColors = ViewModel.Model.EntryBorderColor;
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(ResetPassword));
            pageHeader = this.FindByName<PageHeader>("pageHeader");
            NoteAndSocial = this.FindByName<StackLayout>("NoteAndSocial");
            lblNote = this.FindByName<CustomLabel>("lblNote");
            stackBody = this.FindByName<StackLayout>("stackBody");
            entryUserEmail = this.FindByName<CustomEntry>("entryUserEmail");
            lblUserEmail = this.FindByName<Label>("lblUserEmail");
            btnSubmitIOS = this.FindByName<Button>("btnSubmitIOS");
            btnSubmitAndroid = this.FindByName<BoxView>("btnSubmitAndroid");
            overLay = this.FindByName<ContentView>("overLay");
            activityIndicator = this.FindByName<ActivityIndicator>("activityIndicator");
        }
    }
}
