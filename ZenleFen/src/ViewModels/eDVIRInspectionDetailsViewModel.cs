/*
 * Drives a screen that shows one vehicle inspection report loaded from a remote service, and lets
 * the user print it or email it to addresses they type in. Prepare stores the navigation parameter
 * as Model, and every later step reads and writes that same object, whose flags the view binds to:
 * busy indicator, body visibility, email popup and email error. Each time the view appears, the
 * inspection item list is reset and the details are fetched again by InspectionId. Share and print
 * check connectivity first, then call InspectionService and report the outcome through a toast, a
 * dialog or an alert.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class eDVIRInspectionDetailsViewModel : BaseViewModel<eDVIRInspectionDetailsModel>
    {
        IDialog dialog;
        IUserDatabaseMethods userDatabaseMethods;
        IUnitDetailsService unitDetailsService;
        ILocationSearchService locationSearch;
        IFuelDetailsService fuelDetailsService;
        INavigation navigation;
        /// <summary>
        /// When true at ViewAppeared, the driver fields are reloaded from the local user record and
        /// the flag is cleared, so each setting causes a single refresh.
        /// </summary>
        bool isEditDriverInfo = false;
        bool isStartToLoactionServiceOn;
        public IMvxNavigationService NavigationService { get; }
        /// <summary>
        /// A multicast delegate; the constructor subscribes onDeleteActionResult, so invoking it
        /// with true closes this view model.
        /// </summary>
        Action<bool> onDeleteAction;
        /// <summary>
        /// Backing fields for the lazily created command properties below.
        /// </summary>
        IMvxCommand deleteCommand, shareCommand, printCommand, shareEmailCommand, closeEmailPopUp;
        bool isPreTrip;
        public eDVIRInspectionDetailsViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUnitDetailsService unitDetailsService,
            ILocationSearchService locationSearch, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            // Adding to the still-null delegate field produces a delegate holding just this
            // handler.
            onDeleteAction += onDeleteActionResult;
        }

        /// <summary>
        /// Each getter builds its MvxCommand on first access and returns the cached instance
        /// afterwards, so bindings keep one command object.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));
        public IMvxCommand ShareCommand => shareCommand ?? (shareCommand = new MvxCommand(ShowEmailInput));
        public IMvxCommand PrintCommand => printCommand ?? (printCommand = new MvxCommand(PrintReport));
        public IMvxCommand ShareEmailCommand => shareEmailCommand ?? (shareEmailCommand = new MvxCommand(ShareReport));
        public IMvxCommand CloseEmailPopUp => closeEmailPopUp ?? (closeEmailPopUp = new MvxCommand(CloseEmailPopup));

        /// <summary>
        /// Resets the popup together with the error border and message that ShareReport sets on
        /// invalid input, so reopening the popup starts without error styling.
        /// </summary>
        private void CloseEmailPopup()
        {
            Model.ShowEnterEmailPopUp = false;
            Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
            Model.IsEmailVisible = false;
        }

        /// <summary>
        /// A false confirmation leaves the page open.
        /// </summary>
        void onDeleteActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                NavigationService.Close(this);
            }
        }

        void DeleteCall()
        {
            NavigationService.Close(this);
        }
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        /// <summary>
        /// Sets the global App.IsFromeDVIR flag before navigating. The busy indicator turned on
        /// here is not cleared in this method; it stays on until other code clears it, such as
        /// GetInspectionDetails when this view appears again.
        /// </summary>
        public async void EditVehicleByScanning()
        {
            Model.ShowBusyIndicator = true;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("eDVIR Select Vehicle");
            App.IsFromeDVIR = true;
            await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
        }
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            if (isEditDriverInfo)
            {
                UserInformation data = userDatabaseMethods.GetUserInfo();
                if (data != null)
                {
                    Model.DriverName = data.FirstName + " " + data.LastName;
                    Model.BusinessName = data.UserBusinessName;
                    Model.DriverMailId = data.Email;
                    Model.PhoneNumber = data.PhoneNumber;
                }
                // If no user record exists, this reuses whatever BusinessName the model already
                // holds.
                Model.ShowBusinessName = (!string.IsNullOrEmpty(Model.BusinessName)) ? true : false;
                isEditDriverInfo = false;
            }
            // Clears the previous items before the reload so stale rows are not shown while the
            // fetch runs.
            Model.InspectionItems = new ObservableCollection<InspectionItem>();
            GetInspectionDetails();
        }
        /// <summary>
        /// Because this is async void, every exception must be caught here; the master-detail
        /// gesture is disabled during loading and re-enabled on every path, including the catch.
        /// </summary>
        async void GetInspectionDetails()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                Model.ShowBusyIndicator = true;
                Model.IsBodyVisible = false;
                if (Connectivity.IsConnected)
                {
                    // An InspectionId of zero or less skips the fetch, so IsBodyVisible stays
                    // false and only the busy indicator is cleared.
                    if (Model.InspectionId > 0)
                    {
                        Model.Inspection = await InspectionService.Instance.GetInspectionDetails(Model.InspectionId);
                        if (Model.Inspection != null)
                        {
                            // If submittedBy is null, both parts are null and the result is a
                            // single space.
                            Model.DriverName = Model.Inspection.submittedBy?.firstName + " " + Model.Inspection.submittedBy?.lastName;
                            Model.CompanyName = Model.Inspection.submittedBy?.company?.Trim() ?? "";
                            // Empty when the inspection has no location; otherwise the trimmed
                            // name follows a fixed prefix.
                            Model.LocationName = Model.Inspection.location != null ? "Alrarel " + Model.Inspection.location.name.Trim() : string.Empty;
                            Model.DriverMailId = Model.Inspection.submittedBy?.email;
                            Model.Mileage = " " + Convert.ToString(Model.Inspection.mileage);
                            // Stripping the trailing Z makes Convert.ToDateTime parse the
                            // timestamp as written instead of converting it from UTC. The result
                            // uses the full month name, two-digit day, four-digit year and 12-hour
                            // time with AM/PM. A null date string gives DateTime.MinValue.
                            Model.DateOfInspection = Convert.ToDateTime(Model.Inspection.date?.Replace("Z", string.Empty)).ToString("MMMM dd, yyyy hh:mm tt");
                            // Falls back to "-" when there is no location.
                            Model.ShopStreetAddress = Model.Inspection.location != null ? (Model.Inspection.location.street) : "-";
                            // The vehicle is always the first entry. Its icon is chosen by a
                            // case-insensitive match on type: truck, tractor or trailer each map
                            // to an image, and any other or missing type gives an empty string.
                            Model.DriverVehicleInfoList = new ObservableCollection<ScannedVehicleInformation>()
                            {
                                new ScannedVehicleInformation(){
                                  vehicleNumber = Model.Inspection.vehicle.number, 
                                  TruckIcon =  Model.Inspection.vehicle?.type?.ToLower() == "truck"?"truck.png":(Model.Inspection.vehicle?.type?.ToLower() ==  "tractor"?"Tractor.png":(Model.Inspection.vehicle?.type?.ToLower() == "trailer"?"Trailer.png":""))}
                            };

                            // A trailer, when present, is appended as the second entry with the
                            // same icon mapping, so the list holds one or two entries.
                            if (Model.Inspection.trailer != null && Model.DriverVehicleInfoList != null)
                            {
                                Model.DriverVehicleInfoList.Add(new ScannedVehicleInformation() {
                                    vehicleNumber = Model.Inspection.trailer.number,
                                    TruckIcon = Model.Inspection.trailer?.type?.ToLower() == "truck" ? "truck.png" : (Model.Inspection.trailer?.type?.ToLower() == "tractor" ? "Tractor.png" : (Model.Inspection.trailer?.type?.ToLower() == "trailer" ? "Trailer.png" : ""))
                                });
                            }
                            // Defects are copied into a new collection only when present;
                            // otherwise InspectionDefects keeps its previous value.
                            if (Model.Inspection?.defects != null)
                            {
                                Model.InspectionDefects = new ObservableCollection<Defect>(Model.Inspection?.defects);
                            }

                            // The body is shown only after an inspection was actually returned.
                            Model.IsBodyVisible = true;
                        }
                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // The offline alert is awaited, so the gesture is re-enabled only after the
                    // user dismisses it.
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
            }
            catch (Exception exception)
            {
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(exception);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
                   ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Model must be set here, before ViewAppeared, because every other member dereferences it
        /// without a null check.
        /// </summary>
        public override void Prepare(eDVIRInspectionDetailsModel parameter)
        {
            Model = parameter;
            base.Prepare();
        }

        /// <summary>
        /// Gives each vehicle row automation IDs made of a resource prefix plus the row's 1-based
        /// position; for example, the second entry gets the vehicle prefix followed by "2".
        /// </summary>
        public void PrepareAuomationIDs()
        {
            if (Model.DriverVehicleInfoList != null)
            {
                foreach (ScannedVehicleInformation s in Model.DriverVehicleInfoList)
                {
                    var first = Model.DriverVehicleInfoList.IndexOf(s) + 1;
                    s.TruckIconAutomationId = $"{ResourceFile.AutomationTruck}{first}";
                    s.VehicleAutomationId = $"{ResourceFile.AutomationVechicle}{first}";
                    s.CheckImageAutomationId = $"{ResourceFile.AutomationCheckMark}{first}";
                    s.CheckMarkTextAutomationId = $"{ResourceFile.AutomationCheckMarkText}{first}";
                    s.PencilImageAutomationId = $"{ResourceFile.AutomationPencilBlack}{first}";
                    s.EditVehicleTextAutomationId = $"{ResourceFile.AutomationEditText}{first}";
                    s.separationLineAutomationId = $"{ResourceFile.AutomationBoxView}{first}";
                    s.WarningIconAutomationId = $"{ResourceFile.AutomationWarningIcon}{first}";
                }
            }
        }
        /// <summary>
        /// Re-queried from the user database on every read.
        /// </summary>
        public bool IsKioskMode => userDatabaseMethods.IsKioskMode();
        /// <summary>
        /// Clears any earlier input each time the popup opens.
        /// </summary>
        public void ShowEmailInput()
        {
            Model.EmailText = string.Empty;
            Model.ShowEnterEmailPopUp = true;
        }
        public bool ShareEmailsValidation()
        {
            if (!string.IsNullOrEmpty(Model.EmailText))
            {
                var res = Model.EmailText.Split(',');
                foreach (string email in res)
                {
                    if (!System.Text.RegularExpressions.Regex.IsMatch(email.Trim(), "^([a-zA-Z_])([a-zA-Z0-9_\\-\\.]*)@(\\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\.){3}|((([a-zA-Z0-9\\-]+)\\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\])$"))
                    {
                        return false;
                    }
                }
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// The editor is unfocused and the busy indicator is shown before validation, so the
        /// invalid branch has to clear the indicator itself.
        /// </summary>
        public async void ShareReport()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    Model.CustomEditor?.Unfocus();
                    Model.ShowBusyIndicator = true;
                    if (ShareEmailsValidation())
                    {

                        Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                        Model.IsEmailVisible = false;
                        var inspectionId = Model.InspectionId;
                        // The comma-separated text is passed to the service exactly as typed,
                        // without trimming each address.
                        var emailIds = !string.IsNullOrEmpty(Model.EmailText) ? Model.EmailText : string.Empty;
                        var isShareSuccessfull = await InspectionService.Instance.ShareReport(inspectionId, emailIds);
                        // Success is judged only by the service returning a non-empty string.
                        if (!string.IsNullOrEmpty(isShareSuccessfull))
                        {
                            ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_Share_eDVIR", 1);
                            closeShareReportPopUp();
                            if (Application.Current != null)
                            {
                                // The {0} placeholder is filled with the trimmed addresses, which
                                // is why EmailText is cleared only after the toast is shown.
                                DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.ShareeDVIRReportConfirmationMessage.Replace("{0}", Model.EmailText?.Trim()));
                            }
                            Model.EmailText = string.Empty;
                        }
                        else
                        {
                            closeShareReportPopUp();
                            dialog.Alert(ResourceFile.ShareeDVIRReportFailureMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            Model.EmailText = string.Empty;
                        }
                    }
                    else
                    {
                        // On invalid input the popup stays open with an error border and message
                        // until the user fixes the text or closes the popup.
                        Model.ShowBusyIndicator = false;
                        Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
                        Model.IsEmailVisible = true;
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch (Exception exception)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(exception);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
                   ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// The returned stream goes to the platform print service under a fixed PDF file name; a
        /// null stream shows the same failure message as sharing.
        /// </summary>
        public async void PrintReport()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    var inspectionId = Model.InspectionId;
                    var printstream = await InspectionService.Instance.PrintReport(inspectionId);
                    if (printstream != null)
                    {
                        Model.ShowBusyIndicator = false;
                        ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_Print_eDVIR", 1);
                        Xamarin.Forms.DependencyService.Get<IPrintService>().Print(printstream, "InspectionReport.pdf");
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        dialog.Alert(ResourceFile.ShareeDVIRReportFailureMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch (Exception exception)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(exception);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError,
                   ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Used by both share outcomes, so the popup closes and the busy indicator clears whether
        /// or not sending succeeded.
        /// </summary>
        private void closeShareReportPopUp()
        {
            Model.ShowEnterEmailPopUp = false;
            Model.ShowBusyIndicator = false;
        }
        /// <summary>
        /// Derived from the static screen size minus fixed offsets; a screen height of 800 gives
        /// 720 here and 520 for LayoutHeightRequest, and a width of 400 gives 388.
        /// </summary>
        public double LayoutHeight => BaseContentPage.screenHeight - 80;
        public double LayoutWidth => BaseContentPage.screenWidth - 12;

        public double LayoutWidthRequest => LayoutWidth;
        public double LayoutHeightRequest => LayoutHeight - 200;
        /// <summary>
        /// Raises a change notification on every set, even when the value is unchanged.
        /// </summary>
        public bool IsPreTrip { get => isPreTrip; set { isPreTrip = value; RaisePropertyChanged(() => IsPreTrip); } }
    }
}
