/*
 * Drives the vehicle inspection start page, shown as a master-detail detail page, and wires its
 * XAML controls to eDVIRVehicleDetailsViewModel. The constructor sizes the layout and logs an
 * analytics page name. OnViewModelSet later binds the shared header recognizer to DeleteCommand
 * and forwards search and mileage entry events to view model handlers. Tap handlers get the tapped
 * vehicle or Defect from a binding context or from TappedEventArgs and pass it to view model
 * commands or methods. Deferring a defect takes two steps: Defer_OnTapped stores the defect id and
 * opens the popup, then picking a reason calls DeferDefect with that id and reloads the vehicle
 * list.
 */
using ZenleFen.ViewModels;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZenleFen.Models;
using System.Linq;
using ZenleFen.Resources;
using System;
using ZenleFen.Utils;


namespace ZenleFen.Views {
    [MvxMasterDetailPagePresentation(
        position: MasterDetailPosition.Detail,
        NoHistory = false
    )]
    public partial class eDVIRVehicleDetails : MvxContentPage<eDVIRVehicleDetailsViewModel> {
        /// <summary>
        /// Copied from BaseContentPage once, when the type initializes, so later changes to
        /// BaseContentPage.screenWidth are not seen here.
        /// </summary>
        public static int ScreenWidth = BaseContentPage.screenWidth;

        public static int ScreenHeight = BaseContentPage.screenHeight;
        /// <summary>
        /// Attached in the constructor to four header elements; its Command is filled in
        /// OnViewModelSet, because ViewModel is not yet set during construction.
        /// </summary>
        TapGestureRecognizer deleteTapped = new TapGestureRecognizer();
        bool _isPretrip = false;
        /// <summary>
        /// Id of the defect whose Defer control was last tapped; 0 means none has been chosen, and
        /// DeferReasonsListView_OnItemSelected does nothing in that case.
        /// </summary>
        int selectedDefect = 0;

        #region Constructor
        /// <summary>
        /// A constructor
        /// </summary>
        public eDVIRVehicleDetails() {

            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            pageHeader.GetheaderDetails(ResourceFile.VehicleInspectionHeader);
            this.pageHeader.DeleteImage.GestureRecognizers.Add(this.deleteTapped);
            this.pageHeader.DeleteImageLayout.GestureRecognizers.Add(this.deleteTapped);
            this.pageHeader.BackArrowImageLayout.GestureRecognizers.Add(this.deleteTapped);
            this.pageHeader.BackImage.GestureRecognizers.Add(this.deleteTapped);
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            // Android gets a 130-unit button area, every other platform 60.
            buttonStack.HeightRequest = Device.RuntimePlatform == "Android" ? 130 : 60;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Start");
            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;
            entryTripMileage.Keyboard = Keyboard.Numeric;
            pageHeader.BackImage.IsVisible = false;
            SearchEntry.WidthRequest = BaseContentPage.screenWidth * 0.6;
            // This second assignment decides the final width: the screen width less 100, so a
            // 400-unit screen gives a 300-unit entry.
            SearchEntry.WidthRequest = ScreenWidth - 100;
            // Page name priority: a pending check-in wins over kiosk mode, which wins over the
            // plain eDVIR name.
            if (App.CheckInLocation.ShouldCheckin) {
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Checkin Start");
            } else if (App.AppInspectionMode == InspectionMode.Kiosk) {
                ViewModelLocator.AnalyticsService?.TrackPageInformation("Kiosk Start");
            } else {
                ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Start");
            }
        }

        #endregion
        /// <summary>
        /// On Item Tapped 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void eDVIRVehicleListView_ItemTapped(object sender, ItemTappedEventArgs e) {
            try {
                // Clearing the selection keeps the row from staying highlighted, so the same row
                // can be tapped again.
                InspectionDetailsListView.SelectedItem = null;
            } catch (Exception ex) {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }


        /// <summary>
        /// Called when [view model set].
        /// </summary>
        protected override void OnViewModelSet() {
            this.deleteTapped.Command=ViewModel.DeleteCommand;
            ViewModel.SetNavigatePage(Navigation);
            // The selection-clearing handler is attached on iOS only.
            if (Device.RuntimePlatform == "iOS") {
                InspectionDetailsListView.ItemTapped += eDVIRVehicleListView_ItemTapped;
            }
            // These subscriptions are made each time OnViewModelSet runs, with the view model's
            // own methods as handlers.
            SearchEntry.TextChanged += ViewModel.SearchEntry_TextChanged;
            SearchEntry.Unfocused += ViewModel.SearchEntry_Unfocused;
            entryTripMileage.TextChanged += ViewModel.KioskTripMileageTextChanged;
        }

        protected override bool OnBackButtonPressed() {
            // Returning true stops the platform's default back navigation, so the hardware back
            // button acts only through DeleteCommand.
            ViewModel.DeleteCommand.Execute(true);
            return true;
        }

        private void SubmitRequest_OnClicked(object sender, EventArgs e) {
            ViewModel.SubmitRequestCommand.Execute(true);
        }

        private void EditVehicle_Clicked(object sender, EventArgs e) {
            // Any exception from the cast or the edit, including one raised when the argument is
            // not TappedEventArgs, is caught and dropped, so the tap simply does nothing.
            try {
                var selecteditem = (e as TappedEventArgs).Parameter as ScannedVehicleInformation;
                this.ViewModel.EditVehicleByScanning(selecteditem);
            } catch (Exception) {
                
            }
        }

        protected override void OnAppearing() {
            // Coordinates are applied only when both are nonzero. Both are then reset to 0, so a
            // later OnAppearing does not apply them again.
            if (App.EditLocationLatitudes != 0 && App.EditLocationLongtudes != 0) {
                this.ViewModel.Model.Latitude = App.EditLocationLatitudes;
                this.ViewModel.Model.Longitude = App.EditLocationLongtudes;
                App.EditLocationLongtudes = App.EditLocationLatitudes = 0;
            }
            // The check-in header is shown only when the view model is in kiosk mode and a
            // check-in is pending.
            pageHeader.GetheaderDetails(ViewModel.IsKioskMode && App.CheckInLocation.ShouldCheckin ? ResourceFile.Checkin : ResourceFile.VehicleInspectionHeader);
            base.OnAppearing();
        }

        /// <summary>
        /// On Tapping CheckBox
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void CheckBox_Clicked(object sender, EventArgs e) {
            try {
                // While offline, a tap only shows a network alert and leaves the selection
                // unchanged.
                if (Connectivity.IsConnected) {
                    ScannedVehicleInformation selecteditem = null;
                    var img = sender as CustomImage;
                    if (img != null) {
                        // The Parent's binding context is the one checked, but the vehicle is read
                        // from the grandparent's context.
                        if (img.Parent?.BindingContext != null && img.Parent.BindingContext is ScannedVehicleInformation) {
                            selecteditem = img.Parent.Parent.BindingContext as ScannedVehicleInformation;
                        }
                    } else {
                        var lbl = sender as CustomLabel;
                        if (lbl != null) {
                            if (lbl.Parent?.BindingContext != null && lbl.Parent.BindingContext is ScannedVehicleInformation) {
                                selecteditem = lbl.Parent.Parent.BindingContext as ScannedVehicleInformation;
                            }
                        } else {
                            var stackLayout = sender as CustomStacklayout;
                            if (stackLayout != null) {
                                if (stackLayout.Parent?.BindingContext != null && stackLayout.Parent.BindingContext is ScannedVehicleInformation) {
                                    selecteditem = stackLayout.Parent.Parent.BindingContext as ScannedVehicleInformation;
                                }
                            }
                        }
                    }

                    // If no sender branch matched, selecteditem is still null, so this lookup
                    // throws and the catch below reports it and shows the internal error alert.
                    var vehicle = ViewModel.Model.DriverVehicleInfoList.FirstOrDefault(i => i.vehicleNumber == selecteditem.vehicleNumber);
                    if (vehicle != null) {
                        // The list entry with the same vehicleNumber gets the opposite of the
                        // tapped item's IsSelected value.
                        vehicle.IsSelected = !selecteditem.IsSelected;
                    }
                } else {
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            } catch (Exception ex) {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        void SearchEntryStackTapped(object sender, EventArgs e) {
            SearchEntry.Focus();  
        }

        void ClearImagetapped_Tapped(object sender, System.EventArgs e) {
            try {
                // With the cross icon showing and text present, the tap clears the search in both
                // the model and the entry; otherwise it focuses the entry.
                if (ViewModel.Model.SearchImage == "CrossIcon.png" && !string.IsNullOrEmpty(ViewModel.Model.SearchVehicleText)) {
                    ViewModel.Model.SearchVehicleText = string.Empty;
                    SearchEntry.Text = string.Empty;
                    SearchEntry.Unfocus();
                }
                else
                    SearchEntry.Focus();
            } catch (Exception) {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        private void OnStillDefectClicked(object sender, EventArgs e) {
            var record = (e as TappedEventArgs).Parameter as Defect;
            ViewModel.StillDefectCommand.Execute(record);
        }

        private void CancelTapGestureRecognizer_OnTapped(object sender, EventArgs e) {
            ViewModel.Model.IsDeferDefectPopUpVisible = false;
        }

        private async void DeferReasonsListView_OnItemSelected(object sender, SelectedItemChangedEventArgs e) {
            // Resetting SelectedItem below raises this event again with null, which this check
            // skips.
            if (e.SelectedItem != null && selectedDefect != 0) {
                var selectedReason = (DeferredReason)e.SelectedItem;
                // The vehicle list is reloaded only after the defer call completes.
                await ViewModel.DeferDefect(selectedDefect, selectedReason.code);
                await ViewModel.GetVehicleList();
            }

            deferReasonsListView.SelectedItem = null;
        }

        private void Defer_OnTapped(object sender, EventArgs e) {
            var record = (e as TappedEventArgs).Parameter as Defect;
            if (record != null) {
                this.selectedDefect = record.id;
                // The popup opens only when the defect allows deferral; a null record is ignored.
                ViewModel.Model.IsDeferDefectPopUpVisible = record.IsDeferAllowed;
            }
        }

        void InspectionType_OnValueChanged(object sender, SegmentedControl.FormsPlugin.Abstractions.ValueChangedEventArgs e) {
            if (!ViewModel.IsKioskMode) {
                // Segment 0 means pre-trip and any other index means post-trip, so NewValue 1 sets
                // InspectionMode.Posttrip; in kiosk mode the control is ignored.
                _isPretrip = ViewModel.IsPreTrip = e.NewValue == 0;
                App.AppInspectionMode = _isPretrip ? InspectionMode.Pretrip : InspectionMode.Posttrip;
            }
        }

    }
}
