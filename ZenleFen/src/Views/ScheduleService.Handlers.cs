/*
 * Handles taps and swipes on the vehicle rows of the schedule-service page, along with the back
 * button and the two toolbar-style taps. The tap handlers first find the VehicleInformation bound
 * to the row by walking up the visual tree from the tapped view. They then log analytics and hand
 * the vehicle to the view model or navigation service. Afterwards each one calls
 * ScheduleService_OnSwipeRight with previousSender, which slides a swiped row back. Both swipe
 * handlers reset a row by moving the first two children of its Grid back to offset zero, and they
 * re-enable the master-detail menu gesture.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.Resources;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using System;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using ZenleFen.Utils;
using ZenleFen.DBModels;
using Rg.Plugins.Popup.Extensions;
using ZenleFen.Services;

namespace ZenleFen.Views
{
    [ExcludeFromCodeCoverage]
    public partial class ScheduleService : MvxContentPage<UnitDetailsViewModel>
    {
        #region EventHandlers

        //Tap gesture method for view appointment button
        void ViewAppointment_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The menu swipe gesture is turned off for the whole handler and turned back on at
                // the end and in the catch, so a row gesture cannot also open the side menu.
                ViewModel.EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    ViewModel.Model.ShowBusyIndicator = true;
                    VehicleInformation vehicleInformation = null;
                    CustomLabel viewAppointment = (sender as CustomLabel);
                    if (viewAppointment != null)
                    {
                        // The bound vehicle sits on the grandparent of the tapped label, so the
                        // code checks each level for null before reading BindingContext, and
                        // leaves vehicleInformation null when the layout differs.
                        if (viewAppointment.Parent != null && viewAppointment.Parent.Parent != null && viewAppointment.Parent.Parent.BindingContext != null && viewAppointment.Parent.Parent.BindingContext is VehicleInformation)
                        {
                            vehicleInformation = viewAppointment.Parent.Parent.BindingContext as VehicleInformation;
                        }
                    }
                    else if (sender is CustomStacklayout)
                    {
                        // A swipe-area CustomStacklayout is resolved the same way, two parents up.
                        var swipeGestureGrid = (CustomStacklayout)sender;
                        if (swipeGestureGrid.Parent != null && swipeGestureGrid.Parent.Parent != null && swipeGestureGrid.Parent.Parent.BindingContext != null && swipeGestureGrid.Parent.Parent.BindingContext is VehicleInformation)
                        {
                            vehicleInformation = swipeGestureGrid.Parent.Parent.BindingContext as VehicleInformation;
                        }
                    }

                    if (vehicleInformation != null)
                    {
                        // The vehicle is stored app-wide, so the object edited below is the same
                        // one the next page receives.
                        App.vehicleInformation = vehicleInformation;
                        // For a vehicle with no appointment, the app-level LocationCode, when set,
                        // replaces the vehicle's own number: with LocationCode "L1" and
                        // IsAppointment false, LocationNumber becomes "L1". Otherwise the else
                        // branch assigns the vehicle its own number, which changes nothing because
                        // both names refer to one object.
                        if (!string.IsNullOrEmpty(App.LocationCode) && !App.vehicleInformation.IsAppointment)
                        {
                            App.vehicleInformation.LocationNumber = App.LocationCode;
                        }
                        else
                        {
                            App.vehicleInformation.LocationNumber = vehicleInformation.LocationNumber;
                        }

                        // Which analytics event is sent depends on whether the vehicle already has
                        // an appointment, and for new services also on HasPendingtasks.
                        if (!App.vehicleInformation.IsAppointment)
                        {
                            // Service initiated
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Service_Initiate", App.vehicleInformation.HasPendingtasks ? "Service_Initiate_FromMainScreen_WithServiceDue" : "Service_Initiate_FromMainScreen_WithNoServiceDue");
                        }
                        else
                        {
                            // Appointment View
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "AppointmentView_Initiate", "AppointmentView_Initiate_FromFleetSwipe");
                        }

                        UserInformation userInformation =ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
                        // Role events are sent only for a user with a transactionId. The flags are
                        // checked separately, so a user with two roles logs two events.
                        if (!string.IsNullOrEmpty(userInformation?.transactionId))
                        {
                            if(userInformation.IsDriver)
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User", "AppointmentView_User_ByDriver");
                            if (userInformation.IsFleetManager)
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User","AppointmentView_User_ByFleetManager" );
                            if (userInformation.IsRenter)
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User","AppointmentView_User_ByRenter" );
                            if (userInformation.IsOthers)
                                ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Appointment_View_User", "AppointmentView_User_ByOther");
                        }

                        // This reads the top page of the stack and skips navigation when
                        // ServiceDetails is already showing. An empty stack would give index -1,
                        // throw, and end in the catch below.
                        if (Navigation.NavigationStack[Navigation.NavigationStack.Count - 1].GetType() != typeof(ServiceDetails))
                        {
                            // The navigation is queued on the main thread, so the busy indicator
                            // is cleared only after the await finishes. The gesture re-enable at
                            // the end of the handler can run before that.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await ViewModel.NavigationService.Navigate<UnitViewModel, UnitModel>(new UnitModel
                                {
                                    VehicleInformation = App.vehicleInformation,
                                    IsRescheduleAppointment = true,
                                });
                                ViewModel.Model.ShowBusyIndicator = false;
                            });
                        }
                        else
                        {
                            ViewModel.Model.ShowBusyIndicator = false;
                        }
                    }
                    else
                    {
                        // No vehicle was resolved from the sender, so the page only clears its
                        // busy state.
                        ViewModel.Model.ShowBusyIndicator = false;
                    }
                    // The row reset is run on previousSender, not on this sender.
                    ScheduleService_OnSwipeRight(previousSender, e);
                }
                else
                {
                    ViewModel.Model.ShowBusyIndicator = false;

                    // Offline, nothing is resolved or logged; the user only sees the network error
                    // alert.
                    ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader,ResourceFile.AlertOkText);
                }
                ViewModel.EnableMasterDetailPageGesture(true);
            }
            catch (Exception)
            {
                // Any failure restores the menu gesture and busy state before the generic
                // internal-error alert is shown.
                ViewModel.EnableMasterDetailPageGesture(true);
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader,ResourceFile.AlertOkText);
            }
        }

        private void ScheduleService_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                // The visual tree differs by platform, so the Grid that holds the row is found at
                // a different depth.
                if (!Xamarin.Forms.Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is SwipeGestureView)
                    {
                        var swipedParent = (sender as SwipeGestureView).Parent;
                        if (swipedParent != null && swipedParent is Grid)
                        {
                            var Grid = (Xamarin.Forms.Grid)swipedParent;
                            // TranslateTo to (0, 0) over 150 ms puts child 0 (SinIn easing) and
                            // child 1 (SinOut easing) back at their layout positions, closing a
                            // swiped-open row.
                            Grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            Grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
                        }
                    }
                }
                else
                {
                    if (sender is SwipeGestureView || sender is LongPressGestureView)
                    {
                        // On Android the sender is cast to StackLayout and the Grid is taken three
                        // parents up. A sender whose chain is shorter or not a Grid throws or is
                        // skipped, and a throw is caught below.
                        var parent = (sender as StackLayout).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            var Grid = (Xamarin.Forms.Grid)parent;
                            Grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            Grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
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
        /// Unlike ScheduleService_OnSwipeRight, this one acts only when the platform is not
        /// Android.
        /// </summary>
        private void ScheduleServiceChildItem_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (!Xamarin.Forms.Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is CustomStacklayout)
                    {
                        var swipedParent = (sender as CustomStacklayout).Parent.Parent;
                        if (swipedParent != null && swipedParent is Grid)
                        {
                            var Grid = (Xamarin.Forms.Grid)swipedParent;
                            Grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            Grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                        }
                    }
                    if (sender is CustomLabel)
                    {
                        var parent = (sender as CustomLabel).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            var Grid = (Xamarin.Forms.Grid)parent;
                            Grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            Grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                        }
                    }
                    (Application.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        //Tap gesture method for Listview Items
        private async void ScheduleService_OnTapped(object sender, EventArgs e)
        {
            // This handler has no try/catch, so any exception escapes the async void method
            // instead of showing the internal-error alert.
            if (Connectivity.IsConnected)
            {
                // VehicleTapped is set before the lookup and is reset here only when no vehicle is
                // found.
                ViewModel.VehicleTapped = true;
                ViewModel.Model.ShowBusyIndicator = true;
                VehicleInformation vehicleInformation = null;
                SwipeGestureView swipeGestureGrid = (sender as SwipeGestureView);
                if (swipeGestureGrid != null)
                {
                    if (swipeGestureGrid.Parent != null && swipeGestureGrid.Parent.Parent != null && swipeGestureGrid.Parent.Parent.BindingContext != null && swipeGestureGrid.Parent.Parent.BindingContext is VehicleInformation)
                    {
                        vehicleInformation = swipeGestureGrid.Parent.Parent.BindingContext as VehicleInformation;
                    }
                }
                // The analytics event is logged whether or not a vehicle was resolved.
                ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle_Initiate", "Vehicle_Initiate_FromFleet");
                if (vehicleInformation != null) await ViewModel.ScheduleServiceListViewItemSelected(vehicleInformation);
                else
                {
                    ViewModel.VehicleTapped = false;
                    ViewModel.Model.ShowBusyIndicator = false;
                }
                // The previously swiped row is reset after the item-selection call has been
                // awaited.
                ScheduleService_OnSwipeRight(previousSender, e);
            }
            else
            {
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        #endregion

        protected override bool OnBackButtonPressed()
        {
            // The back button runs DeleteCommand with true instead of default navigation.
            ViewModel.DeleteCommand.Execute(true);
            // Returning true tells Xamarin.Forms the back press was handled, so the page is not
            // popped automatically.
            return true;
        }
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        void MyGroupsTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The tap is passed straight to the view model's command with no parameter and no
            // connectivity check.
            ViewModel.ViewMyGroupsCommand.Execute(null);
        }

        void MyScanTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Like the groups tap, this runs OpenScanCommand with a null parameter.
            ViewModel.OpenScanCommand.Execute(null);
        }
    }
}
