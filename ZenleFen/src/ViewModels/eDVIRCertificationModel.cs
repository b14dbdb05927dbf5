/*
 * Backs the eDVIR certification screen by holding the inspection's defects, PM tasks, pickup date,
 * mileage, notes and popup visibility flags. From these it derives header text, success messages
 * and a list height. Most properties are plain bindable fields whose setters raise a change
 * notification by name. The derived properties read CurrentInspectionDefects, InspectionDefects,
 * VehiclePMTasks, IsKioskMode and app-wide values such as App.HasSharedAccounts and
 * App.CheckInLocation. Only the CurrentInspectionDefects and HasMyVehcileAccessForCurrentUser
 * setters also raise notifications for properties derived from them. Layout sizes come from the
 * screen dimensions held on BaseContentPage.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using ZenleFen.Services;

namespace ZenleFen.ViewModels
{
    public class eDVIRCertificationModel : ObservableBase
    {

        bool showBusyIndicator = false;
        public bool ShowBusyIndicator
        {
            get
            {
                return showBusyIndicator;
            }
            set
            {
                showBusyIndicator = value;
                RaisePropertyChanged("ShowBusyIndicator");
            }
        }

        Color submitButtonColor;
        public Color SubmitButtonColor
        {
            get
            {
                return submitButtonColor;
            }
            set
            {
                submitButtonColor = value;
                RaisePropertyChanged("SubmitButtonColor");
            }
        }

        string noRadioButtonSelected;
        public string NoRadioButtonSelected
        {
            get
            {
                return noRadioButtonSelected;
            }
            set
            {
                noRadioButtonSelected = value;
                RaisePropertyChanged("NoRadioButtonSelected");
            }
        }

        string yesRadioButtonSelected;
        public string YesRadioButtonSelected
        {
            get
            {
                return yesRadioButtonSelected;
            }
            set
            {
                yesRadioButtonSelected = value;
                RaisePropertyChanged("YesRadioButtonSelected");
            }
        }

        /// <summary>
        /// Starts as an empty collection rather than null, so IsVisibleDefects,
        /// InspectionDefectsHeight and the success texts can read Count before any defects are
        /// assigned.
        /// </summary>
        ObservableCollection<Defect> currentInspectionDefects = new ObservableCollection<Defect>();
        public ObservableCollection<Defect> CurrentInspectionDefects
        {
            get
            {
                return currentInspectionDefects;
            }
            set
            {
                // Replacing the collection also notifies InspectionDefectsHeight, DefectsHeader
                // and IsVisibleDefects. Adding or removing items in place raises none of these, so
                // those bindings keep their old values until the collection is reassigned.
                currentInspectionDefects = value;
                RaisePropertyChanged("CurrentInspectionDefects");
                RaisePropertyChanged("InspectionDefectsHeight");
                RaisePropertyChanged("DefectsHeader");
                RaisePropertyChanged("IsVisibleDefects");
            }
        }
        /// <summary>
        /// Recomputed on every read from the current defects; GetInspectionDefectsListHeight holds
        /// the sizing rule.
        /// </summary>
        public int InspectionDefectsHeight
        {
            get => GetInspectionDefectsListHeight(CurrentInspectionDefects);
        }

        List<Defect> inspectionDefects;
        /// <summary>
        /// DefectsHeader counts this list rather than CurrentInspectionDefects and reads its Count
        /// directly, so it must be set before DefectsHeader is read.
        /// </summary>
        public List<Defect> InspectionDefects { get => inspectionDefects; set => SetProperty(ref inspectionDefects, value); }

        /// <summary>
        /// May be null; DefectsHeader treats null the same as an empty list.
        /// </summary>
        public List<VehiclePMTask> VehiclePMTasks { get; set; }

        public List<EldDefect> EldDefects { get; set; }

        public string DefectsHeader
        {
            // Picks one of four texts by whether defects and PM tasks are present. For example, 2
            // defects and 3 PM tasks give "You've identified the following 2 defects and 3 PM
            // tasks on this vehicle". With neither present, the no-defects resource header is
            // returned. A null VehiclePMTasks makes VehiclePMTasks?.Count > 0 false, because the
            // lifted comparison with null yields false.
            get
            {
                if (InspectionDefects.Count > 0 && VehiclePMTasks?.Count > 0)
                    return
                        $"You've identified the following {InspectionDefects.Count} defects and {VehiclePMTasks.Count} PM tasks on this vehicle";
                if (InspectionDefects.Count == 0 && VehiclePMTasks?.Count > 0)
                    return $"You've identified the following {VehiclePMTasks.Count} PM tasks on this vehicle";
                if (InspectionDefects.Count > 0 && (VehiclePMTasks == null || VehiclePMTasks.Count == 0))
                    return $"You've identified the following {InspectionDefects.Count} defects on this vehicle";
                return ResourceFile.CertifyNoDefectsHeader;
            }
        }

        string successMessageHeader = ResourceFile.CongratulationsText;
        public string SuccessMessageHeader
        {
            // Depends only on whether CurrentInspectionDefects has items: one or more defects give
            // the thank-you text and none gives congratulations. Both App.HasSharedAccounts
            // branches yield the same result.
            get
            {
                if (!App.HasSharedAccounts && this.CurrentInspectionDefects.Count > 0)
                    return ResourceFile.ThankYouText;
                if (App.HasSharedAccounts && this.CurrentInspectionDefects.Count > 0)
                    return ResourceFile.ThankYouText;
                else if (this.CurrentInspectionDefects.Count == 0)
                    return ResourceFile.CongratulationsText;
                return ResourceFile.CongratulationsText;
            }
            set
            {
                successMessageHeader = value;
                RaisePropertyChanged("SuccessMessageHeader");
            }
        }


        bool _hasMyVehcileAccessForCurrentUser;
        public bool HasMyVehcileAccessForCurrentUser
        {
            get => _hasMyVehcileAccessForCurrentUser;
            // Setting this also notifies SucessMessageDescription, whose schedule-defects branch
            // reads this value.
            set
            {
                SetProperty(ref _hasMyVehcileAccessForCurrentUser, value);
                RaisePropertyChanged("SucessMessageDescription");
            }
        }


        string sucessMessageDescription = ResourceFile.GoodToGoText;
        public string SucessMessageDescription
        {
            // Checked in order, and the first match wins. When App.CheckInLocation.ShouldCheckin
            // is true the result is always the good-to-go text. With defects and no shared
            // accounts, outside kiosk mode the result is the schedule-defects message if the user
            // has vehicle access, otherwise the no-vehicles message; in kiosk mode it is the kiosk
            // variant. With defects and shared accounts it is the has-defects confirmation, and
            // with no defects it is good-to-go. Example: no shared accounts, 1 defect, access true
            // and kiosk off give eDVIRScheduleDefectsMessage. Changing IsKioskMode or the App
            // values raises no notification for this property.
            get
            {
                if (App.CheckInLocation.ShouldCheckin)
                    return ResourceFile.GoodToGoText;
                if (!App.HasSharedAccounts && CurrentInspectionDefects.Count > 0 && HasMyVehcileAccessForCurrentUser && !IsKioskMode)
                    return ResourceFile.eDVIRScheduleDefectsMessage;
                if (!App.HasSharedAccounts && CurrentInspectionDefects.Count > 0 && !IsKioskMode)
                    return ResourceFile.eDVIRConfirmHasDefectsNoVehicles;
                if (!App.HasSharedAccounts && CurrentInspectionDefects.Count > 0)
                    return ResourceFile.eDVIRConfirmHasDefectsNoVehiclesKiosModeText;
                else if (App.HasSharedAccounts && CurrentInspectionDefects.Count > 0)
                    return ResourceFile.eDVIRConfirmHasDefects;
                else if (this.CurrentInspectionDefects.Count == 0)
                    return ResourceFile.GoodToGoText;
                return this.sucessMessageDescription;
            }
            set
            {
                sucessMessageDescription = value;
                RaisePropertyChanged("SucessMessageDescription");
            }
        }

        bool isVisibleSuccessPopUp = false;
        public bool IsVisibleSuccessPopUp
        {
            get
            {
                return isVisibleSuccessPopUp;
            }
            set
            {
                isVisibleSuccessPopUp = value;
                RaisePropertyChanged("IsVisibleSuccessPopUp");
            }
        }

        bool isVisibleSuccessPopUpKioskMode = false;
        public bool IsVisibleSuccessPopUpKioskMode
        {
            get
            {
                return isVisibleSuccessPopUpKioskMode;
            }
            set
            {
                isVisibleSuccessPopUpKioskMode = value;
                RaisePropertyChanged("IsVisibleSuccessPopUpKioskMode");
            }
        }


        bool isVisibleSuccessPopUpCheckinMode = false;
        public bool IsVisibleSuccessPopUpCheckinMode
        {
            get
            {
                return isVisibleSuccessPopUpCheckinMode;
            }
            set
            {
                isVisibleSuccessPopUpCheckinMode = value;
                RaisePropertyChanged("IsVisibleSuccessPopUpCheckinMode");
            }
        }

        bool isVisibleSuccessPopUpScheduleService = false;
        public bool IsVisibleSuccessPopUpScheduleService
        {
            get
            {
                return isVisibleSuccessPopUpScheduleService;
            }
            set
            {
                isVisibleSuccessPopUpScheduleService = value;
                RaisePropertyChanged("IsVisibleSuccessPopUpScheduleService");
            }
        }

        /// <summary>
        /// Unlike the popup flags above, which all start hidden, this one starts true.
        /// </summary>
        bool isVisibleSuccessContinueControls = true;
        public bool IsVisibleSuccessContinueControls
        {
            get
            {
                return isVisibleSuccessContinueControls;
            }
            set
            {
                isVisibleSuccessContinueControls = value;
                RaisePropertyChanged("IsVisibleSuccessContinueControls");
            }
        }

        /// <summary>
        /// Nullable and starts as null, so no pickup date is set by default.
        /// </summary>
        DateTime? _pickupDate = null;
        public DateTime? PickupDate
        {
            get
            {
                return _pickupDate;
            }
            set
            {
                _pickupDate = value;
                RaisePropertyChanged("PickupDate");
            }
        }

        bool _isKioskMode = false;
        public bool IsKioskMode
        {
            get
            {
                return _isKioskMode;
            }
            set
            {
                _isKioskMode = value;
                RaisePropertyChanged("IsKioskMode");
            }
        }

        bool _useUpcomingAppointment = false;

        public bool UseUpcomingAppointment
        {
            get
            {
                return _useUpcomingAppointment;
            }
            set
            {
                _useUpcomingAppointment = value;
                RaisePropertyChanged("UseUpcomingAppointment");
            }
        }


        bool isCommentsVisible = false;
        public bool IsCommentsVisible
        {
            get
            {
                return isCommentsVisible;
            }
            set
            {
                isCommentsVisible = value;
                RaisePropertyChanged("IsCommentsVisible");
            }
        }

        /// <summary>
        /// Starts from the shared entry border color held in AppGlobalVariables.
        /// </summary>
        string searchEntryBordercolor = AppGlobalVariables.entryBorderColor;
        public string SearchEntryBordercolor
        {
            get
            {
                return searchEntryBordercolor;
            }
            set
            {
                searchEntryBordercolor = value;
                RaisePropertyChanged("SearchEntryBordercolor");
            }
        }

        string additionalNotes = string.Empty;
        public string AdditionalNotes
        {
            get
            {
                return additionalNotes;
            }
            set
            {
                additionalNotes = value;
                RaisePropertyChanged("AdditionalNotes");
            }
        }

        /// <summary>
        /// Computed from the current count; it is notified only when CurrentInspectionDefects is
        /// replaced.
        /// </summary>
        public bool IsVisibleDefects
        {
            get => CurrentInspectionDefects.Count > 0;
        }


        string mileage;
        /// <summary>
        /// Kept as a string; no parsing or range check happens here.
        /// </summary>
        public string Mileage
        {
            get
            {
                return mileage;
            }
            set
            {
                mileage = value;
                RaisePropertyChanged("Mileage");
            }
        }

        bool isDriverWaiting = false;
        public bool IsDriverWaiting
        {
            get
            {
                return isDriverWaiting;
            }
            set
            {
                isDriverWaiting = value;
                RaisePropertyChanged("IsDriverWaiting");
            }
        }


        /// <summary>
        /// Screen height less 60, which LayoutHeightRequest halves: a screen 800 units tall gives
        /// 740 and 370. These read BaseContentPage's static screen size on each access and raise no
        /// notification when that size changes.
        /// </summary>
        public double LayoutHeight
        {
            get => BaseContentPage.screenHeight - 60;
        }

        /// <summary>
        /// Screen width less 60, reused unchanged as LayoutWidthRequest.
        /// </summary>
        public double LayoutWidth
        {
            get => BaseContentPage.screenWidth - 60;
        }

        public double LayoutWidthRequest
        {
            get => LayoutWidth;
        }
        public double LayoutHeightRequest
        {
            get => LayoutHeight / 2;
        }

        bool isCalendarVisible = false;
        public bool IsCalendarVisible
        {
            get
            {
                return isCalendarVisible;
            }
            set
            {
                isCalendarVisible = value;
                RaisePropertyChanged("IsCalendarVisible");
            }
        }

        bool isNewDefectsAdded = false;
        public bool IsNewDefectsAdded
        {
            get
            {
                return isNewDefectsAdded;
            }
            set
            {
                isNewDefectsAdded = value;
                RaisePropertyChanged("IsNewDefectsAdded");
            }
        }

        UnitAppointment appointment;
        public UnitAppointment Appointment
        {
            get
            {
                return appointment;
            }
            set
            {
                appointment = value;
                RaisePropertyChanged("Appointment");
            }
        }

        ObservableCollection<ScannedVehicleInformation> driverVehicleList;
        /// <summary>
        /// Only replacing the whole collection raises this notification; changes to its items raise
        /// just the collection's own events.
        /// </summary>
        public ObservableCollection<ScannedVehicleInformation> DriverVehicleInfoList
        {
            get
            {
                return driverVehicleList;
            }
            set
            {
                driverVehicleList = value;
                RaisePropertyChanged("DriverVehicleInfoList");
            }
        }

        string checkinSuccessMessage = string.Empty;
        public string CheckinSuccessMessage { get => checkinSuccessMessage; set => SetProperty(ref checkinSuccessMessage, value); }

        /// <summary>
        /// Estimates a list height: a base of 10, plus 40 per defect, plus 30 more for a non-empty
        /// description and 30 more for a non-empty complaint display name. Example: one defect with
        /// both texts and one with neither gives 10 + 100 + 40 = 150, and an empty collection gives
        /// 10. A null complaint counts as having no display name.
        /// </summary>
        public int GetInspectionDefectsListHeight(ObservableCollection<Defect> defects)
        {
            int output = 10;
            foreach (var item in defects)
            {
                output += 40;
                if (!string.IsNullOrEmpty(item.description)) output += 30;
                if (!string.IsNullOrEmpty(item.complaint?.displayName)) output += 30;
            }
            return output;
        }
    }
}
