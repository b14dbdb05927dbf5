/*
 * Shows the eDVIR defect history as a list filtered by a vehicle picker, a status picker and a
 * date range picked on a calendar overlay, reloading through ViewModel.GetAllDefects each time a
 * filter is applied. DateClicked and GetDates_Clicked share the firstDate, lastDate, cleanList,
 * counter and _isRangeSelected fields: DateClicked turns calendar taps into a single red day or a
 * grey highlighted range, and GetDates_Clicked copies that choice into Model.FirstDate and
 * Model.SecondDate. The swipe and long-press handlers slide the two children of a defect row's
 * Grid sideways. They keep at most one row open by remembering the last gesture view in
 * previousSender. Defer_Clicked stores the row's defect id in selectedDefect, which
 * DeferReasonsListView_OnItemSelected later passes to ViewModel.DeferDefect with the chosen reason
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenleFen.APIHelper;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using ZenleFen.Resources;

using XamForms.Controls;

namespace ZenleFen.Views
{
    /// <summary>
    /// Defines the <see cref="eDVIRDefects" />
    /// </summary>
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class eDVIRDefects : MvxContentPage<eDVIRDefectsViewModel>
    {
        /// <summary>
        /// Defines the ScreenWidth
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;

        /// <summary>
        /// Defines the ScreenHeight
        /// </summary>
        public static int ScreenHeight = BaseContentPage.screenHeight;
        
        /// <summary>
        /// Defines the firstDate
        /// </summary>
        private DateTime firstDate;

        /// <summary>
        /// Defines the lastDate
        /// </summary>
        DateTime lastDate;

        /// <summary>
        /// Defines the tempDate
        /// </summary>
        private DateTime tempDate;

        /// <summary>
        /// Defines the highlightList
        /// </summary>
        List<SpecialDate> highlightList;

        /// <summary>
        /// Defines the _isRangeSelected
        /// </summary>
        private bool _isRangeSelected = false;

        /// <summary>
        /// Defines the cleanList
        /// </summary>
        private IEnumerable<DateTime> cleanList;

        /// <summary>
        /// Defines the previousSender
        /// </summary>
        private object previousSender = new object();

        /// <summary>
        /// Defines the selectedDefect
        /// </summary>
        private int selectedDefect = 0;

        /// <summary>
        /// Defines the counter
        /// </summary>
        int counter = 1; // Have to count twice when date selected

        /// <summary>
        /// Initializes a new instance of the <see cref="eDVIRDefects"/> class.
        /// </summary>
        public eDVIRDefects()
        {
            // InitializeComponent must run first, because every following line reads elements
            // declared in the XAML, such as the pickers, pageHeader and calendar.
            InitializeComponent();
            // Keeps the page content inside the iOS safe area; this platform-specific setting is
            // applied only when running on iOS.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            // Both pickers get the app-wide update mode through the shared APISettings instance
            // before their colors and borders are set.
            APISettings.Instance.SetCustomPickerUpdateMode(PickerVinType);
            APISettings.Instance.SetCustomPickerUpdateMode(PickerTotal);
            // The platform navigation bar is hidden; pageHeader acts as the title bar, with its
            // back image hidden because this page is a detail page reached from the menu.
            NavigationPage.SetHasNavigationBar(this, false);
            pageHeader.BackImage.IsVisible = false;
            PickerTotal.TextColor = Color.White;
            PickerVinType.TextColor = Color.White;
            PickerTotal.BorderColors = "#00ffffff";
            PickerVinType.BorderColors = "#00ffffff";
            // Per-platform margins and widths for the calendar's month title and arrow buttons;
            // the negative margins push the arrows outward past the layout padding.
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
            
            // The arrows show images only; their text is cleared so no caption is drawn beside the
            // image.
            calendar.TitleLeftArrow.ImageSource = "previous.png";
            calendar.TitleRightArrow.ImageSource = "next";
            calendar.TitleLeftArrow.Text = string.Empty;
            calendar.TitleRightArrow.Text = string.Empty;
            // Every child the calendar adds passes through CustomizeCalendarView, which restyles
            // the weekday-name row whenever the calendar rebuilds its views.
            calendar.ChildAdded += (sender, e) => { CustomizeCalendarView(sender, e); };
            // MaxDate is fixed at the moment the page is built and does not advance while the page
            // stays alive.
            calendar.MaxDate = DateTime.Now;
            calendar.TitleLabelVerticalTextAlignment = TextAlignment.Center;
            calendar.TitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            calendar.MonthNavigationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            // On iOS, a picker choice is committed when the picker loses focus (Picker_UnFocused
            // and PickerTotal_UnFocused); on Android, the SelectedIndexChanged handlers reload at
            // once, so the Unfocused events are only wired here.
            if (Device.RuntimePlatform == "Android")
            {
                PickerVinType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
            }
            else if (Device.RuntimePlatform == "iOS")
            {
                PickerVinType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
                PickerVinType.Unfocused += Picker_UnFocused;
                PickerTotal.Unfocused += PickerTotal_UnFocused;
            }
        }

        /// <summary>
        /// The OnViewModelSet
        /// </summary>
        protected override void OnViewModelSet()
        {
            // ViewModel is not available in the constructor, so all setup that reads ViewModel or
            // its Model is done in this override.
            base.OnViewModelSet();
            ViewModel.SetNavigatePage(Navigation);
            // Both pickers start at the same DefaultIndex taken from the model.
            PickerVinType.SelectedIndex = ViewModel.Model.DefaultIndex;
            PickerTotal.SelectedIndex = ViewModel.Model.DefaultIndex;
            pageHeader.GetheaderDetails(ResourceFile.DefectHistory);
            // One recognizer is shared by the delete image and its surrounding layout, so a tap on
            // either runs DeleteCommand; the Command is set after adding, which still works
            // because both hold the same instance.
            var tapGestureRecognizer = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(tapGestureRecognizer);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(tapGestureRecognizer);
            tapGestureRecognizer.Command = ViewModel.DeleteCommand;
            // ScreenHeight is a static copy of BaseContentPage.screenHeight taken when the class
            // was first used; for example 812 gives a list height of 637.
            ViewModel.Model.ListViewHeight = ScreenHeight - 175;
            layoutHamburgerMenu.MvxNavigationService= ViewModel.NavigationService;
        }

            /// <summary>
            /// Adds nothing to the base behavior.
            /// </summary>
            protected override void OnAppearing()
            {
            base.OnAppearing();
           }

        /// <summary>
        /// The CustomizeCalendarView
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="ElementEventArgs"/></param>
        public void CustomizeCalendarView(object sender, ElementEventArgs e)
        {
            // Walks a fixed nesting to reach the weekday-name row: the week view's second child,
            // then that child's first StackLayout, then that layout's first Grid.
            var weekView = (Xamarin.Forms.StackLayout)e.Element;
            if (weekView != null && weekView.Children != null)
            {
                // Fewer than two children means the element is not the week view this walk
                // expects, and nothing is changed.
                if (weekView.Children.Count() > 1)
                {
                    var dayView = (Xamarin.Forms.StackLayout)weekView.Children[1];
                    if (dayView != null && dayView.Children != null)
                    {
                        if (weekView.Children.Count() > 0)
                        {
                            var gridView = (Xamarin.Forms.StackLayout)dayView.Children[0];
                            if (gridView != null && gridView.Children != null)
                            {
                                if (weekView.Children.Count() > 0)
                                {
                                    var day = (Xamarin.Forms.Grid)gridView.Children[0];
                                    if (day != null)
                                    {
                                        // iOS gets more top padding on the weekday row than other
                                        // platforms (20 against 10).
                                        if (Device.RuntimePlatform == "iOS")
                                        {
                                            day.Padding = new Thickness(0, 20, 0, 5);
                                        }
                                        else
                                        {
                                            day.Padding = new Thickness(0, 10, 0, 5);
                                        }
                                        day.BackgroundColor = Color.FromHex("#F3F3F3");
                                        // The labels are restyled only when the row holds exactly
                                        // seven children, one per weekday; any other count leaves
                                        // the row as the calendar drew it.
                                        if (day.Children.Count == 7)
                                        {
                                            for (int i = 0; i < 7; i++)
                                            {
                                                Label dayLabel = (Xamarin.Forms.Label)day.Children[i];
                                                if (Device.RuntimePlatform == "iOS")
                                                {
                                                    dayLabel.Margin = new Thickness(0, -5, 0, 0);
                                                }
                                                dayLabel.FontAttributes = FontAttributes.Bold;
                                                // Three-letter day names are cut to their first
                                                // letter, so "Mon" becomes "M"; names of any other
                                                // length are left unchanged.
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

        /// <summary>
        /// The PickerVehicleDetails_Tapped
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        public void PickerVehicleDetails_Tapped(object sender, EventArgs e)
        {
            // Tapping the area around the vehicle picker focuses it, which opens its chooser.
            PickerVinType.Focus();
        }
        /// <summary>
        /// The PickerDateType_Tapped
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        public void PickerDateType_Tapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The PickerTotal_Tapped
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        public void PickerTotal_Tapped(object sender, EventArgs e)
        {
            // Same as the vehicle picker: the tap opens the status picker.
            PickerTotal.Focus();
        }

        /// <summary>
        /// The PickerVinType_SelectedIndexChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void PickerVinType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Acts only when the picked item differs from the model, so setting the same index
            // again does not reload.
            if (ViewModel.Model.SelectedVinType != (string)PickerVinType.SelectedItem)
            {
                ViewModel.Model.SelectedVinType = (string)PickerVinType.SelectedItem;
                // A null or empty selection still updates the model but does not reload; on iOS
                // the reload waits for the picker to lose focus.
                if (!string.IsNullOrEmpty(ViewModel.Model.SelectedVinType))
                    if (Device.RuntimePlatform == "Android")
                        DoneBtn_Clicked();
            }
        }

        /// <summary>
        /// The Picker_UnFocused
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="FocusEventArgs"/></param>
        private void Picker_UnFocused(object sender, FocusEventArgs e)
        {
            // On iOS, closing the vehicle picker always reloads, even if the choice did not
            // change.
            DoneBtn_Clicked();
        }

        /// <summary>
        /// The PickerTotal_UnFocused
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="FocusEventArgs"/></param>
        private void PickerTotal_UnFocused(object sender, FocusEventArgs e)
        {
            DoneBtn_Clicked();
        }

        /// <summary>
        /// The DoneBtn_Clicked
        /// </summary>
        private void DoneBtn_Clicked()
        {
            // This resets the date filter display whenever the vehicle or status filter changes,
            // so the two filters are not shown together, and reloads the defects for the picked
            // filter. IsExecutionCancelled is passed to the view model as set.
            ViewModel.Model.HeaderColor = Color.FromHex("#9B9B9B");
            // "Date", the grey header and MinValue dates are the unfiltered state that
            // ClearDateFilter also restores; font size 15 is the unfiltered size, 13 the filtered
            // one.
            ViewModel.Model.TextDate = "Date";
            ViewModel.Model.FirstDate = DateTime.MinValue;
            ViewModel.Model.SecondDate = DateTime.MinValue;
            ViewModel.Model.FilterButtonIsVisible = false;
            labelDate.FontSize = 15;
            ViewModel.Model.FilterDatesIsVisible = false;
            ViewModel.IsExecutionCancelled = true;
            // GetAllDefects reads the filters set on the model above, so those assignments must
            // come before this call.
            ViewModel.GetAllDefects();
        }

        /// <summary>
        /// The OnBackButtonPressed
        /// </summary>
        /// <returns>The <see cref="bool"/></returns>
        protected override bool OnBackButtonPressed()
        {
            // DeleteCommand runs with true as its parameter, and returning true marks the back
            // press as handled, so the platform does not pop the page itself.
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }

        /// <summary>
        /// The CalendarContentTapGestureRecognizer_OnTapped
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void CalendarContentTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Only taps raised by a Grid, ContentView or Button close the overlay; any other
            // sender returns without change.
            if (!(sender is Grid || sender is ContentView || sender is Button))
                return;
            // Closing the overlay throws away any unfinished pick: it clears highlights and
            // selections, resets counter to 1 and clears the range flag. TextDate and
            // FilterDatesIsVisible are not touched, so a filter already applied to the list stays.
            ViewModel.Model.OverlayDateIsVisible = false;
            ViewModel.Model.FirstDate = DateTime.MinValue;
            ViewModel.Model.SecondDate = DateTime.MinValue;
            calendar.SpecialDates.Clear();
            calendar.SelectedDates.Clear();
            // SpecialDates was emptied in place, so the calendar is told explicitly to redraw its
            // highlights.
            calendar.RaiseSpecialDatesChanged();
            counter = 1;
            _isRangeSelected = false;
            ViewModel.Model.FilterButtonIsVisible = false;
        }

        /// <summary>
        /// The ClearFilter_Cliked
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void ClearFilter_Cliked(object sender, EventArgs e)
        {
            // Resets only the pending calendar pick; the overlay stays open and the filter already
            // applied to the list is kept.
            ViewModel.Model.FirstDate = DateTime.MinValue;
            ViewModel.Model.SecondDate = DateTime.MinValue;
            calendar.SpecialDates.Clear();
            calendar.SelectedDates.Clear();
            calendar.RaiseSpecialDatesChanged();
            counter = 1;
            _isRangeSelected = false;
            ViewModel.Model.FilterButtonIsVisible = false;
        }

        /// <summary>
        /// The ClearDateFilter
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void ClearDateFilter(object sender, EventArgs e)
        {
            // Removes the date filter completely: it restores the header, shows the left column
            // again, resets the pending pick through ClearFilter_Cliked and reloads the list.
            ViewModel.Model.FilterDatesIsVisible = false;
            ViewModel.Model.ShowLeftColumn = true;
            ViewModel.Model.HeaderColor = Color.FromHex("#9B9B9B");
            ViewModel.Model.TextDate = "Date";
            ViewModel.Model.FirstDate = DateTime.MinValue;
            ViewModel.Model.SecondDate = DateTime.MinValue;
            ViewModel.Model.FilterButtonIsVisible = false;
            labelDate.FontSize = 15;
            // StartDate is moved back to now, so the next time the overlay opens it shows the
            // current month.
            calendar.StartDate = DateTime.Now;
            ClearFilter_Cliked(sender, e);
            ViewModel.GetAllDefects();
        }

        /// <summary>
        /// The DateType_Tapped
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void DateType_Tapped(object sender, EventArgs e)
        {
            // The overlay always opens on the current month, not on the last month viewed.
            calendar.StartDate = DateTime.Now;
            ViewModel.Model.OverlayDateIsVisible = true;
        }

        /// <summary>
        /// The DateClicked
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="args">The args<see cref="DateTimeEventArgs"/></param>
        private void DateClicked(object sender, XamForms.Controls.DateTimeEventArgs args)
        {
            // Distinct is evaluated lazily, so each later read of cleanList, here and in
            // GetDates_Clicked, enumerates SelectedDates as it is at that moment.
            cleanList = calendar.SelectedDates.Distinct();
            // With two or fewer selected entries, the first distinct date is drawn as a single red
            // day and the Apply button is shown.
            if (calendar.SelectedDates.Count <= 2)
            {
                calendar.SpecialDates = new List<SpecialDate>
                    {
                        new SpecialDate(cleanList.FirstOrDefault())
                        {
                            BackgroundColor = Color.FromHex("#CE1126"),
                            TextColor = Color.White,
                            Selectable = true,
                            BorderWidth = 0
                        }
                    };
                _isRangeSelected = false;
                ViewModel.Model.FilterButtonIsVisible = true;
            }
            // The range branch runs when four entries are selected, or when two are selected and
            // counter has reached 2, which happens on the second call after a reset.
            if (calendar.SelectedDates.Count == 4 || (calendar.SelectedDates.Count == 2 && counter == 2))
            {
                highlightList = new List<SpecialDate>();
                firstDate = cleanList.FirstOrDefault();
                lastDate = cleanList.LastOrDefault();

                // If both ends are the same day, the pick is undone: everything is cleared, and
                // the early return skips the final counter++, so counter stays 1.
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
                // Both ends are added in red before being swapped, so a backward pick marks the
                // same two days.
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
                // Puts the ends in order; picking day 6 and then day 3 gives firstDate day 3 and
                // lastDate day 6.
                if (firstDate > lastDate)
                {
                    tempDate = lastDate;
                    lastDate = firstDate;
                    firstDate = tempDate;
                }
                // The loop runs from 0 to the whole-day difference inclusive; days 3 to 6 give a
                // difference of 3 and add four grey entries, i = 0 to 3.
                double diffDate = (lastDate - firstDate).TotalDays;
                for (int i = 0; i <= diffDate; i++)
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
                // SelectedDates is emptied, so the range now lives only in SpecialDates and in
                // firstDate and lastDate. counter is set to 0 so that the counter++ below leaves
                // it at 1, the same as after a reset.
                calendar.SelectedDates.Clear();
                counter = 0;
                _isRangeSelected = true;
                ViewModel.Model.FilterButtonIsVisible = true;
            }
            // Each pass that does not return moves counter on, and the next tap's branch choice
            // depends on it.
            counter++;
        }

        /// <summary>
        /// The GetDates_Clicked
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="args">The args<see cref="EventArgs"/></param>
        private void GetDates_Clicked(object sender, EventArgs args)
        {
            // The analytics event is sent on every Apply press, before any branch runs, even when
            // nothing is picked.
            ZenleFen.ViewModels.ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "eDVIR_History_Filtered", "eDVIR_Filtered_Date", 1);
            // The left column is hidden on every Apply press, including one with nothing picked.
            ViewModel.Model.ShowLeftColumn = false;
            // Three cases follow. Nothing picked (no selections, counter 1, no range) only hides
            // the button. A single day (two selections, counter 2, no range) filters to that day.
            // Anything else applies the stored range.
            if (calendar.SelectedDates.Count == 0 && counter == 1 && !_isRangeSelected)
            {
                ViewModel.Model.FilterButtonIsVisible = false;
            }
            else if (calendar.SelectedDates.Count == 2 && counter == 2 && !_isRangeSelected)
            {
                // A single day becomes a one-day filter, with FirstDate and SecondDate both set to
                // that day.
                DateTime firstDateOnly = cleanList.FirstOrDefault();
                ViewModel.Model.OverlayDateIsVisible = false;
                ViewModel.Model.FirstDate = firstDateOnly;
                ViewModel.Model.SecondDate = firstDateOnly;
                // The "MM/dd/yy" pattern gives a two-digit month, day and year separated by
                // slashes.
                ViewModel.Model.TextDate = firstDateOnly.ToString("MM/dd/yy") ?? "";
                ViewModel.Model.FilterDatesIsVisible = true;

                // The filtered state uses a smaller label font (13 instead of 15) and a fixed
                // 50-wide date image; iOS also fixes the image height to 16.
                labelDate.FontSize = 13;
                imageDate.WidthRequest = 50;
                if (Device.RuntimePlatform == "iOS")
                {
                    imageDate.WidthRequest = 50;
                    imageDate.HeightRequest = 16;
                }
                ViewModel.Model.HeaderColor = Color.FromHex("#4A4A4A");
                calendar.SpecialDates.Clear();
                calendar.SelectedDates.Clear();
                calendar.RaiseSpecialDatesChanged();
                ViewModel.Model.FilterButtonIsVisible = false;
                // counter returns to 1 ready for the next pick; _isRangeSelected is already false
                // in this branch.
                counter = 1;
                ViewModel.GetAllDefects();
            }
            else
            {
                // A range was built and two more selections have been made since then; those
                // pending picks are dropped here, and the stored range below is still applied.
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
                // firstDate and lastDate keep the ends of the last range DateClicked built; if
                // none has been built since the page was created, they hold the default DateTime
                // value.
                ViewModel.Model.FirstDate = firstDate;
                ViewModel.Model.SecondDate = lastDate;
                // Equal ends show one date; different ends show both dates joined by " - ", using
                // the same pattern.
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
                if (Device.RuntimePlatform == "iOS")
                {
                    imageDate.WidthRequest = 50;
                    imageDate.HeightRequest = 16;
                }

                // Same cleanup as the single-day branch: highlights and selections cleared,
                // counter 1, range flag off and button hidden, then the list is reloaded with the
                // new dates.
                ViewModel.Model.HeaderColor = Color.FromHex("#4A4A4A");
                calendar.SpecialDates.Clear();
                calendar.SelectedDates.Clear();
                calendar.RaiseSpecialDatesChanged();
                counter = 1;
                _isRangeSelected = false;
                ViewModel.Model.FilterButtonIsVisible = false;
                ViewModel.GetAllDefects();
            }
        }

        /// <summary>
        /// The PickerStatus_SelectedIndexChanged
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void PickerStatus_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Mirrors the vehicle picker: acts only on a real change, reloads at once on Android,
            // and reloads on iOS when the picker loses focus.
            if (ViewModel.Model.SelectedStatusType != (string)PickerTotal.SelectedItem)
            {
                ViewModel.Model.SelectedStatusType = (string)PickerTotal.SelectedItem;
                if (!string.IsNullOrEmpty(ViewModel.Model.SelectedStatusType))
                    if (Device.RuntimePlatform == "Android")
                        DoneBtn_Clicked();
            }
        }

        /// <summary>
        /// The Defect_OnSwipeLeft
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void Defect_OnSwipeLeft(object sender, EventArgs e)
        {
            try
            {
                // Swiping left opens a row only on platforms other than Android; Android opens
                // rows by long press in Handle_LongPressed.
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is SwipeGestureView)
                    {
                        // The row is the gesture view's parent Grid, and it must be bound to a
                        // Defect whose IsDeferAllowed is set; otherwise the swipe does nothing.
                        var parent = ((SwipeGestureView)sender).Parent;
                        var defect = (parent.BindingContext as Defect);
                        if (parent != null && parent is Grid && defect != null && defect.IsDeferAllowed)
                        {
                            var parentGrid = (Grid)parent;
                            // The row's first child slides left by the screen width minus 50 and
                            // the second by the screen width minus 35, over 150 ms; with a width
                            // of 375 that is -325 and -340.
                            parentGrid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                            parentGrid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);
                            // Keeps only one row open: swiping a different row first closes the
                            // last one through Defect_OnSwipeRight. previousSender starts as a
                            // plain object, which is not a SwipeGestureView, so the first swipe
                            // closes nothing.
                            if (previousSender != sender)
                                Defect_OnSwipeRight(previousSender, e);
                            // The master-detail swipe gesture is turned off while a row is open
                            // and turned back on when a row is closed.
                            previousSender = sender;
                            (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handler becomes the generic internal-error alert instead of
                // leaving the event handler.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// The Defect_OnSwipeRight
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void Defect_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                // Two close paths: elsewhere the sender is a SwipeGestureView directly inside the
                // row Grid; on Android it is a LongPressGestureView three levels below the row.
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is SwipeGestureView)
                    {
                        var parent = ((StackLayout)sender).Parent;
                        var defect = (parent.BindingContext as Defect);
                        if (parent != null && parent is Grid && defect != null && defect.IsDeferAllowed)
                        {
                            var grid = (Grid)parent;
                            // Both children return to offset 0, which undoes the slide made when
                            // the row was opened.
                            grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
                        }
                    }
                }
                else
                {
                    if (sender is LongPressGestureView)
                    {
                        // On Android the row Grid is three Parent steps up from the gesture view,
                        // the same path Handle_LongPressed uses to open it.
                        var parent = ((StackLayout)sender).Parent.Parent.Parent;
                        var defect = (parent.BindingContext as Defect);

                        if (parent != null && parent is Grid && defect != null && defect.IsDeferAllowed)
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
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// The Handle_LongPressed
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void Handle_LongPressed(object sender, EventArgs e)
        {
            try
            {
                // On Android a long press toggles a row; the row must be a Grid bound to a Defect
                // whose IsDeferAllowed is set.
                if (Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is LongPressGestureView)
                    {
                        var parent = ((StackLayout)sender).Parent.Parent.Parent;
                        var defect = (parent.BindingContext as Defect);
                        if (parent != null && parent is Grid && defect != null && defect.IsDeferAllowed)
                        {
                            var parentGrid = (Grid)parent;
                            parentGrid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                            parentGrid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);
                            // The first press on a row passes the plain initial object to
                            // Defect_OnSwipeRight, which ignores it, and then records the row. A
                            // second press on the same row sends it the close animation and clears
                            // previousSender, so a third press treats the row as new again. A
                            // press on another row closes the old one.
                            if (previousSender != sender)
                            {
                                Defect_OnSwipeRight(previousSender, e);
                                previousSender = sender;
                            }
                            else
                            {
                                Defect_OnSwipeRight(previousSender, e);
                                previousSender = null;
                            }
                            (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// The DefectChildItem_OnSwipeRight
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void DefectChildItem_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is CustomLabel)
                    {
                        // The label's row Grid is three Parent steps up. Unlike the other
                        // handlers, this one does not check for a Defect or IsDeferAllowed before
                        // closing the row.
                        var parent = ((Label)sender).Parent.Parent.Parent;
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
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// The Defer_Clicked
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void Defer_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The defect comes from the BindingContext two levels above the tapped label or
                // layout, and the open row is closed before the defer popup appears.
                Defect defect = null;
                if (sender is CustomLabel)
                {
                    var childItem = (CustomLabel)sender;
                    if (childItem.Parent != null && childItem.Parent.Parent != null && childItem.Parent.Parent.BindingContext != null && childItem.Parent.Parent.BindingContext is Defect)
                    {
                        defect = childItem.Parent.Parent.BindingContext as Defect;
                        Defect_OnSwipeRight(previousSender, e);
                    }
                }
                else if (sender is CustomStacklayout)
                {
                    var childItem = (CustomStacklayout)sender;
                    if (childItem.Parent != null && childItem.Parent.Parent != null && childItem.Parent.Parent.BindingContext != null && childItem.Parent.Parent.BindingContext is Defect)
                    {
                        defect = childItem.Parent.Parent.BindingContext as Defect;
                        Defect_OnSwipeRight(previousSender, e);
                    }
                }
                // If no Defect is found, selectedDefect keeps its previous value (0 before any
                // defer), and the popup is still shown.
                if (defect != null)
                    selectedDefect = defect.id;
                ViewModel.Model.IsDeferDefectPopUpVisible = true;
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The ScheduleService_Clicked
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void ScheduleService_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The null-conditional chain lets the schedule command run only when the view
                // model and model exist and VehicleNumber is not empty.
                if (!string.IsNullOrEmpty(ViewModel?.Model?.VehicleNumber))
                    ViewModel.ScheduleCommand.Execute();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// The CancelTapGestureRecognizer_OnTapped
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="EventArgs"/></param>
        private void CancelTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Closing the popup defers nothing, and selectedDefect keeps its value until the next
            // defer tap.
            ViewModel.Model.IsDeferDefectPopUpVisible = false;
        }

        /// <summary>
        /// The DeferReasonsListView_OnItemSelected
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/></param>
        /// <param name="e">The e<see cref="SelectedItemChangedEventArgs"/></param>
        private void DeferReasonsListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The defect id stored by Defer_Clicked is sent with the chosen reason's code.
            // Clearing the selection afterwards lets the same reason be tapped again, and the
            // event raised by that clearing has a null item, which this check skips.
            if (e.SelectedItem != null)
            {
                var deferredReason = (DeferredReason)e.SelectedItem;
                ViewModel.DeferDefect(selectedDefect, deferredReason.code);
            }
            deferReasonsListView.SelectedItem = null;
        }
    }
}
