/*
 * A page that shows a location map inside the shared header and menu layout. The constructor sets
 * the header title and routes taps on the header's delete and back icons to one shared recognizer.
 * Once the view model is set, that recognizer is bound to DeleteCommand and the map control is
 * handed to the view model. The hardware back button and search completion also defer to the view
 * model.
 */
using System;
using MvvmCross.Forms.Views;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RoadSideAssistanceMap : MvxContentPage<ZenleFen.ViewModels.RoadSideAssistanceMapViewModel>
    {
        /// <summary>
        /// Shared by four header elements, so each of them runs the same command.
        /// </summary>
        private TapGestureRecognizer deleteIconTapped = new TapGestureRecognizer();

        public RoadSideAssistanceMap()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            
            pageHeader.GetheaderDetails(ResourceFile.RoadSideAssistanceText);
            // The recognizer's Command is assigned later, in OnViewModelSet.
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteIconTapped);
            pageHeader.BackImage.GestureRecognizers.Add(deleteIconTapped);
            // Hides the menu's roadside assistance entry and clears its texts on this page.
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text =layoutHamburgerMenu.RoadsideAssistanceHelp.Text= string.Empty;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("Roadside assistance location services");
        }

        protected override void OnViewModelSet()
        {
            deleteIconTapped.Command = ViewModel.DeleteCommand;
            // The map control is given to the model before SetLocationMap is called.
            ViewModel.Model.LocationMap = LocationMap;
            ViewModel.SetLocationMap();
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            // Returning true stops the default back navigation.
            return true;
        }

        void SearchCompleted(object sender, EventArgs e)
        {
            ViewModel.GetSearchCoordinates();
        }
    }
}
