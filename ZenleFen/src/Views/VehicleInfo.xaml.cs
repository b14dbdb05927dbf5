/*
 * Shows vehicle details with a shared page header, full-width boxes and an inspection history
 * list, all driven by the view model. Taps on the header's back and delete images both run the
 * view model's DeleteCommand, and so does the hardware back button. Tapping an inspection row
 * passes that row's id to the view model.
 */
using System;
using FFImageLoading.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Models;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class VehicleInfo : MvxContentPage<VehicleInfoViewModel>
    {
        public VehicleInfo()
        {
            // Any exception thrown while building the layout is caught and ignored.
            try
            {
                InitializeComponent();
                On<iOS>().SetUseSafeArea(true);
                // Multiplying by 100 and then dividing by 100 leaves the full screen width, so a
                // width of 360 stays 360.
                boxWhite.WidthRequest = BaseContentPage.screenWidth * 100 / 100;
                boxGray.WidthRequest = BaseContentPage.screenWidth * 100 / 100;
                Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            }
            catch (Exception)
            {
            }
        }
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            TapGestureRecognizer tapGestureRecognizer = new TapGestureRecognizer();
            TapGestureRecognizer tapGestureRecognizer1 = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(tapGestureRecognizer);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapGestureRecognizer);
            // Both recognizers are bound to DeleteCommand, so a tap on the back arrow acts the
            // same as a tap on delete.
            tapGestureRecognizer.Command = ViewModel.DeleteCommand;
            tapGestureRecognizer1.Command = ViewModel.DeleteCommand;
            pageHeader.BackImage.GestureRecognizers.Add(tapGestureRecognizer1);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(tapGestureRecognizer1);
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            // The nested details view shares this page's view model, and its map is bound only
            // after that view model is assigned.
            vehicleDetailsView.ViewModel = ViewModel;
            vehicleDetailsView.SetMapDataContext();
            ViewModelLocator.AnalyticsService.TrackPageInformation("Vehicle Info");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            // Returning true stops the platform's default back navigation once DeleteCommand has
            // run.
            return true;
        }
        private async void InspectionHistoryListView_OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            CustomListView scheduleServiceListView = sender as CustomListView;
            if (scheduleServiceListView != null && scheduleServiceListView.SelectedItem is Inspection selecteditem)
            {
                await ViewModel.InspectionHistoryListViewItemSelected(selecteditem.id);
            }
            // The selection is cleared so the same row can be tapped again.
            scheduleServiceListView.SelectedItem = null;
        }
    }
}
