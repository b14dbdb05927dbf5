/*
 * Runs a service-details page that sizes and styles its controls, lets the user pick a service
 * location, and has them choose an appointment date and time slot and then a later pickup date on
 * two calendars. It submits the appointment through the view model. Most handlers read and write
 * flags on ViewModel.Model, which decide which panels the page shows. The page also keeps its own
 * picks in fields, and later handlers test them against DateTime.MinValue or null. Calendar panels
 * slide by translation rather than by navigation. Work-item rows open and close a delete action
 * through paired swipe and long-press handlers that share previousSender and isOpen.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using MvvmCross.Forms.Views;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    [MvvmCross.Forms.Presenters.Attributes.MvxMasterDetailPagePresentationAttribute(MvvmCross.Forms.Presenters.Attributes.MasterDetailPosition.Detail)]
    public partial class ServiceDetails : MvxContentPage<UnitViewModel>
    {
        /// <summary>
        /// Usable width for the sliding panels and buttons, 15 points in from each side; on a
        /// screen 375 wide this is 345.
        /// </summary>
        readonly double layoutWidth = BaseContentPage.screenWidth - 30;
        /// <summary>
        /// Base height for the date and time panels, taken as screen height plus 90; a screen 700
        /// high gives 790, so each panel asks for 395.
        /// </summary>
        readonly double layoutHeight = BaseContentPage.screenHeight + 90;
        public string locationCode;
        /// <summary>
        /// Time slot chosen in the appointment picker, stored with its spaces removed;
        /// SelectDateandTime_Clicked later turns it into HH:mm.
        /// </summary>
        public string selectedTime;
        /// <summary>
        /// Chosen appointment day as dd/MM/yy; it stays null until a calendar day is clicked, and
        /// several handlers test it for null to see whether a date was picked.
        /// </summary>
        public string selectedDate;
        /// <summary>
        /// Stays DateTime.MinValue until the user clicks a day found in AvailableDates, so code
        /// compares it with MinValue to see whether an appointment date exists.
        /// </summary>
        public DateTime appointmentDateTime;
        /// <summary>
        /// Pickup day from the requested calendar; it stays MinValue until
        /// RequestedCalendar_DateClicked accepts a day.
        /// </summary>
        public DateTime requestedDateTime;
        /// <summary>
        /// Gesture view of the row or appointment panel that was opened last, so the next open,
        /// delete or tap can slide it shut first.
        /// </summary>
        private object previousSender;
        /// <summary>
        /// True while a work-item row is slid open to show its delete action.
        /// </summary>
        private bool isOpen;
        public ServiceDetails()
        {
            InitializeComponent();
            // On iOS keeps content inside the safe area so it stays clear of notches and rounded
            // corners.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            NavigationPage.SetHasNavigationBar(this, false);

            //Setting ShallUnderLine to true to show underline for below labels
            PhoneNumber.ShallUnderLine = true;
            Reschedule.ShallUnderLine = true;
            dateTimeEdit.ShallUnderLine = true;
            locationEdit.ShallUnderLine = true;

            // Only the iOS and Android branches adjust the two calendars' month-title bar; any
            // other platform keeps the calendar's default layout.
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

                requestedCalendar.MonthNavigationLayout.Margin = new Thickness(20, 0, 20, 0);
                requestedCalendar.TitleLabel.Margin = new Thickness(0, 6, 0, 0);
                requestedCalendar.TitleLeftArrow.Margin = new Thickness(-25, 6, 0, 0);
                requestedCalendar.TitleRightArrow.Margin = new Thickness(0, 6, -25, 0);
                requestedCalendar.TitleLeftArrow.HorizontalOptions = LayoutOptions.StartAndExpand;
                requestedCalendar.TitleLeftArrow.WidthRequest = 50;
                requestedCalendar.TitleLeftArrow.VerticalOptions = LayoutOptions.FillAndExpand;
                requestedCalendar.TitleRightArrow.WidthRequest = 50;
                requestedCalendar.TitleRightArrow.VerticalOptions = LayoutOptions.FillAndExpand;
                requestedCalendar.TitleRightArrow.HorizontalOptions = LayoutOptions.EndAndExpand;
            }
            else if (Device.RuntimePlatform == "Android")
            {
                // On Android the schedule-appointment strip gets a fixed height and extra bottom
                // padding; iOS keeps whatever layout it already has.
                this.scheduleAppointmentLayout.HeightRequest = 80;
                this.scheduleAppointmentLayout.Padding = new Thickness(5, 0, 5, 15);
                this.scheduleAppointmentLayout.Margin = new Thickness(0, 5, 0, 0);
                calendar.TitleLabel.Margin = new Thickness(0, 5, 0, 0);
                calendar.TitleLeftArrow.Margin = new Thickness(-7, 6, 0, 0);
                calendar.TitleRightArrow.Margin = new Thickness(0, 6, -5, 0);

                requestedCalendar.TitleLabel.Margin = new Thickness(0, 5, 0, 0);
                requestedCalendar.TitleLeftArrow.Margin = new Thickness(-7, 6, 0, 0);
                requestedCalendar.TitleRightArrow.Margin = new Thickness(0, 6, -5, 0);
            }

            // Arrow text is cleared after the images are set, so each month arrow shows only its
            // image.
            calendar.TitleLeftArrow.ImageSource = "previous.png";
            calendar.TitleRightArrow.ImageSource = "next";

            calendar.TitleLeftArrow.Text = string.Empty;
            calendar.TitleRightArrow.Text = string.Empty;

            requestedCalendar.TitleLeftArrow.ImageSource = "previous.png";
            requestedCalendar.TitleRightArrow.ImageSource = "next";

            requestedCalendar.TitleLeftArrow.Text = string.Empty;
            requestedCalendar.TitleRightArrow.Text = string.Empty;

            // Each child the calendar adds passes through CustomizeCalendarView, which restyles
            // its header row of seven labels whenever the calendar adds that row.
            calendar.ChildAdded += (sender, e) => CustomizeCalendarView(sender, e);
            requestedCalendar.ChildAdded += (sender, e) => CustomizeCalendarView(sender, e);

            calendar.MinDate = DateTime.Now.AddHours(Convert.ToDouble(ResourceFile.ServiceMinimumDate)).AddDays(-1);
            calendar.MaxDate = DateTime.Now.AddDays(Convert.ToDouble(ResourceFile.ServiceMaximumDate));
            calendar.TitleLabelVerticalTextAlignment = TextAlignment.Center;
            calendar.TitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            calendar.MonthNavigationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            // The requested calendar gets only a maximum here;
            // SelectTimePicker_SelectedIndexChanged later sets its minimum to the day after the
            // chosen appointment date.
            requestedCalendar.MaxDate = DateTime.Now.AddDays(Convert.ToDouble(ResourceFile.ServiceMaximumDate));
            requestedCalendar.TitleLabelVerticalTextAlignment = TextAlignment.Center;
            requestedCalendar.TitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            requestedCalendar.MonthNavigationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            stackTimeLayout.WidthRequest = layoutWidth;
            stackDateLayout.WidthRequest = layoutWidth;
            // Tall iOS screens get a smaller share of the height. For example, an iOS screen 896
            // high gives layoutHeight 986 and a panel 394.4 high; any Android screen, or an iOS
            // screen of 800 or less, uses half of layoutHeight.
            stackTimeLayout.HeightRequest = BaseContentPage.screenHeight > 800 && Device.RuntimePlatform == "iOS" ? layoutHeight / 2.5 : layoutHeight / 2;
            stackDateLayout.HeightRequest = BaseContentPage.screenHeight > 800 && Device.RuntimePlatform == "iOS" ? layoutHeight / 2.5 : layoutHeight / 2;

            stackRequestedDateLayout.WidthRequest = layoutWidth;
            stackRequestedTimeLayout.WidthRequest = layoutWidth;
            stackRequestedDateLayout.HeightRequest = BaseContentPage.screenHeight > 800 && Device.RuntimePlatform == "iOS" ? layoutHeight / 2.5 : layoutHeight / 2;
            stackRequestedTimeLayout.HeightRequest = BaseContentPage.screenHeight > 800 && Device.RuntimePlatform == "iOS" ? layoutHeight / 2.5 : layoutHeight / 2;

            SelectTimePickerLayout.WidthRequest = layoutWidth - 20;
            SelectRequestedTimePickerLayout.WidthRequest = layoutWidth - 20;

            // Each button takes half the usable width less 50; with layoutWidth 345 that is 122.5,
            // so two buttons side by side fit in one row.
            ChangeDateButtonIOS.WidthRequest = layoutWidth * 0.50 - 50;
            ChangeDateButtonAndroid.WidthRequest = layoutWidth * 0.50 - 50;
            NextButtoniOS.WidthRequest = layoutWidth * 0.50 - 50;
            NextButtonAndroid.WidthRequest = layoutWidth * 0.50 - 50;

            RequestedChangeDateButtonIOS.WidthRequest = layoutWidth * 0.50 - 50;
            RequestedChangeDateButtonAndroid.WidthRequest = layoutWidth * 0.50 - 50;
            RequestedNextButtoniOS.WidthRequest = layoutWidth * 0.50 - 50;
            RequestedNextButtonAndroid.WidthRequest = layoutWidth * 0.50 - 50;

            // Column widths leave room for icons next to the text. Next_Clicked later widens the
            // date-time column from layoutWidth - 140 to layoutWidth - 44 once a time has been
            // chosen.
            vehicleColumnWidth.Width = layoutWidth - 44;
            locationColumnWidth.Width = layoutWidth - 79;
            scheduledDateTimeColumn.Width = layoutWidth - 140;

            // Pressing return in the location search starts a search, and tapping a result applies
            // it as the new service location.
            selectServiceLocation.SearchEntry.Completed += this.SearchEntry_Completed;
            selectServiceLocation.SelectServiceLocationList.ItemTapped += (s, e) => SelectServiceLocationList_ItemTapped(s, e);
            PhoneNumber.Margin = new Thickness(0, 0, 0, 0);
            // Screens at least 850 high get a taller confirmation image.
            if (BaseContentPage.screenHeight >= 850)
            {
                confirmationImage.HeightRequest = 300;
            }
        }


        /// <summary>
        /// Runs once the view model is attached. It loads location details for the vehicle, copies
        /// the saved appointment into the summary labels and connects header taps to view-model
        /// commands, which is why the other handlers can use ViewModel without a null check.
        /// </summary>
        protected override void OnViewModelSet()
        {
            base.OnViewModelSet();
            VehicleInformation vehicleInformation = ViewModel.Model.VehicleInformation;
            // The view model gets this page's Navigation before it loads data, so it can navigate
            // on the page's behalf.
            ViewModel.SetNavigatePage(Navigation);
            ViewModel.GetlocationDetails(vehicleInformation);
            VehicleNumber.Text = ViewModel.Model.VehicleNumber;
            VehicleInfoLabel.Text = ViewModel.Model.VehicleInfo;
            SelectedDate.Text = ViewModel.Model.AppointmentDate;
            SelectedTime.Text = ViewModel.Model.AppointmentTime;
            var deleteTap = new TapGestureRecognizer();
            var backTapGesture = new TapGestureRecognizer();
            // One recognizer serves both the delete image and its surrounding layout, so a tap on
            // either area runs DeleteCommand.
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTap);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTap);
            deleteTap.Command = ViewModel.DeleteCommand;
            // The back arrow is bound to the same DeleteCommand as the delete image, which is also
            // what OnBackButtonPressed runs.
            pageHeader.BackImage.GestureRecognizers.Add(backTapGesture);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backTapGesture);
            backTapGesture.Command = ViewModel.DeleteCommand;
            // The model gets the location picker's map control, so view-model code can work on
            // that map directly.
            this.ViewModel.Model.MyMap = this.selectServiceLocation.ServiceLocationMap;
            ViewModelLocator.AnalyticsService.TrackPageInformation("Service Details");
            // One tap handler is shared by the header label area, the whole page header and the
            // hamburger-menu layout; a tap on any of them closes the add-service, date and
            // requested-date panels.
            var AddServiceContentTap = new TapGestureRecognizer();
            this.pageHeader.HeaderLabelLayout.GestureRecognizers.Add(AddServiceContentTap);
            pageHeader.GestureRecognizers.Add(AddServiceContentTap);
            layoutHamburgerMenu.GestureRecognizers.Add(AddServiceContentTap);
            AddServiceContentTap.Tapped += AddServiceContentTapGestureRecognizer_OnTapped;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Searches service locations for the entered text and fills the result list; the busy
        /// indicator is turned off on every path, including the catch.
        /// </summary>
        private async void SearchEntry_Completed(object sender, EventArgs e)
        {
            try
            {
                // Clearing the old results first keeps a failed or empty search from leaving stale
                // locations on screen.
                this.selectServiceLocation.SelectServiceLocationList.ItemsSource = null;
                ViewModel.Model.ShowBusyIndicator = true;
                if (string.IsNullOrEmpty(this.selectServiceLocation.SearchEntry.Text))
                {
                    // An empty search collapses the search area to the same bounds used after a
                    // location is chosen, and hides the map before the alert appears.
                    ViewModel.Model.SearchEntryLayoutBounds = new Rectangle(0, .01, 1, .4);
                    ViewModel.Model.IsShowMap = false;
                    await DisplayAlert(ResourceFile.AlertHeader, ResourceFile.SearchBoxEmpty, ResourceFile.AlertOkText);
                }
                else
                {
                    // The list is filled only after GetSearchCoordinates finishes, so it shows the
                    // model's GetServiceLocationList for this search, then scrolls to the first
                    // result.
                    await ViewModel.GetSearchCoordinates(this.selectServiceLocation.SearchEntry.Text);
                    this.selectServiceLocation.SelectServiceLocationList.ItemsSource = ViewModel.Model.GetServiceLocationList;
                    this.selectServiceLocation.ServicelocationListScrollToTop(true);
                }

                ViewModel.Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Applies the tapped location, then resets the search area to its collapsed state: no
        /// selection, empty text, no map, no keyboard and no results.
        /// </summary>
        private void SelectServiceLocationList_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // The phone number is given a negative top margin on iOS only, and the margin is reset
            // first so Android keeps zero.
            PhoneNumber.Margin = new Thickness(0, 0, 0, 0);
            var page = this.selectServiceLocation.SelectServiceLocationList.SelectedItem as GeoLocation;
            if (Device.RuntimePlatform == "iOS")
            {
                PhoneNumber.Margin = new Thickness(0, -9, 0, 0);
            }

            ViewModel.ChangeServiceLocationItemSelected(page);
            ViewModel.Model.IsEditServiceLocationVisible = false;
            // Clearing SelectedItem lets the same location be tapped again later and still raise
            // ItemTapped.
            this.selectServiceLocation.SelectServiceLocationList.SelectedItem = null;
            this.selectServiceLocation.SearchEntry.Text = string.Empty;
            ViewModel.Model.IsShowMap = false;
            ViewModel.Model.SearchEntryLayoutBounds = new Rectangle(0, .01, 1, .4);
            this.selectServiceLocation.SearchEntry.Unfocus();
            this.selectServiceLocation.SelectServiceLocationList.ItemsSource = null;
        }

        /// <summary>
        /// Records the chosen appointment slot. A slot shown as 10:00 AM is stored as 10:00AM,
        /// because all spaces are removed.
        /// </summary>
        private void SelectTimePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            selectedTime = Convert.ToString(SelectTimePicker.SelectedItem);
            selectedTime = System.Text.RegularExpressions.Regex.Replace(selectedTime, " ", "");
            ViewModel.Model.SelectedTime = selectedTime;
            // Once an appointment date exists, the requested calendar starts and opens on the
            // following day, so a pickup on or before the appointment day can't be tapped from
            // that calendar.
            if (appointmentDateTime != DateTime.MinValue)
            {
                requestedCalendar.MinDate = appointmentDateTime.AddDays(1);
                requestedCalendar.StartDate = appointmentDateTime.AddDays(1);
            }
        }

        /// <summary>
        /// Appends the chosen pickup time to the pickup message. Calendar_DateClicked and
        /// SelectDateandTime_Clicked later split this message on '-' to read the date back.
        /// </summary>
        private void SelectRequestedTimePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            string time = Convert.ToString(SelectRequestedTimePicker.SelectedItem);
            ViewModel.Model.RequestedDateTimeMessage = "Requested Pickup Date - " + requestedDateTime.ToShortDateString() + " " + time;
        }

        /// <summary>
        /// Handles a click on the appointment calendar. It rejects days after an already chosen
        /// pickup date, accepts only days listed in AvailableDates, loads that day's time slots,
        /// slides the panels to the time picker and then loads the days offered for pickup.
        /// </summary>
        public async void Calendar_DateClicked(object sender, XamForms.Controls.DateTimeEventArgs e)
        {
            DateTime parsedDate;
            // When a pickup date has already been set, the text between the first and second dash
            // is parsed as that date. A clicked day later than it is refused, while the same day
            // passes.
            if (this.ViewModel.Model.RequestedDateTimeMessage.IndexOf('-') > -1)
            {
                if (DateTime.TryParse(this.ViewModel.Model.RequestedDateTimeMessage.Split('-')[1], out parsedDate))
                {
                    if (e.DateTime > Convert.ToDateTime(parsedDate))
                    {
                        await DisplayAlert(ResourceFile.AlertHeader, "Requested pickup date must be after appointment date", ResourceFile.AlertOkText);
                        return;
                    }
                }
            }
            // Both the model and the field are updated before the availability check, so an
            // unavailable day still replaces the stored selected date.
            ViewModel.Model.SelectedDate = e.DateTime.ToString();
            this.selectedDate = e.DateTime.ToString("dd/MM/yy");

            if (ViewModel.Model.AvailableDates != null)
            {
                // Days are matched as dd/MM/yy strings, so the time-of-day part of AvailableDates
                // entries is ignored.
                if (ViewModel.Model.AvailableDates.Any(d => d.Date.ToString("dd/MM/yy") == this.selectedDate))
                {
                    appointmentDateTime = e.DateTime;
                    // The prompt uses month/day/two-digit year with no zero padding. Substring(2)
                    // keeps the last two characters of a four-digit year.
                    var dateYear = appointmentDateTime.Year.ToString();
                    string year = dateYear.Substring(2);
                    var timeMessage = string.Format("{0}/{1}/{2}",
                        appointmentDateTime.Month,
                        appointmentDateTime.Day,
                        year);
                    ViewModel.Model.SelectTimeMessage = string.Format("{0}?", timeMessage);
                    ViewModel.GetAvailableTimeSlots(e.DateTime);
                    NextButtonAndroid.BackgroundColor = Color.FromHex(AppGlobalVariables.buttonNextColor);
                    NextButtoniOS.BackgroundColor = Color.FromHex(AppGlobalVariables.buttonNextColor);
                    // A duration of 0 moves the panels at once rather than animating them. With
                    // screenWidth 375 both panels move to x = -310, and ChangeDate_Clicked moves
                    // them back to 0.
                    await stackDateLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0);
                    await stackTimeLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0);
                    if (this.ViewModel.Model.AvailableTimeSlotesBasedOnDate != null)
                    {
                        // Each slot string is cut at its first dash and trimmed, so a range such
                        // as 9:00 AM - 10:00 AM shows as 9:00 AM in the picker.
                        IEnumerable<string> slots = ViewModel.Model.AvailableTimeSlotesBasedOnDate.Select(o => o.Split('-')[0].Trim());
                        SelectTimePicker.ItemsSource = new ObservableCollection<string>(slots);
                    }

                    // Preselects the model's default slot. The calendar's own selection is then
                    // cleared, and the border width is reset for the next time it is shown.
                    SelectTimePicker.SelectedIndex = this.ViewModel.Model.DefaultTimeSlotIndex;
                    calendar.SelectedDate = null;
                    calendar.SelectedBorderWidth = 3;
                }
                // Runs for any click when AvailableDates is non-null, even if the day didn't
                // match, and refreshes the special days shown on the requested calendar.
                await ViewModel.GetRequestedAvailableDateAndTime(this.ViewModel.Model.LocationNumber);
                requestedCalendar.SpecialDates = ViewModel.Model.RequestedSpecialAvailableDates;
                this.requestedCalendar.TitleLabelLineBreakMode = LineBreakMode.NoWrap;
                requestedCalendar.SelectedBorderWidth = 3;
            }
        }

        /// <summary>
        /// Accepts a pickup day no earlier than the stored appointment day, builds the pickup
        /// message, loads that day's slots and slides the requested panels over to the time picker.
        /// </summary>
        public async void RequestedCalendar_DateClicked(object sender, XamForms.Controls.DateTimeEventArgs e)
        {
            // The model holds SelectedDate as text from DateTime.ToString, so it is parsed back
            // before comparing; a pickup on the same day as the appointment passes.
            if (Convert.ToDateTime(ViewModel.Model.SelectedDate) > e.DateTime)
            {
                await DisplayAlert(ResourceFile.AlertHeader, "Requested pickup date must be after appointment date", ResourceFile.AlertOkText);
                return;
            }
            requestedDateTime = e.DateTime;
            // The message is rebuilt with the date only, so a time chosen earlier is dropped until
            // SelectRequestedTimePicker_SelectedIndexChanged runs again.
            this.ViewModel.Model.RequestedDateTimeMessage = "Requested Pickup Date - " + requestedDateTime.ToShortDateString();
            ViewModel.GetRequestedAvailableTimeSlots(e.DateTime);
            if (this.ViewModel.Model.ReAvailableTimeSlotesBasedOnDate != null)
            {
                SelectRequestedTimePicker.ItemsSource = new ObservableCollection<string>(ViewModel.Model.ReAvailableTimeSlotesBasedOnDate);
            }

            SelectRequestedTimePicker.SelectedIndex = this.ViewModel.Model.DefaultTimeSlotIndex;
            RequestedNextButtonAndroid.BackgroundColor = Color.FromHex(AppGlobalVariables.buttonNextColor);
            RequestedNextButtoniOS.BackgroundColor = Color.FromHex(AppGlobalVariables.buttonNextColor);
            await stackRequestedDateLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0);
            await stackRequestedTimeLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0);

            requestedCalendar.SelectedDate = null;
            requestedCalendar.SelectedBorderWidth = 3;
        }

        /// <summary>
        /// Slides the date and time panels back to their starting position, but only once a date
        /// has been chosen; the catch resets the panels as well.
        /// </summary>
        public void ChangeDate_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (this.selectedDate != null)
                {
                    stackDateLayout.TranslateTo(0, 0, 0);
                    stackTimeLayout.TranslateTo(0, 0, 0);
                }
            }
            catch
            {
                stackDateLayout.TranslateTo(0, 0, 0);
                stackTimeLayout.TranslateTo(0, 0, 0);
            }
        }

        /// <summary>
        /// Same reset for the requested panels, done only after a pickup day has been accepted.
        /// </summary>
        public void RequestedChangeDate_Clicked(object sender, EventArgs e)
        {
            if (this.requestedDateTime != DateTime.MinValue)
            {
                stackRequestedDateLayout.TranslateTo(0, 0, 0);
                stackRequestedTimeLayout.TranslateTo(0, 0, 0);
            }
        }

        /// <summary>
        /// Confirms the chosen date and time. It fills the summary labels, marks the selection as
        /// shown, restores the page sections and closes the date panel; with no slots loaded it
        /// alerts and resets the panels instead.
        /// </summary>
        public void Next_Clicked(object sender, EventArgs e)
        {
            if (this.ViewModel.Model.AvailableTimeSlotesBasedOnDate != null && this.ViewModel.Model.AvailableTimeSlotesBasedOnDate.Count > 0)
            {
                // Acts only while the date panel is open and a date has been clicked; otherwise
                // the click changes nothing.
                if (ViewModel.Model.IsDateandTimelayoutVisible && this.selectedDate != null)
                {
                    var selectedDateandTime = new StringBuilder();
                    // The time label is built as a leading space followed by the time, or a single
                    // space when no time was chosen.
                    selectedDateandTime.Append(" ");
                    selectedDateandTime.Append(!string.IsNullOrEmpty(this.selectedTime) ? this.selectedTime : string.Empty);
                    SelectedDate.Text = appointmentDateTime.ToString("dddd, MMMM dd, yyyy");
                    SelectedTime.Text = selectedDateandTime.ToString();
                    scheduledDateTimeColumn.Width = layoutWidth - 44;
                    // Setting IsShowSelectedDateTime here is what makes the next
                    // SelectDateandTime_Clicked submit the appointment instead of reopening the
                    // calendar.
                    ViewModel.Model.IsShowSelectedDateTime = true;
                    ViewModel.Model.IsEditDatetime = true;
                    stackDateLayout.TranslateTo(0, 0, 0);
                    stackTimeLayout.TranslateTo(0, 0, 0);
                    pencilImage.IsVisible = false;
                    locationEdit.IsVisible = false;
                    pendingWorkItemsHeader.IsVisible = true;
                    layoutHamburgerMenu.IsVisible = true;
                    pageHeader.IsVisible = true;
                    vehicleDetails.IsVisible = true;
                    locationDetails.IsVisible = true;
                    separationLine.IsVisible = true;
                    if (ViewModel.Model.IsShowSelectedDateTime)
                    {
                        ScheduledDatetimeDetails.IsVisible = true;
                    }

                    ServiceDetailsListView.ScrollToTop(true);
                    ViewModel.Model.IsDateandTimelayoutVisible = false;
                }
            }
            else
            {
                // The alert is not awaited, so the panels reset while it is still showing.
                this.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NoTimeSlotsAlertMessage, ResourceFile.AlertOkText);
                stackDateLayout.TranslateTo(0, 0, 0);
                stackTimeLayout.TranslateTo(0, 0, 0);
            }
        }

        /// <summary>
        /// Closes the pickup panel once a pickup day exists, restoring the header and detail
        /// sections the same way Next_Clicked does.
        /// </summary>
        public void RequestedNext_Clicked(object sender, EventArgs e)
        {
            if (ViewModel.Model.IsRequestedDatelayoutVisible && this.requestedDateTime != DateTime.MinValue)
            {
                stackRequestedDateLayout.TranslateTo(0, 0, 0);
                stackRequestedTimeLayout.TranslateTo(0, 0, 0);
                pencilImage.IsVisible = false;
                locationEdit.IsVisible = false;
                pendingWorkItemsHeader.IsVisible = true;
                layoutHamburgerMenu.IsVisible = true;
                pageHeader.IsVisible = true;
                vehicleDetails.IsVisible = true;
                locationDetails.IsVisible = true;
                separationLine.IsVisible = true;
                ServiceDetailsListView.ScrollToTop(true);
                ViewModel.Model.IsRequestedDatelayoutVisible = false;
            }
        }

        /// <summary>
        /// A tap on the drop-down image focuses the time picker, which opens it.
        /// </summary>
        public void ImageDropDown_Tapped(object sender, EventArgs e)
        {
            SelectTimePicker.Focus();
        }

        /// <summary>
        /// Opens the pickup-date panel, but only after an appointment date has been accepted;
        /// before that it shows an alert instead.
        /// </summary>
        public async void SelectRequestedDate_OnTapped(object sender, EventArgs e)
        {
            if (this.appointmentDateTime == DateTime.MinValue)
            {
                await DisplayAlert(ResourceFile.AlertHeader, "Appointment date should be set before requested pickup date", ResourceFile.AlertOkText);
                return;
            }

            ViewModel.Model.IsRequestedDatelayoutVisible = true;
            await stackRequestedDateLayout.TranslateTo(0, 0, 0);
            await stackRequestedTimeLayout.TranslateTo(0, 0, 0);
        }

        /// <summary>
        /// Main scheduling action. It first closes any open row and blocks the master-detail
        /// gesture, then either submits the chosen appointment or opens the date calendar. With no
        /// pending work items it switches to adding a service. The gesture is enabled again on
        /// normal exit and in the catch.
        /// </summary>
        public async void SelectDateandTime_Clicked(object sender, EventArgs e)
        {
            try
            {
                DeleteWorkItems_OnSwipeRight(previousSender, new EventArgs());

                ViewModel.EnableMasterDetailPageGesture(false);

                if (Connectivity.IsConnected)
                {
                    // Scheduling needs at least one pending work item in both the combined result
                    // and the list; otherwise control goes to AddService_OnTapped.
                    if (this.ViewModel.Model.GetPendingWorkItemsAndAvailableDates != null
                    && this.ViewModel.Model.GetPendingWorkItemsAndAvailableDates?.GetPendingWorkItemsResult?.Count > 0
                    && (this.ViewModel.Model.GetPendingWorkItemsList?.Count > 0))
                    {
                        ViewModel.Model.ShowBusyIndicator = true;
                        // Available dates are fetched only before a time has been confirmed; once
                        // IsShowSelectedDateTime is true the earlier data is reused.
                        if (!ViewModel.Model.IsShowSelectedDateTime)
                        {
                            await ViewModel.GetAvailableDateAndTime(ViewModel.Model.VehicleNumber,
                                                                    ViewModel.Model.LocationNumber);
                        }
                        ViewModel.Model.ShowBusyIndicator = false;
                        if (this.ViewModel.Model.GetPendingWorkItemsAndAvailableDates != null &&
                            this.ViewModel.Model.GetPendingWorkItemsAndAvailableDates.AvailableDates?.AvailableDateAndTimings?.Count > 0)
                        {
                            if (ViewModel.Model.IsShowSelectedDateTime)
                            {
                                ViewModel.Model.ShowBusyIndicator = true;
                                // Keeps whatever time appointmentDateTime carries unless a slot
                                // was chosen. For example, a slot parsed as 2:30 in the afternoon
                                // becomes 14:30 and replaces the time of day.
                                var currentDateandTime = Convert.ToDateTime(this.appointmentDateTime);

                                if (!string.IsNullOrEmpty(this.selectedTime))
                                {
                                    var splitTime = DateTime.Parse(this.selectedTime);
                                    this.selectedTime = splitTime.ToString("HH:mm");
                                    currentDateandTime = currentDateandTime.Date.Add(TimeSpan.Parse(this.selectedTime));
                                }

                                // Rebuilt to second precision with DateTimeKind.Unspecified, so
                                // the submitted value carries neither Local nor Utc.
                                currentDateandTime = new DateTime(currentDateandTime.Year, currentDateandTime.Month, currentDateandTime.Day,
                                                                    currentDateandTime.Hour, currentDateandTime.Minute, currentDateandTime.Second,
                                                                    DateTimeKind.Unspecified);

                                ListviewScrollToTop();
                                string requestedDateStr = string.Empty;

                                // The pickup date is the trimmed text after the first dash of the
                                // message. It is passed on only if it parses as a date; otherwise
                                // an empty string is sent.
                                if (this.ViewModel.Model.RequestedDateTimeMessage.IndexOf('-') > -1)
                                {
                                    if (DateTime.TryParse(this.ViewModel.Model.RequestedDateTimeMessage.Split('-')[1].Trim(), out DateTime parsedDate))
                                    {
                                        requestedDateStr = this.ViewModel.Model.RequestedDateTimeMessage.Split('-')[1].Trim();
                                    }
                                }

                                bool isScheduled = false;

                                // A positive AppointmentId means an appointment already exists and
                                // is updated; zero or less creates a new one.
                                if (this.ViewModel.Model.VehicleInformation.AppointmentId > 0)
                                {
                                    isScheduled = await ViewModel.UpdateAppointment(currentDateandTime, requestedDateStr);
                                }
                                else
                                {
                                    isScheduled = await ViewModel.CreateAppointment(currentDateandTime, requestedDateStr);
                                }

                                // On success the schedule strip is hidden and the header is
                                // refreshed from HeaderText; on failure the page stays as it was,
                                // apart from scrolling and turning off the busy indicator.
                                if (isScheduled)
                                {
                                    ViewModel.Model.IsEditDatetime = false;
                                    this.scheduleAppointmentLayout.IsVisible = false;
                                    this.pageHeader.GetheaderDetails(ViewModel.Model.HeaderText);
                                }
                                ListviewScrollToTop();
                                ServiceDetailsListView.ScrollToTop(true);
                                ViewModel.Model.ShowBusyIndicator = false;
                                requestedDateStr = null;
                            }
                            else
                            {
                                // No time has been confirmed yet, so the calendar is loaded with
                                // the available days and the date panel is opened.
                                this.calendar.SpecialDates = ViewModel.Model.SpecialAvailableDates;
                                this.calendar.TitleLabelLineBreakMode = LineBreakMode.NoWrap;
                                calendar.SelectedBorderWidth = 3;

                                ListviewScrollToTop();
                                ServiceDetailsListView.ScrollToTop(true);
                                var etc = this.ViewModel.Model.GetPendingWorkItemsAndAvailableDates;
                                if (etc != null && etc.AvailableDates != null)
                                {
                                    // An ETC value above 24 shows the internal-error alert and
                                    // leaves the date panel closed.
                                    if (etc.AvailableDates.ETC > 24)
                                    {
                                        await DisplayAlert(ResourceFile.AlertHeader, ResourceFile.InternalError, ResourceFile.AlertOkText);
                                    }
                                    else
                                    {
                                        ViewModel.Model.IsDateandTimelayoutVisible = true;
                                        await stackDateLayout.TranslateTo(0, 0, 0);
                                        await stackTimeLayout.TranslateTo(0, 0, 0);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // No available timings: two analytics events are logged, the second
                            // one tagged with the location name, before the alert is shown.
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_Abandon", "Appointment_Abandon_NoAvailability", 1);
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_NoAvailability", "Appointment_NoAvailability_" + ViewModel.Model.LocationName, 1);
                            ViewModel.dialog.Alert(ResourceFile.NoAvailableTimeMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                    }
                    else
                    {
                        AddService_OnTapped(sender, e);
                    }
                }
                else
                {
                    await DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }

                ViewModel.EnableMasterDetailPageGesture(true);
            }
            catch (Exception e1)
            {
                ViewModel.EnableMasterDetailPageGesture(true);
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(e1);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Brings the page back to its normal state before scrolling. If the gray header is
        /// showing, it is hidden and the sections are restored; the scheduled-time summary and the
        /// booking confirmation are shown when their flags are set.
        /// </summary>
        private void ListviewScrollToTop()
        {
            if (grayHeader.IsVisible)
            {
                grayHeader.IsVisible = false;
                pendingWorkItemsHeader.IsVisible = true;
                layoutHamburgerMenu.IsVisible = true;
                pageHeader.IsVisible = true;
                vehicleDetails.IsVisible = true;
                locationDetails.IsVisible = true;
                separationLine.IsVisible = true;
            }
            if (ViewModel.Model.IsShowSelectedDateTime)
            {
                ScheduledDatetimeDetails.IsVisible = true;
            }

            if (ViewModel.Model.IsAppointmentBooked)
            {
                confirmationImage.IsVisible = true;
                confirmationMessageLayout.IsVisible = true;
            }

            ServiceDetailsListView.ScrollToTop(true);
        }

        /// <summary>
        /// On Android, a long press opens or closes a work-item row's delete action. The pressed
        /// view sits three levels below the row Grid, whose first two children slide 180 points
        /// left together over 150 ms.
        /// </summary>
        void Handle_LongPressed(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform.Equals("Android"))
                {
                    LongPressGestureView box = sender as LongPressGestureView;
                    if (box != null)
                    {
                        var box1 = box.Parent.Parent.Parent;
                        GetPendingWorkItemsResult item = box1.BindingContext as GetPendingWorkItemsResult;
                        if (!ViewModel.Model.IsAppointment)
                        {
                            // Opens the row only when no row is open, the item is not a required
                            // service, and no appointment exists or is booked; the drawer gesture
                            // stays off while the row is open.
                            if (box1 != null && box1 is Grid && !isOpen && item != null && !item.HasRequiredService && !ViewModel.Model.IsAppointmentBooked)
                            {
                                var grid = (Grid)box1;
                                grid.Children[0].TranslateTo(-180, 0, 150, Easing.SinOut);
                                grid.Children[1].TranslateTo(-180, 0, 150, Easing.SinIn);
                                isOpen = true;
                                previousSender = sender;
                                ((Application.Current.MainPage as MasterDetailPage).IsGestureEnabled) = false;
                            }
                            else if (isOpen && !item.HasRequiredService && !ViewModel.Model.IsAppointmentBooked && !ViewModel.Model.IsAppointment)
                            {
                                // With a row already open, it is closed first. A press on a
                                // different row then opens that row, while a press on the same row
                                // leaves it closed, so long presses toggle.
                                DeleteWorkItems_OnSwipeRight(previousSender, e);
                                if (!IsEqualSendersFromList(previousSender, sender))
                                {
                                    var grid = (Grid)box1;
                                    grid.Children[0].TranslateTo(-180, 0, 150, Easing.SinOut);
                                    grid.Children[1].TranslateTo(-180, 0, 150, Easing.SinIn);
                                    isOpen = true;
                                }
                                previousSender = sender;
                            }
                        }
                    }
                }
            }
            catch
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Opens a row when the swipe view's direct parent is the row Grid, under the same item
        /// rules as a long press. A previously opened row is closed only when it belongs to a
        /// different row.
        /// </summary>
        private void DeleteWorkItems_OnSwipeLeft(object sender, EventArgs e)
        {
            try
            {
                if (!ViewModel.Model.IsAppointment)
                {
                    if (sender is SwipeGestureView && !ViewModel.Model.IsAppointmentBooked)
                    {
                        var box = ((SwipeGestureView)(sender)).Parent;
                        GetPendingWorkItemsResult item = box.BindingContext as GetPendingWorkItemsResult;
                        if (box != null && box is Grid && item != null && !item.HasRequiredService)
                        {
                            var grid = (Grid)box;
                            grid.Children[0].TranslateTo(-180, 0, 150, Easing.SinOut);
                            grid.Children[1].TranslateTo(-180, 0, 150, Easing.SinIn);
                            if (!IsEqualSendersFromList(previousSender, sender))
                                DeleteWorkItems_OnSwipeRight(previousSender, e);
                            previousSender = sender;
                            isOpen = true;
                        }
                    }
                }
            }
            catch
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Slides a row back to its closed position. A swipe view's parent Grid is reset; on
        /// Android the sender is also read as a long-press view whose row Grid sits three levels
        /// up. A null sender returns at once, and any exception in either step is ignored.
        /// </summary>
        private void DeleteWorkItems_OnSwipeRight(object sender, EventArgs e)
        {
            if (sender == null)
                return;
            SwipeGestureView box;
            Element box1;
            Grid grid = null;
            try
            {
                box = sender as SwipeGestureView;
                if (box != null)
                {
                    box1 = box.Parent;

                    if (box1 != null && (grid = box1 as Grid) != null)
                    {
                        grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                        grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                        isOpen = false;
                    }
                }

                if (Device.RuntimePlatform.Equals("Android"))
                {
                    var box2 = ((LongPressGestureView)(sender)).Parent.Parent.Parent;
                    if (box2 != null && box2 is Grid)
                    {
                        var grid1 = (Grid)box2;
                        grid1.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                        grid1.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                        isOpen = false;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Finds the work item bound two levels above the tapped label or stack layout. After the
        /// user confirms, it closes the open row and asks the view model to delete the item;
        /// cancelling leaves everything unchanged.
        /// </summary>
        private async void RemoveworkItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                GetPendingWorkItemsResult selectedWorkItem = null;
                if (sender is CustomLabel)
                {
                    CustomLabel customLabel = (CustomLabel)sender;
                    if (customLabel.Parent != null && customLabel.Parent.Parent != null && customLabel.Parent.Parent.BindingContext != null
                           && customLabel.Parent.Parent.BindingContext is GetPendingWorkItemsResult)
                    {
                        selectedWorkItem = customLabel.Parent.Parent.BindingContext as GetPendingWorkItemsResult;
                    }
                }
                else if (sender is CustomStacklayout)
                {
                    CustomStacklayout customStack = (CustomStacklayout)sender;
                    if (customStack.Parent != null && customStack.Parent.Parent != null && customStack.Parent.Parent.BindingContext != null
                         && customStack.Parent.Parent.BindingContext is GetPendingWorkItemsResult)
                    {
                        selectedWorkItem = customStack.Parent.Parent.BindingContext as GetPendingWorkItemsResult;
                    }
                }

                if (selectedWorkItem != null)
                {
                    bool isConfirm = await ViewModel.dialog.Alert(ResourceFile.AlertHeader, ResourceFile.DeleteWorkItemConfirmMessage,
                                                                  ResourceFile.OkText, ResourceFile.CancelTextAlert);
                    if (isConfirm)
                    {
                        DeleteWorkItems_OnSwipeRight(previousSender, e);
                        ViewModel.DeleteWorkItem(selectedWorkItem);
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Closes a row from its delete action. A label sits two levels below the row Grid, a stack
        /// layout one level; either one resets the Grid's first two children.
        /// </summary>
        private void SwipeView_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (sender is CustomLabel)
                {
                    var box = ((CustomLabel)sender).Parent.Parent;
                    if (box != null && box is Grid)
                    {
                        var grid = (Grid)box;
                        grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                        grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                        isOpen = false;
                    }
                }
                if (sender is CustomStacklayout)
                {
                    var box = ((CustomStacklayout)(sender)).Parent;
                    if (box != null && box is Grid)
                    {
                        var grid = (Grid)box;
                        grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                        grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                        isOpen = false;
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// On platforms other than Android, a left swipe reveals the cancel action of a
        /// reschedulable appointment that has not been scanned. A different previously opened panel
        /// is closed first, and the drawer gesture is turned off.
        /// </summary>
        private void Serviceappointment_OnSwipeLeft(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Model.IsRescheduleAppointment && !ViewModel.Model.IsScanned
                    && !Device.RuntimePlatform.Equals("Android"))
                {
                    if (previousSender != sender)
                        Serviceappointment_OnSwipeRight(previousSender, e);
                    previousSender = sender;
                    ScheduledDatetimeDetails.TranslateTo(-180, 0, 150, Easing.SinOut);
                    CancelAppointmentLayout.TranslateTo(-180, 0, 150, Easing.SinIn);
                    ((Application.Current.MainPage as MasterDetailPage).IsGestureEnabled) = false;
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Closes the appointment's cancel action. Outside Android it resets the appointment
        /// panels. On Android it resets the sender's row Grid, and re-enables the drawer gesture,
        /// when the sender's parent is a Grid. When the parent is not a Grid, it resets the
        /// appointment panels.
        /// </summary>
        private void Serviceappointment_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (ViewModel.Model.IsRescheduleAppointment)
                    {
                        CancelAppointmentLayout.TranslateTo(0, 0, 150, Easing.SinOut);
                        ScheduledDatetimeDetails.TranslateTo(0, 0, 150, Easing.SinIn);
                    }
                }
                else
                {
                    var close = true;
                    if (sender is SwipeGestureView || sender is LongPressGestureView)
                    {
                        // The cast treats both gesture view types as a StackLayout; if that cast
                        // fails, the catch shows the internal-error alert.
                        var box = ((StackLayout)sender).Parent;
                        if (box != null && box is Grid)
                        {
                            var grid = (Grid)box;
                            grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            isOpen = false;

                            if (Device.RuntimePlatform.Equals("Android"))
                            {
                                ((Application.Current.MainPage as MasterDetailPage).IsGestureEnabled) = true;
                            }
                            close = false;
                        }

                        if (close)
                        {
                            CancelAppointmentLayout.TranslateTo(0, 0, 150, Easing.SinOut);
                            ScheduledDatetimeDetails.TranslateTo(0, 0, 150, Easing.SinIn);
                        }
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Closes the cancel action with a right swipe on it and lets the drawer gesture work
        /// again.
        /// </summary>
        private void ServiceappointmentCancelItem_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Model.IsRescheduleAppointment)
                {
                    CancelAppointmentLayout.TranslateTo(0, 0, 150, Easing.SinOut);
                    ScheduledDatetimeDetails.TranslateTo(0, 0, 150, Easing.SinIn);
                    ((Application.Current.MainPage as MasterDetailPage).IsGestureEnabled) = true;
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Cancels the appointment through the view model, then slides the panels closed and
        /// enables the drawer gesture again; it does nothing unless the appointment can be
        /// rescheduled.
        /// </summary>
        private void CancelItem_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (ViewModel.Model.IsRescheduleAppointment)
                {
                    ViewModel.OnCancelAppointment();
                    CancelAppointmentLayout.TranslateTo(0, 0, 150, Easing.SinOut);
                    ScheduledDatetimeDetails.TranslateTo(0, 0, 150, Easing.SinIn);
                    ((Application.Current.MainPage as MasterDetailPage).IsGestureEnabled) = true;
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Reopens the date calendar to change a confirmed date, but only when special dates have
        /// already been loaded; otherwise the tap is ignored.
        /// </summary>
        private void EditDateTime_Clicked(object sender, EventArgs e)
        {
            if (ViewModel.Model.SpecialAvailableDates != null && ViewModel.Model.SpecialAvailableDates.Count != 0)
            {
                this.calendar.SpecialDates = ViewModel.Model.SpecialAvailableDates;
                calendar.SelectedBorderWidth = 3;
                ListviewScrollToTop();
                ServiceDetailsListView.ScrollToTop(true);
                stackDateLayout.TranslateTo(0, 0, 0);
                stackTimeLayout.TranslateTo(0, 0, 0);
                ViewModel.Model.IsDateandTimelayoutVisible = true;
            }
        }

        /// <summary>
        /// Closes any open appointment panel before the reschedule command runs.
        /// </summary>
        private void Reschedule_Tapped(object sender, EventArgs e)
        {
            Serviceappointment_OnSwipeRight(previousSender, new EventArgs());
            ViewModel.RescheduleButtonCommand.Execute(true);
        }

        /// <summary>
        /// Starts location editing, then closes any work-item row that was left open.
        /// </summary>
        private void EditServiceLocation_Tapped(object sender, EventArgs e)
        {
            ViewModel.EditServiceLocationCommand.Execute(true);
            DeleteWorkItems_OnSwipeRight(previousSender, e);
        }

        /// <summary>
        /// Restyles the calendar header each time the calendar adds a child. It walks the child
        /// path Children[1], then Children[0], then Children[0], down to a Grid, which gets padding
        /// and a background color. If the Grid holds exactly seven labels, each three-character
        /// label is cut to its first character, so Wed becomes W. Every step casts directly, so a
        /// child of another type throws.
        /// </summary>
        public void CustomizeCalendarView(object sender, ElementEventArgs e)
        {
            StackLayout content = (StackLayout)e.Element;
            if (content != null && content.Children != null)
            {
                if (content.Children.Count() > 1)
                {
                    StackLayout nextContent = (StackLayout)content.Children[1];
                    if (nextContent != null && nextContent.Children != null)
                    {
                        if (content.Children.Count() > 0)
                        {
                            StackLayout contents = (StackLayout)nextContent.Children[0];
                            if (contents != null && contents.Children != null)
                            {
                                if (content.Children.Count() > 0)
                                {
                                    Grid grid = (Grid)contents.Children[0];

                                    if (grid != null)
                                    {
                                        grid.Padding = new Thickness(0, 10, 0, 5);
                                        grid.BackgroundColor = Color.FromHex("#F3F3F3");
                                        if (grid.Children.Count == 7)
                                        {
                                            for (int i = 0; i < 7; i++)
                                            {
                                                Label newLabel = (Label)grid.Children[i];
                                                if (Device.RuntimePlatform == "iOS")
                                                {
                                                    newLabel.Margin = new Thickness(0, -5, 0, 0);
                                                }
                                                newLabel.FontAttributes = FontAttributes.Bold;
                                                if (newLabel != null)
                                                    newLabel.Text = newLabel.Text.Length == 3 ? newLabel.Text.Substring(0, 1) : newLabel.Text;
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
        /// Returning true marks the hardware back press as handled, so the page is not popped by
        /// default; DeleteCommand runs instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }

        /// <summary>
        /// Switches to adding a service. It loads the areas and their nodes while blocking the
        /// drawer gesture, then preselects the first node. With no nodes it uses a single N/A node
        /// with id 0, so SelectedArea is never left empty. It then shows the add-service layout and
        /// starts its questionnaire with this page's view model.
        /// </summary>
        protected async void AddService_OnTapped(object sender, EventArgs e)
        {
            ViewModel.EnableMasterDetailPageGesture(false);
            DeleteWorkItems_OnSwipeRight(previousSender, e);
            ViewModel.Model.ShowBusyIndicator = true;
            ViewModel.Model.Areas = await ViewModel.GetAreas();
            ViewModel.GetAreaNodes();
            ViewModel.Model.ShowBusyIndicator = false;
            ViewModel.EnableMasterDetailPageGesture(true);
            if (ViewModel.Model.AreaNodes?.Count > 0)
                ViewModel.Model.SelectedArea = ViewModel.Model.AreaNodes.ElementAt(0);
            else
            {
                WorkRequest defaultnode = new WorkRequest { id = 0, name = ResourceFile.NAText };
                ViewModel.Model.AreaNodes = new ObservableCollection<WorkRequest> { defaultnode };
                ViewModel.Model.SelectedArea = ViewModel.Model.AreaNodes.ElementAt(0);
            }

            ViewModel.Model.HeaderText = ResourceFile.AddAServicePageHeader;
            ListviewScrollToTop();
            ViewModel.Model.IsAddServiceLayoutVisible = true;
            this.AddServiceview.ViewModel = ViewModel;
            this.AddServiceview.StartQuestionnaire();
        }

        /// <summary>
        /// A tap outside the date panel closes it along with the add-service layout.
        /// </summary>
        private void DateTimeContentTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel.Model.IsDateandTimelayoutVisible = false;
            ViewModel.Model.IsAddServiceLayoutVisible = false;
        }

        /// <summary>
        /// A tap outside the pickup panel closes it along with the add-service layout.
        /// </summary>
        private void DateRequestedTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel.Model.IsRequestedDatelayoutVisible = false;
            ViewModel.Model.IsAddServiceLayoutVisible = false;
        }

        private void StackLayoutTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            return;
        }

        /// <summary>
        /// Closes all three overlay panels and restores the normal page header text.
        /// </summary>
        private void AddServiceContentTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel.Model.IsAddServiceLayoutVisible = false;
            ViewModel.Model.IsDateandTimelayoutVisible = false;
            ViewModel.Model.IsRequestedDatelayoutVisible = false;
            ViewModel.Model.HeaderText = ResourceFile.ServiceDetailsText;
        }

        /// <summary>
        /// Checks whether two gesture views belong to the same row Grid. A swipe view's row is its
        /// parent, and any other view's row is three levels up. A null previous sender is replaced
        /// by the current one, so it always counts as the same row, and callers then skip closing
        /// anything.
        /// </summary>
        public bool IsEqualSendersFromList(object previousSender, object currentSender)
        {
            if (previousSender == null)
                previousSender = currentSender;

            Element box1;
            if (previousSender is SwipeGestureView)
                box1 = ((SwipeGestureView)(previousSender)).Parent;
            else
                box1 = ((View)(previousSender)).Parent.Parent.Parent;

            Element box2;
            if (currentSender is LongPressGestureView)
                box2 = ((LongPressGestureView)(currentSender)).Parent.Parent.Parent;
            else
                box2 = ((View)(currentSender)).Parent;

            if (box1 == box2)
                return true;
            else
                return false;
        }

        /// <summary>
        /// On Android, a long press on the vertical dots slides a reschedulable appointment's
        /// panels left. It then passes previousSender to Serviceappointment_OnSwipeRight. A second
        /// press on the same dots clears previousSender, so the next press starts fresh. The drawer
        /// gesture is turned back on either way.
        /// </summary>
        void VerticalDots_LongPressed(object sender, EventArgs e)
        {
            try
            {
                if (Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is LongPressGestureView)
                    {
                        if (ViewModel.Model.IsRescheduleAppointment)
                        {
                            ScheduledDatetimeDetails.TranslateTo(-180, 0, 150, Easing.SinOut);
                            CancelAppointmentLayout.TranslateTo(-180, 0, 150, Easing.SinIn);

                            if (previousSender != sender)
                            {
                                Serviceappointment_OnSwipeRight(previousSender, e);
                                previousSender = sender;
                            }
                            else
                            {
                                Serviceappointment_OnSwipeRight(previousSender, e);
                                previousSender = null;
                            }
                            ((Application.Current.MainPage as MasterDetailPage).IsGestureEnabled) = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
    }
}
