/*
 * Code-behind for a page that builds a roadside assistance request. The constructor styles the
 * header, menu and entries, and sends the header's back and delete taps through one shared gesture
 * recognizer. OnViewModelSet later gives that recognizer its command, hands the view model the
 * navigation stack and map control, and wires the vehicle search entry's events to view model
 * handlers. Issue and vehicle taps flip IsSelected on items in the view model's lists, then
 * refresh the next button color or submit validation. OnAppearing takes an edited location left in
 * static App coordinates and resets those coordinates to zero.
 */
using MvvmCross.Forms.Views;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using System;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;

namespace ZenleFen.Views
{

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class RoadSideAssistanceDetails : MvxContentPage<RoadSideAssistanceDetailsViewmodel>
	{
		#region Global Variables
		/// <summary>
		/// Shared by four header views so every back or delete tap runs one command; its Command
		/// stays unset until OnViewModelSet assigns DeleteCommand, because the view model does not
		/// exist yet during the constructor.
		/// </summary>
		TapGestureRecognizer deleteTapped = new TapGestureRecognizer();
		#endregion

		/// <summary>
		/// Initializes a new instance of the <see cref="RoadSideAssistanceDetails"/> class.
		/// </summary>
		public RoadSideAssistanceDetails()
		{
			InitializeComponent();
			Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<iOS>(), true);
			NavigationPage.SetHasNavigationBar(this, false);
			pageHeader.GetheaderDetails(ResourceFile.RoadSideAssistanceText);
			pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapped);
			pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);
			pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteTapped);
			pageHeader.BackImage.GestureRecognizers.Add(deleteTapped);
			ConfirmLocationEditText.ShallUnderLine = true;
			layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
			// The chained assignment clears both menu texts, and together with the hidden icon
			// leaves the menu with no roadside assistance entry on this page.
			layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
			lblcallusnow.ShallUnderLine = true;
			buttonStack.HeightRequest = Device.RuntimePlatform == "Android" ? 130 : 110;
			issueLabel.ShallUnderLine = true;
			selectIssue.SelectIssueListView.ItemTapped += SelectIssueListView_ItemTapped;
			// The same handler serves both events; each call takes the issue its event carries,
			// so the tap that follows the selection still has it after SelectedItem is cleared.
			selectIssue.SelectIssueListView.ItemSelected += SelectIssueListView_ItemTapped;
			SearchEntry.WidthRequest = BaseContentPage.screenWidth * 0.6;
			// The second assignment replaces the first, so the entry ends up 100 units narrower
			// than ScreenWidth.
			SearchEntry.WidthRequest = ScreenWidth-100;
			// The null-conditional call skips page tracking when no analytics service is set.
			ViewModelLocator.AnalyticsService?.TrackPageInformation("Roadside assistance case creation");
		}

		/// <summary>
		/// Selects the issue type
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectIssueListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				if (Connectivity.IsConnected)
				{
					ListofStates obj = null;
					var lstView = (ListView)sender;
					obj = e.Item as ListofStates;

					// Matched by StateName, so the first issue with that name is the one updated.
					var itemToUpdate = (from i in ViewModel.Model.ListofIssues
										where i.StateName == obj.StateName
										select i).FirstOrDefault();

					// Clearing every flag first leaves at most one issue selected; the new value
					// then negates obj.IsSelected as read after this loop, so if e.Item is the
					// same instance held in ListofIssues it is now false and the issue becomes
					// selected.
					foreach (var item in ViewModel.Model.ListofIssues)
					{
						item.IsSelected = false;
					}
					if (itemToUpdate != null)
					{

						{
							itemToUpdate.IsSelected = !obj.IsSelected;
							// IssueType is set whenever a match is found, even if the new flag is
							// false.
							ViewModel.IssueType = itemToUpdate.StateName;

						}

					}
					// A selected issue gives the next button the entryBorderErrorColor hex;
					// otherwise it gets entryBorderColor.
					ViewModel.Model.NextButtonColor = itemToUpdate.IsSelected ?
                     Color.FromHex(AppGlobalVariables.entryBorderErrorColor) : Color.FromHex(AppGlobalVariables.entryBorderColor);
				}
				else
				{
					// The alert task is not awaited, so the handler goes on to clear the selection
					// at once.
					App.Current.MainPage.DisplayAlert
					(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
				}
				// Runs whether or not the device is connected, so no row stays highlighted and the
				// same row can raise the events again.
				selectIssue.SelectIssueListView.SelectedItem = null;
			}
			catch (Exception ex)
			{
				// Errors are reported and shown as a generic internal error rather than escaping
				// the event handler.
				ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText); ;
			}
		}

		/// <summary>
		/// deselect the case in IOS
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		void RoadSideCaseListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			try
			{
				// Clears the row highlight after a tap; this handler is attached only on iOS, in
				// OnViewModelSet.
				roadSideCaseListView.SelectedItem = null;

			}
			catch (Exception ex)
			{
				ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
			}
		}
		protected override void OnViewModelSet()
		{
			deleteTapped.Command = ViewModel.DeleteCommand;
			ViewModel.SetNavigatePage(Navigation);
			// The model gets the map control before SetLocationMap is called.
			ViewModel.Model.LocationMap = LocationMap;
			ViewModel.SetLocationMap();
			SearchEntry.TextChanged += ViewModel.SearchEntry_TextChanged;
			SearchEntry.Unfocused += ViewModel.SearchEntry_Unfocused;
			// The tap-deselect handler is subscribed only when running on iOS.
			if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
				roadSideCaseListView.ItemTapped += RoadSideCaseListView_ItemTapped;
		}


		/// <summary>
		/// This method handle back button
		/// </summary>
		/// <returns></returns>
		protected override bool OnBackButtonPressed()
		{
			// Hardware back runs the same DeleteCommand as the header taps; returning true stops
			// the default back navigation.
			ViewModel.DeleteCommand.Execute(true);
			return true;
		}
		private void SubmitRequest_OnClicked(object sender, EventArgs e)
		{
			ViewModel.SubmitRequestCommand.Execute(true);
		}

		/// <summary>
		/// Navigate to vehical scannier with vehical details
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EditVehicle_Clicked(object sender, EventArgs e)
		{
			try
			{
				// The vehicle comes from the tap's parameter; any exception here, for example when
				// e is not TappedEventArgs, is swallowed with no alert.
				ScannedVehicleInformation vehicleinfo = ((e as TappedEventArgs).Parameter as ScannedVehicleInformation);
				ViewModel.EditVehicleByScanning(vehicleinfo);
			}
			catch (Exception)
			{

			}
		}

		/// <summary>
		/// focus vehical entry
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SearchEntryStackTapped(object sender, EventArgs e)
		{
			SearchEntry.Focus();
		}


		/// <summary>
		/// Clear the search entry info by cross symbol
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ClearImagetapped_Tapped(object sender, EventArgs e)
		{
			try
			{
				// With the cross icon showing and text present, the search is cleared in both
				// model and entry and focus is dropped; in every other case the tap focuses the
				// entry.
				if (ViewModel.Model.SearchImage == "CrossIcon.png" && !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
				{
					ViewModel.Model.SearchVehicleText = string.Empty;
					SearchEntry.Text = string.Empty;
					SearchEntry.Unfocus();
				}
				else
					SearchEntry.Focus();

			}
			catch (Exception)
			{
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
			}
		}

		/// <summary>
		/// On appearing, applies an edited location to the map
		/// </summary>
		protected override void OnAppearing()
		{
			// Zero means no pending edit, so both coordinates must be non-zero; a point with a
			// zero latitude or longitude is never applied.
			if ((App.EditLocationLatitudes) != 0 && (App.EditLocationLongtudes) != 0)
			{
				ViewModel.Model.Latitude = App.EditLocationLatitudes;
				ViewModel.Model.Longitude = App.EditLocationLongtudes;
				ViewModel.SetLocationMap();
				// Resetting to zero makes each edited location apply only once.
				App.EditLocationLongtudes = App.EditLocationLatitudes = 0;
			}
			base.OnAppearing();
		}


		/// <summary>
		/// Event for driver vehical info checked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CheckBox_Clicked(object sender, EventArgs e)
		{
			try
			{
				if (Connectivity.IsConnected)
				{
					ScannedVehicleInformation obj = null;

					// The tapped view may be an image, a label or a stack; in each case the
					// parent's BindingContext is checked, but the vehicle is read from the
					// grandparent's BindingContext.
					if (sender is CustomImage)
					{
						var img = ((CustomImage)sender);
						if (img.Parent != null && img.Parent.BindingContext != null && img.Parent.BindingContext is ScannedVehicleInformation)
						{
							obj = (((img.Parent).Parent).BindingContext as ScannedVehicleInformation);
						}
					}
					else if (sender is CustomLabel)
					{
						var lbl = ((CustomLabel)sender);
						if (lbl.Parent != null && lbl.Parent.BindingContext != null && lbl.Parent.BindingContext is ScannedVehicleInformation)
						{
							obj = (((lbl.Parent).Parent).BindingContext as ScannedVehicleInformation);
						}

					}
					else if (sender is CustomStacklayout)
					{
						var stack = ((CustomStacklayout)sender);
						if (stack.Parent != null && stack.Parent.BindingContext != null && stack.Parent.BindingContext is ScannedVehicleInformation)
						{
							obj = (((stack.Parent).Parent).BindingContext as ScannedVehicleInformation);
						}

					}
					// Matched by vehicleNumber; the stored flag is set to the opposite of the
					// tapped vehicle's flag.
					var itemToUpdate = (from i in ViewModel.Model.DriverVehicleInfoList
										where i.vehicleNumber == obj.vehicleNumber
										select i).FirstOrDefault();

					if (itemToUpdate != null)
					{

						{
							itemToUpdate.IsSelected = !obj.IsSelected;
						}

					}
					// Validation runs after the flag changes so that it sees the new selection.
					ViewModel.ValidatedToSubmit();

				}
				else
				{
					App.Current.MainPage.DisplayAlert
					(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
				}
			}
			catch (Exception ex)
			{
				ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText); ;
			}

		}
	}
}
