/*
 * Sets up a master-detail detail page for eDVIRKioskActionViewModel, with no navigation bar and
 * the back image hidden. The constructor fixes the static layout. OnViewModelSet runs once
 * ViewModel exists: it gives the view model this page's Navigation, routes taps on the header's
 * delete and back elements through one recognizer bound to DeleteCommand, and clears the hamburger
 * menu's roadside assistance items.
 */
using ZenleFen.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(
        position: MasterDetailPosition.Detail
    )]
    public partial class eDVIRKioskAction : MvxContentPage<eDVIRKioskActionViewModel>
    {
      
        #region Constructor

        /// <summary>
        /// A constructor
        /// </summary>
        public eDVIRKioskAction()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            entryStackMain.HeightRequest = 130;
            pageHeader.BackImage.IsVisible = false;
            pageHeader.GetheaderDetails(ZenleFen.Resources.ResourceFile.Vehicle);
        }

        /// <summary>
        /// Called when [view model set].
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            // One recognizer is shared by all four header elements, so back and delete taps both
            // run DeleteCommand.
            var deleteTapped = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteTapped);
            pageHeader.BackImage.GestureRecognizers.Add(deleteTapped);
            deleteTapped.Command = ViewModel.DeleteCommand;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
        }
  
        #endregion
    }
}
