/*
 * Drives the roadside-assistance case details screen. Prepare resets the passed model and awaits
 * GetVehicleList, which rebuilds the issue list from a resource string and reloads driver details
 * and scanned vehicles from the local database. From the vehicles it picks either the first truck,
 * or the first tractor and first trailer. Issue choice, yes/no answers and vehicle edits each end
 * in ValidatedToSubmit, which sets the submit button colour; SubmitRequestCall reads that colour
 * as its go-ahead. Vehicle search validates a 6-character vehicle number or a 17-character VIN
 * through a GraphQL request and saves new vehicles before the list is rebuilt. MessagingCenter
 * messages and ViewAppeared keep the map position current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ZenleFen.APIHelper;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Connectivity = ZenleFen.Utils.Connectivity;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Button colours double as state flags here: entryBorderErrorColor on SubmitButtonColor or
    /// NextButtonColor is the ready state that SubmitRequestCall and SelectIssueClicked test for,
    /// while entryBorderColor marks not ready. Model is the RoadsideAssistanceModel handed to
    /// Prepare, and every method reads and writes it in place.
    /// </summary>
    public class RoadSideAssistanceDetailsViewmodel : BaseViewModel<RoadsideAssistanceModel>
    {
        #region Variables
        private IDialog dialog;
        private IUserDatabaseMethods userDatabaseMethods;
        private IUnitDetailsService unitDetailsService;
        private ILocationSearchService locationSearch;
        private IFuelDetailsService fuelDetailsService;
        /// <summary>
        /// Set only through SetNavigatePage. While it is null, every top-of-stack check in this
        /// class evaluates to null, which is unequal to any type, so the guarded navigation goes
        /// ahead.
        /// </summary>
        private INavigation navigation;

        //Variable to detect the location access is on or not
        private bool isStartToLoactionServiceOn;
        /// <summary>
        /// Passed to dialog.Confirm by DeleteCall; the constructor attaches onDeleteActionResult,
        /// so confirming the cancel dialog closes this view model.
        /// </summary>
        private Action<bool> onDeleteAction;
        /// <summary>
        /// Backing fields for the lazily built commands below: each property creates its command on
        /// first read and returns that same instance afterwards.
        /// </summary>
        private IMvxCommand deleteCommand;
        private IMvxCommand callNowCommand;
        private IMvxCommand editLocationCommand;
        private IMvxCommand submitRequest;
        private IMvxCommand editDriverInfo;
        private IMvxCommand yesCommand;
        private IMvxCommand noCommand;
        private IMvxCommand selectIssueCommand;
        private IMvxCommand closeSelectIssueListCommand;
        private IMvxCommand showSelectIssueListCommand;
        private IMvxCommand removeTrailerOrTractorCommand;
        private IMvxCommand changeAttachedTrailerCommand;
        private IMvxCommand launchBarCodeScanCommand;

        /// <summary>
        /// Kept as a public property as well as being passed to the base class, and used for every
        /// navigation and close in this class.
        /// </summary>
        public IMvxNavigationService NavigationService { get; }

        //Variable to detect is from edit driver info page.
        private bool isEditDriverInfo = false;
        //Variable to detect the first time navigate to the page to check whether the location is access is scene or not done. Because when launch the app the location service is not active yet.
        private bool isFirstTime = true;

        /// <summary>
        /// Parses the resource string into key/display-text pairs, e.g. "K1=Tire;K2= Engine;" gives
        /// {K1: "Tire", K2: " Engine"}; the trailing ';' yields an empty part that
        /// RemoveEmptyEntries drops. Each part must contain '=' and keys must be unique, or the
        /// initializer throws while the view model is constructed. Values keep their spaces, which
        /// is why GetVehicleList applies TrimStart and SelectIssueClicked compares trimmed text.
        /// </summary>
        private Dictionary<string, string> issues { get; } =
            ResourceFile.FailureReasonRoadSideAssistance.Split(new char[] { ';' },
                StringSplitOptions.RemoveEmptyEntries)
                .Select(part => part.Split('='))
                .ToDictionary(split => split[0], split => split[1]);
        #endregion variables

        #region Constructor
        /// <summary>
        /// Stores the injected services, wires the delete confirmation callback and subscribes this
        /// instance to two MapCoordinates messages that keep the map in step with the device
        /// location.
        /// </summary>
        public RoadSideAssistanceDetailsViewmodel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods,
            IUnitDetailsService unitDetailsService, ILocationSearchService locationSearch,
            IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService)
            : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            // Must be attached before DeleteCall runs, because the Confirm dialog invokes this
            // delegate with the user's answer.
            onDeleteAction += onDeleteActionResult;

            //To get the current location details
            MessagingCenter.Subscribe<MapCoordinates>(this, "LocationServiceOn", async _ =>
            {
                // A zero on either axis is treated as no fix, e.g. (0, -80) is ignored, so the
                // stored and model positions stay as they were.
                if (_.latitudes != 0 && _.longitudes != 0)
                {
                    // Saved on App so ViewAppeared and the branch below can copy the last known
                    // fix into the model later.
                    App.CurrentLocationLatitudes = _.latitudes;
                    App.CurrentLocationLongtudes = _.longitudes;
                    Model.Latitude = App.CurrentLocationLatitudes;
                    Model.Longitude = App.CurrentLocationLongtudes;
                    SetLocationMap();
                }

                // The flag is set when ShowLocationAlert sent the user to GPS settings. Once the
                // service reports on, the flag is cleared here and the stored fix is copied again,
                // so the map recentres only once.
                if (isStartToLoactionServiceOn)
                {
                    var isLocationServiceOn = IsLocationServiceOn();
                    if (isLocationServiceOn)
                    {
                        isStartToLoactionServiceOn = false;
                        Model.Latitude = App.CurrentLocationLatitudes;
                        Model.Longitude = App.CurrentLocationLongtudes;
                        SetLocationMap();
                    }
                }
            });

            // Only recentres the map on the coordinates already in the model; the message payload
            // is not read.
            MessagingCenter.Subscribe<MapCoordinates>(this, "LocationReset", async _ =>
            {
                SetLocationMap();
            });
        }
        #endregion constructor

        #region IMvxCommands
        /// <summary>
        /// Each command maps a view action to one method of this class; DeleteCommand leads to the
        /// cancel flow, CallNowCommand to dialling the roadside number.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));
        public IMvxCommand CallNowCommand => callNowCommand ?? (callNowCommand = new MvxCommand(callNowClick));
        public IMvxCommand EditLocationCommand => editLocationCommand ??
                                                  (editLocationCommand = new MvxCommand(EditLocation));
        public IMvxCommand SubmitRequestCommand => submitRequest ?? (submitRequest = new MvxCommand(SubmitRequestCall));
        public IMvxCommand EditDriverInfo => editDriverInfo ?? (editDriverInfo = new MvxCommand(EditDriverInformation));
        public IMvxCommand YesCommand => yesCommand ?? (yesCommand = new MvxCommand(YesClicked));
        public IMvxCommand NOCommand => noCommand ?? (noCommand = new MvxCommand(NoClicked));
        public IMvxCommand SelectIssueCommand =>
            selectIssueCommand ?? (selectIssueCommand = new MvxCommand(SelectIssueClicked));
        public IMvxCommand CloseSelectIssueListCommand => closeSelectIssueListCommand ??
                                                          (closeSelectIssueListCommand =
                                                              new MvxCommand(CloseSelectIssueList));
        public IMvxCommand ShowSelectIssueListCommand => showSelectIssueListCommand ??
                                                         (showSelectIssueListCommand =
                                                             new MvxCommand(ShowSelectIssueList));
        public IMvxCommand RemoveTrailerOrTractorCommand => removeTrailerOrTractorCommand ??
                                                            (removeTrailerOrTractorCommand =
                                                                new MvxCommand(RemoveTrailerOrTractor));
        public IMvxCommand ChangeAttachedTrailerCommand => changeAttachedTrailerCommand ??
                                                           (changeAttachedTrailerCommand =
                                                               new MvxCommand(ChangedeAttachedTrailerResult));
        /// <summary>
        /// An MvxAsyncCommand is used because LaunchBarCodeScan returns a Task that the command can
        /// await.
        /// </summary>
        public IMvxCommand LaunchBarCodeScanCommand => launchBarCodeScanCommand ??
                                                       (launchBarCodeScanCommand = new MvxAsyncCommand(LaunchBarCodeScan));

        #endregion IMvxCommands

        #region Public methods
        /// <summary>
        /// Looks for marker strings among the bundle values, not its keys. The first match wins, in
        /// the order Login, Authenticated, SkipLogin. Login shows the login overlay, and the other
        /// two hide it; Authenticated also runs OnLoginAction. The base class reload runs
        /// afterwards in every case.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var values = state.Data.Values;
            if (values.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (values.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (values.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }

        /// <summary>
        /// Opens the issue picker with its checkmarks synced to Model.SelectedIssue.
        /// </summary>
        public void ShowSelectIssueList()
        {
            // The placeholder prompt counts as no choice: every checkmark is cleared, IssueType is
            // emptied and the Next button goes back to the not-ready colour, so SelectIssueClicked
            // rejects a tap until the colour changes again.
            if (Model.SelectedIssue == ResourceFile.TellUsIssueText)
            {
                Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);

                IssueType = string.Empty;
                foreach (var issue in Model.ListofIssues)
                {
                    issue.IsSelected = false;
                }
            }
            else
            {
                // Matches on StateName, which holds the TrimStart-ed display text that
                // GetVehicleList stored.
                var issue = Model.ListofIssues.FirstOrDefault(i => i.StateName == Model.SelectedIssue);
                foreach (var iss in Model.ListofIssues)
                {
                    iss.IsSelected = false;
                }
                if (issue != null)
                    issue.IsSelected = !issue.IsSelected;
            }

            Model.ShowSelectIssueList = true;
            // The reason text is hidden while the placeholder prompt is the selection.
            Model.ShowReasonText = Model.SelectedIssue != ResourceFile.TellUsIssueText;
        }

        /// <summary>
        /// Scans one barcode through the base-class scanner and treats the first result like typed
        /// search text. It validates that text, then calls SearchEntry_Unfocused with a CustomEntry
        /// sender and null event args. That handler validates again and rebuilds the vehicle list.
        /// SearchEntry_Unfocused is async void, so the busy indicator is turned off here before
        /// that work finishes.
        /// </summary>
        public async Task LaunchBarCodeScan()
        {
            try
            {
                Model.ShowBusyIndicator = true;
                var result = await ScanDriverVehicle(userDatabaseMethods, NavigationService, locationSearch,
                    fuelDetailsService, dialog, getScannedVehicleDetails: false, multipleScan: false, isFromDriverScan: true, ResourceFile.eDVIRBarcodeScanText);
                // With no scan result, Count() yields null through the null-conditional chain,
                // null > 0 is false and nothing changes.
                if (result?.Results?.Count() > 0)
                {
                    Model.SearchVehicleText = result.Results.FirstOrDefault();
                    await ValidateVehicleVinNumber();
                    SearchEntry_Unfocused(new CustomEntry { returnType = Views.ReturnType.Done }, null);
                }
                Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Hides the picker without changing the chosen issue; SelectedIssue keeps its value on
        /// both sides of the conditional, and the reason-text visibility is recomputed from it.
        /// </summary>
        public void CloseSelectIssueList()
        {
            Model.ShowSelectIssueList = false;
            Model.SelectedIssue =
                string.IsNullOrEmpty(Model.SelectedIssue) || Model.SelectedIssue != ResourceFile.TellUsIssueText
                    ? Model.SelectedIssue
                    : ResourceFile.TellUsIssueText;
            Model.ShowReasonText = Model.SelectedIssue != ResourceFile.TellUsIssueText;
        }

        /// <summary>
        /// Runs when the search entry loses focus. It acts only when the device is online and the
        /// trimmed text is not blank; offline it shows a network alert that is not awaited. The
        /// catch matters because an exception escaping an async void method cannot be observed by
        /// any caller.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void SearchEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()))
                    {
                        await ValidateVehicleVinNumber();
                        await GetVehicleList();
                    }
                }
                else
                {
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        public void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Toggles the clear icon and the barcode icon as text is typed. For example, "AB" with
            // no icon shows CrossIcon.png and hides the barcode icon, while blank text clears the
            // icon and shows the barcode icon again. SearchVehicleText is trimmed without a null
            // check here, so it must not be null.
            if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()) && Model.SearchImage == string.Empty)
            {
                Model.SearchImage = "CrossIcon.png";
            }
            else if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.SearchImage = string.Empty;
            }
            if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()) && Model.SearchImage == string.Empty)
            {
                Model.BarCodeImageIsVisible = true;
            }
            else if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.BarCodeImageIsVisible = false;
            }
        }

        /// <summary>
        /// Accepts the picker choice only when the Next button shows the ready colour and IssueType
        /// holds text.
        /// </summary>
        public void SelectIssueClicked()
        {
            if (Model.NextButtonColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor) &&
                !string.IsNullOrEmpty(IssueType))
            {
                Model.SelectedIssue = IssueType;

                // Maps display text back to its key by comparing trimmed values, e.g. IssueType
                // "Engine" finds " Engine" and yields "K2". IssueType must match one of the
                // values: when it matches none, FirstOrDefault returns a default pair with a null
                // Key and Trim throws.
                Model.SelectedIssueType = issues.FirstOrDefault(v => v.Value.Trim() == IssueType.Trim()).Key.Trim();
                Model.ShowSelectIssueList = false;
                Model.ShowReasonText = Model.SelectedIssue != ResourceFile.TellUsIssueText;
                ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case", "Roadside_Case_ChooseIssue", 1);
                if (Model.NextButtonColor != Color.FromHex(AppGlobalVariables.entryBorderErrorColor))
                    if (Model.SubmitButtonText == ResourceFile.Next)
                        SubmitRequestCall();
            }
        }

        /// <summary>
        /// Display text of the issue picked in the picker. SelectIssueClicked reads it, and
        /// ShowSelectIssueList clears it when the placeholder prompt is the current selection.
        /// </summary>
        public string IssueType = string.Empty;
        #endregion Public methods

        #region Private methods
        /// <summary>
        /// Receives the answer from the cancel confirmation; only a yes closes this view model, and
        /// a no leaves the screen unchanged.
        /// </summary>
        private void onDeleteActionResult(bool isConfirm)
        {
            if (isConfirm)
            {
                NavigationService.Close(this);
            }
        }

        /// <summary>
        /// Yes means another unit is attached. With one listed vehicle and the question shown, Yes
        /// does not satisfy ValidatedToSubmit, so the button stays not ready unless a vehicle is
        /// selected. The same two App flags are set in EditVehicleByScanning.
        /// </summary>
        public async void YesClicked()
        {
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioSelected.png";
            ValidatedToSubmit();

            ViewModelLocator.AnalyticsService?.TrackPageInformation("Roadside assistance scan VIN barcode");

            App.IsFromRoadSideAssistance = true;
            App.IsFromRoadSideAssistanceEditVehicle = true;
        }

        /// <summary>
        /// Removes the first TRAILER from the local database and from the list, then rebuilds the
        /// list from the database. The list must hold a TRAILER: otherwise IndexOf(null) returns -1
        /// and RemoveAt throws. EditVehicleByScanning reaches this through its action sheet only
        /// after a trailer was tapped and more than one vehicle is listed.
        /// </summary>
        public async void RemoveTrailerOrTractor()
        {
            userDatabaseMethods.DeleteScannedVehicleUsingVehicleType(Model.DriverVehicleInfoList.Where(v => v.vehicleTypeName == "TRAILER").FirstOrDefault());

            Model.DriverVehicleInfoList.RemoveAt(Model.DriverVehicleInfoList.IndexOf(Model.DriverVehicleInfoList.Where(t => t.vehicleTypeName == "TRAILER").FirstOrDefault()));
            await GetVehicleList();
            // Set after GetVehicleList, so it overrides the value computed there and the attach
            // question shows again before ValidatedToSubmit reads it.
            Model.IsShowTrailerOrTractorQuestion = true;
            ValidatedToSubmit();
            Model.SearchVehicleText = string.Empty;
        }

        /// <summary>
        /// Opens the vehicle selection page so the driver can pick a different trailer.
        /// </summary>
        private void ChangedeAttachedTrailerResult()
        {
            NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
        }

        /// <summary>
        /// No means nothing else is attached. With a single vehicle and the question shown, this is
        /// what lets ValidatedToSubmit set the ready colour.
        /// </summary>
        public void NoClicked()
        {
            Model.NoRadioButtonSelected = "RadioSelected.png";
            Model.YesRadioButtonSelected = "RadioUnselected.png";
            ValidatedToSubmit();
        }

        /// <summary>
        /// Opens the profile page unless ManageProfile is already on top of the stack. Two
        /// Application.Current.Properties entries are cleared before navigating. isEditDriverInfo
        /// tells ViewAppeared to reload the driver fields when the user comes back.
        /// </summary>
        private void EditDriverInformation()
        {
            try
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(ManageProfile))
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Roadside_Assistance", "Roadside_CaseEdit", "Roadside_Edit_Case_ProfileInfo", 1);
                    Application.Current.Properties["Entitlements"] = null;
                    Application.Current.Properties["TempLesseeAndAcountList"] = null;
                    isEditDriverInfo = true;
                    NavigationService.Navigate<ManageProfileViewModel, ManageProfileModel>(new ManageProfileModel
                    {
                        IsFromRoadSideAssistance = true
                    });
                }
            }
            catch (Exception exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(exception);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Dials the roadside number stored with the user when the user record has both a userId
        /// and that number; otherwise it dials the number from resources. Launcher.TryOpenAsync is
        /// started but not awaited, so the method returns at once.
        /// </summary>
        private void callNowClick()
        {
            ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Call_Abandon", "Roadside_Action_Call_Abandon", 1);
            var roadSideAssistanceContact = userDatabaseMethods.GetUserInfo();

            if (roadSideAssistanceContact != null && roadSideAssistanceContact.userId != null &&
                roadSideAssistanceContact.roadAssistancePhoneNumber != null)
                Launcher.TryOpenAsync(new Uri("tel:" + roadSideAssistanceContact.roadAssistancePhoneNumber.Trim()));
            else Launcher.TryOpenAsync(new Uri("tel:" + ResourceFile.PhoneNumber.Trim()));
        }

        /// <summary>
        /// Opens the map page seeded with the current coordinates unless the top page's type equals
        /// RoadSideAssistanceMapViewModel. The analytics event is logged on both paths.
        /// </summary>
        private void EditLocation()
        {
            if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(RoadSideAssistanceMapViewModel))
                NavigationService.Navigate<RoadSideAssistanceMapViewModel, RoadsideAssistanceModel>(new RoadsideAssistanceModel
                {
                    Latitude = Model.Latitude,
                    Longitude = Model.Longitude
                });
            ViewModelLocator.AnalyticsService?.TrackEventInformation("Roadside_Assistance", "Roadside_CaseEdit", "Roadside_Edit_Case_Location", 1);
        }

        /// <summary>
        /// In the expedited-registration flow, cancelling goes straight to location search without
        /// asking and clears the App flag. Otherwise the user is asked to confirm, and
        /// onDeleteAction closes this view model on yes.
        /// </summary>
        private void DeleteCall()
        {
            ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case_Abandon",
                "Roadside_Action_Case_Cancel_DuringCaseCreation", 1);

            if (App.IsFromExpeditedRegistration)
            {
                if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearchViewModel))
                    NavigationService.Navigate<LocationSearchViewModel>();
                App.IsFromExpeditedRegistration = false;
            }
            else
            {
                dialog.Confirm(ResourceFile.RoadSideAssistanceDetailsCanelMessage, ResourceFile.AlertHeader,
                    ResourceFile.AlertYesText, ResourceFile.AlertNoText, onDeleteAction);
            }
        }

        /// <summary>
        /// The view passes in its Xamarin.Forms navigation so the top-of-stack checks in this class
        /// can inspect the page stack.
        /// </summary>
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        //The SutmitRequestCal  method when ever the driver click the Submit button gather the selected vehicle information and send to next page its used in case of multi vehicle selection., 
        public async void SubmitRequestCall()
        {
            // Proceeds only when the submit button has the ready colour. If the issue is still the
            // placeholder prompt, it reopens the picker and stops there. The master-detail gesture
            // is disabled while the request is built.
            try
            {
                if (Model.SubmitButtonColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor))
                {
                    if (Model.SelectedIssue != null && Model.SelectedIssue == ResourceFile.TellUsIssueText)
                    {
                        ShowSelectIssueList();
                        return;
                    }
                    EnableMasterDetailPageGesture(false);
                    if (Connectivity.IsConnected)
                    {
                        Model.ShowBusyIndicator = true;

                        List<FaultyUnit> faultyUnits = new List<FaultyUnit>();
                        List<NonFaultyUnit> nonFaultyUnits = new List<NonFaultyUnit>();
                        // Builds the unit lists for the contact page. With one vehicle, it is
                        // always faulty whether or not it is selected. With several, selected
                        // vehicles become faulty units carrying SelectedIssueType and unselected
                        // ones become non-faulty. Example: a tractor selected and a trailer not
                        // gives faulty [tractor] and non-faulty [trailer].
                        foreach (var vehicle in Model.DriverVehicleInfoList)
                        {
                            if (!vehicle.IsSelected && Model.DriverVehicleInfoList.Count != 1)
                            {
                                nonFaultyUnits.Add(new NonFaultyUnit
                                {
                                    vehicleNumber = vehicle.vehicleNumber

                                });
                            }
                            else
                            {
                                faultyUnits.Add(new FaultyUnit
                                {
                                    vehicleNumber = vehicle.vehicleNumber,
                                    failure = Model.SelectedIssueType
                                });
                            }
                        }

                        ViewModelLocator.AnalyticsService.TrackEventInformation("Roadside_Assistance", "Roadside_Case", "Roadside_Case_Submit", 1);

                        // One analytics event per single-vehicle type, plus a combined event when
                        // more than one vehicle is listed.
                        if (Model.DriverVehicleInfoList.Count == 1 && Model.DriverVehicleInfoList.Any(vehicle => vehicle.vehicleTypeName == "TRUCK"))
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Roadside_Assistance", "Roadside_Case_Submit", "Roadside_Action_Case_Truck", 1);

                        if (Model.DriverVehicleInfoList.Count == 1 && Model.DriverVehicleInfoList.Any(vehicle => vehicle.vehicleTypeName == "TRACTOR"))
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Roadside_Assistance", "Roadside_Case_Submit", "Roadside_Action_Case_Tractor", 1);

                        if (Model.DriverVehicleInfoList.Count == 1 && Model.DriverVehicleInfoList.Any(vehicle => vehicle.vehicleTypeName == "TRAILER"))
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Roadside_Assistance", "Roadside_Case_Submit", "Roadside_Action_Case_Trailer", 1);

                        if (Model.DriverVehicleInfoList?.Count > 1)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("Roadside_Assistance", "Roadside_Case_Submit", "Roadside_Action_Case_Tractor&Trailer", 1);

                        // The gesture is turned back on before navigating; the busy indicator is
                        // hidden only after the awaited navigation completes.
                        EnableMasterDetailPageGesture(true);
                        await NavigationService.Navigate<RoadsideAssistanceContactInfoViewModel, RoadsideAssistanceModel>(new RoadsideAssistanceModel
                        {
                            Latitude = Model.Latitude,
                            Longitude = Model.Longitude,
                            FaultyUnit = faultyUnits,
                            NonFaultyUnits = nonFaultyUnits
                        });
                        Model.ShowBusyIndicator = false;
                    }
                    else
                    {
                        // Offline, the request is not sent: the busy indicator is hidden and a
                        // network alert is shown without awaiting it.
                        Model.ShowBusyIndicator = false;
                        Application.Current?.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    }
                }
            }
            catch (Exception ex)
            {
                // On failure, the gesture and busy indicator are restored before the exception is
                // reported and a generic alert is shown.
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }

        public void SetLocationMap()
        {
            // Marshalled to the main thread so the message handlers and ViewAppeared can call it
            // whatever thread they run on. The map is centred on the model position with a radius
            // of Constants.EditLocationMapRadius miles. The pin collection is cleared and
            // refilled, so it always holds exactly one coordinate.
            Device.BeginInvokeOnMainThread(() =>
            {
                Model.LocationMap.MoveToRegion(MapSpan.FromCenterAndRadius(new Position(Model.Latitude, Model.Longitude), Distance.FromMiles(Constants.EditLocationMapRadius)));
                Model.MapPageModels.Clear();
                Model.MapPageModels.Add(new MapCoordinates
                {
                    latitudes = Model.Latitude,
                    longitudes = Model.Longitude,
                });
            });

        }

        /// <summary>
        /// Reacts to tapping a listed vehicle. A trailer opens an action sheet that offers change
        /// and remove when more than one vehicle is listed, and change alone when there is just
        /// one. Any other type, or a null argument, goes to the vehicle selection page. Exceptions
        /// are caught without a report, and the finally block always hides the busy indicator.
        /// </summary>
        public async void EditVehicleByScanning(ScannedVehicleInformation vehicle = null)
        {
            try
            {
                Model.ShowBusyIndicator = true;
                App.IsFromRoadSideAssistance = true;
                App.IsFromRoadSideAssistanceEditVehicle = true;
                ViewModelLocator.AnalyticsService.TrackEventInformation("RoadsideAssistance", "RoadsideAssistance_Edit", "RoadsideAssistance_edit_Vehicle", 1);
                if (vehicle != null && vehicle.vehicleTypeName == "TRAILER")
                {
                    Utils.Interfaces.IEditVehicleByScanningActionSheet message;
                    if (Model.DriverVehicleInfoList.Count > 1)
                    {
                        message = new ShowChangeAndRemoveTrailerMessage(dialog, RemoveTrailerOrTractorCommand, ChangeAttachedTrailerCommand);
                    }
                    else
                    {
                        message = new ShowChangeTrailerMessage(dialog, ChangeAttachedTrailerCommand);
                    }
                    message.ShowMessage();
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    await NavigationService.Navigate<eDVIRVehicleSelectionViewModel>();
                    Model.ShowBusyIndicator = false;
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                Model.ShowBusyIndicator = false;
            }
        }

        #endregion Private methods
        public override void ViewAppeared()
        {
            base.ViewAppeared();
            // Back from GPS settings: the stored fix is copied only if the service is now on, but
            // the flag is cleared either way, unlike the LocationServiceOn handler, which keeps it
            // until the service is on.
            if (isStartToLoactionServiceOn)
            {
                var isLocationServiceOn = IsLocationServiceOn();
                if (isLocationServiceOn)
                {
                    Model.Latitude = App.CurrentLocationLatitudes;
                    Model.Longitude = App.CurrentLocationLongtudes;
                    SetLocationMap();
                }
                isStartToLoactionServiceOn = false;
            }

            // Back from the profile page, the driver fields are reloaded from the database,
            // because the profile page may have changed them.
            if (isEditDriverInfo)
            {
                var userInfo = userDatabaseMethods.GetUserInfo();
                if (userInfo != null)
                {
                    Model.DriverName = userInfo.FirstName + " " + userInfo.LastName;
                    Model.BusinessName = userInfo.UserBusinessName;
                    Model.DriverMailId = userInfo.Email;
                    Model.PhoneNumber = userInfo.PhoneNumber;
                }
                Model.ShowBusinessName = string.IsNullOrEmpty(Model.BusinessName) ? false : true;
                isEditDriverInfo = false;
            }
            // The search entry's border, clear icon and barcode icon are reset each time the view
            // appears, and search text typed earlier keeps its content.
            Model.SearchEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            Model.SearchImage = string.Empty;
            Model.BarCodeImageIsVisible = true;
        }

        /// <summary>
        /// Only forwards to the base implementation.
        /// </summary>
        public override Task OnAppearing()
        {
            return base.OnAppearing();
        }

        /// <summary>
        /// Rebuilds the issue list and the vehicle list from local data, then refreshes the submit
        /// state. The master-detail gesture is disabled while it runs and is re-enabled on both the
        /// normal and the exception path.
        /// </summary>
        public async Task GetVehicleList()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;

                    Model.ListofIssues.Clear();
                    foreach (var issueType in issues.Values.ToList())
                    {
                        // Automation ids use 1-based positions, e.g. values [" Tire", " Engine"]
                        // get suffixes 1 and 2. IndexOf finds the first equal value, so duplicate
                        // texts would share the same suffix.
                        int issueListIndex = issues.Values.ToList().IndexOf(issueType) + 1;
                        Model.ListofIssues.Add(new ListofStates
                        {
                            StateName = issueType?.TrimStart(),
                            SelectionImageAutomationId = $"{ResourceFile.AutomationSelect}{issueListIndex}",
                            StateNameAutomationId = $"{ResourceFile.AutomationIssue}{issueListIndex}"
                        });
                    }

                    List<ScannedVehicleInformation> TargetScannedVehicleInfo = new List<ScannedVehicleInformation>();
                    // The list is emptied first; when no user record exists it stays empty,
                    // because the replacement below sits inside the user check.
                    Model.DriverVehicleInfoList?.Clear();
                    var userInfo = userDatabaseMethods.GetUserInfo();
                    if (userInfo != null)
                    {
                        Model.DriverName = userInfo.FirstName + " " + userInfo.LastName;
                        Model.BusinessName = userInfo.UserBusinessName;
                        Model.DriverMailId = userInfo.Email;
                        Model.PhoneNumber = userInfo.PhoneNumber;
                        Model.ShowBusinessName = string.IsNullOrEmpty(Model.BusinessName) ? false : true;
                        List<ScannedVehicleInformation> driverVehicleInfoList = null;
                        driverVehicleInfoList = userDatabaseMethods.GetScannedVehicle();
                        // When a transaction id exists and the first read returns no vehicles, the
                        // scanned vehicles are read a second time.
                        if (!string.IsNullOrEmpty(userInfo.transactionId) && driverVehicleInfoList.Count == 0)
                        {
                            driverVehicleInfoList = userDatabaseMethods?.GetScannedVehicle();
                        }
                        if (driverVehicleInfoList?.Count > 0)
                        {

                            // Vehicles are grouped by exact type name; any type other than TRUCK,
                            // TRACTOR or TRAILER is left out of the list.
                            var truckList = driverVehicleInfoList.Where(vehicle => vehicle.vehicleTypeName == "TRUCK")
                                .ToList();
                            var tractorList = driverVehicleInfoList
                                .Where(vehicle => vehicle.vehicleTypeName == "TRACTOR").ToList();
                            var trailerList = driverVehicleInfoList
                                .Where(vehicle => vehicle.vehicleTypeName == "TRAILER").ToList();

                            // First pass: the attach question is a candidate when there is no
                            // truck and either the tractor or the trailer is missing.
                            Model.IsShowTrailerOrTractorQuestion =
                                truckList?.Count == 0 && (tractorList?.Count == 0 || trailerList?.Count == 0);

                            // Worked cases. Tractor only: the candidate is true and a tractor
                            // exists, so the trailer prompt and icon are chosen, and the final
                            // flag stays true. Trailer only: the tractor prompt is chosen, but the
                            // final flag turns false because there is no tractor, and
                            // IsVehicleStackVisible becomes true. With a truck, or a tractor and a
                            // trailer together, the tractor texts are chosen and the question is
                            // hidden.
                            Model.TrailerOrTractorQuestion = !Model.IsShowTrailerOrTractorQuestion || tractorList?.Count == 0 ? ResourceFile.ConfirmTractorText : ResourceFile.ConfirmTrailerText;
                            Model.TrailerOrTractor = !Model.IsShowTrailerOrTractorQuestion || tractorList?.Count == 0 ? "Tractor.png" : "Trailer.png";
                            Model.PlaceHolderTrailerOrTractor = !Model.IsShowTrailerOrTractorQuestion || tractorList?.Count == 0 ? ResourceFile.eDVIRTractorAttachdPlaceholderText : ResourceFile.eDVIRTrailerAttachdPlaceholderText;
                            Model.IsShowTrailerOrTractorQuestion = (Model.IsShowTrailerOrTractorQuestion && tractorList?.Count > 0 && trailerList?.Count == 0);
                            Model.IsVehicleStackVisible = (truckList?.Count == 0 && tractorList?.Count == 0 && trailerList?.Count > 0);
                            // Per-vehicle issue display is on only when both a tractor and a
                            // trailer exist; a lone truck, tractor or trailer gets false.
                            var showReason = !(tractorList?.Count != 0 && trailerList?.Count != 0) ? false : true;

                            // A truck takes precedence: only the first truck is listed. Without
                            // one, the first tractor and then the first trailer are added in that
                            // order. VehicleNumber ends up as the last vehicle added.
                            if (truckList?.Count != 0)
                            {
                                var truckFirstVehicle = truckList.FirstOrDefault();
                                if (truckFirstVehicle != null)
                                {
                                    truckFirstVehicle.TruckIcon = "truck.png";
                                    truckFirstVehicle.IsShowIssue = showReason;
                                    Model.VehicleNumber = truckFirstVehicle.vehicleNumber;
                                    TargetScannedVehicleInfo.Add(truckFirstVehicle);
                                }
                                truckFirstVehicle = null;
                            }
                            else
                            {
                                if (tractorList?.Count != 0)
                                {
                                    var tractorFirstVehicle = tractorList.FirstOrDefault();
                                    if (tractorFirstVehicle != null)
                                    {
                                        tractorFirstVehicle.TruckIcon = "Tractor.png";
                                        tractorFirstVehicle.IsShowIssue = showReason;
                                        Model.VehicleNumber = tractorFirstVehicle.vehicleNumber;
                                        TargetScannedVehicleInfo.Add(tractorFirstVehicle);
                                    }
                                    tractorFirstVehicle = null;
                                }
                                if (trailerList?.Count != 0)
                                {
                                    var trailerFirstVehicle = trailerList.FirstOrDefault();
                                    if (trailerFirstVehicle != null)
                                    {
                                        trailerFirstVehicle.TruckIcon = "Trailer.png";
                                        trailerFirstVehicle.IsShowIssue = showReason;
                                        Model.VehicleNumber = trailerFirstVehicle.vehicleNumber;
                                        TargetScannedVehicleInfo.Add(trailerFirstVehicle);
                                    }
                                    trailerFirstVehicle = null;
                                }
                            }
                            truckList = null;
                            tractorList = null;
                            trailerList = null;
                        }
                        // A new collection replaces the old one, even when it is empty, so
                        // PrepareAutomationIDs and ValidatedToSubmit see the final order.
                        Model.DriverVehicleInfoList =
                            new ObservableCollection<ScannedVehicleInformation>(TargetScannedVehicleInfo);

                        PrepareAutomationIDs();

                        Model.ShowBusyIndicator = false;
                        driverVehicleInfoList = null;
                    }
                    Model.ShowBusyIndicator = false;
                    // Recomputes the submit colour from the rebuilt list, so earlier selections
                    // are re-evaluated against the new vehicles.
                    ValidatedToSubmit();
                    TargetScannedVehicleInfo = null;
                    userInfo = null;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // Offline, the list is not rebuilt; the network alert is awaited before the
                    // gesture is restored.
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Asks about location at most once per instance, and only while the service is off and no
        /// alert has been shown yet. On iOS it waits 500 ms before the dialog. A false answer sets
        /// the settings flag and opens GPS settings, so the LocationServiceOn handler or
        /// ViewAppeared can pick up the fix on return. Otherwise the map page opens at fixed
        /// coordinates unless RoadSideAssistanceLocationMap is on top.
        /// </summary>
        private async void ShowLocationAlert()
        {
            if (Application.Current != null)
            {
                var isLocationServiceOn = IsLocationServiceOn();

                if (!isLocationServiceOn && isFirstTime)
                {
                    if (Xamarin.Forms.Device.RuntimePlatform == "iOS")
                        await Task.Delay(500);

                    var shallSwitchGPS =
                        await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.RoadsideCaseLocationMessage, ResourceFile.LocateMyselfManually, ResourceFile.TurnLocationServicesOn);

                    if (!shallSwitchGPS)
                    {
                        isStartToLoactionServiceOn = true;
                        ViewModelLocator.Locator.LocationService.OpenGPSSettings();
                    }
                    else
                    {
                        if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(RoadSideAssistanceLocationMap))
                        {
                            await NavigationService.Navigate<RoadSideAssistanceMapViewModel, RoadsideAssistanceModel>(new RoadsideAssistanceModel
                            {
                                Latitude = 25.8681310,
                                Longitude = -80.3852100
                            });
                        }
                    }
                    isFirstTime = false;
                }
            }
        }

        public void ValidatedToSubmit()
        {
            // Ready when any vehicle is selected, or when exactly one vehicle is listed and either
            // the attach question is hidden or it is answered No. Examples: one truck with no
            // question is ready; one tractor with Yes chosen and nothing selected is not; two
            // vehicles with none selected is not. NoRadioButtonSelected and DriverVehicleInfoList
            // must be non-null, which Prepare ensures.
            bool shallValidate = Model.DriverVehicleInfoList.Any(vehicle => vehicle.IsSelected);
            if (Model.DriverVehicleInfoList.Count != 0 &&
                ((Model.DriverVehicleInfoList.Count == 1 && Model.IsShowTrailerOrTractorQuestion &&
                  Model.NoRadioButtonSelected.Equals("RadioSelected.png")) ||
                (Model.DriverVehicleInfoList.Count == 1 && !Model.IsShowTrailerOrTractorQuestion)) || shallValidate)
            {
                Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
            }
            else
            {
                Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            }
        }

        /// <summary>
        /// Takes the passed model as the screen state and resets its collections, radio images and
        /// button colours to not-ready defaults before loading. It is async void, so MvvmCross gets
        /// control back at the first await, before the vehicle list is loaded.
        /// </summary>
        public override async void Prepare(RoadsideAssistanceModel parameter)
        {
            Model = parameter;
            Model.MapPageModels = new ObservableCollection<MapCoordinates>();
            Model.DriverVehicleInfoList = new ObservableCollection<ScannedVehicleInformation>();
            Model.SubmitButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.NoRadioButtonSelected = "RadioUnselected.png";
            Model.YesRadioButtonSelected = "RadioUnselected.png";
            Model.ListofIssues = new ObservableCollection<ListofStates>();
            Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);

            await GetVehicleList();
        }

        /// <summary>
        /// Map row height scales with the screen height: at 810 or more it is 46%, e.g. 900 gives
        /// 414; below that it is 36%, e.g. 700 gives 252.
        /// </summary>
        public double MapRowHeight
        {
            get
            {
                if (BaseContentPage.screenHeight >= 810)
                {
                    return BaseContentPage.screenHeight * 0.46;
                }
                else
                {
                    return BaseContentPage.screenHeight * 0.36;
                }
            }
        }


        /// <summary>
        /// Gives each listed vehicle's controls automation ids with a 1-based position suffix, e.g.
        /// two vehicles get suffixes 1 and 2. It must run after the list's final order is set, as
        /// GetVehicleList does.
        /// </summary>
        public void PrepareAutomationIDs()
        {
            if (Model.DriverVehicleInfoList != null)
            {
                foreach (ScannedVehicleInformation vehicle in Model.DriverVehicleInfoList)
                {
                    int vehicleIndex = Model.DriverVehicleInfoList.IndexOf(vehicle) + 1;
                    vehicle.TruckIconAutomationId = $"{ResourceFile.AutomationTruck}{vehicleIndex}";
                    vehicle.VehicleAutomationId = $"{ResourceFile.AutomationVechicle}{vehicleIndex}";
                    vehicle.CheckImageAutomationId = $"{ResourceFile.AutomationCheckMark}{vehicleIndex}";
                    vehicle.CheckMarkTextAutomationId = $"{ResourceFile.AutomationCheckMarkText}{vehicleIndex}";
                    vehicle.PencilImageAutomationId = $"{ResourceFile.AutomationPencilBlack}{vehicleIndex}";
                    vehicle.EditVehicleTextAutomationId = $"{ResourceFile.AutomationEditText}{vehicleIndex}";
                    vehicle.separationLineAutomationId = $"{ResourceFile.AutomationBoxView}{vehicleIndex}";
                    vehicle.WarningIconAutomationId = $"{ResourceFile.AutomationWarningIcon}{vehicleIndex}";
                }
            }
        }

        private static string EscapeQueryValue(string value)
        {
            // Doubles backslashes first and then escapes double quotes, so the backslashes added
            // for quotes are not doubled again; e.g. a"b\ becomes a\"b\\. Null input returns null.
            return value?.Replace("\\", "\\\\").Replace("\"", "\\\"");
        }

        public async Task ValidateVehicleVinNumber()
        {
            try
            {
                // Only trimmed lengths 6 and 17 are sent to the server: 6 uses the vehicle-number
                // query and 17 the VIN query. Other non-blank lengths get the invalid-vehicle
                // alert, and blank text does nothing.
                if (Model.SearchVehicleText?.Trim() != null && (Model.SearchVehicleText?.Trim().Length == 6
                                                                || Model.SearchVehicleText?.Trim().Length == 17))
                {
                    ValidateVehicleResponse validateVehicleResponse;
                    string graphQlQuery = string.Empty;
                    Model.ShowBusyIndicator = true;
                    var userInfo = userDatabaseMethods.GetUserInfo();
                    if (Model.SearchVehicleText?.Trim().Length == 6)
                    {
                        // The template's {0} becomes the escaped upper-case text, {1} the kiosk
                        // location code and {2} the local time. A missing kiosk record gives a
                        // null code, and Replace with null removes that placeholder. The time uses
                        // en-US two-digit month and day with a 12-hour clock and an AM/PM
                        // designator.
                        graphQlQuery = APISettings.Instance.CreateGraphQLRequest(
                            GraphQLRequestType.Default,
                            ResourceFile.ValidateVehicleNumberQuery.Replace("{0}",
                                    EscapeQueryValue(Model.SearchVehicleText?.Trim().ToUpper()))
                                .Replace("{1}", ViewModelLocator.Locator.UserDatabaseMethods.GetKisokLocationInfo()?.locationCode)
                                .Replace("{2}",
                                    DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.GetCultureInfo("en-US")))
                        );
                    }
                    else if (Model.SearchVehicleText?.Trim().Length == 17)
                    {
                        graphQlQuery = APISettings.Instance.CreateGraphQLRequest(
                            GraphQLRequestType.Default,
                            ResourceFile.ValidateVinNumberQuery.Replace("{0}",
                                    EscapeQueryValue(Model.SearchVehicleText?.Trim().ToUpper()))
                                .Replace("{1}", ViewModelLocator.Locator.UserDatabaseMethods.GetKisokLocationInfo()?.locationCode)
                                .Replace("{2}",
                                    DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", CultureInfo.GetCultureInfo("en-US")))
                        );
                    }
                    validateVehicleResponse = await ApiServiceModel.ApiVehicleInfoService.Instance.ValidateVehicleDataPostAsync(graphQlQuery);
                    if (validateVehicleResponse?.data?.validateVehicle != null)
                    {
                        // A fresh VehicleInformation replaces the App-wide one. Missing number or
                        // VIN falls back to the hyphen resource.
                        App.vehicleInformation = new VehicleInformation();
                        App.vehicleInformation.VehicleNumber = validateVehicleResponse?.data?.validateVehicle?.vehicleNumber ?? ResourceFile.Hyphen;
                        App.vehicleInformation.VIN = validateVehicleResponse?.data?.validateVehicle?.vehicleVIN ?? ResourceFile.Hyphen;
                        // YearMakeModel is " - " when year, make and model are all empty.
                        // Otherwise missing parts become empty strings but both separating spaces
                        // stay, e.g. no year, make "M", model "X" gives " M X".
                        App.vehicleInformation.YearMakeModel = string.IsNullOrEmpty(validateVehicleResponse?.data?.validateVehicle?.year) && string.IsNullOrEmpty(validateVehicleResponse?.data?.validateVehicle?.make) && string.IsNullOrEmpty(validateVehicleResponse?.data?.validateVehicle?.model) ? " - " : (!string.IsNullOrEmpty(validateVehicleResponse?.data?.validateVehicle?.year) ? validateVehicleResponse?.data?.validateVehicle?.year : string.Empty) + " " + (!string.IsNullOrEmpty(validateVehicleResponse?.data?.validateVehicle?.make) ? validateVehicleResponse?.data?.validateVehicle?.make : string.Empty) + " " + (!string.IsNullOrEmpty(validateVehicleResponse?.data?.validateVehicle?.model) ? validateVehicleResponse?.data?.validateVehicle?.model : string.Empty);

                        // A vehicle counts as a duplicate when the list already holds one of the
                        // same type; it is then rejected with an alert instead of being saved.
                        var isVehicleScanned = Model.DriverVehicleInfoList.Any(d => d.vehicleTypeName == validateVehicleResponse?.data?.validateVehicle.vehicleTypeName);
                        if (!isVehicleScanned)
                        {
                            // Outside kiosk mode the scan is first reported through the location
                            // search service.
                            if (!userDatabaseMethods.IsKioskMode())
                            {
                                await locationSearch.ScannedVehicle(new List<string>() { App.vehicleInformation.VehicleNumber });
                            }
                            var scannedVehicle = new ScannedVechile
                            {
                                vehicleNumber = validateVehicleResponse?.data?.validateVehicle.vehicleNumber,
                                accountNumber = validateVehicleResponse?.data?.validateVehicle.accountNumber,
                                vehicleTypeName = validateVehicleResponse?.data?.validateVehicle.vehicleTypeName,
                                vin = validateVehicleResponse?.data?.validateVehicle.vehicleVIN,
                            };
                            var scannedVehcile = new List<ScannedVechile>() { scannedVehicle };
                            // The user record is flagged as having scanned a vehicle and saved
                            // before the vehicle itself, so the next GetVehicleList read includes
                            // it.
                            userInfo.IsVehicleScanned = true;
                            userDatabaseMethods.SaveUserInfo(userInfo);
                            userDatabaseMethods.SaveScannedVehicle(scannedVehcile);
                            scannedVehicle = null;
                            scannedVehcile = null;
                        }
                        else
                        {
                            var scannedTractorVehicle =
                                Model.DriverVehicleInfoList?.FirstOrDefault(p =>
                                    p.vehicleTypeName == "TRACTOR");
                            var scannedTrailerVehicle = Model.DriverVehicleInfoList?.FirstOrDefault(p =>
                                p.vehicleTypeName == "TRAILER");

                            Model.ShowBusyIndicator = false;
                            string alertText = string.Empty;
                            // The alert names Tractor when no tractor is listed and Trailer when
                            // only the trailer is missing. With both listed, alertText stays
                            // empty.
                            if (scannedTractorVehicle == null)
                                alertText = string.Format(ResourceFile.SameVehicleTypeSelectionError, "Tractor");
                            else if (scannedTrailerVehicle == null)
                                alertText = string.Format(ResourceFile.SameVehicleTypeSelectionError, "Trailer");
                            dialog.Alert(alertText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            scannedTractorVehicle = null;
                            scannedTrailerVehicle = null;
                            alertText = null;
                        }
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        dialog.Alert(ResourceFile.InvalidVehicleorVINAlertText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                    validateVehicleResponse = null;
                    graphQlQuery = null;
                    userInfo = null;
                }
                else if (!string.IsNullOrEmpty(Model.SearchVehicleText?.Trim()))
                {
                    Model.ShowBusyIndicator = false;
                    dialog.Alert(ResourceFile.InvalidVehicleorVINAlertText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
    }
}
