/*
 * Shows used vehicle sales records for a chosen vehicle, with a row of vehicle-type tiles built in
 * code, a search entry and a list that fetches more records when its last row appears.
 * OnViewModelSet runs once the view model is attached: it loads details for the selected vehicle,
 * routes the header's back and delete taps to DeleteCommand, hooks search text changes and builds
 * the tiles. Tapping a tile logs an analytics event, reloads details when another type with a
 * count is picked, then rebuilds the tiles. Losing search focus or clearing the search also
 * rebuilds them, each time from ViewModel.Model.UsedVehicle.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Rg.Plugins.Popup.Extensions;
using ZenleFen.Resources;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.ViewModels;
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class UsedVehicleTypeDetails : MvxContentPage<UsedVehicleTypeDetailsViewModel>
    {
        /// <summary>
        /// Static initializers run once per type, so these keep the BaseContentPage sizes read at
        /// that moment and later changes there are not picked up.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;

        public UsedVehicleTypeDetails()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);

            // Leaves 100 units of the row for the other header items, e.g. a 400-wide screen gives
            // a 300-wide entry.
            searchEntry.WidthRequest = ScreenWidth - 100;
            searchEntry.Unfocused += SearchEntry_Unfocused;
            // Paging: when the row coming into view has the same VehicleNumber as the last record
            // of the current response, the next batch is fetched while the busy indicator is
            // shown.
            uvsListView.ItemAppearing += async (sender, e) =>
            {
                // Returns on a null or empty list so that vehicleCount - 1 below can never index
                // at -1.
                if ((ViewModel.Model?.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails?.Count ?? 0) == 0) return;
                var vehicleCount = ViewModel.Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails.Count;
                if (((UsedVehicleSalesTypeDetails)e.Item).VehicleNumber == ViewModel.Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails[vehicleCount - 1].VehicleNumber)
                {
                    ViewModel.Model.ShowBusyIndicator = true;
                    await ViewModel.GetVehicleDataInBackground();
                    ViewModel.Model.ShowBusyIndicator = false;
                }
            };
        }

        /// <summary>
        /// The constructor's handlers reach ViewModel only when their events fire, but everything
        /// here needs it at once, so this setup belongs here.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(this.Navigation);
            ViewModel.GetVehicleTypeDetails(ViewModel.Model.SelectedUsedVehicle);
            // Hooked here rather than in the constructor because the handler is a view model
            // method.
            searchEntry.TextChanged += ViewModel.SearchEntry_TextChanged;
            pageHeader.GetheaderDetails(ResourceFile.UsedVehicles);

            //Back command binding
            var deleteTapGestureRecognizer = new TapGestureRecognizer();
            // Each image and its surrounding layout get the same recognizer, so a tap on either
            // runs DeleteCommand.
            var backTapGestureRecognizer = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapGestureRecognizer);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapGestureRecognizer);
            deleteTapGestureRecognizer.Command = ViewModel.DeleteCommand;
            backTapGestureRecognizer.Command = ViewModel.DeleteCommand;
            pageHeader.BackImage.GestureRecognizers.Add(backTapGestureRecognizer);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backTapGestureRecognizer);

            ViewModel.Model.SearchEntryLayoutBounds = new Rectangle(0, .01, 1, .4);
            // Runs after GetVehicleTypeDetails so the tiles reflect whatever that call has put in
            // Model.UsedVehicle.
            GetUsedVehicleTypes();
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            ViewModelLocator.AnalyticsService.TrackPageInformation("Used Vehicle List");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

        }

        private async void SearchEntry_Unfocused(object sender, FocusEventArgs e)
        {
            await ViewModel.SearchEntry_Unfocused();
            GetUsedVehicleTypes();
        }

        /// <summary>
        /// Clears the tile strip and recreates one tile per UsedVehicle entry. All tiles share one
        /// recognizer, and its handler tells them apart by the tapped tile's name label.
        /// </summary>
        void GetUsedVehicleTypes()
        {
            (stackListViewHolder as Layout<View>)?.Children?.Clear();

            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += SelectedTapGestureRecognizer_OnTapped;
            if (ViewModel.Model.UsedVehicle != null)
            {
                foreach (var imp in ViewModel.Model.UsedVehicle)
                {
                    // The width gives about four tiles per screen, e.g. 400 / 4 + 1 = 101.
                    var stackItem = new StackLayout
                    {
                        Spacing = 0,
                        WidthRequest = ((BaseContentPage.screenWidth / 4) + 1)
                    };

                    if (imp.IsSelected)
                        stackItem.BackgroundColor = Color.Gainsboro;
                    else
                        stackItem.BackgroundColor = Color.WhiteSmoke;
                    stackItem.Padding = new Thickness(10, 15, 10, 15);
                    var labelName = new Label
                    {
                        Text = imp.FormattedVehicleTypeDisplay,
                        Style = (Style)Application.Current.Resources["BoldUvsLabelSmall"],
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        AutomationId = "au" + imp.FormattedVehicleTypeDisplay?.Replace(" ", ""),                       
                        IsEnabled = false
                    };

                    var labelCount = new Label
                    {
                        Text = imp.FormattedCountDisplay,
                        Style = (Style)Application.Current.Resources["CondensedUvsLabelSmall"],
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.Center,
                        AutomationId = "au" + imp.FormattedVehicleTypeDisplay?.Replace(" ", "") + imp.FormattedCountDisplay?.Replace(" ", ""),  
                        IsEnabled = false
                    };

                    // A count shown as "(0)" greys out both labels, marking a type with no
                    // vehicles.
                    if(imp.FormattedCountDisplay != "(0)")
                    {
                        labelName.TextColor = Color.Black;
                        labelCount.TextColor = Color.Black;
                    }
                    else
                    {
                        labelName.TextColor = Color.Gray;
                        labelCount.TextColor = Color.Gray;
                    }

                    stackItem.Children.Add(labelName);
                    stackItem.Children.Add(labelCount);
                    stackListViewHolder.Children.Add(stackItem);
                    stackItem.GestureRecognizers.Add(tapGestureRecognizer);
                }
            }
        }

        /// <summary>
        /// Clearing SelectedItem lets the same row be tapped again and keeps it from staying
        /// highlighted.
        /// </summary>
        void UvsListView_OnItemSelected(object sender, ItemTappedEventArgs e)
        {
            var item = (UsedVehicleSalesTypeDetails)e.Item;
            ViewModel.UvsListItemSelected(item);
            uvsListView.SelectedItem = null;
        }

        /// <summary>
        /// The tile's first child is the name label. Its text is matched against
        /// FormattedVehicleTypeDisplay to find the entry, so if two entries share that text, Find
        /// returns the first.
        /// </summary>
        private void SelectedTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            if (sender is StackLayout)
            {
                var grid = sender as StackLayout;
                View labelName = (grid as Layout<View>)?.Children[0];
                var usvtext = ViewModel.Model.UsedVehicle.Find(text => text.FormattedVehicleTypeDisplay == ((Label)labelName).Text);
                if (!string.IsNullOrEmpty(usvtext.Type) && usvtext.Type.ToUpper() == ResourceFile.VehicleTypeTruck)
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "UVSInv_SearchBy", "UVS_Inv_Trucks", 1L);
                else if (!string.IsNullOrEmpty(usvtext.Type) && usvtext.Type.ToUpper() == ResourceFile.VehicleTypeTractor)
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "UVSInv_SearchBy", "UVS_Inv_Tractors", 1L);
                else if (!string.IsNullOrEmpty(usvtext.Type) && usvtext.Type.ToUpper() == ResourceFile.VehicleTypeTrailer)
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "UVSInv_SearchBy", "UVS_Inv_Trailers", 1L);
                else if (!string.IsNullOrEmpty(usvtext.Type) && usvtext.Type.ToUpper() == ResourceFile.VehicleTypeSpecialized)
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "UVSInv_SearchBy", "UVS_Inv_Specialized", 1L);
                else if (!string.IsNullOrEmpty(usvtext.Type) && usvtext.Type.ToUpper() == ResourceFile.VehicleTypeVansAndCars)
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("UVS", "UVSInv_SearchBy", "UVS_Inv_VehicleTypeVansAndCars", 1L);

                // Details are reloaded only when the tapped type differs from the selected one and
                // has vehicles, but the tiles are rebuilt either way so their colours follow
                // IsSelected.
                if (ViewModel.Model.SelectedUsedVehicleType?.Type != usvtext.Type && usvtext.HasCount)
                {
                    var uvst = ViewModel.GetCurrentVehicleSales(usvtext);
                    ViewModel.GetVehicleTypeDetails(uvst);
                }
                GetUsedVehicleTypes();
            }
        }

        private void UvsSummaryFooter_ItemSelected(object sender, ItemTappedEventArgs e)
        {
            ((CustomListView)sender).SelectedItem = null;
        }

        /// <summary>
        /// Returning true tells Forms the press was handled, so only DeleteCommand runs and the
        /// default back navigation does not.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }

        /// <summary>
        /// Lets a tap anywhere on the search strip focus the entry, not just a tap on the text box.
        /// </summary>
        private void SearchEntryStackTapped(object sender, EventArgs e)
        {
            searchEntry.Focus();
        }

        private void ClearImagetapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Acts only while the search icon shows the cross and text is present. It clears
                // the entry and the model text, reloads details for the selected vehicle, drops
                // focus and rebuilds the tiles.
                if (ViewModel.Model.SearchImage == "CrossIcon.png" && !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
                {
                    searchEntry.Text = string.Empty;
                    ViewModel.Model.SearchVehicleText = string.Empty;
                    ViewModel.GetVehicleTypeDetails(ViewModel.Model.SelectedUsedVehicle);
                    searchEntry.Unfocus();
                    GetUsedVehicleTypes();
                }
            }
            catch (Exception)
            {
                // Any exception in the clear steps ends in one generic alert and is not rethrown.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
    }
}
