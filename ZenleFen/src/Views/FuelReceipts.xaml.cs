/*
 * Code-behind for a page that lists vehicles for fuel receipts. The list is filtered by a
 * vehicle-type picker, a date picker and a search entry, and it loads more vehicles as the user
 * scrolls. The constructor sizes and styles the controls and attaches the scroll-paging handler.
 * OnViewModelSet then links the controls to the view model and picks the first entry of each
 * picker. When a picker selection changes, the handler stores it on the model and raises
 * isSelectedIndexChanged. DoneBtn_Clicked reloads the list once for that change: on Android right
 * away, and on iOS when the picker loses focus.
 */
using System;
using System.Linq;
using Xamarin.Forms;
using MvvmCross.Forms.Presenters.Attributes;
using ZenleFen.APIHelper;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using ZenleFen.Utils;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using MvvmCross.Forms.Presenters;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class FuelReceipts : MvvmCross.Forms.Views.MvxContentPage<FuelReceiptsViewModel>
    {
        /// <summary>
        /// Static copies of the screen size, read from BaseContentPage once when the type is first
        /// used.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;
        /// <summary>
        /// Height of the entry area. It is used as the list's top margin and is also handed to the
        /// view model for sizing the list.
        /// </summary>
        double entryStackHeight;
        /// <summary>
        /// Set by the picker change handlers and cleared by DoneBtn_Clicked, so that each real
        /// selection change reloads the list only once.
        /// </summary>
        bool isSelectedIndexChanged = false;

        public FuelReceipts()
        {

            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            APISettings.Instance.SetCustomPickerUpdateMode(PickerVinType);
            APISettings.Instance.SetCustomPickerUpdateMode(PickerDateType);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            // The entry area takes 42.5% of the screen; a screen height of 800 gives 340.
            entryStackMain.HeightRequest = BaseContentPage.screenHeight * 0.425;
            entryStackHeight = entryStackMain.HeightRequest;
            // Leaves 100 units of width beside the search entry; a width of 400 gives 300.
            searchEntry.WidthRequest = ScreenWidth - 100;

            PickerVinType.TextColor = Color.White;
            PickerVinType.BorderColors = AppGlobalVariables.custompickerBorderColor;
            PickerDateType.TextColor = Color.White;
            PickerDateType.BorderColors = AppGlobalVariables.custompickerBorderColor;

            pageHeader.BackImage.IsVisible = false;
            pageHeader.GetheaderDetails(ResourceFile.FuelReceiptsHeaderText);

            if (Device.RuntimePlatform == "Android")
            {
                PickerVinType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
                PickerDateType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                imageLayout.HeightRequest = 300;
                PickerVinType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
                PickerDateType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;

                // On iOS the selection handlers only record the change, so the reload runs here
                // when the picker closes.
                PickerVinType.Unfocused += Picker_UnFocused;
                PickerDateType.Unfocused += Picker_UnFocused;
            }

            // Shifts the list down by the entry area's height so the two do not overlap.
            listViewStack.Margin = new Thickness(0, entryStackHeight, 0, 0);
            FuelReceiptsListView.ItemAppearing += async (object sender, ItemVisibilityEventArgs e) =>
            {
                // With a null Model, UnitInfo or vehicleinfo, or an empty list, there is nothing
                // to page, so the handler returns early.
                if ((ViewModel.Model?.UnitInfo?.vehicleinfo?.Count ?? 0) == 0) return;
                int count = ViewModel.Model.UnitInfo.vehicleinfo.Count;
                // When the item that appears has the same VehicleNumber as the last loaded
                // vehicle, the next batch is fetched. With 20 vehicles loaded, showing item 19
                // starts the load.
                if (((VehicleInformation)e.Item).VehicleNumber == ViewModel.Model.UnitInfo.vehicleinfo[count - 1].VehicleNumber)
                {
                    // The busy indicator is shown only while the background fetch is awaited.
                    ViewModel.Model.ShowBusyIndicator = true;
                    await ViewModel.GetVehicleDataInBackground();
                    ViewModel.Model.ShowBusyIndicator = false;
                }
            };
        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            ViewModel.entryStackHeight = entryStackMain.HeightRequest;
            // If this changes the index, the SelectedIndexChanged handlers copy the first item
            // into the model. On Android that also reloads the list.
            PickerVinType.SelectedIndex = 0;
            PickerDateType.SelectedIndex = 0;
            // One recognizer is shared by the delete image and its layout, so a tap on either runs
            // DeleteCommand.
            TapGestureRecognizer iconTapped = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(iconTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(iconTapped);
            iconTapped.Command = ViewModel.DeleteCommand;
            // The list fills the height left after the entry area plus 200 units; a screen height
            // of 800 with an entry area of 340 gives 260.
            ViewModel.Model.ListViewHeight = ScreenHeight - (ViewModel.entryStackHeight + 200);
            searchEntry.TextChanged += ViewModel.SearchEntry_TextChanged;
            searchEntry.Unfocused += ViewModel.SearchEntry_Unfocused;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("Fuel Receipt");
        }

        // Search entry focused.
        private void SearchEntryStackTapped(object sender, EventArgs e)
        {
            searchEntry.Focus();
        }


        // Clear image or close image tapped.
        private void ClearImagetapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                // The cross icon together with non-empty search text means a search is active. The
                // text is then cleared in both the model and the entry, and focus is dropped. In
                // any other case the tap simply focuses the entry.
                if ((ViewModel.Model.SearchImage == "CrossIcon.png") && !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
                {
                    ViewModel.Model.SearchVehicleText = string.Empty;
                    searchEntry.Text = string.Empty;
                    searchEntry.Unfocus();
                }
                else
                {
                    searchEntry.Focus();
                }
            }

            catch (Exception)
            {
                // Any failure here ends in a generic internal-error alert, not a crash.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        // To navigate to details page when item tapped.
        async void FuelReceiptsListView_OnTapped(object sender, EventArgs e)
        {
            if (Connectivity.IsConnected)
            {
                VehicleInformation vehicleInformation = null;
                if (sender is SwipeGestureView)
                {
                    var swipeGestureGrid = (SwipeGestureView)sender;
                    // The tapped row's VehicleInformation is the binding context two parents above
                    // the swipe view. If the chain is incomplete or has another type, nothing is
                    // opened.
                    if (swipeGestureGrid.Parent != null && swipeGestureGrid.Parent.Parent != null && swipeGestureGrid.Parent.Parent.BindingContext != null
                        && swipeGestureGrid.Parent.Parent.BindingContext is VehicleInformation)
                    {
                        vehicleInformation = swipeGestureGrid.Parent.Parent.BindingContext as VehicleInformation;
                    }
                }
                if (vehicleInformation != null)
                    await ViewModel.FuelReceiptsListViewItemSelected(vehicleInformation);
            }
            else
            {
                // When offline, the busy indicator is cleared before the network alert is shown.
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        // Selected item from picker.
        void Picker_UnFocused(object sender, FocusEventArgs e)
        {
            DoneBtn_Clicked();
        }

        // Vehicle Type picker selected index changed event.
        private void PickerVinType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ViewModel.Model.SelectedVinType != (string)PickerVinType.SelectedItem)
            {
                isSelectedIndexChanged = true;
                ViewModel.Model.SelectedVinType = (string)PickerVinType.SelectedItem;
                // On Android, the vehicle-type picker reloads only for a non-empty selection. The
                // date picker below reloads for any change.
                if (!string.IsNullOrEmpty(ViewModel.Model.SelectedVinType))
                    if (Device.RuntimePlatform == "Android")
                        DoneBtn_Clicked();
            }
        }

        // Date picker selected index changed event.
        private void PickerDateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ViewModel.Model.SelectedDateType != (string)PickerDateType.SelectedItem)
            {
                isSelectedIndexChanged = true;
                ViewModel.Model.SelectedDateType = (string)PickerDateType.SelectedItem;
                if (Device.RuntimePlatform == "Android")
                    DoneBtn_Clicked();
            }
        }

        // To show the date picker.
        public void PickerVehicleDetails_Tapped(Object sender, EventArgs e)
        {
            PickerDateType.Focus();
        }

        // To show the vehicle type picker.
        public void PickerVinType_Tapped(Object sender, EventArgs e)
        {
            PickerVinType.Focus();
        }

        // Picker done button.
        private void DoneBtn_Clicked()
        {
            // The guard stops a focus loss with no selection change from starting a reload.
            if (isSelectedIndexChanged)
            {
                isSelectedIndexChanged = false;
                ViewModel.IsExecutionCancelled = true;
                ViewModel.GetVehicleList();
            }
        }

        // To navigate to history page.
        private void History_OnTapped(object sender, EventArgs e)
        {
            // The history command is run with a null parameter.
            ViewModel.ViewHistoryCommand.Execute(null);
        }

        protected override void OnAppearing()
        {
            // Only the base behaviour runs here.
            base.OnAppearing();
        }
    }
}
