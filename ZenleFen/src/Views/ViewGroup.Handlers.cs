/*
 * Event handlers and lifecycle overrides for the vehicle group page, written against the view
 * model's model and the embedded share-group view. A tap on a vehicle row finds that row's
 * VehicleInformation, hands it to the view model, and then swipes back the row held in the shared
 * previousSender field. The share handlers open the share layout or close it and reset its fields.
 * Back presses go through DeleteCommand. Leaving the page also swipes back the row and unfocuses
 * the share email entry.
 */
namespace ZenleFen.Views
{
	using System;
	using ZenleFen.Models;
	using MvvmCross.Forms.Presenters.Attributes;
	using MvvmCross.Forms.Views;
	using ZenleFen.Resources;
	using ZenleFen.Utils;
	using ZenleFen.ViewModels;
	using Xamarin.Forms;
	using Xamarin.Forms.Xaml;

	public partial class ViewGroup : MvxContentPage<ViewGroupViewModel>
	{
		private async void ScheduleService_OnTapped(object sender, EventArgs e)
		{
			// When offline, the busy indicator is cleared and an alert is shown instead of a
			// vehicle being selected.
			if (Connectivity.IsConnected)
			{
				// The flag is raised before the lookup and lowered again only if no vehicle is
				// found.
				ViewModel.VehicleTapped = true;
				VehicleInformation vehicleInformation = null;
				if (sender is SwipeGestureView)
				{
					SwipeGestureView swipeGestureGrid = (SwipeGestureView)sender;
					// The row's data is read from the binding context two levels above the gesture
					// view. Any other layout or context type leaves vehicleInformation null.
					if (swipeGestureGrid.Parent != null && swipeGestureGrid.Parent.Parent != null && swipeGestureGrid.Parent.Parent.BindingContext != null &&
						swipeGestureGrid.Parent.Parent.BindingContext is VehicleInformation)
					{
						vehicleInformation = swipeGestureGrid.Parent.Parent.BindingContext as VehicleInformation;
					}
				}

				if (vehicleInformation != null)
					await ViewModel.ManageFleetListViewItemSelected(vehicleInformation);
				else
					ViewModel.VehicleTapped = false;
				// The previously swiped row is swiped back whether or not a vehicle was selected.
				ScheduleService_OnSwipeRight(previousSender, e);
			}
			else
			{
				this.ViewModel.Model.ShowBusyIndicator = false;
				this.ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
			}
		}

		private void ScheduleServiceChildItem_OnSwipeRight(object sender, EventArgs e)
		{
			try
			{
				// This does nothing on Android. On other platforms, the Grid three levels above
				// the label has its first two children slid back to the origin over 150 ms, and
				// the master-detail swipe gesture is turned back on.
				if (!Device.RuntimePlatform.Equals(Device.Android))
				{
					if (sender is CustomLabel)
					{
						Element grid = (sender as CustomLabel).Parent.Parent.Parent;
						if (grid != null && grid is Grid)
						{
							Grid g = (Grid)grid;
							g.Children[0].TranslateTo(0.0, 0.0, 150, Easing.SinIn);
							g.Children[1].TranslateTo(0.0, 0.0, 150, Easing.SinOut);
							(Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;

						}
					}
				}
			}
			catch (Exception)
			{
				// A null ancestor, or a main page that is not a MasterDetailPage, throws above and
				// ends up as this internal-error alert.
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
			}
		}


		protected override bool OnBackButtonPressed()
		{
			// Returning true suppresses the default back navigation, so leaving depends on
			// DeleteCommand run with true.
			ViewModel.DeleteCommand.Execute(true);
			return true;
		}

		private async void MyGroupsTapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
			App.IsMygroupsRefreshed = true;
			ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Initiate", "MyGroup_Initiate_FromGroupView", 1);
			ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups");
			// When the page beneath is NewVehicleGroup, it is removed before closing so the user
			// does not land back on it.
			if (Navigation.NavigationStack?.Count > 1 && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2].GetType() == typeof(NewVehicleGroup))
			{
				Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
				await ViewModel.NavigationService.Close(ViewModel);
			}
			else
			{
				if (Navigation.NavigationStack?.Count > 1 && Navigation.NavigationStack[Navigation.NavigationStack.Count - 2].GetType() == typeof(NewVehicleGroup))
				{
					Navigation.RemovePage(Navigation.NavigationStack[Navigation.NavigationStack.Count - 2]);
					await ViewModel.NavigationService.Close(ViewModel);
				}
				else
				{
					await ViewModel.NavigationService.Close(ViewModel);
				}
				// IsNavigated is set only when the first check fails.
				ViewModel.IsNavigated = true;
			}
		}

		private void ShareGroupTapGestureRecognizer_OnTapped(object sender, EventArgs e)
		{
            // Setting the segment to -1 clears any role chosen earlier before the share layout
            // opens.
            sharegroupName.RoleSelectionSegmentControl.SelectedSegment = -1;
            this.ViewModel.ShowShareGroupCommand.Execute(null);
			// The question reads as the resource text, then two spaces, then the group name.
			this.ViewModel.Model.ShareGroupQuestion = ResourceFile.ShareGroupSelectionQuestion + "  " + this.ViewModel.Model.GroupName;
			ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups Share");
			ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroupShare_Initiate_FromGroupView", 1);
		}

		private void ShareGroupRecognizer_OnTapped(object sender, EventArgs e)
		{
			// Closing resets the role, index and email so the next share starts empty.
			this.ViewModel.Model.IsShareGroupLayoutVisible = false;
			this.ViewModel.Model.Role = string.Empty;
			this.ViewModel.Model.SelectIndex = -1;
			this.ViewModel.Model.ShareEmail = string.Empty;
		}
		protected override void OnDisappearing()
		{
			// A new EventArgs is passed because no gesture event exists here.
			ScheduleService_OnSwipeRight(previousSender, new EventArgs());
			sharegroupName.SharedGroupEmailEntry.Unfocus();
			base.OnDisappearing();

		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		private void SharedGroupEmailEntry_Focused(object sender, FocusEventArgs e)
		{
			// The share layout is raised 70 units while the email entry has focus. The Unfocused
			// handler puts it back.
			sharegroupName.SharedGroupStackLayout.TranslationY = -70;
		}

		private void SharedGroupEmailEntry_Unfocused(object sender, FocusEventArgs e)
		{
			sharegroupName.SharedGroupStackLayout.TranslationY = 0;
		}

	}
}
