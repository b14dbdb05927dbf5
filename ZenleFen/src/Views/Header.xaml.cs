/*
 * Lays out a page header whose XAML bindings read this control's own properties, and exposes its
 * named XAML elements so other code can reach them. Whether the hamburger menu shows depends on
 * the stored user agreement and kiosk mode, which are read again on each access. Tapping the menu
 * icon opens the master-detail menu. Tapping the truck icon logs analytics events and opens the
 * roadside assistance popup.
 */
using System;
using MvvmCross.Forms.Views;
using MvvmCross.Navigation;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.DBServices;
using ZenleFen.DBModels;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Header : StackLayout
    {
        public IMvxNavigationService NavigationService;
        private Page currentPage;

        /// <summary>
        /// Wraps the public field. Its value is handed to every roadside popup created below.
        /// </summary>
        public IMvxNavigationService MvxNavigationService { get => NavigationService; set => NavigationService = value; }
        public Image AlrarelImage => nameAlrarel;
        public Image RoadsideAssistanceImage => nameTruck;

        public Label RoadsideAssistanceText => roadsideAssistanceText;
        public Label RoadsideAssistanceHelp => roadsideAssitanceHelp;
        public StackLayout AlrarelImageStack => alrarelImageStack;

        public StackLayout RoassideAssistanceStackLayout => RoassideAssistanceStack;

        public bool IsDemoTextVisible => ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment();

        public bool IsHamburgerMenuVisible
        {
            get
            {
                UserAgreement agreeInfo = ViewModelLocator.Locator.UserDatabaseMethods?.GetUserAgreeInfo();
                bool? kioskMode = ViewModelLocator.Locator.UserDatabaseMethods?.IsKioskMode();
                // If UserDatabaseMethods is null, agreeInfo is null and the && stops before
                // kioskMode.Value is read. Otherwise the menu shows only for an agreed user
                // outside kiosk mode.
                return (agreeInfo != null && (agreeInfo.isAgreed && !kioskMode.Value));
            }
        }

        public Header()
        {
            InitializeComponent();
            // Lets the XAML bind to IsDemoTextVisible and IsHamburgerMenuVisible on this instance.
            BindingContext = this;
        }

        private void OnTapGestureMenuHamBurgerTapped(object sender,EventArgs args)
        {
            var masterDetail = Application.Current.MainPage as MasterDetailPage;
            MasterDetailMenuViewModel masterDetailMenuViewModel = (masterDetail.Master.BindingContext as MasterDetailMenuViewModel);
            // Updates the menu's logout text before the menu slides out.
            masterDetailMenuViewModel.CheckLogoutTextCommand.Execute();
            masterDetail.IsPresented = true;
        }


        public async void Truck_Call_Tapped(object sender, EventArgs e)
        {
            // Tapping a hidden truck icon does nothing and logs no analytics.
            if (!nameTruck.IsVisible) return;

            ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Initiate", "Roadside_Initiate_Call_FromIcon", 1);
         

                    UserDatabaseMethods dbMethods = new UserDatabaseMethods();
                    var userInfo = dbMethods.GetUserInfo();


                    // Opens the popup when the detail stack is empty or its top page is not
                    // RoadsideAssistance. For example, with a stack of [Home, RoadsideAssistance],
                    // no popup opens.
                    if ((Application.Current.MainPage as MasterDetailPage).Detail.Navigation.NavigationStack.Count == 0)
                        await PopupNavigation.Instance.PushAsync(new RoadSideAssistancePopUp(MvxNavigationService), true);
                    else if ((Application.Current.MainPage as MasterDetailPage).Detail.Navigation.NavigationStack.Count != 0
                    && (Application.Current.MainPage as MasterDetailPage).Detail
                    .Navigation.NavigationStack[(Application.Current.MainPage as MasterDetailPage).Detail
                    .Navigation.NavigationStack.Count - 1].GetType() != typeof(RoadsideAssistance))
                        await PopupNavigation.Instance.PushAsync(new RoadSideAssistancePopUp(MvxNavigationService), true);

                    // A null userInfo is counted as not a driver.
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_User",
                    userInfo != null && userInfo.IsDriver ? "Roadside_User_LoggedInDriver" : "Roadside_User_LoggedInNotDriver", 1);
               
            

        }

    }
}
