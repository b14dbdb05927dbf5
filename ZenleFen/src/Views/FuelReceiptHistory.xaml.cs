/*
 * Drives a fuel-receipt history screen. It sizes and styles the page's controls, wires header,
 * search and popup events to the view model, and turns taps on a month calendar into a date filter
 * for the receipt list. The calendar state lives in the fields counter, _isRangeSelected,
 * cleanList, firstDate and lastDate. DateClicked updates that state and the highlighted special
 * dates on each tap, and GetDates_Clicked reads it to copy one date or a range into the model
 * before calling ViewModel.GetHistory. The clear handlers put the state back to counter 1, no
 * range and empty calendar collections.
 */
using MvvmCross.Forms.Presenters.Attributes;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using Rg.Plugins.Popup.Pages;
using ZenleFen.APIHelper;
using ZenleFen.CustomControls;
using ZenleFen.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using XamForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Color = Xamarin.Forms.Color;
using Grid = Xamarin.Forms.Grid;
using Application = Xamarin.Forms.Application;
using NavigationPage = Xamarin.Forms.NavigationPage;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class FuelReceiptHistory : MvvmCross.Forms.Views.MvxContentPage<FuelReceiptHistoryViewModel>
    {
        /// <summary>
        /// Start and end of the last range built by DateClicked. GetDates_Clicked's final branch
        /// reads them, so they must stay set until the filter is applied.
        /// </summary>
        DateTime firstDate;
        DateTime lastDate;
        /// <summary>
        /// Scratch slot used only to swap firstDate and lastDate when the range was tapped
        /// backwards.
        /// </summary>
        DateTime tempDate;
        double entryStackHeight;
        /// <summary>
        /// Counts calendar taps within one selection cycle. It starts at 1, the clear paths set it
        /// back to 1, and a finished range sets it to 0 before DateClicked's closing increment
        /// brings it to 1.
        /// </summary>
        int counter = 1;
        /// <summary>
        /// Both sizes are copied from BaseContentPage once, when this type is first initialized, so
        /// later changes to those values are not seen here.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;
        List<SpecialDate> highlightList;
        /// <summary>
        /// True once DateClicked has built a multi-day range highlight; GetDates_Clicked uses it to
        /// tell a single date from a range.
        /// </summary>
        bool _isRangeSelected;
        /// <summary>
        /// Distinct dates from the calendar's selection, set in DateClicked and read again in
        /// GetDates_Clicked.
        /// </summary>
        IEnumerable<DateTime> cleanList;
        public FuelReceiptHistory()
        {
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            // Both pickers get the same custom update mode from the shared API settings before
            // they are styled.
            APISettings.Instance.SetCustomPickerUpdateMode(PickerVinType);
            APISettings.Instance.SetCustomPickerUpdateMode(PickerTotal);
            NavigationPage.SetHasNavigationBar(this, false);
            pageHeader.BackImage.IsVisible = false;
            // Leaves 100 units of the screen width beside the search box.
            searchEntry.WidthRequest = ScreenWidth - 100;
            PickerTotal.TextColor = Color.White;
            PickerVinType.TextColor = Color.White;
            // The eight-digit hex has a zero alpha part, so the picker borders are drawn fully
            // transparent.
            PickerTotal.BorderColors = "#00ffffff";
            PickerVinType.BorderColors = "#00ffffff";

            // Only pages at least 1024 wide and 1366 high get the extra left and bottom margin on
            // the filter row.
            if (Application.Current.MainPage.Width >= 1024 && Application.Current.MainPage.Height >= 1366)
                stackLayoutFilter.Margin = new Thickness(15, 0, 0, 30);

            if (Device.RuntimePlatform == "iOS")
            {
                calendar.MonthNavigationLayout.Margin = new Thickness(20, 0, 20, 0);
                calendar.TitleLabel.Margin = new Thickness(0, 6, 0, 0);
                calendar.TitleLeftArrow.Margin = new Thickness(-25, 6, 0, 0);
                calendar.TitleRightArrow.Margin = new Thickness(0, 6, -25, 0);
                calendar.TitleLeftArrow.HorizontalOptions = LayoutOptions.StartAndExpand;
                calendar.TitleLeftArrow.WidthRequest = 50;
                calendar.TitleLeftArrow.VerticalOptions = LayoutOptions.FillAndExpand;
                calendar.TitleRightArrow.WidthRequest = 50;
                calendar.TitleRightArrow.VerticalOptions = LayoutOptions.FillAndExpand;
                calendar.TitleRightArrow.HorizontalOptions = LayoutOptions.EndAndExpand;

            }
            else if (Device.RuntimePlatform == "Android")
            {
                calendar.TitleLabel.Margin = new Thickness(0, 5, 0, 0);
                calendar.TitleLeftArrow.Margin = new Thickness(-7, 6, 0, 0);
                calendar.TitleRightArrow.Margin = new Thickness(0, 6, -5, 0);
                calendar.TitleRightArrow.WidthRequest = 50;
                calendar.TitleLeftArrow.WidthRequest = 50;

            }
                // The month arrows show images instead of text, and these settings apply on every
                // platform.
                calendar.TitleLeftArrow.ImageSource = "previous.png";
                calendar.TitleRightArrow.ImageSource = "next";
                calendar.TitleLeftArrow.Text = string.Empty;
                calendar.TitleRightArrow.Text = string.Empty;
            // The handler runs for each child the calendar adds and reworks the day-name header
            // inside it.
            calendar.ChildAdded += (sender, e) =>
            {
                 CustomizeCalendarView(sender, (ElementEventArgs)e);

            };        
            // The calendar is capped at the moment the page is built.
            calendar.MaxDate = DateTime.Now;
            calendar.TitleLabelVerticalTextAlignment = TextAlignment.Center;
            calendar.TitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            calendar.MonthNavigationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            if (Device.RuntimePlatform == "Android")
            {
                PickerVinType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                imageLayout.HeightRequest = 300;                
                PickerVinType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
                // On iOS the vehicle filter is applied when the picker loses focus; Android
                // applies it on selection in PickerVinType_SelectedIndexChanged.
                PickerVinType.Unfocused += Picker_UnFocused;
            }
            // The entry area takes 42.5% of the screen height, and the list is pushed down by the
            // same amount. For example, a screen height of 800 gives 340 for both.
            entryStackMain.HeightRequest = BaseContentPage.screenHeight * 0.425;
            entryStackHeight = entryStackMain.HeightRequest;
            listViewStack.Margin = new Thickness(0, entryStackHeight , 0, 0);


            // Paging is driven by rows appearing: when the row for the last loaded receipt scrolls
            // into view, the next batch is fetched.
            FuelReceiptHistoryListView.ItemAppearing += async (sender, e) =>
             {
                 // With a null Model, Receipts or results, or an empty list, there is nothing
                 // to page, so the handler returns early.
                 if ((ViewModel.Model?.Receipts?.results?.Count ?? 0) == 0)
                     return;
                 int count = ViewModel.Model.Receipts.results.Count;
                 var lastelement = ViewModel.Model.Receipts.results[count - 1].receiptID;
                 // Rows are matched to the last loaded result by receiptID, so only that row
                 // triggers the background load, with the busy indicator on while it runs.
                 if (((Result)e.Item).receiptID == lastelement)
                 {
                     ViewModel.Model.ShowBusyIndicator = true;
                     await ViewModel.GetReceiptDataInBackground();
                     ViewModel.Model.ShowBusyIndicator = false;
                 }

             };

        }

        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            // The view model gets this page's navigation and the entry-area height before anything
            // below reads them.
            ViewModel.SetNavigatePage(Navigation);
            ViewModel.entryStackHeight = entryStackMain.HeightRequest;
            // Both pickers start at the model's DefaultIndex.
            PickerVinType.SelectedIndex = ViewModel.Model.DefaultIndex;
            PickerTotal.SelectedIndex = ViewModel.Model.DefaultIndex;
            pageHeader.GetheaderDetails(ResourceFile.FuelReceiptHistory);
            TapGestureRecognizer imagetapped = new TapGestureRecognizer();
            // One recognizer serves both the delete image and its layout, so a tap on either runs
            // DeleteCommand.
            pageHeader.DeleteImage.GestureRecognizers.Add(imagetapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(imagetapped);
            imagetapped.Command = ViewModel.DeleteCommand;
            // The list gets whatever height is left below the entry area and 175 more units. With
            // screen height 800 and entry height 340, that is 800 − (340 + 175) = 285.
            ViewModel.Model.ListViewHeight = ScreenHeight - (ViewModel.entryStackHeight + 175);
            searchEntry.TextChanged += (ViewModel.SearchEntry_TextChanged);
            searchEntry.Unfocused += ViewModel.SearchEntry_Unfocused;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            shareReceipt.PopUpHeader.GetheaderDetails(ResourceFile.SharereceiptText);
            shareReceipt.PopUpHeader.DeleteImage.GestureRecognizers.Add(new TapGestureRecognizer { Command = ViewModel.CloseEmailPopUp });
            ViewModelLocator.AnalyticsService?.TrackPageInformation("Fuel Receipt History");
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();           
        }
        public void CustomizeCalendarView(object sender, ElementEventArgs e)
        {
            // Walks the calendar's child tree: the second child of the added layout, that child's
            // first child, and then that child's first child, which is taken as the day-name grid.
            StackLayout calendarLayout = (StackLayout)e.Element;
            if (calendarLayout != null && calendarLayout.Children != null)
            {
                if (calendarLayout.Children?.Count() > 1)
                {
                    StackLayout contentLayout = (StackLayout)calendarLayout.Children[1];
                    if (contentLayout != null && contentLayout.Children != null)
                    {
                        if (calendarLayout.Children?.Count() > 0)
                        {
                            StackLayout daysLayout = (StackLayout)contentLayout.Children[0];
                            if (daysLayout != null && daysLayout.Children != null)
                            {
                                if (calendarLayout.Children?.Count() > 0)
                                {
                                    Grid dayHeaderGrid = (Grid)daysLayout.Children[0];
                                    if (dayHeaderGrid != null)
                                    {
                                        if (Device.RuntimePlatform == Device.iOS)
                                        {
                                            dayHeaderGrid.Padding = new Thickness(0,20, 0, 5);
                                        }
                                        else
                                        {
                                            dayHeaderGrid.Padding = new Thickness(0, 10, 0, 5);
                                        }
                                        dayHeaderGrid.BackgroundColor = Color.FromHex("#F3F3F3");
                                        // Restyling happens only when the grid holds exactly seven
                                        // cells, one per weekday, and each cell is cast to a
                                        // Label.
                                        if (dayHeaderGrid.Children.Count == 7)
                                        {
                                            for (int i = 0; i < 7; i++)
                                            {
                                                Xamarin.Forms.Label dayLabel = (Label)dayHeaderGrid.Children[i];
                                                if (Device.RuntimePlatform == Device.iOS)
                                                {
                                                    dayLabel.Margin = new Thickness(0, -5, 0, 0);
                                                }
                                                dayLabel.FontAttributes = FontAttributes.Bold;
                                                if (dayLabel != null)
                                                    dayLabel.Text = dayLabel.Text.Length == 3 ? dayLabel.Text.Substring(0, 1) : dayLabel.Text;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        private void ClearImagetapped_Tapped(object sender, EventArgs e)
        {
            try
            {
                // Clearing only happens while the search image shows the cross icon and search
                // text is present; it empties the box, reloads the history and shows the left
                // column again.
                if (ViewModel.Model.SearchImage == "CrossIcon.png" &&
                    !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
                {
                    searchEntry.Text = string.Empty;
                    ViewModel.GetHistory();
                    ViewModel.Model.ShowLeftColumn = true;
                    ViewModel.Model.FilterDatesIsVisible = false;
                    searchEntry.Unfocus();
                } 
            }
            catch (Exception)
            {

                // Any failure while clearing shows the generic internal-error alert instead of
                // propagating.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }
        private void SearchEntryStackTapped(object sender, EventArgs e)
        {
            searchEntry.Focus();
        }
        public void PickerVehicleDetails_Tapped(object sender, EventArgs e)
        {
            PickerVinType.Focus();
        }

        public void PickerDateType_Tapped(object sender, EventArgs e)
        {
        }

        public void PickerTotal_Tapped(object sender, EventArgs e)
        {
            PickerTotal.Focus();
        }

        void PickerVinType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The model is updated only when the picked vehicle differs, so picking the current
            // item again does not reload.
            if (ViewModel.Model.SelectedVinType != (string)PickerVinType.SelectedItem)
            {
                ViewModel.Model.SelectedVinType = (string)PickerVinType.SelectedItem;
                // A non-empty selection reloads at once on Android only; iOS waits for
                // Picker_UnFocused.
                if (!string.IsNullOrEmpty(ViewModel.Model.SelectedVinType))
                  if(Device.RuntimePlatform == Device.Android)
                    DoneBtn_Clicked();
            }            
        }

        void PickerDateType_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        void Picker_UnFocused(object sender, FocusEventArgs e)
        {
            DoneBtn_Clicked();
        }

        /// <summary>
        /// Resets the date filter to its default look and values, sets IsExecutionCancelled and
        /// then reloads, so the reload runs with no date bounds and with the vehicle choice the
        /// model now holds.
        /// </summary>
        void DoneBtn_Clicked()
        {
            ViewModel.Model.HeaderColor = Color.FromHex("#9B9B9B");
            ViewModel.Model.TextDate = "Date";
            ViewModel.Model.FirstDate = DateTime.MinValue;
            ViewModel.Model.SecondDate = DateTime.MinValue;
            ViewModel.Model.FilterButtonIsVisible = false;
            labelDate.FontSize = 15;
            ViewModel.Model.FilterDatesIsVisible = false;
            ViewModel.IsExecutionCancelled = true;
            ViewModel.GetHistory(); 
        }

        private async void FuelReceiptHistoryListView_OnTapped(object sender, EventArgs e)
        {
            // The flag is set before the tap is resolved to a receipt, so it is set even when no
            // receipt is found.
            ViewModel.FuelReceiptHistoryTapped = true;
            ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_History", "FuelReceipts_History_ViewDetails", 1);
            Result result = null;
            if (sender is SwipeGestureView)
            {
                SwipeGestureView swipeGestureGrid = (SwipeGestureView)sender;
                // The tapped receipt is the binding context two parents above the swipe view; the
                // row's item is used only when it is a Result.
                if (swipeGestureGrid.Parent != null
                    && swipeGestureGrid.Parent.Parent != null
                    && swipeGestureGrid.Parent.Parent.BindingContext != null
                    && swipeGestureGrid.Parent.Parent.BindingContext is Result)
                {
                    result = (swipeGestureGrid.Parent.Parent.BindingContext as Result);
                    ViewModel.Model.CurrentReceipt = result;
                }
            }

            if (result != null)
            {
                // A receipt is opened only if the top page is not already ReceiptHistoryDetails,
                // which stops repeated taps from stacking detail pages.
                if (Navigation?.NavigationStack?[Navigation.NavigationStack.Count - 1].GetType() != typeof(ReceiptHistoryDetails))
                    await ViewModel.NavigationService.Navigate<ReceiptHistoryDetailsViewModel, FuelReceiptHistoryModel>(new FuelReceiptHistoryModel() { CurrentReceipt = ViewModel.Model.CurrentReceipt });
            }

        }
        /// <summary>
        /// A row's view-image or share makes its receipt the current one before the command runs;
        /// another receipt's image is loaded anew.
        /// </summary>
        void ReceiptRow_Tapped(object sender, EventArgs e)
        {
            var receipt = ((BindableObject)sender).BindingContext as Result;
            // A different receipt drops the cached image so the new one gets loaded; tapping the
            // same receipt keeps it.
            if (receipt != ViewModel.Model.CurrentReceipt)
                ViewModel.Model.CurrentReceiptImage = null;
            ViewModel.Model.CurrentReceipt = receipt;
        }
        /// <summary>
        /// The hardware back button runs the same DeleteCommand as the header image, with true as
        /// its parameter. Returning true stops the default back navigation.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }
        void CalendarContentTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Only taps coming from a Grid, ContentView or Button close the overlay; they also
            // throw away any partial calendar selection and reset counter and the range flag.
            if ((sender is Grid) || (sender is ContentView) || (sender is Xamarin.Forms.Button))
            {
                ViewModel.Model.OverlayDateIsVisible = false;
                ViewModel.Model.FirstDate = DateTime.MinValue;
                ViewModel.Model.SecondDate = DateTime.MinValue;
                calendar.SpecialDates.Clear();
                calendar.SelectedDates.Clear();
                calendar.RaiseSpecialDatesChanged();
                counter = 1;
                _isRangeSelected = false;
                ViewModel.Model.FilterButtonIsVisible = false;
            }
        }

        /// <summary>
        /// Clears only the calendar selection and the model's dates; the overlay stays open and the
        /// history is not reloaded.
        /// </summary>
        void ClearFilter_Cliked(object sender, EventArgs e)
        {
            ViewModel.Model.FirstDate = DateTime.MinValue;
            ViewModel.Model.SecondDate = DateTime.MinValue;
            calendar.SpecialDates.Clear();
            calendar.SelectedDates.Clear();
            calendar.RaiseSpecialDatesChanged();
            counter = 1;
            _isRangeSelected = false;
            ViewModel.Model.FilterButtonIsVisible = false;
        }

        void ClearDateFilter(object sender, EventArgs e)
        {
            // Full reset: default header text and color, no date bounds, calendar back at today,
            // selection state cleared through ClearFilter_Cliked, then the unfiltered history is
            // reloaded.
            ViewModel.Model.FilterDatesIsVisible = false;
            ViewModel.Model.ShowLeftColumn = true;
            ViewModel.Model.HeaderColor = Color.FromHex("#9B9B9B");
            ViewModel.Model.TextDate = "Date";
            ViewModel.Model.FirstDate = DateTime.MinValue;
            ViewModel.Model.SecondDate = DateTime.MinValue;
            ViewModel.Model.FilterButtonIsVisible = false;
            labelDate.FontSize = 15;
            calendar.StartDate = DateTime.Now;
            ClearFilter_Cliked(sender, e);
            ViewModel.GetHistory();
        }
        private void DateType_Tapped(object sender, EventArgs e)
        {
            // Opening the date overlay always starts the calendar at the current month.
            calendar.StartDate = DateTime.Now;
            ViewModel.Model.OverlayDateIsVisible = true;
        }

        private void DateClicked(object sender, DateTimeEventArgs args)
        {
             // Distinct is deferred, so cleanList re-reads the calendar's selection each time it
             // is enumerated. Code that reads it must do so before SelectedDates is cleared.
             cleanList = calendar.SelectedDates.Distinct();
            // While up to two entries are selected, the first distinct date alone is highlighted
            // in red and the filter button appears; this marks a single-date selection.
            if (calendar.SelectedDates.Count <= 2)
            {
                calendar.SpecialDates = new List<SpecialDate>
            {
                new SpecialDate(cleanList.FirstOrDefault())
                {
                    BackgroundColor = Color.FromHex("#CE1126"),
                    TextColor = Color.White,
                    Selectable = true,
                    BorderWidth = 0,
               }
            };
                _isRangeSelected = false;
                ViewModel.Model.FilterButtonIsVisible = true;
            }

            // A range is built when four entries are selected, or two are selected on the second
            // tap of a cycle. Its endpoints are the first and last distinct dates.
            if (calendar.SelectedDates.Count == 4 || (calendar.SelectedDates.Count == 2 && counter == 2))
            {
                highlightList = new List<SpecialDate>();
                firstDate = cleanList.FirstOrDefault();
                lastDate = cleanList.LastOrDefault();
                // Equal endpoints mean the same day was tapped twice, so the selection is cleared
                // and the cycle starts over.
                if (firstDate == lastDate)
                {
                    calendar.SpecialDates.Clear();
                    calendar.SelectedDates.Clear();
                    calendar.RaiseSpecialDatesChanged();
                    counter = 1;
                    _isRangeSelected = false;
                    ViewModel.Model.FilterButtonIsVisible = false;
                    return;
                }
                // Both endpoints are added in red, and then every day of the span, endpoints
                // included, is added in dark gray.
                highlightList.Add(new SpecialDate(firstDate)
                {
                    BackgroundColor = Color.FromHex("#CE1126"),
                    TextColor = Color.White,
                    Selectable = true,
                    BorderWidth = 0
                });
                highlightList.Add(new SpecialDate(lastDate)
                {
                    BackgroundColor = Color.FromHex("#CE1126"),
                    TextColor = Color.White,
                    Selectable = true,
                    BorderWidth = 0
                });
                // The endpoints are swapped so the loop counts forward. Tapping the 10th and then
                // the 7th gives firstDate 7 and lastDate 10, and 3 days.
                if (firstDate > lastDate)
                {
                    tempDate = lastDate;
                    lastDate = firstDate;
                    firstDate = tempDate;

                }
                double days = (lastDate - firstDate).TotalDays;
                // With 3 days, i runs from 0 to 3 and adds the 7th, 8th, 9th and 10th.
                for (int i = 0; i <= days; i++)
                {
                    highlightList.Add(new SpecialDate(firstDate.AddDays(i))
                    {
                        BackgroundColor = Color.FromHex("#4A4A4A"),
                        TextColor = Color.White,
                        Selectable = true,
                        BorderWidth = 0
                    });
                    calendar.SpecialDates = highlightList;
                }
                // The raw selection is cleared but the highlight list stays. counter becomes 0 and
                // the increment below makes it 1, ready for GetDates_Clicked.
                calendar.SelectedDates.Clear();
                counter = 0;
                _isRangeSelected = true;
                ViewModel.Model.FilterButtonIsVisible = true;
            }
            counter++;
        }

        void GetDates_Clicked(object sender, EventArgs args)
        {
            ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_History_Filtered", "FuelReceipts_Filtered_Date", 1);
            ViewModel.Model.ShowLeftColumn = false;
            // With nothing selected, counter at 1 and no range, only the filter button is hidden,
            // and the overlay stays open.
            if (calendar.SelectedDates.Count == 0 && counter == 1 && !_isRangeSelected)
            {
                ViewModel.Model.FilterButtonIsVisible = false;
            }
           
            else if (calendar.SelectedDates.Count == 2 && counter == 2 && !_isRangeSelected)
            {
          
                // This local hides the field, so applying a single date leaves the stored range
                // endpoints untouched.
                DateTime firstDate;
                // Read before SelectedDates is cleared below, because cleanList is re-enumerated
                // from it. The single date becomes both the lower and the upper bound.
                firstDate = cleanList.FirstOrDefault();
                ViewModel.Model.OverlayDateIsVisible = false;
                ViewModel.Model.FirstDate = firstDate;
                ViewModel.Model.SecondDate = firstDate;
                ViewModel.Model.TextDate = firstDate.ToString("MM/dd/yy") ?? "";
                ViewModel.Model.FilterDatesIsVisible = true;
                labelDate.FontSize = 13;
                imageDate.WidthRequest = 50;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    imageDate.WidthRequest = 50;
                    imageDate.HeightRequest = 16;
                }
                    ViewModel.Model.HeaderColor = Color.FromHex("#4A4A4A");
                
                calendar.SpecialDates.Clear();
                calendar.SelectedDates.Clear();
                calendar.RaiseSpecialDatesChanged();
                ViewModel.Model.FilterButtonIsVisible = false;
                counter = 1;
                ViewModel.GetHistory();
            }
            else
            {
                // A leftover two-entry selection on a range cycle is cleared first; the filter
                // then uses the firstDate and lastDate fields set by DateClicked.
                if (calendar.SelectedDates.Count == 2 && counter == 2 && _isRangeSelected)
                {
                    counter = 1;
                    calendar.SpecialDates.Clear();
                    calendar.SelectedDates.Clear();
                    calendar.RaiseSpecialDatesChanged();
                    ViewModel.Model.FilterButtonIsVisible = false;
                    _isRangeSelected = false;
                }
                ViewModel.Model.OverlayDateIsVisible = false;
                ViewModel.Model.FirstDate = firstDate;
                ViewModel.Model.SecondDate = lastDate;
                // A range whose endpoints match shows one date; otherwise the label reads "first -
                // last" in MM/dd/yy form.
                if (firstDate == lastDate)
                {
                    ViewModel.Model.TextDate = firstDate.ToString("MM/dd/yy") ?? "";
                }
                else
                {
                    ViewModel.Model.TextDate = firstDate.ToString("MM/dd/yy") + " - " + lastDate.ToString("MM/dd/yy");
                }
                ViewModel.Model.FilterDatesIsVisible = true;
                labelDate.FontSize = 13;
                imageDate.WidthRequest = 50;
                if (Device.RuntimePlatform == Device.iOS)
                {
                    imageDate.WidthRequest = 50;
                    imageDate.HeightRequest = 16;
                }
                ViewModel.Model.HeaderColor = Color.FromHex("#4A4A4A");
                // After the model holds the dates, the calendar and the cycle state are reset so
                // the next opening starts clean, and then the filtered history is loaded.
                calendar.SpecialDates.Clear();
                calendar.SelectedDates.Clear();
                calendar.RaiseSpecialDatesChanged();
                counter = 1;
                _isRangeSelected = false;
                ViewModel.Model.FilterButtonIsVisible = false;
                ViewModel.GetHistory();
            }
        }
	}
}
