/*
 * Code-behind for a location details page, whose constructor sizes named layout elements from the
 * screen width and height kept on BaseContentPage. Tapping a vehicle type row reads the bound
 * UsedVehicleSales, asks the view model for matching search results, logs analytics and opens the
 * used vehicle type details page with those results. The hardware back button is routed to the
 * view model's delete command. Each time the page appears, the view model receives the page's
 * Navigation and the hamburger menu receives the navigation service.
 */
using System;
using System.Collections.Generic;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Helpers;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.Resources;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class LocationDetails : MvxContentPage<LocationDetailsViewModel>
    {
        public LocationDetails()
        {
            try
            {
                // Must run first, because the named XAML elements used below are only assigned by
                // it.
                InitializeComponent();

                NavigationPage.SetHasNavigationBar(this, false);

                //Setting underline config
                lblTruckPhone.ShallUnderLine = true;
                lblCallUs.ShallUnderLine = true;
                lblCallUsNow.ShallUnderLine = true;

                //Setting StackListViewHolder Width
                stackListViewHolder.WidthRequest = BaseContentPage.screenWidth * 100 / 100;

                //Setting boxView Width
                boxWhite.WidthRequest = BaseContentPage.screenWidth * 100 / 100;

                //Setting boxview gray Width
                boxGray.WidthRequest = BaseContentPage.screenWidth * 100 / 100;

                // Two columns each take half the width less 15, so a screen width of 400 gives 185
                // per column and leaves 30 for spacing.
                titleHolder.WidthRequest = BaseContentPage.screenWidth * 0.5 - 15;
                detailHolder.WidthRequest = BaseContentPage.screenWidth * 0.5 - 15;
                btnNumberAndroid.WidthRequest = BaseContentPage.screenWidth * 0.5 - 15;

                lblMap.Text = ResourceFile.GetDirectionText;



                //Setting StackListViewHeader Width
                stackListViewHeader.WidthRequest = BaseContentPage.screenWidth * 100 / 100;


                btnMapAndroid.WidthRequest = BaseContentPage.screenWidth * 0.5 - 15;

                labelRespectiveMobile.ShallUnderLine = true;

                // Setting BoxView width
                boxTopULine.WidthRequest = BaseContentPage.screenWidth * 100 / 100;

                // These run after the shared assignments, so on iOS they replace them: the detail
                // column is 5 narrower than on Android and gets 16 units of left padding.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    detailHolder.WidthRequest = BaseContentPage.screenWidth * 0.5 - 20;
                    detailHolder.Padding = new Thickness(16, 0, 0, 0);
                    titleHolder.WidthRequest = BaseContentPage.screenWidth * 0.5 - 15;
                }

                // Only screens at least 850 tall change the image height; shorter screens keep the
                // height set in XAML.
                if (BaseContentPage.screenHeight >= 850)
                    staticAlrarelImage.HeightRequest = 200;

                btnNumberIOS.WidthRequest = BaseContentPage.screenWidth * 0.5 - 15;
                btnMapIOS.WidthRequest = BaseContentPage.screenWidth * 0.5 - 20;
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Returning true marks the back press as handled, so the default pop does not happen and
        /// what follows depends only on the delete command run with true.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }
        private async void BrowseTypeTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            try
            {

                var repeat = (StackLayout)sender;
                // The sender must be a StackLayout bound to a UsedVehicleSales; a different sender
                // or binding throws here and ends in the catch below.
                UsedVehicleSales itemSelected = (UsedVehicleSales)repeat.BindingContext;

                List<UsedVehicleSales> currentSearchResult = ViewModel.GetCurrentUsedVehicleSalesSearchResults(itemSelected);

                // The shared flag is cleared before any navigation starts.
                App.IsUVSAllLocationLoaded = false;

                // Type is upper-cased before matching the resource values; a null, empty or
                // unmatched type logs no type event, but the initiate event below is still logged.
                if (!string.IsNullOrEmpty(itemSelected.Type) && itemSelected.Type.ToUpper() == ResourceFile.VehicleTypeTruck)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "LocationDetails_SearchBy", "UVS_Inv_Trucks", 1);
                }
                else if (!string.IsNullOrEmpty(itemSelected.Type) && itemSelected.Type.ToUpper() == ResourceFile.VehicleTypeTractor)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "LocationDetails_SearchBy", "UVS_Inv_Tractors", 1);
                }
                else if (!string.IsNullOrEmpty(itemSelected.Type) && itemSelected.Type.ToUpper() == ResourceFile.VehicleTypeTrailer)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "LocationDetails_SearchBy", "UVS_Inv_Trailers", 1);
                }
                else if (!string.IsNullOrEmpty(itemSelected.Type) && itemSelected.Type.ToUpper() == ResourceFile.VehicleTypeSpecialized)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "LocationDetails_SearchBy", "UVS_Inv_Specialized", 1);
                }
                else if (!string.IsNullOrEmpty(itemSelected.Type) && itemSelected.Type.ToUpper() == ResourceFile.VehicleTypeVansAndCars)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "LocationDetails_SearchBy", "UVS_Inv_VehicleTypeVansAndCars", 1);
                }

                ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "UVS_Initiate", "UVS_Initiate_FromLocationDetails", 1);

                // The top of the navigation stack is checked, so a tap while
                // UsedVehicleTypeDetails is already on top does not push a second copy.
                if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(UsedVehicleTypeDetails)
                    )
                    await ViewModel.NavigationService.Navigate<UsedVehicleTypeDetailsViewModel, UsedVehicleTypeDetailsModel>(new UsedVehicleTypeDetailsModel
                    {
                        SelectedUsedVehicle = currentSearchResult
                    });
            }
            catch (Exception ex)
            {
                // The exception is reported first, then the user is shown a generic internal error
                // alert.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();            
            // This runs on every appearance, so the view model always holds this page's current
            // Navigation.
            ViewModel.SetNavigatePage(Navigation);
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
        }
    }
}
