using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// The rental reservation site in a web view, at the address the view model holds.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class RentalOnlineRegistration : MvxContentPage<RentalOnlineRegistrationViewModel>
    {
        public RentalOnlineRegistration()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            pageHeader.GetheaderDetails(ResourceFile.RentalButtonText);
            pageHeader.BackImage.IsVisible = false;
            var deleteTapGesture = new TapGestureRecognizer { Command = ViewModel.DeleteCommand };
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapGesture);
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapGesture);
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            // The address passed in with the navigation becomes the one the web view shows (and
            // the one a login on this page rebuilds).
            ViewModel.getRentalUri(ViewModel.Model?.RentalUri);
            ViewModelLocator.AnalyticsService.TrackPageInformation("Rental Online Registration");
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(null);
            return true;
        }
    }
}
