/*
 * Code-behind for a page that lists the vehicles of one group under a collapsible header with a
 * search entry and two filter pickers, and lets each row slide open to show actions. Picker
 * changes set a flag. The list is reloaded through the view model on Android straight away, and on
 * iOS when the picker loses focus. Sliding a row open records its gesture view in previousSender.
 * Almost every other interaction first calls ScheduleService_OnSwipeRight with that stored view,
 * so at most one row stays open. Scroll events from the list hide or restore the header, search
 * and menu by changing margins and visibility.
 */
using System;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Page_SafeArea = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using iOS = Xamarin.Forms.PlatformConfiguration.iOS;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class ViewGroup : MvxContentPage<ViewGroupViewModel>
    {
        /// <summary>
        /// Header height computed in OnViewModelSet, kept so the list's top margin can be restored
        /// when the list scrolls back to the top.
        /// </summary>
        double entryStackHeight;
        /// <summary>
        /// Gesture view of the row currently slid open. It starts as a plain object, which matches
        /// neither gesture type in ScheduleService_OnSwipeRight, so early close calls do nothing.
        /// </summary>
        object previousSender = new object();
        /// <summary>
        /// Set when a picker selection really changes and cleared by DoneBtn_Clicked, so the
        /// vehicle list is reloaded only once per change.
        /// </summary>
        bool isSelectedIndexChanged = false;

        public ViewGroup()
        {
            InitializeComponent();
            Page_SafeArea.SetUseSafeArea(On<iOS>(), true);
            // Both pickers get the same custom update mode from the shared API settings before
            // their colours and fonts are set below.
            APIHelper.APISettings.Instance.SetCustomPickerUpdateMode(PickerVinType);
            APIHelper.APISettings.Instance.SetCustomPickerUpdateMode(PickerDateType);
            NavigationPage.SetHasNavigationBar(this, false);
            PickerVinType.TextColor = Color.White;
            PickerDateType.TextColor = Color.White;
            PickerVinType.BorderColors = AppGlobalVariables.custompickerBorderColor;
            PickerDateType.BorderColors = AppGlobalVariables.custompickerBorderColor;

            // Only Android and iOS are handled. Other platforms keep the default picker font and
            // get none of the iOS-only subscriptions.
            if (Device.RuntimePlatform == "Android")
            {
                PickerVinType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
                PickerDateType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                PickerVinType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
                PickerDateType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
                // On iOS the tap handler is also attached to ItemSelected, and the pickers reload
                // on Unfocused instead of on each index change.
                ScheduleServiceListView.ItemSelected += ScheduleServiceListView_ItemTapped;
                PickerVinType.Unfocused += Picker_UnFocused;
                PickerDateType.Unfocused += Picker_UnFocused;

            }
        }

        /// <summary>
        /// Runs once MvvmCross has attached the view model. Everything here reads ViewModel or the
        /// model, so it cannot move to the constructor.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            // The header takes 42.5% of the screen height, and the list is pushed down by the same
            // amount. For example, a screen height of 800 gives 340 for both the header height and
            // the list's top margin.
            entryStack.HeightRequest = BaseContentPage.screenHeight * 0.425;
            entryStackHeight = entryStack.HeightRequest;
            listViewStack.Margin = new Thickness(0, entryStackHeight, 0, 0);
            searchEntryAndroid.BorderColors = AppGlobalVariables.entrynonBorderColor;
            // Starting both pickers at index 0 fires their SelectedIndexChanged handlers, which
            // copy the first items into the model.
            PickerVinType.SelectedIndex = 0;
            PickerDateType.SelectedIndex = 0;
            ViewModel.Model.GroupName =App.groupInformation?.name ;

            pageHeader.BackImage.IsVisible = true;
            // The header title falls back to the generic resource text when no group information
            // is set.
            pageHeader.GetheaderDetails(App.groupInformation?.name ?? ResourceFile.ViewGroup);

            var headerTapGesture = new TapGestureRecognizer();

            var headerbackImageTapGesture = new TapGestureRecognizer();

            pageHeader.DeleteImage.GestureRecognizers.Add(headerTapGesture);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(headerTapGesture);


            // Both recognizers run the view model's DeleteCommand, so a tap on the back image and
            // a tap on the delete image run the same command.
            headerTapGesture.Command = ViewModel.DeleteCommand;
            headerbackImageTapGesture.Command = ViewModel.DeleteCommand;

            pageHeader.BackImage.GestureRecognizers.Add(headerbackImageTapGesture);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(headerbackImageTapGesture);

            ScheduleServiceListView.IsScrolling += ManageFleetListView_IsScrolling;
            ScheduleServiceListView.IsEndOfScroll += ManageFleetListView_IsScrollEnd;
            ScheduleServiceListView.ItemTapped += ScheduleServiceListView_ItemTapped;
            // Wide screens give the vehicle column a larger share. A width of 800 gives 500 (800 /
            // 1.6), while 400 gives about 181.8 (400 / 2.2).
            vehicleColumnwidth.Width = BaseContentPage.screenWidth > 750 ? BaseContentPage.screenWidth / 1.6 : BaseContentPage.screenWidth / 2.2;
            searchEntryAndroid.TextChanged += ViewModel.VehicleNumberTextChanged;
            searchEntryAndroid.Unfocused += SearchEntry_Unfocused;

            // Screens 320 wide or narrower get a smaller search font and an extra margin on the
            // groups stack. Wider screens get font size 15.
            if (!(BaseContentPage.screenWidth > 320))
            {
                mygroupsStack.Margin = new Thickness(5, 15, 0, 0);
                searchEntryAndroid.FontSize = 12.5;
            }
            else
                searchEntryAndroid.FontSize = 15;


            // The search entry leaves 70 units for the icons beside it. For example, a width of
            // 375 gives 305.
            searchEntryAndroid.WidthRequest = BaseContentPage.screenWidth - 70;

            ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups View");
            sharegroupName.SharedGroupEmailEntry.Focused += SharedGroupEmailEntry_Focused;
            sharegroupName.SharedGroupEmailEntry.Unfocused += SharedGroupEmailEntry_Unfocused;
            // Removing each handler before adding it keeps a single subscription on the
            // share-group entries if this method runs again.
            sharegroupName.SharedGroupPhoneEntry.TextChanged -= ViewModel.PhoneEnterTextChanged;
            sharegroupName.SharedGroupPhoneEntry.TextChanged += ViewModel.PhoneEnterTextChanged;
            sharegroupName.SharedGroupEmailEntry.TextChanged -= ViewModel.EmailEnterTextChanged;
            sharegroupName.SharedGroupEmailEntry.TextChanged += ViewModel.EmailEnterTextChanged;
            // The share-group view uses this page's view model, so its entries feed the same model
            // as the page.
            sharegroupName.ViewModel = ViewModel;

            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;


        }

        /// <summary>
        /// Leaving the search entry notifies the view model and then closes any row left open.
        /// </summary>
        void SearchEntry_Unfocused(object sender, FocusEventArgs e)
        {
            ViewModel.SearchvehicleUnfocused(sender,e);
            ScheduleService_OnSwipeRight(previousSender, e);

        }

        /// <summary>
        /// Acts only while the search icon shows the cross image and there is search text.
        /// Otherwise a tap on the icon does nothing.
        /// </summary>
        void ClearImagetapped_Tapped(object sender, EventArgs e)
        {
            if (ViewModel.Model.SearchImage == "CrossIcon.png" && !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
            {
                // Clearing the text raises TextChanged, which reaches
                // ViewModel.VehicleNumberTextChanged before the full list is requested.
                searchEntryAndroid.Text = string.Empty;

                ViewModel.GetVehicleList();
                ViewModel.Model.ShowLeftColumn = true;
                // Unfocusing triggers SearchEntry_Unfocused, which also closes any open row.
                searchEntryAndroid.Unfocus();
            }
        }

        void SearchEntryStackTapped(object sender, EventArgs e)
        {
            searchEntryAndroid.Focus();
        }



        /// <summary>
        /// The int from the list is compared with ScrollStatus values converted to int. Values
        /// matching neither status leave the layout unchanged.
        /// </summary>
        void ManageFleetListView_IsScrolling(object sender, int isScrollingUp)
        {
            // Any scroll first drops search focus and closes the open row, so a slid row never
            // moves out of place with the list.
            searchEntryAndroid.Unfocus();
            ScheduleService_OnSwipeRight(previousSender, new EventArgs());
            if (isScrollingUp == Convert.ToInt32(ScrollStatus.ScrolledUp))
            {
                // Scrolling up collapses the header: the list margin goes to zero and the header,
                // search and menu are hidden. On iOS the heading grid keeps a top inset of 18.
                listViewStack.Margin = new Thickness(0, 0, 0, 0);
                layoutHamburgerMenu.IsVisible = false;
                SearchEntryLayout.IsVisible = false;
                pageHeader.IsVisible = false;
                HeadingGrid.Margin = Device.RuntimePlatform == "Android" ? new Thickness(0, 0, 0, 0) : new Thickness(0, 18, 0, 0);
            }

            else if (isScrollingUp == Convert.ToInt32(ScrollStatus.ScrolledDownToTop))
            {
                // Back at the top, the saved header height restores the list's margin and the
                // hidden parts are shown again.
                listViewStack.Margin = new Thickness(0, entryStackHeight, 0, 0);
                HeadingGrid.Margin = new Thickness(0, 0, 0, 0);
                layoutHamburgerMenu.IsVisible = true;
                SearchEntryLayout.IsVisible = true;
                pageHeader.IsVisible = true;
            }
        }

        /// <summary>
        /// Applies only at the end of a scroll, when a next-page value exists in the model and no
        /// reload started by DoneBtn_Clicked is in progress. This handler only sets the busy
        /// indicator or alerts; it does not request the next page itself.
        /// </summary>
        void ManageFleetListView_IsScrollEnd(object sender, bool isScrollingEnd)
        {
            if (!ViewModel.IsExecutionCancelled && ScheduleServiceListView.ItemsSource != null && isScrollingEnd && !string.IsNullOrEmpty(Convert.ToString(ViewModel.Model.UnitInfo?.nextpage)))
            {
                if (Connectivity.IsConnected)
                {
                    // The busy indicator is shown only when CheckEnvironment returns false.
                    ViewModel.Model.ShowBusyIndicator = ViewModelLocator.Locator.UserDatabaseMethods.CheckEnvironment() ? false : true;
                }
                else
                {
                    ViewModel.Model.ShowBusyIndicator = false;
                    ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
        }

        /// <summary>
        /// The selected item is read from the list rather than from the event args. It is cast to
        /// VehicleInformation, giving null for any other type.
        /// </summary>
        async void ScheduleServiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            ViewModel.VehicleTapped = true;
            var scheduleServiceListView = sender as ListView;
            var selecteditem = scheduleServiceListView.SelectedItem as VehicleInformation;
            ViewModel.ManageFleetListViewItemSelected(selecteditem);
            // Clearing the selection lets the same row be tapped again later.
            scheduleServiceListView.SelectedItem = null;
        }

        /// <summary>
        /// Closes any open row. It then acts only when the picked text differs from the model, so
        /// setting the same value again causes no reload.
        /// </summary>
        void PickerVinType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScheduleService_OnSwipeRight(previousSender, e);
            if (ViewModel.Model.SelectedVinType != (string)PickerVinType.SelectedItem)
            {
                isSelectedIndexChanged = true;
                ViewModel.Model.SelectedVinType = (string)PickerVinType.SelectedItem;
                // The analytics label drops "Text" from the selection. For example, "VinText"
                // yields "View_Vehicles_ByVin".
                if(!string.IsNullOrEmpty(ViewModel.Model.SelectedVinType))
                ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Fleet_View_Preference", "View_Vehicles_By" + ViewModel.Model.SelectedVinType.Replace("Text",""), 1);
                // Android reloads at once. iOS waits for Picker_UnFocused to call DoneBtn_Clicked.
                if (Device.RuntimePlatform == "Android")
                    DoneBtn_Clicked();
            }
        }

        /// <summary>
        /// Works like the VIN picker handler, but with no analytics event.
        /// </summary>
        void PickerDateType_SelectedIndexChanged(object sender, EventArgs e)
        {
            ScheduleService_OnSwipeRight(previousSender, e);
            if (ViewModel.Model.SelectedDateType != (string)PickerDateType.SelectedItem)
            {
                isSelectedIndexChanged = true;
                ViewModel.Model.SelectedDateType = (string)PickerDateType.SelectedItem;
                if (Device.RuntimePlatform == "Android")
                    DoneBtn_Clicked();
            }

        }

        /// <summary>
        /// iOS only: runs when a picker is dismissed, so all picker changes lead to one reload.
        /// </summary>
        void Picker_UnFocused(object sender, FocusEventArgs e)
        {
            DoneBtn_Clicked();
        }


        /// <summary>
        /// Clears the flag before reloading so later calls do nothing until a picker changes again.
        /// IsExecutionCancelled is set first, which also stops ManageFleetListView_IsScrollEnd from
        /// showing the busy indicator.
        /// </summary>
        void DoneBtn_Clicked()
        {
            if (isSelectedIndexChanged)
            {
                isSelectedIndexChanged = false;
                ViewModel.IsExecutionCancelled =true;
                ViewModel.GetVehicleList();
            }
        }

        void VinTypeDropdownImgTapped(object sender, EventArgs e)
        {
            PickerVinType.Focus();
        }

        void DateTypeDropdownImgTapped(object sender, EventArgs e)
        {
            PickerDateType.Focus();
        }

        /// <summary>
        /// Android's way to open a row. The long-press view sits three levels below the row grid,
        /// whose first two children slide left.
        /// </summary>
        void Handle_LongPressed(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform.Equals("Android") && sender is LongPressGestureView)
                {
                    var parent = ((LongPressGestureView)sender).Parent.Parent.Parent;
                    if (parent != null && parent is Grid)
                    {

                        var grid = (Grid)parent;
                        // For example, with a screen width of 375, the first child moves to -325
                        // and the second to -340 over 150 ms.
                        grid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                        grid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);

                        // A long press on another row closes the previous row and records the new
                        // one. A second long press on the same row closes it and clears
                        // previousSender, so the next press opens it again.
                        if (previousSender != sender)
                        {
                            ScheduleService_OnSwipeRight(previousSender, e);
                            previousSender = sender;
                        }
                        else
                        {
                            ScheduleService_OnSwipeRight(previousSender, e);
                            previousSender = null;
                        }
                        (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
                    }
                }

            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Non-Android way to open a row. The swipe view is a direct child of the row grid, and the
        /// offsets are the same as in Handle_LongPressed.
        /// </summary>
        void ScheduleService_OnSwipeLeft(object sender, EventArgs e)
        {
            try
            {
                if (!Device.RuntimePlatform.Equals("Android") && sender is SwipeGestureView)
                {
                    var parent = ((SwipeGestureView)sender).Parent;
                    if (parent != null && parent is Grid)
                    {

                        var grid = (Grid)parent;
                        grid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                        grid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);

                        // Only a different row needs closing first. Swiping an already open row
                        // again just reruns its slide.
                        if (previousSender != sender)
                            ScheduleService_OnSwipeRight(previousSender, e);

                       

                        // Disabling the master-detail gesture keeps the swipe from also opening
                        // the side menu while a row is open. ScheduleService_OnSwipeRight enables
                        // it again.
                        previousSender = sender;
                        (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }


        /// <summary>
        /// Opens the vehicle details for the row whose action was tapped. The side-menu gesture is
        /// turned off for the whole method and turned on again on every path, including the catch.
        /// </summary>
        async void VehicleInfo_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    ViewModel.Model.ShowBusyIndicator = true;
                    VehicleInformation vehicleInformation = null;

                    // The tapped view may be a label or a stack layout. In both cases the vehicle
                    // is the binding context two parents up. Any other sender leaves
                    // vehicleInformation null, so no navigation happens.
                    if (sender is CustomLabel)
                    {
                        var customLabel = (CustomLabel)sender;
                        if (customLabel.Parent != null && customLabel.Parent.Parent != null && customLabel.Parent.Parent.BindingContext != null && customLabel.Parent.Parent.BindingContext is VehicleInformation)
                        {
                            vehicleInformation = customLabel.Parent.Parent.BindingContext as VehicleInformation;
                        }
                    }
                    else if (sender is CustomStacklayout)
                    {
                        var customStack = (CustomStacklayout)sender;
                        if (customStack.Parent != null && customStack.Parent.Parent != null && customStack.Parent.Parent.BindingContext != null && customStack.Parent.Parent.BindingContext is VehicleInformation)
                        {
                            vehicleInformation = customStack.Parent.Parent.BindingContext as VehicleInformation;
                        }
                    }

                    if (vehicleInformation != null)
                    {
                        App.vehicleInformation = vehicleInformation;
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle_Initiate", "Vehicle_Initiate_FromFleetSwipe", 1);
                        // Navigation is skipped when VehicleInfo is already the top page, so
                        // repeated taps cannot push it twice.
                        if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(VehicleInfo))
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ViewModel.NavigationService.Navigate<VehicleInfoViewModel, VehicleInfoModel>(new VehicleInfoModel { VehicleInformation = App.vehicleInformation });
                                // The busy indicator set above is cleared only after this
                                // navigation finishes, on the main thread.
                                ViewModel.Model.ShowBusyIndicator = false;
                            });
                    }
                    // The row is closed whether or not a vehicle was found.
                    ScheduleService_OnSwipeRight(previousSender, e);
                }
                else
                {
                    ViewModel.Model.ShowBusyIndicator = false;
                    ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                ViewModel.EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                ViewModel.EnableMasterDetailPageGesture(true);
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Follows the same steps as VehicleInfo_Clicked but opens the unit page, and never shows
        /// the busy indicator itself.
        /// </summary>
        async void ViewAppointment_Clicked(object sender, EventArgs e)
        {
            try
            {
                ViewModel.EnableMasterDetailPageGesture(false);
                if (Utils.Connectivity.IsConnected)
                {
                    VehicleInformation vehicleInformation = null;

                    if (sender is CustomLabel)
                    {
                        var customLabel = (CustomLabel)sender;
                        if (customLabel.Parent != null && customLabel.Parent.Parent != null && customLabel.Parent.Parent.BindingContext != null && customLabel.Parent.Parent.BindingContext is VehicleInformation)
                        {
                            vehicleInformation = customLabel.Parent.Parent.BindingContext as VehicleInformation;
                        }
                    }
                    else if (sender is CustomStacklayout)
                    {
                        var customStack = (CustomStacklayout)sender;
                        if (customStack.Parent != null && customStack.Parent.Parent != null && customStack.Parent.Parent.BindingContext != null && customStack.Parent.Parent.BindingContext is VehicleInformation)
                        {
                            vehicleInformation = customStack.Parent.Parent.BindingContext as VehicleInformation;
                        }
                    }

                    if (vehicleInformation != null)
                    {
                        App.vehicleInformation = vehicleInformation;                    

                    // A global location code replaces the vehicle's location number only for
                    // vehicles without an appointment.
                    if (!string.IsNullOrEmpty(App.LocationCode) && !App.vehicleInformation.IsAppointment)
                        {
                            App.vehicleInformation.LocationNumber = App.LocationCode;
                        }
                        else
                        {
                            App.vehicleInformation.LocationNumber = vehicleInformation.LocationNumber;
                        }
                        // Only appointment vehicles log the appointment-view analytics event.
                        // Navigation still happens for all vehicles.
                        if (App.vehicleInformation.IsAppointment)
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "AppointmentView_Initiate", "AppointmentView_Initiate_FromFleetSwipe", 1);
                        // Navigation is skipped when ServiceDetails is the top page.
                        if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(ServiceDetails))
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ViewModel.NavigationService.Navigate<UnitViewModel, UnitModel>(new UnitModel { VehicleInformation = App.vehicleInformation });
                                ViewModel.Model.ShowBusyIndicator = false;
                            });
                    }
                        ScheduleService_OnSwipeRight(previousSender, e);
                }
                else
                {
                    ViewModel.Model.ShowBusyIndicator = false;
                    ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                ViewModel.EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                ViewModel.EnableMasterDetailPageGesture(true);
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }


        /// <summary>
        /// Closes a slid row by moving both children of its grid back to 0 and enabling the
        /// side-menu gesture again. A null or plain object sender matches neither branch, so the
        /// call does nothing.
        /// </summary>
        void ScheduleService_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (!Device.RuntimePlatform.Equals("Android") && sender is SwipeGestureView)
                {
                    var parent = ((SwipeGestureView)sender).Parent;
                    if (parent != null && parent is Grid)
                    {

                        var grid = (Grid)parent;
                        grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                        grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                        (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
                    }
                }
                else if (Device.RuntimePlatform.Equals("Android"))
                {
                    // On Android only a long-press view can close a row. It finds the grid three
                    // parents up, as in Handle_LongPressed.
                    if (sender is LongPressGestureView)
                    {
                        var parent = ((LongPressGestureView)sender).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {

                            var grid = (Grid)parent;
                            grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any error while moving the row, such as a grid with fewer than two children,
                // shows a generic internal error alert instead of being thrown.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
    }
}
