/*
 * Code-behind for a page that lists vehicles for a new group, with a search entry, two pickers
 * (VIN type and date type) and a list view that pages in more rows and hides its header while
 * scrolling up. Most work is handed to the view model, and the page wires controls to it in
 * OnViewModelSet once the view model exists. A picker change sets isSelectedIndexChanged, and
 * DoneBtn_Clicked reloads the list only while that flag is set. Android calls DoneBtn_Clicked
 * straight from the picker handler, while iOS calls it when the picker loses focus.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.APIHelper;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
	public partial class NewVehicleGroup : MvxContentPage<NewVehicleGroupViewModel>
	{
		/// <summary>
		/// Passed to ManangeFleet_OnSwipeRight as the element whose row menu should close. That
		/// method acts only when it is a SwipeGestureView or LongPressGestureView.
		/// </summary>
		private object previousSender = new object();
		/// <summary>
		/// Header area height, kept so the list's top margin can be restored when the list scrolls
		/// back to the top.
		/// </summary>
		private double entryStackHeight;
		/// <summary>
		/// Set by a picker change and cleared by DoneBtn_Clicked, so the list is reloaded once per
		/// real selection change.
		/// </summary>
		private bool isSelectedIndexChanged = false;
		public NewVehicleGroup ()
		{
			InitializeComponent ();
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
            APISettings.Instance.SetCustomPickerUpdateMode(PickerVinType);
            APISettings.Instance.SetCustomPickerUpdateMode(PickerDateType);
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			PickerVinType.TextColor = Color.White;
			PickerDateType.TextColor = Color.White;
			PickerVinType.BorderColors = AppGlobalVariables.custompickerBorderColor;
			PickerDateType.BorderColors = AppGlobalVariables.custompickerBorderColor;

			// Both platforms get a condensed font. Only iOS hooks picker Unfocused, because
			// Android already reloads from the SelectedIndexChanged handlers.
			if (Device.RuntimePlatform == "Android")
			{
				PickerVinType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
				PickerDateType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
			}
			else if (Device.RuntimePlatform == "iOS")
			{
				PickerVinType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
				PickerDateType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
				PickerVinType.Unfocused += Picker_UnFocused;
				PickerDateType.Unfocused += Picker_UnFocused;
                NewVehicleGroupListView.ItemSelected += ManageFleetListView_ItemTapped;
			}
		}

		protected override void OnViewModelSet()
		{
			base.OnViewModelSet();

			ViewModel.SetNavigatePage(Navigation);
			pageHeader.GetheaderDetails(ViewModel.Model.NewGroupNameText);

			// Two recognizers are used: one sits on the delete image and its layout, the other on
			// the back image and its layout. Both run DeleteCommand, so going back behaves like
			// the delete action.
			var premiumdeleteimagetapGesture = new TapGestureRecognizer();
			var rptdeleteimagetapGesture = new TapGestureRecognizer();
			pageHeader.DeleteImage.GestureRecognizers.Add(premiumdeleteimagetapGesture);
			pageHeader.DeleteImageLayout.GestureRecognizers.Add(premiumdeleteimagetapGesture);
			premiumdeleteimagetapGesture.Command = ViewModel.DeleteCommand;
			rptdeleteimagetapGesture.Command = ViewModel.DeleteCommand;
			pageHeader.BackImage.GestureRecognizers.Add(rptdeleteimagetapGesture);
			pageHeader.BackArrowImageLayout.GestureRecognizers.Add(rptdeleteimagetapGesture);

			// The header takes 42.5% of screen height (an 800-point screen gives 340). The list is
			// pushed down by that amount so it starts below the header.
			entryStack.HeightRequest = BaseContentPage.screenHeight * 0.425;
			entryStackHeight = entryStack.HeightRequest;
			listViewStack.Margin = new Thickness(0, entryStackHeight, 0, 0);

			searchEntryAndroid.BorderColors = AppGlobalVariables.entrynonBorderColor;
			// Setting index 0 raises SelectedIndexChanged. That reloads only if the item differs
			// from the value the model already holds.
			PickerVinType.SelectedIndex = 0;
			PickerDateType.SelectedIndex = 0;

            NewVehicleGroupListView.IsScrolling += ManageFleetListView_IsScrolling;
			NewVehicleGroupListView.IsEndOfScroll += ManageFleetListView_IsScrollEnd;
			NewVehicleGroupListView.ItemTapped += ManageFleetListView_ItemTapped;
			// Tall screens (height 850 or more) get half the width for the vehicle column. Others
			// get width minus 250, so a 400-wide screen gets 150.
			vehicleColumnwidth.Width = BaseContentPage.screenHeight >= 850 ? BaseContentPage.screenWidth * 0.5 : BaseContentPage.screenWidth - 250;
            searchEntryAndroid.TextChanged += ViewModel.VehicleNumberTextChanged;
			searchEntryAndroid.Unfocused += SearchEntry_Unfocused;

			// Screens wider than 320 get font size 15, narrower ones 12.5. The entry is 70
			// narrower than the screen, so 375 gives 305.
			if (BaseContentPage.screenWidth > 320)
				searchEntryAndroid.FontSize = 15;
			else
				searchEntryAndroid.FontSize = 12.5;

			searchEntryAndroid.WidthRequest = BaseContentPage.screenWidth - 70;


			layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
		}

		/// <summary>
		/// Lets the view model handle the lost focus, then closes any open row menu.
		/// </summary>
		private void SearchEntry_Unfocused(object sender, FocusEventArgs e)
		{
			ViewModel.SearchvehicleUnfocused(sender,e);
			ManangeFleet_OnSwipeRight(previousSender, e);
		}

		private void ClearImagetapped_Tapped(object sender, EventArgs e)
		{
			// Clears only when the cross icon is shown and there is text. It then reloads the full
			// list and shows the left column again.
			if (ViewModel.Model.SearchImage == "CrossIcon.png" && !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
			{
                searchEntryAndroid.Text = string.Empty;
                ViewModel.GetVehicleList();
				ViewModel.Model.ShowLeftColumn = true;
				searchEntryAndroid.Unfocus();
			}
		}

		private void SearchEntryStackTapped(object sender, EventArgs e)
		{
			searchEntryAndroid.Focus();
		}

		/// <summary>
		/// Any scroll drops search focus and closes an open row menu. Scrolling up collapses the
		/// header, search bar and menu so the list fills the page. Returning to the top restores
		/// them and the stored top margin.
		/// </summary>
		private void ManageFleetListView_IsScrolling(object sender, int isScrollingUp)
		{
			searchEntryAndroid.Unfocus();
            ManangeFleet_OnSwipeRight(previousSender, new EventArgs());

           
            if (isScrollingUp == Convert.ToInt32(ScrollStatus.ScrolledUp))
			{
                 listViewStack.Margin = new Thickness(0, 0, 0, 0);
				layoutHamburgerMenu.IsVisible = false;
				SearchEntryLayout.IsVisible = false;
				pageHeader.IsVisible = false;
				// On iOS the heading grid keeps an 18-point top margin once the header is hidden.
				HeadingGrid.Margin = Device.RuntimePlatform == "Android" ? new Thickness(0, 0, 0, 0) : new Thickness(0, 18, 0, 0);
			}
			else if (isScrollingUp == Convert.ToInt32(ScrollStatus.ScrolledDownToTop))
			{
				listViewStack.Margin = new Thickness(0, entryStackHeight, 0, 0);
				HeadingGrid.Margin = new Thickness(0, 0, 0, 0);
				layoutHamburgerMenu.IsVisible = true;
				SearchEntryLayout.IsVisible = true;
				pageHeader.IsVisible = true;
			}
		}

		private void ManageFleetListView_IsScrollEnd(object sender, bool isScrollingEnd)
		{
            // Acts only when no reload is cancelling execution, items are bound, the end was
            // reached and the model reports a next page. This handler only sets the busy indicator
            // or shows the network alert; it sends no request itself.
            if (!ViewModel.IsExecutionCancelled && NewVehicleGroupListView.ItemsSource != null && isScrollingEnd && !String.IsNullOrEmpty(Convert.ToString(ViewModel.Model.UnitInfo?.nextpage)))
			{
                if (Connectivity.IsConnected)
				{
					// When online, the busy indicator shows only if CheckEnvironment returns
					// false.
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
		/// Reads the row from the list's SelectedItem rather than the event args and passes it to
		/// the view model. It then clears the selection so the same row can be chosen again.
		/// </summary>
		private async void ManageFleetListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
            ViewModel.VehicleTapped = true;
            Xamarin.Forms.ListView scheduleServiceListView = sender as Xamarin.Forms.ListView;

            VehicleInformation selecteditem = scheduleServiceListView.SelectedItem as VehicleInformation;

            ViewModel.ManageFleetListViewItemSelected(selecteditem);

            scheduleServiceListView.SelectedItem = null;
		}

		#region Vin and Date picker related method

		private void PickerVinType_SelectedIndexChanged(object sender, EventArgs e)
		{
			ManangeFleet_OnSwipeRight(previousSender, e);
			// Changes state only when the picked item differs from the model's value. The
			// analytics label drops "Text" from the value, so "VinText" would give
			// "View_Vehicles_ByVin".
			if (ViewModel.Model.SelectedVinType != (string)PickerVinType.SelectedItem)
			{
				isSelectedIndexChanged = true;
				ViewModel.Model.SelectedVinType = (string)PickerVinType.SelectedItem;
				if (!string.IsNullOrEmpty(ViewModel.Model.SelectedVinType))
					ViewModelLocator.AnalyticsService.TrackEventInformation(AnalyticsPage.View_Preference.ToString(), AnalyticsPage.Fleet_View_Preference.ToString(), "View_Vehicles_By" + ViewModel.Model.SelectedVinType.Replace("Text", ""));
				if (Device.RuntimePlatform == "Android")
					DoneBtn_Clicked();
			}
		}
		private void PickerDateType_SelectedIndexChanged(object sender, EventArgs e)
		{
			ManangeFleet_OnSwipeRight(previousSender, e);
			if (ViewModel.Model.SelectedDateType != (string)PickerDateType.SelectedItem)
			{
				isSelectedIndexChanged = true;
				ViewModel.Model.SelectedDateType = (string)PickerDateType.SelectedItem;
				if (Device.RuntimePlatform == "Android")
					DoneBtn_Clicked();
			}
		}

		private void Picker_UnFocused(object sender, FocusEventArgs e)
		{
			DoneBtn_Clicked();
		}



		/// <summary>
		/// The flag is cleared before reloading, so a second unfocus does not reload again. Setting
		/// IsExecutionCancelled also makes the scroll-end handler skip until the view model changes
		/// it back.
		/// </summary>
		private void DoneBtn_Clicked()
		{
			//When Pivker item selection is changed only call the API
			if (isSelectedIndexChanged)
			{
				isSelectedIndexChanged = false;
				ViewModel.IsExecutionCancelled = true;
				ViewModel.GetVehicleList();
			}
		}

		private void VinTypeDropdownImgTapped(object sender, EventArgs e)
		{
			PickerVinType.Focus();
		}

		private void DateTypeDropdownImgTapped(object sender, EventArgs e)
		{
			PickerDateType.Focus();
		}

		#endregion

		/// <summary>
		/// Closes a revealed row menu by sliding the parent grid's first two children back to x = 0
		/// over 150 ms, then re-enables the flyout swipe gesture. Off Android the sender must be a
		/// SwipeGestureView whose parent is the grid. On Android it must be a LongPressGestureView
		/// whose grid is three parents up. Any exception shows the internal error alert.
		/// </summary>
		private void ManangeFleet_OnSwipeRight(object sender, EventArgs e)
		{
			try
			{
				if (!Device.RuntimePlatform.Equals("Android"))
				{
					if (sender is SwipeGestureView)
					{
						Element parent = ((StackLayout)sender).Parent;
						if (parent != null && parent is Grid)
						{
							//// Hide right side navigation menu
							Grid grid = (Grid)parent;
							grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
							grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
							((Xamarin.Forms.FlyoutPage)((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage)).IsGestureEnabled = true;
						}
					}
				}
				else
				{
					if (sender is LongPressGestureView)
					{
						Element parent = ((StackLayout)sender).Parent.Parent.Parent;
						if (parent != null && parent is Grid)
						{
							//// Hide right side navigation menu
							Grid grid = (Grid)parent;
							grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
							grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
							((Xamarin.Forms.FlyoutPage)((Xamarin.Forms.MasterDetailPage)Xamarin.Forms.Application.Current.MainPage)).IsGestureEnabled = true;
						}
					}
				}
			}
			catch (Exception)
			{
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,ResourceFile.AlertHeader,ResourceFile.AlertOkText);
			}

		}

		/// <summary>
		/// Runs DeleteCommand with true instead of the default back navigation. Returning true
		/// tells the platform the press was handled.
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			ViewModel.DeleteCommand.Execute(true);
			return true;
		}

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

    }
}
