using ZenleFen.DependencyServices;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Image = Xamarin.Forms.Image;

namespace ZenleFen.Views
{
    [MvvmCross.Forms.Presenters.Attributes.MvxMasterDetailPagePresentationAttribute(MvvmCross.Forms.Presenters.Attributes.MasterDetailPosition.Detail)]
    [ExcludeFromCodeCoverage]
    [XamlFilePath("Views\\User\\RoleSelection.xaml")]
    public class RoleSelection : MvvmCross.Forms.Views.MvxContentPage<RoleSelectionViewModel>
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Header header;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private PageHeader pageHeader;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Image imgFleetCheck;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label lblFleet;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Image imgRentCheck;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label lblRent;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Image imgDriveCheck;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label lblDrive;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Image imgOtherCheck;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label lblOther;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label labelYes;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label labelNo;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Label lblAccountNumbersHeading;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout stckLesseeNumberVissible;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private StackLayout stackAdd;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private Button btnNextIOS;

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private BoxView btnNextAndroid;

        private TapGestureRecognizer tapGestureRecognizer;

        private bool accountNumbersDisplayed;

        [ExcludeFromCodeCoverage]
        public RoleSelection()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform == "iOS")
            {
                pageHeader.Margin = 0;
                labelYes.Margin = new Thickness(10, 2, 0, 0);
                labelNo.Margin = new Thickness(10, 2, 0, 0);
                lblOther.Margin = new Thickness(10, 5, 0, 0);
                lblDrive.Margin = new Thickness(10, 5, 0, 0);
                lblRent.Margin = new Thickness(10, 5, 0, 0);
                lblFleet.Margin = new Thickness(10, 5, 0, 0);
            }
            pageHeader.BackImage.IsVisible = false;
            pageHeader.GetheaderDetails(ResourceFile.RegistrationStepTwoText);
        }

        public void DisplayLesseesOrAccountNumber(Entitlements userEntitlements)
        {
            try
            {
                if (userEntitlements?.RG_FIS_Account != null || userEntitlements?.Lessee_NR != null)
                {
                    if (userEntitlements?.Lessee_NR != null && userEntitlements?.Lessee_NR.Count > 0)
                    {
                        foreach (string lesseeNumber in userEntitlements.Lessee_NR)
                        {
                            var formatLesseeNumber = ViewModel.FormatLesseeNumber(lesseeNumber);
                            if (userEntitlements.lessee != null && userEntitlements.lessee.Contains(formatLesseeNumber))
                                userEntitlements.lessee.RemoveAt(userEntitlements.lessee.IndexOf(formatLesseeNumber));
                            ViewModel.Model.RentalAccountNumbers.Add(ResourceFile.FIS_AccountPrefix + "-" + formatLesseeNumber);
                            AddLesseeNumbers(lesseeNumber);
                        }
                    }
                    else if (userEntitlements?.RG_FIS_Account != null && userEntitlements?.RG_FIS_Account?.Count > 0)
                    {
                        foreach (string rg_FIS_Account in userEntitlements.RG_FIS_Account)
                        {
                            ViewModel.Model.RentalAccountNumbers.Add(rg_FIS_Account);
                            AddLesseeNumbers(rg_FIS_Account);
                        }
                    }
                }
                if (userEntitlements?.lessee != null && userEntitlements?.lessee?.Count > 0)
                {
                    foreach (string lesseeNumber in userEntitlements.lessee)
                    {
                        if (lesseeNumber.Contains("-"))
                        {
                            ViewModel.Model.LesseeNumbers.Add(lesseeNumber.Split('-')[1]);
                            AddLesseeNumbers(lesseeNumber.Split('-')[1]);
                        }
                        else
                        {
                            ViewModel.Model.LesseeNumbers.Add(lesseeNumber);
                            AddLesseeNumbers(lesseeNumber);
                        }
                    }
                }
                ViewModel.AddUserRoles(userEntitlements);
            }
            catch (Exception)
            {
            }
        }

        public void AddLesseeNumbers(string lesseeNumber)
        {
            stackAdd.Children.Add(CreateLabel(lesseeNumber));
        }

        public Label CreateLabel(string accountOrLesseeNumber)
        {
            Label label = new Label() { Text = accountOrLesseeNumber };
            label.Margin = new Thickness(0, 0, 0, 15);
            label.FontSize = 15;
            label.TextColor = Color.Black;
            label.HorizontalOptions = LayoutOptions.StartAndExpand;
            label.AutomationId = "au" + accountOrLesseeNumber;
            if (Device.RuntimePlatform == "iOS")
            {
                label.FontFamily = ResourceFile.IOSBoldFontFamily;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                label.FontFamily = ResourceFile.AndroidBoldFontFamily;
            }
            return label;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            ViewModel.SetNavigatePage(Navigation);
            if (tapGestureRecognizer == null)
            {
                tapGestureRecognizer = new TapGestureRecognizer();
                pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapGestureRecognizer);
                pageHeader.DeleteImage.GestureRecognizers.Add(tapGestureRecognizer);
            }
            tapGestureRecognizer.Command = ViewModel.DeleteCommand;
            ViewModel.Model.FleetCheckImage = ViewModel.Model.OtherCheckImage = ViewModel.Model.RentalCheckImage = ViewModel.Model.DriverCheckImage = "CheckboxUnselected.png";
            if (ViewModel.IsQuestionVisible())
            {
                ViewModel.Model.IsOthersVisible = true;
                ViewModel.Model.OtherBackgroundColor = Color.FromHex("#E8E8E8");
                ViewModel.Model.OtherCheckImage = "CheckboxSelected.png";
            }
            else if (!accountNumbersDisplayed)
            {
                accountNumbersDisplayed = true;
                DisplayLesseesOrAccountNumber(ViewModel.Model.UserProfileResponse.Result.entitlements);
            }
            else
                ViewModel.AddUserRoles(ViewModel.Model.UserProfileResponse.Result.entitlements);

            ViewModel.SetTextColor();
            header.MvxNavigationService = ViewModel.NavigationService;
        }

        protected override bool OnBackButtonPressed()
        {
            var device = DependencyService.Get<ISystemLevelMethods>();
            device.CloseApp();
            return true;
        }

        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private void InitializeComponent()
        {
            this.LoadFromXaml(typeof(RoleSelection));
            header = this.FindByName<Header>("header");
            pageHeader = this.FindByName<PageHeader>("pageHeader");
            imgFleetCheck = this.FindByName<Image>("imgFleetCheck");
            lblFleet = this.FindByName<Label>("lblFleet");
            imgRentCheck = this.FindByName<Image>("imgRentCheck");
            lblRent = this.FindByName<Label>("lblRent");
            imgDriveCheck = this.FindByName<Image>("imgDriveCheck");
            lblDrive = this.FindByName<Label>("lblDrive");
            imgOtherCheck = this.FindByName<Image>("imgOtherCheck");
            lblOther = this.FindByName<Label>("lblOther");
            labelYes = this.FindByName<Label>("labelYes");
            labelNo = this.FindByName<Label>("labelNo");
            lblAccountNumbersHeading = this.FindByName<Label>("lblAccountNumbersHeading");
            stckLesseeNumberVissible = this.FindByName<StackLayout>("stckLesseeNumberVissible");
            stackAdd = this.FindByName<StackLayout>("stackAdd");
            btnNextIOS = this.FindByName<Button>("btnNextIOS");
            btnNextAndroid = this.FindByName<BoxView>("btnNextAndroid");
        }
    }
}
