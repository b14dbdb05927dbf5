/*
 * Detail page in a master-detail layout that hides the navigation bar, sets up a vehicle header
 * and binds header taps and the hamburger menu to its view model.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class eDVIRAction : MvxContentPage<eDVIRActionViewModel>
    {
        public eDVIRAction()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            entryStackMain.HeightRequest = 130;
            pageHeader.BackImage.IsVisible = false;
            pageHeader.GetheaderDetails(ResourceFile.Vehicle);
        }

        /// <summary>
        /// ViewModel is set by the time this override runs, so the wiring that needs it happens
        /// here rather than in the constructor.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(this.Navigation);
            // One shared recognizer serves the delete image, back arrow and back image, so tapping
            // any of them runs DeleteCommand.
            var TapForDelete = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(TapForDelete);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(TapForDelete);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(TapForDelete);
            pageHeader.BackImage.GestureRecognizers.Add(TapForDelete);
            TapForDelete.Command = ViewModel.DeleteCommand;

            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            // The chained assignment empties both texts, hiding roadside assistance along with its
            // image.
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
        }

    }
}
