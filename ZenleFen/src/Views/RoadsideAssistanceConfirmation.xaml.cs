/*
 * Shows the roadside assistance case confirmation page. The constructor hides the navigation bar,
 * the header back image and the roadside items of the hamburger menu, and attaches one tap
 * recognizer to the header delete image and its layout. Once the view model is set, that
 * recognizer gets its DeleteCommand. The view model also receives the page navigation and the map
 * control. The hardware back button runs the same command.
 */
using MvvmCross.Forms.Views;
using ZenleFen.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    /// <summary>
    /// RoadsideAssistanceConfirmation
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoadsideAssistanceConfirmation : MvxContentPage<RoadsideAssistanceConfirmationViewModel>
    {
        /// <summary>
        /// Shared by both delete views; its Command stays unset until OnViewModelSet, so earlier
        /// taps run nothing.
        /// </summary>
        private TapGestureRecognizer deleteTapped = new TapGestureRecognizer();

        /// <summary>
        /// Constructor
        /// </summary>
        public RoadsideAssistanceConfirmation()
        {
            InitializeComponent();

            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            pageheader.GetheaderDetails(ZenleFen.Resources.ResourceFile.RoadSideAssistanceText);
            pageheader.BackImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            pageheader.DeleteImage.GestureRecognizers.Add(deleteTapped);
            pageheader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);

            // To track when the application/page is opened
            ViewModelLocator.AnalyticsService?.TrackPageInformation("Roadside assistance case confirmation");
        }

        /// <summary>
        /// Used when the variable experiences a change to a new value.
        /// </summary>
        protected override void OnViewModelSet()
        {
            // Done here rather than in the constructor, because ViewModel is assigned later.
            deleteTapped.Command = ViewModel.DeleteCommand;
            ViewModel.SetNavigatePage(Navigation);
            // The map control is stored on the model before SetLocationMap is called.
            ViewModel.Model.LocationMap = LocationMap;
            ViewModel.SetLocationMap();
        }

        /// <summary>
        /// In phone back button pressed
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            // Returning true cancels the default back navigation.
            return true;
        }
    }
}
