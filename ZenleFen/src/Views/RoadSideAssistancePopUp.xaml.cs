/*
 * Shows a roadside-assistance popup bound to a view model built from the MvvmCross IoC container.
 * The constructor stores the given navigation service, picks a bold font for each runtime
 * platform, and reports a page view to analytics. Tapping the button closes the popup and opens
 * the details view model with the app's current coordinates. Tapping the background runs the view
 * model's delete command, and the back button closes the popup.
 */
using System;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace ZenleFen.Views
{

    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class RoadSideAssistancePopUp : global::Rg.Plugins.Popup.Pages.PopupPage {

        public MvvmCross.Navigation.IMvxNavigationService mvxNavigationService;
        
        /// <summary>
        /// Field initializers run before the constructor body, so the view model already exists
        /// when it is set as the binding context.
        /// </summary>
        private ViewModels.RoadsideAssistanceViewModel viewModel = MvvmCross.Mvx.IoCProvider.IoCConstruct<ViewModels.RoadsideAssistanceViewModel>();

        public MvvmCross.Navigation.IMvxNavigationService NavigationService { get => mvxNavigationService; set => mvxNavigationService = value; }

        public RoadSideAssistancePopUp(MvvmCross.Navigation.IMvxNavigationService mvxNavigationService)
        {
            InitializeComponent();
            BindingContext = viewModel;
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            NavigationService = mvxNavigationService;
            lblcallusnow.ShallUnderLine = true;

            // Every platform other than Android gets the iOS font.
            if (Xamarin.Forms.Device.RuntimePlatform == "Android")
            {
                btnCallNowIOS.FontFamily = ZenleFen.Resources.ResourceFile.AndroidBoldFontFamily;
                Console.WriteLine(btnCallNowIOS.Padding);
                btnYesIOS.FontFamily = ZenleFen.Resources.ResourceFile.AndroidBoldFontFamily;
            }
            else
            {
                btnCallNowIOS.FontFamily = ZenleFen.Resources.ResourceFile.IOSBoldFontFamily;
                btnYesIOS.FontFamily = ZenleFen.Resources.ResourceFile.IOSBoldFontFamily;
            }

            // If no analytics service is set, the null-conditional call skips tracking.
            ViewModels.ViewModelLocator.AnalyticsService?.TrackPageInformation("Roadside assistance expedite option");
        }

        void Button_Clicked(object sender, System.EventArgs e)
        {
            // This call is not awaited, so navigation begins while the popup is still closing.
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);

            NavigationService.Navigate<ZenleFen.ViewModels.RoadSideAssistanceDetailsViewmodel, ZenleFen.ViewModels.RoadsideAssistanceModel>(
            new ViewModels.RoadsideAssistanceModel()
            {
                Latitude = App.CurrentLocationLatitudes,
                Longitude = App.CurrentLocationLongtudes
            });
        }

        void PopupPage_BackgroundClicked(object sender, System.EventArgs e)
        {
            // The command receives true as its parameter.
            viewModel.DeleteCommand.Execute(true);
        }

        protected override bool OnBackButtonPressed()
        {
            Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync(true);
            // Returning true marks the press as handled, so the default back navigation does not
            // run.
            return true;
        }
        void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            
        }
    }
}
