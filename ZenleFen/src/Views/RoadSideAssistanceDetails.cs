/*
 * Builds the road-side assistance details page from its XAML at runtime, then stores each named
 * element in a field so the rest of the partial class can reach them. The generic base page ties
 * the page to its view model type.
 */
using FFImageLoading.Forms;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    public partial class RoadSideAssistanceDetails : MvxContentPage<RoadSideAssistanceDetailsViewmodel>
    {
        /// <summary>
        /// Copied once from the base page when this type is first initialized. Being an int, it
        /// does not follow later changes to the base value, and the same holds for ScreenHeight.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;

        private void __InitComponentRuntime()
        {
            // Must run before the lookups below, because named elements only exist in the page's
            // name scope once the XAML is loaded.
            Extensions.LoadFromXaml(this, typeof(RoadSideAssistanceDetails));
            layoutHamburgerMenu = this.FindByName<Header>("layoutHamburgerMenu");
            pageHeader = this.FindByName<PageHeader>("pageHeader");
            roadSideCaseListView = this.FindByName<CustomListView>("roadSideCaseListView");
            lblYes = this.FindByName<Label>("lblYes");
            lblNo = this.FindByName<Label>("lblNo");
            EntrySearchLayout = this.FindByName<StackLayout>("EntrySearchLayout");
            SearchEntry = this.FindByName<CustomEntry>("SearchEntry");
            issueLabel = this.FindByName<CustomUnderLineLabel>("issueLabel");
            ConfirmLocationEditText = this.FindByName<CustomUnderLineLabel>("ConfirmLocationEditText");
            LocationMap = this.FindByName<RoadSideAssistanceLocationMap>("LocationMap");
            buttonStack = this.FindByName<StackLayout>("buttonStack");
            btnSubmitIOS = this.FindByName<Button>("btnSubmitIOS");
            btnSubmitAndroid = this.FindByName<BoxView>("btnSubmitAndroid");
            lblcallusnow = this.FindByName<CustomUnderLineLabel>("lblcallusnow");
            selectIssue = this.FindByName<SelectIssue>("selectIssue");
        }
    }
}
