/*
 * Welcome page shown in the master-detail detail area without history; it hides the navigation bar
 * and ignores the hardware back button.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{

    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, NoHistory = true)]
    public partial class eDVIRWelcome : MvxContentPage<eDVIRWelcomeViewModel>
    {
        TapGestureRecognizer deleteTapped = new TapGestureRecognizer();

        #region Constructor
        public eDVIRWelcome()
        {
            InitializeComponent();
            // Without the bar, an enclosing NavigationPage shows no back arrow for this page.
            NavigationPage.SetHasNavigationBar(this, false);
        } 
        #endregion

        #region Helper Methods
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the page is not popped.
            return true;
        } 
        #endregion
    }
}
