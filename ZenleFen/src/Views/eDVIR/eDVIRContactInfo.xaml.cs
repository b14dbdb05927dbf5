/*
 * Collects a driver's contact details and lets them pick a pickup date and time from a calendar
 * and a time picker. The constructor styles the header, entries and calendar and sizes the date
 * and time panels, and OnViewModelSet then wires entry events and header taps to the view model.
 * Tapping the date selector loads available dates and shows the date panel. Clicking a date fills
 * the time picker, and Next combines the `dateTime` and `selectedTime` fields into the model's
 * PickupDate. Those two fields carry the choice from the calendar and picker handlers to
 * RequestedNext_Clicked, so a date and a time must be chosen before Next.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using XamForms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views.eDVIR
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    public partial class eDVIRContactInfo : MvxContentPage<eDVIRContactInfoViewModel>
    {
        /// <summary>
        /// Both static fields copy the base page's screen size once, when the type is initialized,
        /// and do not follow later changes to it.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;
        public static int ScreenHeight = BaseContentPage.screenHeight;
        /// <summary>
        /// The picker's chosen item with its spaces removed, for example "9:00 AM" becomes
        /// "9:00AM". RequestedNext_Clicked reads it.
        /// </summary>
        public string selectedTime;
        /// <summary>
        /// Set only when a date is clicked while AvailableDates is non-null. Until then it holds
        /// default(DateTime), which RequestedNext_Clicked formats as 01/01/0001.
        /// </summary>
        public DateTime dateTime;
        /// <summary>
        /// One recognizer is shared by four header elements so that they all run the same command,
        /// which is assigned in OnViewModelSet.
        /// </summary>
        TapGestureRecognizer deleteTapped = new TapGestureRecognizer();
        /// <summary>
        /// Panel width is the screen width less 30. For a 375-wide screen this gives 345.
        /// </summary>
        double layoutWidth = BaseContentPage.screenWidth - 30;
        /// <summary>
        /// Base height for the date and time panels, which the constructor divides by 2 or 2.5.
        /// </summary>
        double layoutHeight = BaseContentPage.screenHeight + 90;

        public eDVIRContactInfo()
        {
            // Must run first, because the XAML-named elements used below are created here.
            InitializeComponent();
            On<iOS>().SetUseSafeArea(true);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
            pageHeader.GetheaderDetails(ResourceFile.ContactInfo);
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteTapped);
            pageHeader.BackImage.GestureRecognizers.Add(deleteTapped);
            EditText.ShallUnderLine = true;
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            // The page name reported to analytics is chosen by precedence: check-in first, then
            // kiosk mode, otherwise eDVIR.
            if (App.CheckInLocation.ShouldCheckin)
            {
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Checkin Contact Info");

            }
            else if (App.AppInspectionMode == InspectionMode.Kiosk)
            {
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Kiosk Contact Info");

            }
            else
            {
                ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Contact Info");

            }
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            pageHeader.BackImage.IsVisible = false;

            // The return key chains focus through the entries: first name, then last name, then
            // phone, then email. Email has no Completed handler, so the chain ends there.
            entryUserFirstName.Keyboard = Keyboard.Chat;
            entryUserLastName.Keyboard = Keyboard.Chat;
            entryUserPhoneNumber.Keyboard = Keyboard.Telephone;
            entryUserPhoneNumber.IsPhoneNumber = true;
            entryUserEmail.Keyboard = Keyboard.Email;
            entryUserEmail.IsEmail = true;
            entryUserFirstName.Completed += EntryUserFirstName_Completed;
            entryUserLastName.Completed += EntryUserLastName_Completed;
            entryUserPhoneNumber.Completed += EntryPhoneNumber_Completed;

            // Platform-specific margins for the calendar's month header. On iOS each arrow is also
            // widened to 50 and expands toward its own edge.
            if (Device.RuntimePlatform == "iOS")
            {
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
                requestedCalendar.TitleLabel.Margin = new Thickness(0, 5, 0, 0);
                requestedCalendar.TitleLeftArrow.Margin = new Thickness(-7, 6, 0, 0);
                requestedCalendar.TitleRightArrow.Margin = new Thickness(0, 6, -5, 0);
            }

            requestedCalendar.TitleLeftArrow.ImageSource = "previous.png";
            requestedCalendar.TitleRightArrow.ImageSource = "next";
            requestedCalendar.TitleLeftArrow.Text = string.Empty;
            requestedCalendar.TitleRightArrow.Text = string.Empty;
            // Every date starts disabled. SelectRequestedDate_OnTapped later supplies SpecialDates
            // from the model.
            requestedCalendar.DisableAllDates = true;
            requestedCalendar.TitleLabelVerticalTextAlignment = TextAlignment.Center;
            requestedCalendar.TitleLabel.HorizontalOptions = LayoutOptions.CenterAndExpand;
            requestedCalendar.MonthNavigationLayout.HorizontalOptions = LayoutOptions.FillAndExpand;
            requestedCalendar.TitleLabelLineBreakMode = LineBreakMode.NoWrap;
            requestedCalendar.SelectedBorderWidth = 3;
            // Each child the calendar adds is passed to CustomizeCalendarView, which restyles the
            // weekday header row.
            requestedCalendar.ChildAdded += (object sender, ElementEventArgs e) =>
            {
                CustomizeCalendarView(sender, e);
            };
            stackRequestedDateLayout.WidthRequest = layoutWidth;
            stackRequestedTimeLayout.WidthRequest = layoutWidth;
            // On iOS screens taller than 800 the panel uses layoutHeight / 2.5, otherwise / 2. For
            // a height of 812 this gives 902 / 2.5 = 360.8 on iOS and 451 on Android.
            stackRequestedDateLayout.HeightRequest = BaseContentPage.screenHeight > 800 && Device.RuntimePlatform == "iOS" ? layoutHeight / 2.5 : layoutHeight / 2;
            stackRequestedTimeLayout.HeightRequest = BaseContentPage.screenHeight > 800 && Device.RuntimePlatform == "iOS" ? layoutHeight / 2.5 : layoutHeight / 2;
            SelectRequestedTimePickerLayout.WidthRequest = layoutWidth - 20;
            // Each button is half the panel width less 50. With layoutWidth 345 that is 122.5.
            RequestedChangeDateButtonIOS.WidthRequest = layoutWidth * .5 - 50;
            RequestedChangeDateButtonAndroid.WidthRequest = layoutWidth * .5 - 50;
            RequestedNextButtoniOS.WidthRequest = layoutWidth * .5 - 50;
            RequestedNextButtonAndroid.WidthRequest = layoutWidth * .5 - 50;

        }

        void EntryUserFirstName_Completed(object sender, EventArgs e)
        {
            entryUserLastName.Focus();
        }

        void EntryUserLastName_Completed(object sender, EventArgs e)
        {
            entryUserPhoneNumber.Focus();
        }

        void EntryPhoneNumber_Completed(object sender, EventArgs e)
        {
            entryUserEmail.Focus();
        }

        /// <summary>
        /// Runs once the view model exists. In the constructor ViewModel is not yet available, so
        /// every binding to it is made here.
        /// </summary>
        protected override void OnViewModelSet()
        {
            deleteTapped.Command = ViewModel.DeleteCommand;
            ViewModel.SetNavigatePage(Navigation);
            // Hands the model a direct reference to the first-name entry control.
            ViewModel.Model.EntryFirstName = entryUserFirstName;
            ///Update userfirst name Label
            entryUserFirstName.TextChanged += ViewModel.UserFirstNameTextChanged;
            ///Update userlast name Label
            entryUserLastName.TextChanged += ViewModel.UserLastNameTextChanged;
            ///Update userphone number Label
            entryUserPhoneNumber.TextChanged += ViewModel.UserPhoneNumberTextChanged;
            entryUserPhoneNumber.Focused += ViewModel.UserPhoneNumberFocused;
            entryUserPhoneNumber.Unfocused += ViewModel.UserPhoneNumberUnfocused;
            ///Update useremail
            entryUserEmail.TextChanged += ViewModel.UserEmailTextChanged;
            entryUserEmail.Unfocused += ViewModel.UserEmailUnfocused;
            entryUserEmail.Focused += ViewModel.UserEmailFocused;

        }

        /// <summary>
        /// Returning true consumes the hardware back press, so back only hides the date panel and
        /// the page stays.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.Model.IsRequestedDatelayoutVisible = false;
            return true;
        }

        /// <summary>  
        /// Method is triggred when the page is about to appear.  
        /// <summary>
        protected override void OnAppearing()
        {
            // Coordinates left in App by another screen are applied once and then reset to 0, so a
            // later appearance does not reapply them. A value of exactly 0 on either axis counts
            // as no pending location.
            if (App.EditLocationLatitudes != 0 && App.EditLocationLongtudes != 0)
            {
                ViewModel.Model.Latitude = App.EditLocationLatitudes;
                ViewModel.Model.Longitude = App.EditLocationLongtudes;
                App.EditLocationLongtudes = App.EditLocationLatitudes = 0;
            }
            base.OnAppearing();
        }

        ///<summary>  
        /// Method is to certify the inpection.  
        /// <summary>
        void SubmitRequest_OnClicked(object sender, EventArgs e)
        {
            // Every submit goes through the view model's certify command with the argument true.
            ViewModel.CertifyInspectionCommand.Execute (true);
        }

        ///<summary>  
        /// Method is to store the time selected for the request.  
        /// <summary>
        void SelectRequestedTimePicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With nothing selected, Convert.ToString gives an empty string. RequestedNext_Clicked
            // then treats this as no time chosen.
            selectedTime = Convert.ToString(SelectRequestedTimePicker.SelectedItem)?.Replace(" ", "");
        }

        ///<summary>  
        /// Method is to focus on to the select time to provide on ios.  
        /// <summary>
        public void ImageDropDown_Tapped(object sender, EventArgs e)
        {
            // Focusing the picker opens its selection list, so tapping the drop-down image acts
            // like tapping the picker.
            SelectRequestedTimePicker.Focus();
        }

        ///<summary>  
        /// Method is to move to previous layout.  
        /// <summary>
        public async void RequestedChangeDate_Clicked(object sender, EventArgs e)
        {
            // A duration of 0 snaps both panels back to their origin instantly rather than
            // animating.
            await stackRequestedDateLayout.TranslateTo(0, 0, 0, Easing.Linear);
            await stackRequestedTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);
        }

        ///<summary>  
        /// Method is to move to previous layout on tapping.  
        /// <summary>
        private void DateRequestedTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel.Model.IsRequestedDatelayoutVisible = false;
        }

        ///<summary>  
        /// Method is to pick the date for the request.  
        /// <summary>
        public async void RequestedCalendar_DateClicked(object sender, DateTimeEventArgs e)
        {
            // A short date in the current culture for display. RequestedNext_Clicked overwrites it
            // with an invariant MM/dd/yyyy string.
            ViewModel.Model.SelectedDate = string.Format("{0:d}", e.DateTime);
            // A null AvailableDates means no dates were loaded, so the click is ignored and
            // `dateTime` keeps its previous value.
            if (ViewModel.Model.AvailableDates != null)
            {
                dateTime = e.DateTime;
                RequestedNextButtonAndroid.BackgroundColor = Color.FromHex (AppGlobalVariables.buttonNextColor);
                RequestedNextButtoniOS.BackgroundColor = Color.FromHex (AppGlobalVariables.buttonNextColor);
                // Both panels shift left together by the screen width less 65, with no animation.
                // For width 375 this is -310.
                await this.stackRequestedDateLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
                await this.stackRequestedTimeLayout.TranslateTo(-(BaseContentPage.screenWidth - 65), 0, 0, Easing.Linear);
                // If the model has no slots at all, `times` stays this empty list and the picker
                // is enabled with nothing in it. If slots exist but none fall on the clicked day,
                // FirstOrDefault yields null and the else branch disables the picker.
                List<string> times = new List<string>();
                if (ViewModel.Model.AvailableTimeSlots.Any())
                {
                    // Matches on the calendar date only, ignoring time of day, and lists the start
                    // of each slot on that day.
                    times = ViewModel.Model.AvailableTimeSlots.FirstOrDefault(a => a.date.Date == e.DateTime.Date)?.timeSlots.Select(t => t.start).ToList();
                }
                if(times != null)
                {
                    SelectRequestedTimePicker.ItemsSource = new System.Collections.ObjectModel.ObservableCollection<string>(times);
                    SelectRequestedTimePicker.IsEnabled = true;
                    SelectRequestedTimePicker.Title = "";
                }
                else
                {
                    SelectRequestedTimePicker.ItemsSource = null;
                    SelectRequestedTimePicker.Title = "No Time Slots Available";
                    SelectRequestedTimePicker.IsEnabled = false;
                }
                // Preselects the first listed slot.
                SelectRequestedTimePicker.SelectedIndex = 0;
                // Clears the calendar's own selection once the date has been copied into
                // `dateTime`.
                requestedCalendar.SelectedDate = null;
                requestedCalendar.SelectedBorderWidth = 3;
            }
        }

        ///<summary>  
        /// Method is to update the selected checkin date and time and set a valid pickup request available dates.  
        /// <summary>
        public async void RequestedNext_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Formatting with MM/dd/yyyy and the invariant culture keeps the month first, so
                // the invariant parse below reads the same order. For 14 June 2024 the string is
                // "06/14/2024".
                ViewModel.Model.SelectedDate = dateTime.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
                ViewModel.Model.SelectedTime = selectedTime;
                // A pickup date is set only when both parts are present. Otherwise any earlier
                // pickup choice is cleared along with the driver-waiting answer.
                if (!string.IsNullOrWhiteSpace(ViewModel.Model.SelectedDate) && !string.IsNullOrWhiteSpace(ViewModel.Model.SelectedTime))
                {
                    ViewModel.Model.IsPickupDateSelected = true;
                    // Joins date and time, for example "06/14/2024" and "9:00AM", and parses them
                    // with the invariant culture; a string that does not parse throws and is caught
                    // below as an internal error.
                    ViewModel.Model.PickupDate = Convert.ToDateTime(ViewModel.Model.SelectedDate + " " + ViewModel.Model.SelectedTime, CultureInfo.InvariantCulture);
                    // Choosing a pickup date marks the driver-waiting question as answered, with
                    // the No option selected.
                    ViewModel.Model.IsDriverWaitingAnswered = true;
                    ViewModel.Model.NoDriverWaitingButtonSelected = "RadioSelected.png";
                    ViewModel.Model.YesDriverWaitingButtonSelected = "RadioUnselected.png";
                }
                else
                {
                    ViewModel.Model.PickupDate = null;
                    ViewModel.Model.IsPickupDateSelected = false;
                    ViewModel.Model.IsDriverWaitingAnswered = false;
                    ViewModel.Model.NoDriverWaitingButtonSelected = "RadioUnselected.png";
                    ViewModel.Model.YesDriverWaitingButtonSelected = "RadioUnselected.png";
                }
                // The draft strings are cleared whichever branch ran, so the next visit to the
                // picker starts empty.
                ViewModel.Model.SelectedDate = string.Empty;
                ViewModel.Model.SelectedTime = string.Empty;
                // Panels reset and header and menu are restored only while the date panel is
                // showing.
                if (ViewModel.Model.IsRequestedDatelayoutVisible)
                {
                    await stackRequestedDateLayout.TranslateTo(0, 0, 0, Easing.Linear);
                    await stackRequestedTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);
                    layoutHamburgerMenu.IsVisible = true;
                    pageHeader.IsVisible = true;
                    ViewModel.Model.IsRequestedDatelayoutVisible = false;
                }
            }
            catch (Exception)
            {
                // Any failure, including a date and time string that does not parse, ends in a
                // generic alert. Unlike SelectRequestedDate_OnTapped, this handler does not report
                // the exception.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        ///<summary>  
        /// Method is to fetch the available date and time to pickup.  
        /// <summary>
        public async void SelectRequestedDate_OnTapped(object sender, EventArgs e)
        {
            try
            {
                // Dates are loaded one of two ways: for a check-in location when check-in applies,
                // or in kiosk mode only when online. In any other case the panel opens with
                // whatever SpecialAvailableDates already holds.
                ViewModel.Model.IsDriverWaitingErrorVisible = false;
                if (App.CheckInLocation?.AvailableCheckInLocation != null && App.CheckInLocation.ShouldCheckin)
                {
                    ViewModel.Model.ShowBusyIndicator = true;
                    var currentLocation = App.CheckInLocation.AvailableCheckInLocation;
                    if (currentLocation != null)
                    {
                        await ViewModel.GetAvailableDateAndTime(currentLocation);
                    }
                    ViewModel.Model.ShowBusyIndicator = false;
                }
                else if (ViewModel.IsKioskMode)
                {
                    if (Connectivity.IsConnected)
                    {
                        ViewModel.Model.ShowBusyIndicator = true;
                        await ViewModel.GetAvailableDateAndTime();
                        ViewModel.Model.ShowBusyIndicator = false;
                    }
                    else
                    {
                        // When offline in kiosk mode the method returns early, so the date panel
                        // is not shown.
                        await DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                        return;
                    }
                }
                await stackRequestedDateLayout.TranslateTo(0, 0, 0, Easing.Linear);
                await stackRequestedTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);
                // The calendar shows the dates the fetch left in the model, on top of the
                // all-disabled default.
                requestedCalendar.SpecialDates = ViewModel.Model.SpecialAvailableDates;
                ViewModel.Model.IsRequestedDatelayoutVisible = true;
            }
            catch (Exception ex)
            {
                // The busy indicator is turned off here as well, because an exception skips the
                // lines that would otherwise hide it.
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        ///<summary>  
        /// Method to customize the calendar view by removing extra padding.  
        /// <summary>
        public void CustomizeCalendarView(object sender, ElementEventArgs e)
        {
            // Walks the calendar's child tree: the added element, its second child, that child's
            // first child, and then a Grid of weekday labels. The hard casts depend on this exact
            // layout.
            StackLayout container = (StackLayout)e.Element;
            if (container != null && container.Children != null)
            {
                if (container.Children.Count() > 1)
                {
                    StackLayout innercontainer = (StackLayout)container.Children[1];
                    if (innercontainer != null && innercontainer.Children != null)
                    {
                        if (container.Children.Count() > 0)
                        {
                            StackLayout grandContainer = (StackLayout)innercontainer.Children[0];
                            if (grandContainer != null && grandContainer.Children != null)
                            {
                                if (container.Children.Count() > 0)
                                {
                                    Grid daysContainer = (Grid)grandContainer.Children[0];
                                    if (daysContainer is Grid)
                                    {
                                        daysContainer.Padding = new Thickness(0, 10, 0, 5);
                                        // Pads the weekday row and gives it a light gray
                                        // background.
                                        daysContainer.BackgroundColor = Color.FromHex("#F3F3F3");
                                        // Restyles only when the row holds exactly seven labels,
                                        // one per weekday.
                                        if (daysContainer.Children.Count == 7)
                                        {
                                            for (int i = 0; i < 7; i++)
                                            {
                                                Label view = (Label)daysContainer.Children[i];
                                                if (Device.RuntimePlatform == "iOS")
                                                {
                                                    view.Margin = new Thickness(0, -5, 0, 0);
                                                }
                                                view.FontAttributes = FontAttributes.Bold;
                                                // Three-letter names are cut to their first letter,
                                                // so "Mon" becomes "M". Text of any other length is
                                                // left as it is.
                                                if (view is Label) view.Text = view.Text.Length == 3 ? view.Text.Substring(0, 1) : view.Text;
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
    }
}
