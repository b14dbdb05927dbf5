using System;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;

namespace ZenleFen.Views
{
    /// <summary>
    /// The home map: the search box, the filter panel, the map of the locations found and the
    /// shortcuts the view model serves.
    /// </summary>
    [ExcludeFromCodeCoverage]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class LocationSearch : MvxContentPage<LocationSearchViewModel>
    {
        public LocationSearch()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            // The renderer's marker click opens that location's details (its info window does, through SnapshotClicked).
            MyMap.MapPageModelClickCommand = new Command<LocationSearchModel>(OpenLocationDetails);
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            // The view model moves this map itself, so it must hold it before Initialize runs.
            ViewModel.Model.MyMap = MyMap;
            // The map draws one marker per location of this collection, which the view model fills.
            MyMap.MapPageModel = ViewModel.Model.MapPageModels;
            SearchEntry.TextChanged += ViewModel.SearchLocation_TextChanged;
            // When the menu opened this page for a login (IsLoadLocationSearch false), the map is
            // loaded after the login or its skip instead.
            if (App.IsLoadLocationSearch)
                ViewModel.Initialize();
            ViewModelLocator.AnalyticsService.TrackPageInformation("Location Search");
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await ViewModel.OnAppearing();
        }

        protected override async void OnDisappearing()
        {
            base.OnDisappearing();
            await ViewModel.OnDisappearing();
        }

        private async void SearchEntry_Completed(object sender, EventArgs e)
        {
            await ViewModel.GetSearchCoordinates();
        }

        private void OpenLocationDetails(LocationSearchModel location)
        {
            if (location == null)
                return;
            ViewModel.NavigationService.Navigate<LocationDetailsViewModel, LocationDetailsModel>(new LocationDetailsModel { LocationId = location.LocationId });
        }
    }
}
