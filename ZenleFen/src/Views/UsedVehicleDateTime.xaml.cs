/*
 * A two-panel appointment picker in which the user picks a date, then a time. Both panels sit side
 * by side. Tapping an available calendar date fills the time picker from the view model and slides
 * both panels left by screen width minus 65. Change Date and the close tap slide them back to zero
 * offset. ViewModel must be set before any handler runs, since each handler except the drop-down
 * tap reads ViewModel.Model.
 */
using System;
using System.Text.RegularExpressions;
using XamForms.Controls;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZenleFen.ViewModels;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UsedVehicleDateTime : ContentView
    {
		public string locationCode;
		private object previousSender = new object();
		public string selectedTime;
		public string selectedDate;
		public DateTime dateTime;
		public DateTime finalDateTime;
		// Needed to add width and height to specify marin between screen and layout
		double layoutWidth = BaseContentPage.screenWidth - 90;
        double layoutHeight = BaseContentPage.screenHeight + 90;

        public Calendar Calendar
        {
            get { return calendar;}
        }

		public StackLayout StackDateLayout
		{ 
			get {return stackDateLayout;}
		}

		public StackLayout StackTimeLayout
		{
			get { return stackTimeLayout; }
		}

		public UsedVehicleInfoViewModel ViewModel
		{
            get;
            set;
		}

		public UsedVehicleDateTime()
        {
            InitializeComponent();

			stackTimeLayout.WidthRequest = layoutWidth;
			stackDateLayout.WidthRequest = layoutWidth;
			// Small iOS screens get a shorter panel: for example, a height of 700 gives (700 + 90)
			// / 2.5 = 316, instead of 395 elsewhere.
			stackTimeLayout.HeightRequest = BaseContentPage.screenHeight <= 800 && Device.RuntimePlatform == Device.iOS ? layoutHeight / 2.5: layoutHeight / 2;
            stackDateLayout.HeightRequest = BaseContentPage.screenHeight <= 800 && Device.RuntimePlatform == Device.iOS ? layoutHeight / 2.5 : layoutHeight / 2;
            // Each pair of buttons shares the panel width: 310 * 0.5 - 25 = 130 per button.
            ChangeDateButtonIOS.WidthRequest = layoutWidth * 0.5 -25;
			ChangeDateButtonAndroid.WidthRequest = layoutWidth * 0.5 - 25;
			NextButtoniOS.WidthRequest = layoutWidth * 0.5 - 25;
			NextButtonAndroid.WidthRequest = layoutWidth * 0.5 - 25;
			// A zero-length translation to the origin starts the view on the date panel.
			stackDateLayout.TranslateTo(0, 0, 0, Easing.Linear);
            stackTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);

		}

		public void Calender_DateClicked(object sender, XamForms.Controls.DateTimeEventArgs e)
		{
				DateTime date = e.DateTime;
				// The model gets the culture's short date, while selectedDate uses dd/MM/yy, the
				// same format the availability check below compares.
				ViewModel.Model.SelectedDate = String.Format("{0:d}", date);
				selectedDate = date.ToString("dd/MM/yy");

				if(ViewModel.Model.AvailableDates != null)
				{
					// This will check if selected date is avialble date to select in backand data
					bool availableDate = ViewModel.Model.AvailableDates.Any(d => d.Date.ToString("dd/MM/yy") == selectedDate);

					// Dates that are not available leave the panels and the time list untouched.
					if (availableDate)
					{
						dateTime = e.DateTime;
						string year = dateTime.Year.ToString();
						string shortYear = year.Substring(2);
						// Month and day are unpadded and the year has two digits, so 5 March 2024
						// gives "3/5/24".
						string finalSelectedDate = String.Format("{0}/{1}/{2}", dateTime.Month, dateTime.Day, shortYear);

						ViewModel.Model.SelectTimeMessage = finalSelectedDate + "?"; 
						// Getting available tiem slotes from backand
						ViewModel.GetAvailableTimeSlots(e.DateTime);

						NextButtonAndroid.BackgroundColor = Color.FromHex(AppGlobalVariables.buttonNextColor);
						NextButtoniOS.BackgroundColor = Color.FromHex(AppGlobalVariables.buttonNextColor);


						// Sliding Date layout
						stackDateLayout.TranslateTo(-((BaseContentPage.screenWidth) - 65), 0, 0, Easing.Linear);
						//sliding time layout view
						stackTimeLayout.TranslateTo(-((BaseContentPage.screenWidth) - 65), 0, 0, Easing.Linear);

						if (ViewModel.Model.AvailableTimeSlotesBasedOnDate != null)
						{
							// Keep only the start time of each slot
							IEnumerable<string> availableTimeSlotesList = ViewModel.Model.AvailableTimeSlotesBasedOnDate.Select(o => o.Split('-')[0].Trim());
							// A slot "10:00 AM - 11:00 AM" becomes "10:00 AM".
							SelectTimePicker.ItemsSource = new ObservableCollection<string>(availableTimeSlotesList);
						}

						// The default index is applied even when the item source was not replaced.
						SelectTimePicker.SelectedIndex = ViewModel.Model.DefaultTimeSlotIndex;

						calendar.SelectedDate = null;
						calendar.SelectedBorderWidth = 3;
					}
				}
		}

		void DateTimeContentTapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			// Closing hides the view, resets the appointment checkbox to unselected and returns to
			// the date panel for the next opening.
			ViewModel.Model.IsExpressInterestDateTimeviewVisible = false;
			ViewModel.Model.AppointmentCheckImage = "CheckboxUnselected.png";
			ViewModel.Model.IsAppointmentCheckImageSelected = false;

			stackDateLayout.TranslateTo(0, 0, 0, Easing.Linear);
			stackTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);
		}

		void StackLayoutTapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{

		}

		void ImageDropDown_Tapped(object sender, EventArgs e)
		{
			SelectTimePicker.Focus();
		}

		void SelectTimePicker_SelectedIndexChanged(object sender, EventArgs e)
		{
			selectedTime = Convert.ToString(SelectTimePicker.SelectedItem);
			// Every space is removed, so "10:00 AM" is stored as "10:00AM".
			selectedTime = Regex.Replace(selectedTime, @" ", "");
			ViewModel.Model.SelectedTime = selectedTime.ToString();
		}

		public void ChangeDate_Clicked(object sender, EventArgs e)	
		{ 
			try
			{
				// The panels slide back only after a date has been picked; if anything throws,
				// they slide back anyway.
				if (selectedDate != null)
				{
					stackDateLayout.TranslateTo(0, 0, 0, Easing.Linear);	
					stackTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);
				}
			}
			catch
			{
				stackDateLayout.TranslateTo(0, 0, 0, Easing.Linear);
				stackTimeLayout.TranslateTo(0, 0, 0, Easing.Linear);
			}
		}  

		void NextButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // This wil call submit command
			ViewModel.SubmitCommand.Execute(true);
		}
    }
}
