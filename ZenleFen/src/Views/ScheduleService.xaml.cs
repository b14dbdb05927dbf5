/*
 * Shows a scrollable vehicle list with two pickers that choose how vehicles are grouped and
 * ordered, a search entry, and row actions revealed by swipe (iOS) or long press (Android). Picker
 * changes set a pending flag that DoneBtn_Clicked consumes to reload the list once. On Android the
 * reload happens at once; on iOS it waits for the picker to lose focus. Scrolling collapses or
 * restores the header area above the list. More vehicles are fetched when the last one appears.
 * Tapping a row's details control builds workflow step lists and navigates to the vehicle info
 * page. previousSender is shared by the gesture handlers to track which row's actions are open.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PCLStorage;
using ZenleFen.APIHelper;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using XamForms.Controls;

namespace ZenleFen.Views
{
	[ExcludeFromCodeCoverage]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	[MvxMasterDetailPagePresentation(Position = MasterDetailPosition.Detail)]
	public partial class ScheduleService : MvxContentPage<UnitDetailsViewModel>
	{
		/// <summary>
		/// Starts as a fresh object that equals no gesture view, so the first swipe or long press
		/// always counts as a different row; set to null when a long-pressed row is pressed again.
		/// </summary>
		object previousSender = new object();
		/// <summary>
		/// Cached so the list's top margin can be restored to exactly this value when scrolling
		/// returns to the top.
		/// </summary>
		double entryStackHeight;
		/// <summary>
		/// Set by either picker when its value changes and cleared by DoneBtn_Clicked, so each
		/// change causes at most one reload.
		/// </summary>
		bool isSelectedIndexChanged = false;

		public ScheduleService()
		{
			InitializeComponent();
			On<iOS>().SetUseSafeArea(true);
			APISettings.Instance.SetCustomPickerUpdateMode(PickerVinType);
			APISettings.Instance.SetCustomPickerUpdateMode(PickerDateType);
			Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
			// The entry area takes 42.5% of the screen height, e.g. 800 gives 340, and the list is
			// pushed down by the same amount.
			entryStack.HeightRequest = BaseContentPage.screenHeight * 0.425;
			entryStackHeight = entryStack.HeightRequest;
			listViewStack.Margin = new Thickness(0, entryStackHeight, 0, 0);
			PickerVinType.TextColor = Color.White;
			PickerDateType.TextColor = Color.White;
			PickerVinType.BorderColors = AppGlobalVariables.custompickerBorderColor;
			PickerDateType.BorderColors = AppGlobalVariables.custompickerBorderColor;
			PickerDateType.IsFromScheduleService = true;
			PickerVinType.IsFromScheduleService = true;
			searchEntryAndroid.WidthRequest = BaseContentPage.screenWidth - 70;
			// Wide screens give the vehicle column a larger share, e.g. width 800 gives 500, while
			// width 360 gives about 163.6.
			vehicleColumnwidth.Width = BaseContentPage.screenWidth > 750 ? BaseContentPage.screenWidth / 1.6 : BaseContentPage.screenWidth / 2.2;
			searchEntryAndroid.BorderColors = AppGlobalVariables.entrynonBorderColor;
			if (Device.RuntimePlatform == "Android")
			{
				PickerVinType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
				PickerDateType.CustomFontFamily = ResourceFile.AndroidCondensedFontFamily;
			}
			else if (Device.RuntimePlatform == "iOS")
			{
				PickerVinType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
				PickerDateType.CustomFontFamily = ResourceFile.IOSCondensedFontFamily;
				// Only iOS reloads on unfocus; the Android branch of each SelectedIndexChanged
				// handler calls DoneBtn_Clicked directly.
				PickerVinType.Unfocused += Picker_UnFocused;
				PickerDateType.Unfocused += Picker_UnFocused;
				ScheduleServiceListView.ItemSelected += new EventHandler<ItemTappedEventArgs>(ScheduleServiceListView_ItemTapped);
			}
			// Small Android screens (height under 595) get a 60 top margin, others 15; widths of
			// 320 or less override this below.
			mygroupsStack.Margin = BaseContentPage.screenHeight < 595 && Device.RuntimePlatform == "Android" ? new Thickness(0, 60, 0, 0) : new Thickness(0, 15, 0, 0);
			if (BaseContentPage.screenWidth <= 320)
			{
				EntrySearchLayout.Margin = new Thickness(15, 0, 15, 0);
				mygroupsStack.Margin = new Thickness(5, 45, 0, 0);
				searchEntryAndroid.FontSize = 12.5;
			}
			else
			{
				searchEntryAndroid.FontSize = 15;
			}
			if (BaseContentPage.screenWidth <= 320)
				searchEntryAndroid.FontSize = 12.5;
			else
				searchEntryAndroid.FontSize = 15;
			ViewModelLocator.AnalyticsService.TrackPageInformation("My Vehicles");
			ScheduleServiceListView.ItemAppearing += async (sender, e) =>
			{
				// With a null Model, UnitInfo or vehicleinfo, or an empty list, there is nothing
				// to page, so the handler returns early.
				if ((ViewModel.Model?.UnitInfo?.vehicleinfo?.Count ?? 0) == 0) return;
				var count = ViewModel.Model.UnitInfo.vehicleinfo.Count;
				// The last item is matched by VehicleNumber, so any appearing item that shares the
				// last item's number also triggers a background fetch.
				if (((VehicleInformation)e.Item).VehicleNumber == ViewModel.Model.UnitInfo.vehicleinfo[count - 1].VehicleNumber)
				{
					ViewModel.Model.ShowBusyIndicator = true;
					await ViewModel.GetVehicleDataInBackground();
					ViewModel.Model.ShowBusyIndicator = false;
				}
			};
		}

		/// <summary>
		/// These hookups reference ViewModel, so they run here rather than in the constructor,
		/// where the view model is not yet set.
		/// </summary>
		protected override void OnViewModelSet()
		{
			base.OnViewModelSet();
			ViewModel.SetNavigatePage(Navigation);
			PickerVinType.SelectedIndex = 0;
			PickerDateType.SelectedIndex = 0;
			pageHeader.BackImage.IsVisible = false;
			pageHeader.GetheaderDetails(ResourceFile.ViewFleetText);
			// One recognizer is shared by the delete image and its layout, so a tap on either runs
			// DeleteCommand.
			var deleteImageTapGestureRecognizer = new TapGestureRecognizer();
			pageHeader.DeleteImage.GestureRecognizers.Add(deleteImageTapGestureRecognizer);
			pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteImageTapGestureRecognizer);
			deleteImageTapGestureRecognizer.Command = ViewModel.DeleteCommand;
			ScheduleServiceListView.IsListItemSelectionEnable = true;
			ScheduleServiceListView.IsScrolling += ScheduleServiceListView_IsScrolling;
			ScheduleServiceListView.IsEndOfScroll += ScheduleServiceListView_IsScrollEnd;

			searchEntryAndroid.TextChanged += ViewModel.VehicleNumberTextChanged;
			searchEntryAndroid.Unfocused += SearchEntry_Unfocused;
			searchEntryAndroid.Focused += ViewModel.SearchEntryFocused;
			layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
		}

		/// <summary>
		/// The view model handles the unfocus first, then previousSender is passed to
		/// ScheduleService_OnSwipeRight.
		/// </summary>
		private void SearchEntry_Unfocused(object sender, FocusEventArgs e)
		{
			ViewModel.SearchvehicleUnfocused(sender, e);
			ScheduleService_OnSwipeRight(previousSender, e);
		}

		private void Picker_UnFocused(object sender, FocusEventArgs e)
		{
			DoneBtn_Clicked();
		}

		/// <summary>
		/// Reloads only if a picker value changed since the last reload. The flag is cleared first,
		/// and IsExecutionCancelled is set before GetVehicleList, which makes the scroll-end
		/// handler skip its work while it stays true.
		/// </summary>
		void DoneBtn_Clicked()
		{
			if (isSelectedIndexChanged)
			{
				isSelectedIndexChanged = false;
				ViewModel.IsExecutionCancelled = true;
				ViewModel.GetVehicleList();
			}
		}

		/// <summary>
		/// Acts only while the search icon is the cross and text is present. It clears the entry,
		/// reloads the full list, shows the left column again and drops focus.
		/// </summary>
		void ClearImagetapped_Tapped(object sender, EventArgs e)
		{
			if (ViewModel.Model.SearchImage == "CrossIcon.png" && !String.IsNullOrEmpty(ViewModel.Model.SearchVehicleText))
			{
				searchEntryAndroid.Text = string.Empty;
				ViewModel.GetVehicleList();
				ViewModel.Model.ShowLeftColumn = true;
				searchEntryAndroid.Unfocus();
			}
		}

		void SearchEntryStackTapped(object sender, System.EventArgs e)
		{
			searchEntryAndroid.Focus();
		}

		/// <summary>
		/// Any scroll drops search focus and passes previousSender to ScheduleService_OnSwipeRight.
		/// ScrolledUp removes the list's top margin and hides the header, adding 18 top margin on
		/// iOS. ScrolledDownToTop restores the margin to entryStackHeight and shows the header.
		/// Other values change no layout.
		/// </summary>
		private void ScheduleServiceListView_IsScrolling(object sender, int isScrollingUp)
		{
			searchEntryAndroid.Unfocus();
			ScheduleService_OnSwipeRight(previousSender, new EventArgs());
			if (isScrollingUp == Convert.ToInt32(ScrollStatus.ScrolledUp))
			{
				listViewStack.Margin = new Thickness(0, 0, 0, 0);
				ViewModel.Model.ShowHeader = false;
				HeadingGrid.Margin = Device.RuntimePlatform == "Android" ? new Thickness(0, 0, 0, 0) : new Thickness(0, 18, 0, 0);
			}
			else if (isScrollingUp == Convert.ToInt32(ScrollStatus.ScrolledDownToTop))
			{
				listViewStack.Margin = new Thickness(0, entryStackHeight, 0, 0);
				HeadingGrid.Margin = new Thickness(0, 0, 0, 0);
				ViewModel.Model.ShowHeader = true;
			}
		}

		/// <summary>
		/// Only sets the busy indicator or alerts; it loads no data itself. It acts when not
		/// cancelled, the list has a source, the end is reached and nextpage is non-empty. Offline,
		/// an alert is shown instead.
		/// </summary>
		private void ScheduleServiceListView_IsScrollEnd(object sender, bool isScrollingEnd)
		{
			if (!ViewModel.IsExecutionCancelled && ScheduleServiceListView.ItemsSource != null)
			{
				if (isScrollingEnd && !string.IsNullOrEmpty(Convert.ToString(ViewModel.Model.UnitInfo?.nextpage)))
				{
					bool isconnected = Connectivity.IsConnected;
					if (isconnected)
					{
						// When connected, the indicator is shown only if CheckEnvironment returns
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
		}

		private void PickerVinType_SelectedIndexChanged(object sender, EventArgs e)
		{
			ScheduleService_OnSwipeRight(previousSender, e);
			// Comparing with the stored value prevents a reload when the same item is picked
			// again. The analytics label strips "Text", so a value such as "VinText" is logged as
			// "View_Vehicles_ByVin".
			if (ViewModel.Model.SelectedVinType != (string)PickerVinType.SelectedItem)
			{
				isSelectedIndexChanged = true;
				ViewModel.Model.SelectedVinType = (string)PickerVinType.SelectedItem;
				if (!string.IsNullOrEmpty(ViewModel.Model.SelectedVinType))
					ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Service_View_Preference", "View_Vehicles_By" + ViewModel.Model.SelectedVinType.Replace("Text", ""), 1);
				if (Device.RuntimePlatform == "Android")
					DoneBtn_Clicked();
			}
		}

		private void PickerDateType_SelectedIndexChanged(object sender, EventArgs e)
		{
			ScheduleService_OnSwipeRight(previousSender, e);
			// Each known date type logs its own analytics label. A value matching none of them is
			// still stored and reloaded but logs nothing.
			if (ViewModel.Model.SelectedDateType != (string)PickerDateType.SelectedItem)
			{
				isSelectedIndexChanged = true;
				ViewModel.Model.SelectedDateType = (string)PickerDateType.SelectedItem;
				if (ViewModel.Model.SelectedDateType == ResourceFile.ServiceDueDateText)
					ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Service_View_Preference", "View_Service_ByServiceDue", 1);
				else if (ViewModel.Model.SelectedDateType == ResourceFile.StatusText)
					ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Service_View_Preference", "View_Service_ByStatus", 1);
				else if (ViewModel.Model.SelectedDateType == ResourceFile.AppointmentDateText)
					ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Service_View_Preference", "View_Service_ByAppointmentDate", 1);
				else if (ViewModel.Model.SelectedDateType == ResourceFile.InShopText)
					ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Service_View_Preference", "View_Service_ByInShop", 1);
				else if (ViewModel.Model.SelectedDateType == ResourceFile.PMDueText)
					ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Service_View_Preference", "View_Service_ByPMDue", 1);
				else if (ViewModel.Model.SelectedDateType == ResourceFile.DefectText)
					ViewModelLocator.AnalyticsService.TrackEventInformation("View_Preference", "Service_View_Preference", "View_Service_ByDefect", 1);
				if (Device.RuntimePlatform == "Android")
					DoneBtn_Clicked();
			}
		}

		void VinTypeDropdownImgTapped(object sender, System.EventArgs e)
		{
			PickerVinType.Focus();
		}

		void DateTypeDropdownImgTapped(object sender, System.EventArgs e)
		{
			PickerDateType.Focus();
		}

		/// <summary>
		/// Marks VehicleTapped, logs analytics and awaits the view model's selection handling. The
		/// selection is then cleared so the same row raises the event again on the next tap.
		/// </summary>
		private async void ScheduleServiceListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			ViewModel.VehicleTapped = true;
			var scheduleServiceListView = sender as Xamarin.Forms.ListView;
			if (scheduleServiceListView != null)
			{
				ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle_Initiate", "Vehicle_Initiate_FromFleet", 1);
				var selecteditem = scheduleServiceListView.SelectedItem as VehicleInformation;
				await ViewModel.ScheduleServiceListViewItemSelected(selecteditem);
			}
			scheduleServiceListView.SelectedItem = null;
		}

		/// <summary>
		/// Android only. It walks three parents up from the gesture view to the row Grid, then
		/// slides its first two children left over 150 ms. For width 400 that is -350 and -365.
		/// Pressing the row held in previousSender again sets previousSender to null. Any exception
		/// shows the internal-error alert.
		/// </summary>
		void Handle_LongPressed(object sender, System.EventArgs e)
		{
			try
			{
				if (Device.RuntimePlatform.Equals("Android"))
				{
					if (sender is LongPressGestureView)
					{
						var parent = ((LongPressGestureView)sender).Parent.Parent.Parent;
						if (parent != null && parent is Grid)
						{
							var grid = (Grid)parent;
							grid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
							grid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);
							if (previousSender != sender) //tapped different coloumn previously opened
							{
								ScheduleService_OnSwipeRight(previousSender, e);
								previousSender = sender;
							}
							else
							{
								ScheduleService_OnSwipeRight(previousSender, e);
								previousSender = null;
							}
							var masterDetailPage = Xamarin.Forms.Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
							// Turns off the master-detail gesture while a row's actions are
							// revealed.
							masterDetailPage.IsGestureEnabled = false;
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
		/// Non-Android counterpart of the long press. The row Grid is the direct parent, and the
		/// same slide offsets are used. ScheduleService_OnSwipeRight is called only for a different
		/// previous row, and previousSender always becomes this sender.
		/// </summary>
		private void ScheduleService_OnSwipeLeft(object sender, EventArgs e)
		{
			try
			{
				if (!Device.RuntimePlatform.Equals("Android"))
				{
					if (sender is SwipeGestureView)
					{
						var parent = ((SwipeGestureView)sender).Parent;
						if (parent != null && parent is Grid)
						{
							var grid = (Grid)parent;
							grid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
							grid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);
							if (previousSender != sender) //tapped different coloumn previously opened
								ScheduleService_OnSwipeRight(previousSender, e);
							previousSender = sender;
							var masterDetailPage = Xamarin.Forms.Application.Current.MainPage as Xamarin.Forms.MasterDetailPage;
							masterDetailPage.IsGestureEnabled = false;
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
		/// The master-detail gesture is turned off for the duration and turned back on both on the
		/// normal path and in the catch. On the normal path this runs before the posted navigation
		/// finishes. Offline, only an alert is shown.
		/// </summary>
		void VehicleInfo_Clicked(object sender, System.EventArgs e)
		{
			try
			{
				ViewModel.EnableMasterDetailPageGesture(false);
				bool isconnected = Connectivity.IsConnected;
				if (isconnected)
				{
					ViewModel.Model.ShowBusyIndicator = true;
					VehicleInformation vehicleInfo = null;
					if (sender is CustomLabel)
					{
						CustomLabel custlabel = (CustomLabel)sender;
						// The bound VehicleInformation is read from the grandparent of either a
						// CustomLabel or a CustomStacklayout; other senders leave vehicleInfo
						// null, so no navigation happens.
						if (custlabel.Parent != null && custlabel.Parent.Parent != null && custlabel.Parent.Parent.BindingContext != null && custlabel.Parent.Parent.BindingContext is VehicleInformation)
						{
							vehicleInfo = custlabel.Parent.Parent.BindingContext as VehicleInformation;
						}
					}
					else if (sender is CustomStacklayout)
					{
						CustomStacklayout stack = (CustomStacklayout)sender;
						if (stack.Parent != null && stack.Parent.Parent != null && stack.Parent.Parent.BindingContext != null && stack.Parent.Parent.BindingContext is VehicleInformation)
						{
							vehicleInfo = stack.Parent.Parent.BindingContext as VehicleInformation;
						}
					}
					if (vehicleInfo != null)
					{
						App.vehicleInformation = vehicleInfo;
						// Skips building and navigating when the top page is already the vehicle
						// info page.
						if (Navigation?.NavigationStack?[Navigation.NavigationStack.Count - 1].GetType() != typeof(Views.VehicleInfo))
						{
							int activeStep = 0;
							var dates = new List<WorkflowDate>();
							var descriptions = new List<WorkflowStep>();
							if (App.vehicleInformation.Workflows != null && App.vehicleInformation.Workflows.Any())
							{
								var currentworkflow = App.vehicleInformation.Workflows.FirstOrDefault();
								if (currentworkflow.steps != null && currentworkflow.steps.Any())
								{
									// RemoveAll changes the steps list of the vehicle's first
									// workflow in place, dropping steps whose status equals the
									// lowercase InspectingShop name.
									currentworkflow.steps.RemoveAll(w => w.status.Equals(WorkFlowStatus.InspectingShop.ToString().ToLower()));
									// Active steps are colored red, others black. A null formatted
									// date becomes an empty string.
									dates = currentworkflow.steps.Select(w => new WorkflowDate { Description = w.dateTimeFormatted ?? "", StepColor = w.active ? Color.Red : Color.Black }).ToList();
									descriptions = currentworkflow.steps.Select(w => new WorkflowStep { Description = w.description.Replace("Vehicle", "").Trim() ?? "", StepColor = w.active ? Color.Red : Color.Black }).ToList();
									// FindIndex returns -1 when no step is active, so activeStep
									// is 0. An active step at index 2 gives 3.
									activeStep = currentworkflow.steps.FindIndex(s => s.active) + 1;
								}
							}
							// Navigation is posted to the main thread, and the busy indicator is
							// cleared only after Navigate completes.
							Device.BeginInvokeOnMainThread(async () =>
							{
								await ViewModel.NavigationService.Navigate<VehicleInfoViewModel, VehicleInfoModel>(new VehicleInfoModel { VehicleInformation = App.vehicleInformation, WorkflowDates = new System.Collections.ObjectModel.ObservableCollection<WorkflowDate>(dates), WorkflowSteps = new System.Collections.ObjectModel.ObservableCollection<WorkflowStep>(descriptions), WorkflowStepActive = activeStep });
								ViewModel.Model.ShowBusyIndicator = false;
							});
						}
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
			catch (Exception)
			{
				ViewModel.EnableMasterDetailPageGesture(true);
				ViewModel.Model.ShowBusyIndicator = false;
				ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
			}
		}
	}
}
