/*
 * Drives the contact-details step of an inspection: it collects the driver's first and last name,
 * email and cell phone, checks them, stores them as the local user record and then opens the
 * certification screen. Prepare fills the model first from the App check-in values and then from
 * the stored user record when that record has a transaction id. The text-changed and unfocused
 * handlers trim names and paint borders and error text as the user types. GoToCertifyeDVIR repeats
 * the checks in a fixed order, stops at the first failure, saves the user record and passes the
 * inspection data forward. EditDriverInformation sets a flag that makes ViewAppeared reload the
 * user record when the view returns.
 */
using MvvmCross.Commands;
using MvvmCross.Localization;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;
using XamForms.Controls;
using SQLite;
using ZenleFen.Utils;
using MvvmCross.Forms.Presenters.Attributes;

namespace ZenleFen.ViewModels
{
	public class eDVIRContactInfoViewModel : BaseViewModel<eDVIRContactInfoModel>
	{
		IDialog dialog;
		IUserDatabaseMethods userDatabaseMethods;
		IUserRegistration userRegistration;
		ILocationSearchService locationSearch;
		IFuelDetailsService fuelDetailsService;
		public IMvxNavigationService NavigationService { get; }
		private INavigation navigation;
		/// <summary>
		/// Set by EditDriverInformation and cleared by ViewAppeared, so the user record is reread
		/// only on the first appearance after the profile editor was opened.
		/// </summary>
		private bool isEditDriverInfo = false;


		public eDVIRContactInfoViewModel(

		IDialog dialog,
		IUserDatabaseMethods userDatabaseMethods,
		IUserRegistration userRegistration,
		ILocationSearchService locationSearch,
		IFuelDetailsService fuelDetailsService,
		IMvxLogProvider logProvider,
		IMvxNavigationService navigationService) : base(logProvider, navigationService)
		{
			NavigationService = navigationService;
			this.dialog = dialog;
			this.userDatabaseMethods = userDatabaseMethods;
			this.locationSearch = locationSearch;
			this.fuelDetailsService = fuelDetailsService;
			this.userRegistration = userRegistration;
			// Subscribes the handler that picks the next screen once a delete is confirmed. The
			// handler runs only when onDeleteAction is invoked with a bool.
			onDeleteAction += onDeleteActionResult;
		}
		private Action<bool> onDeleteAction;
		private IMvxCommand deleteCommand;
		public IMvxCommand DeleteCommand
		{
			get
			{
				// Each command is created on first read and cached, so later bindings get the same
				// instance.
				deleteCommand = deleteCommand ?? new MvxCommand(DeleteCall);
				return deleteCommand;
			}
		}


		private IMvxCommand helpToContactUsCommand;
		public IMvxCommand HelpToContactUsCommand
		{
			get
			{
				helpToContactUsCommand = helpToContactUsCommand ?? new MvxCommand(NavigateToContactUs);
				return helpToContactUsCommand;
			}
		}

		private IMvxAsyncCommand certifyInspectionCommand;
		public IMvxAsyncCommand CertifyInspectionCommand
		{
			get
			{
				certifyInspectionCommand = certifyInspectionCommand ?? new MvxAsyncCommand(GoToCertifyeDVIR);
				return certifyInspectionCommand;
			}
		}

		private IMvxCommand editDriverInfo;
		public IMvxCommand EditDriverInfo
		{
			get
			{
				editDriverInfo = editDriverInfo ?? new MvxCommand(EditDriverInformation);
				return editDriverInfo;
			}
		}

		private IMvxCommand yesCommand;
		public IMvxCommand YesCommand
		{
			get
			{
				yesCommand = yesCommand ?? new MvxCommand(YesClicked);
				return yesCommand;
			}
		}

		private IMvxCommand noCommand;
		public IMvxCommand NOCommand
		{
			get
			{
				noCommand = noCommand ?? new MvxCommand(NoClicked);
				return noCommand;
			}
		}

		private IMvxCommand yesDriverWaitingCommand;
		public IMvxCommand YesDriverWaitingCommand
		{
			get
			{
				yesDriverWaitingCommand = yesDriverWaitingCommand ?? new MvxCommand(YesDriverWaitingClicked);
				return yesDriverWaitingCommand;
			}
		}

		private void YesDriverWaitingClicked()
		{
			// Marks the driver-waiting answer as yes and clears any pickup date. The answered flag
			// set below is what lets GoToCertifyeDVIR get past its first check.
			Model.NoDriverWaitingButtonSelected = "RadioUnselected.png";
			Model.YesDriverWaitingButtonSelected = "RadioSelected.png";
			Model.IsDriverWaiting = true;
			Model.IsPickupDateSelected = false;

			Model.IsDriverWaitingAnswered = true;
			Model.IsDriverWaitingErrorVisible = false;
			Model.PickupDate = null;
		}

		/// <summary>
		/// Runs on each first-name change. It removes at most one trailing character per call, so
		/// input typed one character at a time never passes 50 characters or keeps a rejected
		/// character.
		/// </summary>
		public void UserFirstNameTextChanged(object sender, TextChangedEventArgs e)
		{
			Model.ShowBusyIndicator = false;
			try
			{
				RemoveErrorValidation();
				if (Model.FirstName.Length > 50)
					Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);
				// The pattern accepts only letters, whitespace and the '|' that sits inside the
				// character class, and the Contains checks then reject '|', '_', double spaces and
				// a lone space. For example, "Ann1" fails the pattern and becomes "Ann". A null
				// FirstName would throw on Length inside the try and end up in the catch.
				if (!Regex.IsMatch(Model.FirstName, "^[a-z|A-Z|\\s]*$") || Model.FirstName.Contains("''") || Model.FirstName.Contains("--") || Model.FirstName.Contains(",,") || Model.FirstName.Contains("',") || Model.FirstName.Contains("'-") || Model.FirstName.Contains(",'") || Model.FirstName.Contains(",-") || Model.FirstName.Contains("-'") || Model.FirstName.Contains("-,") || Model.FirstName == "'" || Model.FirstName == "," || Model.FirstName == "-" || Model.FirstName == " " || Model.FirstName.Contains("  ") || Model.FirstName.Contains("_") || Model.FirstName.Contains("|"))
					Model.FirstName = Model.FirstName.Remove(Model.FirstName.Length - 1);

			}
			catch (Exception exception)
			{
				ViewModelLocator.Locator.ExceptionHandler.ReportException(exception);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
																	ResourceFile.AlertHeader,
																	ResourceFile.AlertOkText);
			}
		}

		private void NavigateToContactUs()
		{
			var temp = NavigationService.Navigate<ContactUsViewModel>();
		}

		[ExcludeFromCodeCoverage]
		private void RemoveErrorValidation()
		{
			// Puts both name fields back to the gray border and hides their errors. Both name
			// handlers call this before trimming, so typing clears an error left by a failed
			// submit.
			Model.FirstNameBordercolor = Model.LastNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
			Model.IsFirstNameErrorVisible = Model.IsLastNameErrorVisible = false;

		}

		[ExcludeFromCodeCoverage]
		public void UserLastNameTextChanged(object sender, TextChangedEventArgs e)
		{
			Model.ShowBusyIndicator = false;
			try
			{
				RemoveErrorValidation();
				if (Model.LastName.Length > 50)
					Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);

				// Same rules as the first name, except that the character class also allows an
				// apostrophe. A lone "'" or a doubled "''" is still trimmed by the Contains
				// checks.
				if (!Regex.IsMatch(Model.LastName, "^[a-z|A-Z|\\s|\\']*$") || Model.LastName.Contains("''") || Model.LastName.Contains("--") || Model.LastName.Contains(",,") || Model.LastName.Contains("',") || Model.LastName.Contains("'-") || Model.LastName.Contains(",'") || Model.LastName.Contains(",-") || Model.LastName.Contains("-'") || Model.LastName.Contains("-,") || Model.LastName == "'" || Model.LastName == "," || Model.LastName == "-" || Model.LastName == " " || Model.LastName.Contains("  ") || Model.LastName.Contains("_") || Model.LastName.Contains("|"))
					Model.LastName = Model.LastName.Remove(Model.LastName.Length - 1);

			}
			catch (Exception exception)
			{
				ViewModelLocator.Locator.ExceptionHandler.ReportException(exception);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
																	ResourceFile.AlertHeader,
																	ResourceFile.AlertOkText);
			}
		}




		/// <summary>
		/// Resolves the location from the kiosk location code. If no location is found, nothing is
		/// loaded and the model keeps its current dates.
		/// </summary>
		public async Task GetAvailableDateAndTime()
		{
			var locationCode = ViewModelLocator.Locator.UserDatabaseMethods.GetKisokLocationInfo()?.locationCode;

			var currentLocation = await locationSearch.GetLocationByCode(locationCode);
			if (currentLocation != null)
			{
				await GetAvailableDateAndTime(currentLocation);
			}

		}

		/// <summary>
		/// Rebuilds the date lists from the location's working hours. Each slot adds its date to
		/// AvailableDates and also a selectable SpecialDate with a light background for the
		/// calendar control. An empty slot list leaves both collections empty, not null. Any
		/// failure, including in the service call, is reported and shown as the internal-error
		/// alert.
		/// </summary>
		public async Task GetAvailableDateAndTime(Locations currentLocation)
		{

			try
			{

				List<AvailableTimeSlot> slots = await InspectionService.Instance.GetWorkingHoursByLocation(currentLocation.LocationSummary.LocationCode);
				Model.AvailableDates = new ObservableCollection<DateTime>();
				Model.AvailableTimeSlots = new ObservableCollection<AvailableTimeSlot>(slots);

				Model.SpecialAvailableDates = new ObservableCollection<SpecialDate>();
				if (slots.Any())
				{
					foreach (var item in slots)
					{
						var date = item.date;
						SpecialDate spDate = new SpecialDate(date)
						{
							BackgroundColor = Color.FromHex("#F3F3F3"),
							Selectable = true,
							TextColor = Color.Black
						};
						Model.AvailableDates.Add(date);
						Model.SpecialAvailableDates.Add(spDate);
					}
				}
			}
			catch (Exception ex)
			{
				ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
																	ResourceFile.AlertHeader,
																	ResourceFile.AlertOkText);
			}
		}

		/// <summary>
		/// Highlights the yes radio button and sets the App flags IsFromeDVIR and
		/// IsFromEdvirEditVehicle for the screens that read them. Analytics are tracked only when
		/// the service exists.
		/// </summary>
		public void YesClicked()
		{
			Model.NoRadioButtonSelected = "RadioUnselected.png";
			Model.YesRadioButtonSelected = "RadioSelected.png";
			if (ViewModelLocator.AnalyticsService != null)
			{
				ViewModelLocator.AnalyticsService.TrackPageInformation("eDVIR Select Vehicle");
			}
			App.IsFromeDVIR = true;
			App.IsFromEdvirEditVehicle = true;
		}

		public void NoClicked()
		{
			Model.NoRadioButtonSelected = "RadioSelected.png";
			Model.YesRadioButtonSelected = "RadioUnselected.png";
		}

		/// <summary>
		/// Opens the profile editor unless the top page of the navigation set through
		/// SetNavigatePage is already ManageProfile. If no navigation was set, page is null and the
		/// editor still opens.
		/// </summary>
		private void EditDriverInformation()
		{
			try
			{
				var page = navigation?.NavigationStack?[navigation.NavigationStack.Count - 1];
				if (page?.GetType() != typeof(ZenleFen.Views.ManageProfile))
				{
					if (ViewModelLocator.AnalyticsService != null)
					{
						ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Edit", "Inspection_edit_Profile", 1);
					}
					// Clears the cached Entitlements and lessee lists in the application
					// properties before opening the profile editor.
					Xamarin.Forms.Application.Current.Properties["Entitlements"] = null;
					Xamarin.Forms.Application.Current.Properties["TempLesseeAndAcountList"] = null;
					// Raised before navigating so that ViewAppeared, which runs when the view
					// shows again, pulls the edited user record back into the model.
					isEditDriverInfo = true;
					var model = new ManageProfileModel()
					{
						IsFromRoadSideAssistance = true
					};
					_ = NavigationService.Navigate<ManageProfileViewModel, ManageProfileModel>(model);
				}
			}
			catch (Exception exc)
			{
				ViewModelLocator.Locator.ExceptionHandler.ReportException(exc);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
																	ResourceFile.AlertHeader,
																	ResourceFile.AlertOkText);
			}
		}

		/// <summary>
		/// Closes this view model through the navigation service. The command does not wait for the
		/// close to finish.
		/// </summary>
		private async void DeleteCall()
		{
			await NavigationService.Close(this);
		}

		/// <summary>
		/// Stores the Xamarin navigation whose top page EditDriverInformation and
		/// onDeleteActionResult inspect. Until this is called those checks see null.
		/// </summary>
		public void SetNavigatePage(INavigation navigation)
		{
			this.navigation = navigation;
		}

		/// <summary>
		/// Runs the submit checks in a fixed order: driver-waiting answer, first name, last name,
		/// email or phone present, email format, phone format, then a combined check. The first
		/// failure sets its border and error and returns, so only one error is shown per tap.
		/// </summary>
		private async Task GoToCertifyeDVIR()
		{
			try
			{

				// The driver-waiting question blocks submission only when Prepare made its stack
				// visible, in kiosk mode or at a check-in location.
				if (Model.IsDriverWaitingStackVisible && !Model.IsDriverWaitingAnswered)
				{
					Model.IsDriverWaitingErrorVisible = true;
					return;
				}

				// Uses the stored user record when there is one, otherwise a new one, so the save
				// below updates the existing record.
				var userInfo = userDatabaseMethods.GetUserInfo() ?? new UserInformation();

				// FirstNameValidation then picks the message, checking empty, then length, then
				// the registration service check.
				if (string.IsNullOrEmpty(Model.FirstName) || Model.FirstName.Length > 50 || userRegistration.FirstNamevalidation(Model.FirstName))
				{
					Model.FirstNameBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
					FirstNameValidation(Model.FirstName);
					Model.IsFirstNameErrorVisible = true;
					return;
				}
				else if (string.IsNullOrEmpty(Model.LastName) || Model.LastName.Length > 50 || userRegistration.LastNameValidation(Model.LastName))
				{
					Model.LastNameBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
					LastNameValidation(Model.LastName);
					Model.IsLastNameErrorVisible = true;
					return;
				}
				else if (string.IsNullOrEmpty(Model.UserEmail) && string.IsNullOrEmpty(Model.UserCellPhone))
				{
					// With both fields empty, both borders turn red but only the email error label
					// carries the shared "email or phone required" text.
					var errorBorder = Model.EmailBordercolor = Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
					Model.IsEmailErrorVisible = true;
					Model.EmailError = ResourceFile.EmailorPhoneRequiredError;
					return;
				}
				else if (!string.IsNullOrEmpty(Model.UserEmail) && !EmailUiValidation(Model.UserEmail))
				{
					Model.EmailBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
					Model.IsEmailErrorVisible = true;
					Model.EmailError = ResourceFile.InvalidEmailFormat;
					return;
				}
				else if (!string.IsNullOrEmpty(Model.UserCellPhone) && !PhoneNumbervalidationWithoutCodeArea(Model.UserCellPhone))
				{
					Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
					Model.IsCellPhoneErrorVisible = true;
					Model.CellPhoneError = ResourceFile.PhoneNumberError;
					return;
				}
				else if (!EmailUiValidation(Model.UserEmail) && !PhoneNumbervalidationWithoutCodeArea(Model.UserCellPhone))
				{
					// Reaching this branch needs both checks to fail. The branches above already
					// returned for two empty fields and for any non-empty field with a bad format.
					var errorBorder = Model.EmailBordercolor = Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
					Model.IsEmailErrorVisible = true;
					Model.EmailError = ResourceFile.EmailorPhoneRequiredError;
					return;
				}

				userInfo.FirstName = Model.FirstName;
				userInfo.LastName = Model.LastName;
				// Null email or phone is stored as an empty string so the saved record never holds
				// null for these two fields.
				userInfo.PhoneNumber = Model.UserCellPhone ?? string.Empty;
				userInfo.Email = Model.UserEmail ?? string.Empty;
				userDatabaseMethods.SaveUserInfo(userInfo);

				// Copies the inspection data from this step's model into the certification model.
				// Mileage is converted to a string because the certification model keeps it as
				// text.
				var currentInspection = new eDVIRCertificationModel
				{
					DriverVehicleInfoList = Model.DriverVehicleInfoList,
					CurrentInspectionDefects = Model.CurrentInspectionDefects,
					Mileage = Convert.ToString(Model.Mileage),

					Appointment = Model.Appointment,
					UseUpcomingAppointment = Model.UseUpcomingAppointment,
					VehiclePMTasks = Model.VehiclePMTasks,
					EldDefects = Model.EldDefects,
					IsDriverWaiting = Model.IsDriverWaiting,
					PickupDate = Model.PickupDate,
					IsNewDefectsAdded = Model.IsNewDefectsAdded,
				};

				await NavigationService.Navigate<eDVIRCertificationViewModel, eDVIRCertificationModel>(currentInspection);

			}
			catch (Exception)
			{
				// The busy indicator is hidden here before the internal-error alert, so a failed
				// save or navigation leaves the form usable.
				Model.ShowBusyIndicator = false;
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
																	ResourceFile.AlertHeader,
																	ResourceFile.AlertOkText);
			}
		}

		/// <summary>
		/// After a return from the profile editor, copies the reloaded user record into the model
		/// and clears the flag. Without a connection it also shows the network alert. Because it is
		/// async void, the caller does not wait for the alert.
		/// </summary>
		public async override void ViewAppeared()
		{
			base.ViewAppeared();

			if (isEditDriverInfo)
			{
				var userInfo = userDatabaseMethods.GetUserInfo();

				if (userInfo != null)
				{
					// DriverName joins first and last name with a space, so "Ann" and "Lee" become
					// "Ann Lee".
					Model.FirstName = userInfo?.FirstName;
					Model.LastName = userInfo?.LastName;
					Model.DriverName = userInfo?.FirstName + " " + userInfo?.LastName;
					Model.BusinessName = userInfo?.UserBusinessName;
					Model.UserEmail = Model.DriverMailId = userInfo?.Email;
					Model.PhoneNumber = Model.UserCellPhone = userInfo?.PhoneNumber;
					Model.ShowBusinessName = !string.IsNullOrEmpty(Model.BusinessName);
				}
				// Runs even when no user record exists, so the business name stays hidden when it
				// is empty.
				Model.ShowBusinessName = !string.IsNullOrEmpty(Model.BusinessName);
				isEditDriverInfo = false;
			}

			// Application.Current is null-checked here but not elsewhere in this class.
			Model.SearchEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
			if (Utils.Connectivity.IsConnected)
			{
				Model.ShowBusyIndicator = true;

				Model.ShowBusyIndicator = false;
			}
			else
			{
				Model.ShowBusyIndicator = false;
				await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader,
																 ResourceFile.NetworkError,
																 ResourceFile.AlertOkText);
			}
		}
		public override Task OnAppearing()
		{
			return base.OnAppearing();
		}
		/// <summary>
		/// Sets only the message text. GoToCertifyeDVIR sets the red border and the visible flag
		/// itself. When no rule matches, the previous message stays.
		/// </summary>
		public void FirstNameValidation(string firstName)
		{
			if (string.IsNullOrEmpty(firstName))
				Model.FirstNameError = ResourceFile.MissingMandatoryField;

			else if (firstName.Length > 50)
				Model.FirstNameError = ResourceFile.FirstNameError;

			else if (userRegistration.FirstNamevalidation(firstName))
				Model.FirstNameError = ResourceFile.FirstName + ResourceFile.SpecialCharactersValidationMsg;
		}
		public void LastNameValidation(string lastName)
		{
			if (string.IsNullOrEmpty(lastName))
				Model.LastNameError = ResourceFile.MissingMandatoryField;

			else if (lastName.Length > 50)
				Model.LastNameError = ResourceFile.LastNameError;

			else if (userRegistration.LastNameValidation(lastName))
				Model.LastNameError = ResourceFile.LastName + ResourceFile.SpecialCharactersValidationMsg;
		}

		/// <summary>
		/// Searches the bundle's values, not its keys, for login markers: "Login" shows the login
		/// overlay, "Authenticated" hides it and runs OnLoginAction, and "SkipLogin" hides it. The
		/// base reload runs last in every case.
		/// </summary>
		protected override void ReloadFromBundle(
			IMvxBundle state)
		{
			var keyCollection = state.Data.Values;

			if (keyCollection.Contains("Login"))
			{
				IsLoginOverLayVisible = true;
			}
			else if (keyCollection.Contains("Authenticated"))
			{
				IsLoginOverLayVisible = false;
				OnLoginAction?.Invoke();
			}
			else if (keyCollection.Contains("SkipLogin"))
			{
				IsLoginOverLayVisible = false;
			}

			base.ReloadFromBundle(state);
		}

		/// <summary>
		/// A confirmed delete leads outside kiosk mode to location search, clearing IsFromeDVIR
		/// first, and in kiosk mode to the welcome screen. In both cases nothing happens if the top
		/// page is already that type. A false value does nothing.
		/// </summary>
		private void onDeleteActionResult(bool isConfirm)
		{
			if (isConfirm)
			{
				if (userDatabaseMethods.IsKioskMode() == false)
				{
					App.IsFromeDVIR = false;

					var page = navigation?.NavigationStack?[navigation.NavigationStack.Count - 1];
					if (page?.GetType() != typeof(LocationSearchViewModel))
						_ = NavigationService.Navigate<LocationSearchViewModel>();
				}
				else if (userDatabaseMethods.IsKioskMode() == true)
				{
					var page = navigation?.NavigationStack?[navigation.NavigationStack.Count - 1];
					if (page?.GetType() != typeof(eDVIRWelcomeViewModel))
						_ = NavigationService.Navigate<eDVIRWelcomeViewModel>();
				}
			}
		}

		/// <summary>
		/// True when either the stored setting or the App inspection mode says kiosk.
		/// </summary>
		public bool IsKioskMode
		{
			get { return userDatabaseMethods.IsKioskMode() || App.AppInspectionMode == InspectionMode.Kiosk; }
		}

		/// <summary>
		/// Screen size less 60 points. For a height of 800 this gives 740, and LayoutHeightRequest
		/// then gives 370.
		/// </summary>
		public double LayoutHeight
		{
			get
			{
				return BaseContentPage.screenHeight - 60;
			}
		}

		public double LayoutWidth
		{
			get
			{
				return BaseContentPage.screenWidth - 60;
			}
		}

		public double LayoutWidthRequest
		{
			get
			{
				return LayoutWidth;
			}
		}

		public double LayoutHeightRequest
		{
			get
			{
				return LayoutHeight / 2;// (Dispay content height/2).
			}
		}

		/// <summary>
		/// Takes the passed model and resets its radio images, borders, error flags and button
		/// colors before any data is loaded. Check-in values are copied first, and a stored user
		/// record with a transaction id then overwrites the names, email and phone.
		/// </summary>
		public override async void Prepare(eDVIRContactInfoModel parameter)
		{

			Model = parameter;

			Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);

			Model.NoRadioButtonSelected = "RadioUnselected.png";
			Model.YesRadioButtonSelected = "RadioUnselected.png";

			Model.NoDriverWaitingButtonSelected = "RadioUnselected.png";
			Model.YesDriverWaitingButtonSelected = "RadioUnselected.png";

			Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);

			// This visibility is the condition GoToCertifyeDVIR uses to require a driver-waiting
			// answer.
			Model.IsDriverWaitingStackVisible = IsKioskMode || App.CheckInLocation.ShouldCheckin;
			Model.IsDriverWaitingAnswered = false;
			Model.IsEnabled = true;

			Model.CellPhoneBordercolor = Model.EmailBordercolor = Model.LastNameBordercolor = Model.FirstNameBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
			Model.IsFirstNameErrorVisible = Model.IsLastNameErrorVisible = false;
			Model.IsPickupDateSelected = false;

			// The last name is taken from check-in only when a check-in first name exists, even if
			// it is empty.
			if (!string.IsNullOrEmpty(App.CheckinFirstName))
			{
				Model.FirstName = App.CheckinFirstName;				
				Model.LastName = App.CheckinLastName;
			}

			if (!string.IsNullOrEmpty(App.CheckinEmail))
				Model.UserEmail = App.CheckinEmail;
			if (!string.IsNullOrEmpty(App.CheckinPhone))
				Model.UserCellPhone = App.CheckinPhone;
			
			var userInfo = userDatabaseMethods.GetUserInfo();

			if (userInfo != null)
			{
				// A stored record without a transaction id keeps the check-in values in place.
				if (!string.IsNullOrEmpty(userInfo.transactionId))
				{
					Model.FirstName = userInfo?.FirstName;
					Model.LastName = userInfo?.LastName;
					Model.DriverName = userInfo?.FirstName + " " + userInfo?.LastName;
					Model.BusinessName = userInfo?.UserBusinessName;
					Model.UserEmail = Model.DriverMailId = userInfo?.Email;
					Model.PhoneNumber = Model.UserCellPhone = userInfo?.PhoneNumber;
					Model.ShowBusinessName = !string.IsNullOrEmpty(Model.BusinessName);
				}
			}

			if (Utils.Connectivity.IsConnected)
			{
				Model.ShowBusyIndicator = true;
				Model.ShowBusyIndicator = false;
			}
			else
			{
				Model.ShowBusyIndicator = false;
				await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader,
																 ResourceFile.NetworkError,
																 ResourceFile.AlertOkText);
			}
		}

		/// <summary>
		/// Any change to the phone resets both contact borders to gray, because a red border may
		/// mark the shared "email or phone" error.
		/// </summary>
		public void UserPhoneNumberTextChanged(object sender, TextChangedEventArgs e)
		{
			Model.CellPhoneBordercolor = Model.EmailBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
		}

		public void UserPhoneNumberFocused(object sender, FocusEventArgs e)
		{
		}

		/// <summary>
		/// A non-empty phone that fails validation turns both contact borders red and shows the
		/// phone error. Otherwise the phone error is hidden.
		/// </summary>
		public void UserPhoneNumberUnfocused(object sender, FocusEventArgs e)
		{
			if (!PhoneNumbervalidationWithoutCodeArea(Model.UserCellPhone) && !string.IsNullOrEmpty(Model.UserCellPhone))
			{
				Model.EmailBordercolor = Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
				Model.IsCellPhoneErrorVisible = true;
				Model.CellPhoneError = ResourceFile.PhoneNumberError;
			}
			else
			{
				Model.IsCellPhoneErrorVisible = false;
				// Keeps an email error showing only if it was already showing and the email is not
				// empty, so clearing the email also clears its error.
				Model.IsEmailErrorVisible = Model.IsEmailErrorVisible && !string.IsNullOrEmpty(Model.UserEmail) ? true : false;
			}
		}

		internal void UserEmailTextChanged(object sender, TextChangedEventArgs e)
		{
			Model.CellPhoneBordercolor = Model.EmailBordercolor = Application.Current.Resources["GrayBordercolor"].ToString();
		}

		internal void UserEmailFocused(object sender, FocusEventArgs e)
		{
		}

		/// <summary>
		/// Mirrors the phone handler: an invalid non-empty email turns both borders red, and
		/// otherwise a phone error stays only while it was shown and the phone is not empty.
		/// </summary>
		internal void UserEmailUnfocused(object sender, FocusEventArgs e)
		{
			if (!EmailUiValidation(Model.UserEmail) && !string.IsNullOrEmpty(Model.UserEmail))
			{
				Model.EmailBordercolor = Model.CellPhoneBordercolor = Application.Current.Resources["RedBordercolor"].ToString();
				Model.IsEmailErrorVisible = true;
				Model.EmailError = ResourceFile.InvalidEmailFormat;
			}
			else
			{
				Model.IsEmailErrorVisible = false;
				Model.IsCellPhoneErrorVisible = Model.IsCellPhoneErrorVisible && !string.IsNullOrEmpty(Model.UserCellPhone) ? true : false;
			}
		}

		/// <summary>
		/// Strips "+1", then every '+', '(', ')', '-' and space, then a leading 1 when more than 10
		/// digits remain, and accepts exactly ten digits. For example "+1 (555) 123-4567" becomes
		/// "5551234567" and passes, and "15551234567" loses its leading 1 and passes. Null or empty
		/// input returns false.
		/// </summary>
		public bool PhoneNumbervalidationWithoutCodeArea(string number)
		{
			if (!string.IsNullOrEmpty(number))
			{
				List<string> codeAreaList = new List<string> { "+1" };
				// Aggregate applies each prefix in the list in turn. With only "+1", this removes
				// every "+1" in the string, not just a leading one.
				number = codeAreaList.Aggregate(number, (current, country) => current.Replace(country, ""));
				// The bracket groups are character classes, so a space anywhere in the number is
				// removed along with '+', '(', ')' and '-'.
				Regex regexItem = new Regex("[+]|[ + ]|[(]|[)]|[-]|[ - ]|[ ( ]|[ ) ]");
				number = regexItem.Replace(number, "");
				if (number.StartsWith("1") && number.Length > 10)
				{
					number = number.Remove(0, 1);
				}
			}
			return number != null && Regex.IsMatch(number, (@"^(\d{3})(\d{3})(\d{4})$"));
		}

		public bool EmailUiValidation(string email)
		{
			var temp = false;
			if (!string.IsNullOrEmpty(email))
			{
				if (Regex.IsMatch(email.Trim(), @"^([a-zA-Z_])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$"))
				{
					temp = true;
				}
			}			
			return temp;
		}
	}
}
