/*
 * Drives a screen that lists the vehicles of the current group (App.groupInformation) and lets the
 * user edit the group, go back, open a vehicle, search, and share the group by email or phone with
 * a chosen role. Loading starts in the constructor. GetVehicleList fetches the first page,
 * GetVehiclesList copies each fetched item into Model.ScheduleServiceList with its display fields
 * set, and GetVehicleDataInBackground follows nextpage on the UI synchronization context,
 * appending each further page. The flags IsExecutionCancelled and IsCancelledBackgroundTread are
 * shared between a new load and continuations still pending from an earlier one. SetNavigatePage
 * must supply the page's INavigation before the edit, back and item-selection handlers run,
 * because they inspect its stack.
 */
using MvvmCross.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Helpers;
using ZenleFen.Helpers.Extensions;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    #region Class
    public class ViewGroupViewModel : BaseViewModel<UnitDetailsModel>
    {
        #region Declaration

        public IDialog dialog;
        /// <summary>
        /// Assigned only through SetNavigatePage and null until then. EditCall null-checks it, but
        /// DeleteCall and ManageFleetListViewItemSelected index its NavigationStack directly, so
        /// they depend on it having been set.
        /// </summary>
        INavigation navigation;
        public  IMvxNavigationService NavigationService;
        IUserDatabaseMethods userDatabaseMethods;
        IManageUserService manageUserService;
        IUnitDetailsService unitDetailsService;
        private IMvxCommand delectCommand;
        private IMvxCommand editCommand;
        private IMvxCommand showsharegroupcommand;
        private IMvxCommand managerselectCommand;
        private IMvxCommand driverselectCommand;
        private IMvxCommand otherselectCommand;
        private IMvxCommand sharegroupCommand;
        private IMvxCommand cancelsharegroupCommand;
        private IMvxCommand okayCommand;
        public bool IsExecutionCancelled = false;//Notification alert not display purpose to while executing 
        /// <summary>
        /// GetVehicleList sets this true together with IsExecutionCancelled so that a paging
        /// continuation from an earlier chain discards its result. GetVehicleDataInBackground puts
        /// both back to false only when a further page exists.
        /// </summary>
        public bool IsCancelledBackgroundTread = false;
        /// <summary>
        /// Search text that was in effect when the last non-empty first page loaded.
        /// SearchvehicleUnfocused treats a non-empty value here, with an empty search box, as the
        /// signal to reload the unfiltered list once.
        /// </summary>
        private string PreviousSearchText = string.Empty;
        /// <summary>
        /// When true, the next SearchvehicleUnfocused call skips all reloading and only clears this
        /// flag. ViewAppeared also clears it.
        /// </summary>
        public bool VehicleTapped = false;
        public bool IsNavigated = false;
        private string nameEntryBordercolor;

        /// <summary>
        /// Accepts a local part that starts with a letter or underscore, followed by letters,
        /// digits, underscore, hyphen or dot. The domain is either dotted labels ending in an
        /// alphabetic part of two or more letters, or a bracketed dotted IPv4 address whose octets
        /// are limited to 0 to 255.
        /// </summary>
        private const string EmailPattern = "^([a-zA-Z_])([a-zA-Z0-9_\\-\\.]*)@(\\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\.){3}|((([a-zA-Z0-9\\-]+)\\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\])$";
        /// <summary>
        /// Needs separators between the digit groups. For example, "(555) 123-4567" matches: "(" is
        /// optional, then 555, ")" is optional, a space, 123, "-", 4567. A plain "5551234567" fails
        /// because [\s.-] requires one separator character.
        /// </summary>
        private const string PhonePattern = "^(\\+\\d{1,2}\\s)?\\(?\\d{3}\\)?[\\s.-]\\d{3}[\\s.-]\\d{4}$";
        #endregion

        #region Properties

        //Device Sizing
        public double LayoutWidth => BaseContentPage.screenWidth > 750 ? BaseContentPage.screenWidth / 2.25 : BaseContentPage.screenWidth > 400 ? BaseContentPage.screenWidth / 2.66 : BaseContentPage.screenWidth / 2.96;

        /// <summary>
        /// Builds a fresh UnitDetailsModel with default picker choices (vehicle number and status)
        /// and the option lists for both pickers, then starts the first load. App.groupInformation
        /// must already be set, because its id is read here and again inside GetVehicleList.
        /// </summary>
        public ViewGroupViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IUnitDetailsService unitDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            // If Application.Current is null, the null-conditional short-circuits the whole chain,
            // including ToString, and the field stays null instead of throwing.
            nameEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            Model = new UnitDetailsModel();
            Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>();
            Model.SelectedDateType = ResourceFile.StatusText;
            Model.SelectedVinType = ResourceFile.VehicleNumberText;
            Model.SearchImage = "searchgray.png";
            Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            Model.EmailDisabledColor = Color.White;
            Model.PhoneDisabledColor = Color.White;
            Model.GroupId = App.groupInformation.id;
            Model.ListVinType = new List<string>
            {
                ResourceFile.VehicleNumberText,
                ResourceFile.VINText,
                ResourceFile.VehicleNameText,
                ResourceFile.VehicleTagText
            };
            Model.ListDateType = new List<string>
            {
                ResourceFile.StatusText,
                ResourceFile.AppointmentDateText,
                ResourceFile.FleetLocationName,
                ResourceFile.InShopText,
                ResourceFile.PMDueText,
                ResourceFile.DefectText
            };
            Model.ListLocationName = new List<string>
            {
                ResourceFile.FleetLocationName
            };
            if (Application.Current != null)
            {
                // Screens wider than 320 place the search overlay at a y proportion of 0.42, and
                // narrower ones at 0.18. Both use full width and 0.32 height.
                Model.SearchLayoutBounds = BaseContentPage.screenWidth > 320
                    ? new Rectangle(0, 0.42, 1, 0.32)
                    : new Rectangle(0, 0.18, 1, 0.32);
            }
            // GetVehicleList is async void, so the constructor returns before the request
            // finishes. Its errors are caught and reported inside that method.
            GetVehicleList();
        }

        /// <summary>
        /// Each command is created on first read and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        public IMvxCommand DeleteCommand
        {
            get => delectCommand = delectCommand ?? new MvvmCross.Commands.MvxCommand(DeleteCall);
        }
        public IMvxCommand EditCommand
        {
            get => editCommand = editCommand ?? new MvvmCross.Commands.MvxCommand(EditCall);
        }
        public IMvxCommand ShowShareGroupCommand
        {
            get => showsharegroupcommand = showsharegroupcommand ?? new MvvmCross.Commands.MvxCommand(ShowShareGroupView);
        }
        public IMvxCommand ManagerSelectCommand
        {
            get => managerselectCommand = managerselectCommand ?? new MvvmCross.Commands.MvxCommand(ManagerSelectClicked);
        }
        public IMvxCommand DriverSelectCommand
        {
            get => driverselectCommand = driverselectCommand ?? new MvvmCross.Commands.MvxCommand(DriverSelectClicked);
        }
        public IMvxCommand OtherSelectCommand
        {
            get => otherselectCommand = otherselectCommand ?? new MvvmCross.Commands.MvxCommand(OtherSelectClicked);
        }
        public IMvxCommand ShareGroupCommand
        {
            get => sharegroupCommand = sharegroupCommand ?? new MvvmCross.Commands.MvxCommand(ShareVehicleGroup);
        }
        public IMvxCommand CancelShareGroupCommand
        {
            get => cancelsharegroupCommand = cancelsharegroupCommand ?? new MvvmCross.Commands.MvxCommand(CancelShareGroupPopup);
        }
        /// <summary>
        /// Runs the same ShareVehicleGroup handler as ShareGroupCommand, so the popup's confirm
        /// button and this command behave identically.
        /// </summary>
        public IMvxCommand OkayCommand
        {
            get => okayCommand = okayCommand ?? new MvvmCross.Commands.MvxCommand(ShareVehicleGroup);
        }

        /// <summary>
        /// Opens the group editor with the current name and list. The busy indicator is raised
        /// first so repeated taps show as busy while navigation is in progress.
        /// </summary>
        private async void EditCall()
        {
            try
            {
                // To handle rapid click issue
                Model.ShowBusyIndicator = true;
                if (navigation?.NavigationStack != null)
                {
                    // Every vehicle is flagged selected before the list is handed to the editor,
                    // so the editor starts with the whole group checked. The same collection
                    // instance is passed, not a copy.
                    foreach (var items in Model.ScheduleServiceList)
                    {
                        items.IsSelected = true;
                    }
                    // Navigates only when the top page is not already NewVehicleGroup, so a second
                    // tap cannot push the editor twice.
                    if (navigation.NavigationStack.Count != 0 && navigation?.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(NewVehicleGroup))
                        await NavigationService.Navigate<NewVehicleGroupViewModel, NewVehicleGroupModel>
                            (new NewVehicleGroupModel 
                            { 
                                NewGroupNameText = Model.GroupName,
                                NewVehicleList = Model.ScheduleServiceList
                            });
                    else if (navigation.NavigationStack.Count == 0 && navigation?.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(NewVehicleGroup))
                        await NavigationService.Navigate<NewVehicleGroupViewModel, NewVehicleGroupModel>
                            (new NewVehicleGroupModel
                            {
                                NewGroupNameText = Model.GroupName,
                                NewVehicleList = Model.ScheduleServiceList
                            });
                }
                // The busy indicator is cleared after the awaited navigation returns. When
                // navigation is null, it is cleared without navigating.
                ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups Edit");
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
        /// Must be called with the hosting page's INavigation before any handler that reads the
        /// navigation stack.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Loads the first page of the group's vehicles and then hands off to background paging.
        /// Calling it again clears the list and restarts loading, which is how search, search
        /// clearing and ViewAppeared refresh the screen. The master-detail swipe gesture is
        /// disabled while it runs.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void GetVehicleList()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    // Raising both flags first makes any continuation left over from a previous
                    // paging chain ignore its result, so old pages are not appended to the new
                    // list.
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.ScheduleServiceList?.Clear();
                    Model.IsNoDataFound = false;
                    Model.ScheduleServiceList.Clear();
                    Model.ShowBusyIndicator = true;
                    // If no stored user is found, no request is made and the list stays empty.
                    UserInformation userinfo = manageUserService.GetUserInfo(userDatabaseMethods);
                    if (userinfo != null)
                    {
                        var pageQuery = Model.GetPageQuery();

                        Model.UnitInfo = await unitDetailsService.GetScheduleService(userinfo.userId, userinfo.transactionId, pageQuery, App.groupInformation.id.ToString(),"");
                        // The session is checked only when the response carries an authenticated
                        // value and CheckEnvironment returns false.
                        if(Model.UnitInfo?.authenticated != null && !userDatabaseMethods.CheckEnvironment())
                            await ValidateAndHandleSession(Model.UnitInfo.authenticated.Value);

                        //If the Unit info exists
                        if (Model.UnitInfo?.vehicleinfo != null && Model.UnitInfo.vehicleinfo.Count > 0)
                        {
                            // Remembering the search text lets SearchvehicleUnfocused later detect
                            // that a search was cleared and reload the full list.
                            PreviousSearchText = Model.SearchVehicleText;
                            //Fresh load
                            //Set the data to the original collection
                            ObservableCollection<VehicleInformation> vehicleInfo = Model.UnitInfo.vehicleinfo;

                            //Sets the sorted list after sorting according to the dropdown
                            Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(vehicleInfo);

                            // GetVehiclesList appends the items in ScheduleServiceSortList to
                            // ScheduleServiceList and then empties the sort list. This is why the
                            // sort list is rebuilt from each fetched page before the call.
                            GetVehiclesList(Model.SelectedVinType, Model.SelectedDateType);

                            //Set automation Id
                            PrepareAutomationIds();

                            //Updating the UI
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                            Model.ShowBusyIndicator = false;

                            // Starts the chain that fetches the remaining pages. The first page is
                            // already on screen and the busy indicator is cleared before this
                            // call.
                            GetVehicleDataInBackground();
                        }
                        //No Records
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            // The not-found alert is shown only for an actual search of three or
                            // more trimmed characters that returned nothing. An empty group
                            // without a search only sets IsNoDataFound.
                            if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3 && Model.ScheduleServiceList.Count == 0)
                                dialog.Alert(ResourceFile.VehicleInformationCheckAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                        }
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // When offline, nothing is cleared or requested. The existing list stays and
                    // an alert is shown.
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }

                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Acts only when a stored transactionId exists and the server reported the session as not
        /// authenticated. In that case the user is logged out first and then asked whether to log
        /// in again.
        /// </summary>
        public async Task ValidateAndHandleSession(bool authenticated)
        {
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();

            if (!string.IsNullOrEmpty(userInfo?.transactionId) && !authenticated)
            {
                await LogoutUser(userInfo);

                // Both answers lead to LocationSearchViewModel. Confirming also records a login
                // event and clears App.IsFromPasswordPage through NavigateLogin.
                var isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.HandleSessionMessage, ResourceFile.LoginAlertText, ResourceFile.CancelTextAlert);
                if (isConfirm)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromTerminatedSession", 1);
                    NavigateLogin();
                }
                else
                    NavigateLocationSearch();
            }
        }

        /// <summary>
        /// The server logout is awaited before local data is deleted. If the call throws, the
        /// stored user and fuel price records remain and the exception propagates to the caller.
        /// </summary>
        private async Task LogoutUser(UserInformation userInfo)
        {
            await ApiService.Instance.UserService.LogoutDataWithPostAsync(userInfo.userId, userInfo.transactionId);
            userDatabaseMethods.DeleteUserInfo();
            userDatabaseMethods.DeleteFuelPriceInfo();
            App.HasSharedAccounts = false;

        }

        [ExcludeFromCodeCoverage]
        private void NavigateLogin()
        {
            // Clears App.IsFromPasswordPage before navigating. This is the only difference from
            // NavigateLocationSearch.
            App.IsFromPasswordPage = false;
            NavigationService.Navigate<LocationSearchViewModel>();
        }

        [ExcludeFromCodeCoverage]
        private void NavigateLocationSearch()
        {
            NavigationService.Navigate<LocationSearchViewModel>();
        }

        //To process the other pages in the background
        public void GetVehicleDataInBackground()
        {
            // Fetches the next page if UnitInfo.nextpage has a value and, on the UI context,
            // appends it and calls itself again. The chain therefore walks page by page until a
            // response has no next page, an empty count, or null vehicleinfo.
            try
            {
                // The flags are reopened only when there is another page to fetch. On the last
                // page they keep whatever value they had.
                if (!string.IsNullOrEmpty(Convert.ToString(Model.UnitInfo?.nextpage)))
                {
                    IsCancelledBackgroundTread = false;
                    IsExecutionCancelled = false;
                }
                // Runs on the thread pool. It returns null when there is no next page, and the
                // continuation ignores a null result, so the chain ends there. The stored user is
                // read again for each page.
                Task<UnitInformation> Task1 = System.Threading.Tasks.Task.Run<UnitInformation>(async () =>
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(Model.UnitInfo?.nextpage)))
                    {
                        UserInformation userinfo = manageUserService.GetUserInfo(userDatabaseMethods);
                        return await unitDetailsService.GetScheduleService(userinfo.userId, userinfo.transactionId, Model.UnitInfo?.nextpage, "", "");
                    }
                    return null;
                });
                // OnlyOnRanToCompletion skips the continuation when the request faults or is
                // cancelled. TaskScheduler.FromCurrentSynchronizationContext binds it to the
                // context of the calling thread and throws InvalidOperationException when there is
                // none; the catch below handles that.
                Task1.ContinueWith((antecedent) =>
                {
                    // The result is dropped when a newer GetVehicleList has raised
                    // IsCancelledBackgroundTread, or when CheckEnvironment returns true.
                    if (antecedent.Result != null && !IsCancelledBackgroundTread && !userDatabaseMethods.CheckEnvironment())
                    {
                        if (!IsExecutionCancelled)
                        {
                            // UnitInfo is replaced by the newest page, so nextpage on the next
                            // recursive call points one page further.
                            Model.ScheduleServiceSortList.Clear();
                            Model.UnitInfo = antecedent.Result;
                            if (Model.UnitInfo.count > 0)
                            {
                                ObservableCollection<VehicleInformation> vehicleInfo = Model.UnitInfo.vehicleinfo;
                                if (vehicleInfo != null)
                                {

                                    Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(vehicleInfo);

                                    // Appends this page's items after the ones already shown.
                                    // ScheduleServiceList is not cleared between pages.
                                    GetVehiclesList(Model.SelectedVinType, Model.SelectedDateType);

                                    //Set automation Id
                                    PrepareAutomationIds();

                                    //Updating the UI
                                    Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                                    Model.ShowBusyIndicator = false;

                                    //Needs to call the information
                                    GetVehicleDataInBackground();
                                }
                            }
                            else
                            {
                                //Updating the UI
                                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                                Model.ShowBusyIndicator = false;
                            }
                        }
                        else
                        {
                            // Reached when IsExecutionCancelled is true but
                            // IsCancelledBackgroundTread is false, for example after the catch
                            // below ran. Both lists are emptied.
                            Model.ScheduleServiceList?.Clear();
                            Model.ScheduleServiceSortList?.Clear();
                        }
                    }
                }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (System.Exception)
            {
                //Updating the UI
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                Model.ShowBusyIndicator = false;
                // Raising this flag makes a later continuation of this chain take the clearing
                // branch instead of appending.
                IsExecutionCancelled = true;
            }
        }
        #endregion

        #region Method

        /// <summary>
        /// Gives each row UI-test identifiers made from a resource prefix plus the row's position.
        /// The warning icon uses the vehicle's display text instead of the position.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public void PrepareAutomationIds()
        {
            if (Model.ScheduleServiceList != null)
                foreach (VehicleInformation item in Model.ScheduleServiceList)
                {
                    // IndexOf gives a 0-based position, so the first row gets suffix 1 and the
                    // third row gets suffix 3.
                    int index = Model.ScheduleServiceList.IndexOf(item) + 1;
                    item.VehicleAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVechicle, index);
                    item.VinNumberAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVinNumber, index);
                    item.LocationNameAutomationId = string.Format("{0}{1}", ResourceFile.AutomationLocationName, index);
                    item.VerticaldotsAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVerticaldots, index);
                    item.separationLineAutomationId = string.Format("{0}{1}", ResourceFile.AutomationBoxView, index);
                    item.DuedateAutomationId = string.Format("{0}{1}", ResourceFile.AutomationDuedate, index);
                    item.WarningIconAutomationId = string.Format("{0}{1}", ResourceFile.AutomationWarningIcon, item.Vehicle);
                }
        }

        //To sort the vehicle list based on selection
        public void GetVehiclesList(string selectedVehicleType, string selectedDateType)
        {
            // The loop assigns each list element to this variable, so the fields below are set on
            // the fetched objects themselves and those same objects are added to
            // ScheduleServiceList. The new instance created here is discarded.
            VehicleInformation vehicleInformationObj = new VehicleInformation();
            if (Model.ScheduleServiceSortList != null && Model.ScheduleServiceSortList.Count != 0)
            {
                for (int i = 0; i < Model.ScheduleServiceSortList.Count; i++)
                {
                    VehicleInformation vehicleInformation = Model.ScheduleServiceSortList[i];
                    vehicleInformationObj = vehicleInformation;
                    // LayoutWidth depends on screen width. For example, 800 gives 800/2.25 ≈
                    // 355.6, 414 gives 414/2.66 ≈ 155.6 and 375 gives 375/2.96 ≈ 126.7.
                    vehicleInformationObj.VehicleColumnWidth = LayoutWidth;
                    vehicleInformationObj.IsAppointment = vehicleInformation.IsAppointment;
                    vehicleInformationObj.AppointmentText = vehicleInformation.IsAppointment ? ResourceFile.ViewAppointmentText : ResourceFile.ScheduleServicetext;
                    //For Vehicle Search
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                    {
                        // During a search of three or more trimmed characters, the label shows the
                        // first field that contains the text, ignoring case, checked in the order
                        // number, VIN, name, tag. For example, searching "ab1" with VehicleNumber
                        // "XAB12" shows "XAB12". Items that match no field keep their existing
                        // Vehicle value and are still added.
                        if (vehicleInformation.VehicleNumber != null && vehicleInformation.VehicleNumber.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInformationObj.Vehicle = vehicleInformation.VehicleNumber;
                        }
                        else if (vehicleInformation.VIN != null && vehicleInformation.VIN.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInformationObj.Vehicle = vehicleInformation.VIN;
                        }
                        else if (vehicleInformation.VehicleName != null && vehicleInformation.VehicleName.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            if (string.IsNullOrEmpty(vehicleInformation.VehicleName))
                                vehicleInformationObj.Vehicle = vehicleInformation.VehicleNumber;
                            else
                                vehicleInformationObj.Vehicle = vehicleInformation.VehicleName;
                        }
                        else if (vehicleInformation.VehicleTag != null && vehicleInformation.VehicleTag.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInformationObj.Vehicle = vehicleInformation.VehicleTag;
                        }
                    }
                    else
                    {
                        //Vehicle
                        if (selectedVehicleType == ResourceFile.VehicleNumberText)
                        {
                            // Without an active search, the label follows the vehicle picker. Any
                            // other picker value leaves Vehicle unchanged.
                            vehicleInformationObj.Vehicle = vehicleInformation.VehicleNumber;
                        }
                        else if (selectedVehicleType == ResourceFile.VINText)
                        {
                            vehicleInformationObj.Vehicle = vehicleInformation.VIN;
                        }
                        else if (selectedVehicleType == ResourceFile.VehicleNameText)
                        {
                            // A vehicle with no name falls back to its number, so the label is not
                            // blank.
                            if (string.IsNullOrEmpty(vehicleInformation.VehicleName))
                                vehicleInformationObj.Vehicle = vehicleInformation.VehicleNumber;
                            else
                                vehicleInformationObj.Vehicle = vehicleInformation.VehicleName;
                        }
                        else if (selectedVehicleType == ResourceFile.VehicleTagText)
                        {
                            vehicleInformationObj.Vehicle = vehicleInformation.VehicleTag;
                        }
                    }


                    //Date
                    if (selectedDateType == ResourceFile.FleetLocationName)
                    {
                        // Location mode narrows the text column by 90 and reserves 60 for the icon
                        // slot. With LayoutWidth 155.6 the column becomes 65.6.
                        vehicleInformationObj.ColumnWidth = LayoutWidth - 90;
                        vehicleInformationObj.WarningIconWidth = 60;
                        vehicleInformationObj.IsWarningIconVisible = false;

                        // Title-cases each word and drops the empty pieces created by repeated
                        // spaces. For example, "  main  STREET depot" becomes "Main Street Depot".
                        // A null or empty location gives an empty string.
                        vehicleInformationObj.Date = !string.IsNullOrEmpty(vehicleInformation.LocationName)
                        ? string.Join(" ", vehicleInformation.LocationName.Split(' ')
                        .Select(w => w.Trim()).Where(w => w.Length > 0).Select(w => char.ToUpper(w[0]) + w.Substring(1).ToLower()))
                        : string.Empty;
                        vehicleInformationObj.DateTextColor = Color.FromHex("#4A4A4A");
                    }
                    else
                    {
                        // In the other date modes the text color depends on whether the vehicle
                        // has an appointment, and the warning icon is shown.
                        vehicleInformationObj.DateTextColor = Color.FromHex(vehicleInformation.IsAppointment ? "#4A4A4A" : "#CE1126");
                        vehicleInformationObj.IsWarningIconVisible = true;
                    }
                    // True only for a vehicle that is scanned and has neither an appointment nor
                    // shared status.
                    vehicleInformationObj.HideScheduleService = !vehicleInformation.IsAppointment && !vehicleInformation.IsShared && vehicleInformation.IsScanned;
                    Model.ScheduleServiceList.Add(vehicleInformationObj);
                }
                // Emptying the sort list means a second call adds nothing until the list is
                // refilled from a fetched page.
                Model.ScheduleServiceSortList.Clear();
            }
            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
        }

        //To sort the vehicle list based on selection
        public List<VehicleInformation> SortDemoVehiclesListBasedOnSelection(List<VehicleInformation> vehicleList, string selectedVehicleType, string selectedDateType)
        {
            // In status mode with number, VIN or name, the result order is: pending-task vehicles
            // without NextPM, then pending-task vehicles with NextPM, then appointment vehicles,
            // then vehicles with neither. Each block is ordered by the chosen key.
            if (selectedVehicleType == ResourceFile.VehicleNumberText && selectedDateType == ResourceFile.StatusText)
            {
                List<VehicleInformation> vehicles = vehicleList.Where(p => p.HasPendingtasks == false && p.IsAppointment == false).OrderBy(order => order.VehicleNumber).ToList();
                // Enumerable.OrderBy is a stable sort, so the second OrderBy makes the parsed date
                // the main key while the vehicle number only breaks ties. ParseExact uses the
                // current culture and throws FormatException for a date not in M/d/yy form.
                List<VehicleInformation> AppointmentVehicles = vehicleList.Where(p => p.IsAppointment == true && !string.IsNullOrEmpty(p.AppointmentDate)).OrderBy(order => order.VehicleNumber).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
                AppointmentVehicles.AddRange(vehicles);
                // NextPM is compared as text, not as a date. Pending-task vehicles that also have
                // an appointment are left out here and placed with the appointment block.
                List<VehicleInformation> PendingPMVehicles = vehicleList.Where(p => p.HasPendingtasks == true && p.IsAppointment == false && !string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VehicleNumber).OrderBy(r => r.NextPM).ToList();
                PendingPMVehicles.AddRange(AppointmentVehicles);

                // Appointment vehicles whose AppointmentDate is empty fall into none of the four
                // blocks, so status mode drops them from the result.
                vehicleList = vehicleList.Where(p => p.HasPendingtasks == true && p.IsAppointment == false && string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VehicleNumber).ToList();
                vehicleList.AddRange(PendingPMVehicles);
            }
            else if (selectedVehicleType == ResourceFile.VINText && selectedDateType == ResourceFile.StatusText)
            {
                //To split different category  
                List<VehicleInformation> vehicles = vehicleList.Where(p => p.HasPendingtasks == false && p.IsAppointment == false).OrderBy(order => order.VIN).ToList();
                //To set in ascending order based on the appointmentData
                List<VehicleInformation> AppointmentVehicles = vehicleList.Where(p => p.IsAppointment == true && !string.IsNullOrEmpty(p.AppointmentDate)).OrderBy(order => order.VIN).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
                AppointmentVehicles.AddRange(vehicles);
                List<VehicleInformation> PendingPMVehicles = vehicleList.Where(p => p.HasPendingtasks == true && p.IsAppointment == false && !string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VIN).OrderBy(r => r.NextPM).ToList();
                PendingPMVehicles.AddRange(AppointmentVehicles);

                vehicleList = vehicleList.Where(p => p.HasPendingtasks == true && p.IsAppointment == false && string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.VIN).ToList();
                vehicleList.AddRange(PendingPMVehicles);
            }
            else if (selectedVehicleType == ResourceFile.VehicleNameText && selectedDateType == ResourceFile.StatusText)
            {
                //To split different category  
                List<VehicleInformation> vehicles = vehicleList.Where(p => p.HasPendingtasks == false && p.IsAppointment == false).OrderBy(order => order.Vehicle).ToList();
                //To set in ascending order based on the appointmentData
                List<VehicleInformation> AppointmentVehicles = vehicleList.Where(p => p.IsAppointment == true && !string.IsNullOrEmpty(p.AppointmentDate)).OrderBy(order => order.Vehicle).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
                AppointmentVehicles.AddRange(vehicles);
                List<VehicleInformation> PendingPMVehicles = vehicleList.Where(p => p.HasPendingtasks == true && p.IsAppointment == false && !string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.Vehicle).OrderBy(r => r.NextPM).ToList();
                PendingPMVehicles.AddRange(AppointmentVehicles);

                vehicleList = vehicleList.Where(p => p.HasPendingtasks == true && p.IsAppointment == false && string.IsNullOrEmpty(p.NextPM)).OrderBy(order => order.Vehicle).ToList();
                vehicleList.AddRange(PendingPMVehicles);
            }

            //To handle ServiceDueDate selection
            if (selectedVehicleType == ResourceFile.VehicleNumberText && selectedDateType == ResourceFile.ServiceDueDateText)
            {
                // Service-due mode keeps only pending-task vehicles, ordered by NextPM as text
                // with the vehicle key as tie-breaker.
                vehicleList = vehicleList.Where(vehicle => vehicle.HasPendingtasks == true).OrderBy(order => order.VehicleNumber).OrderBy(r => r.NextPM).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VINText && selectedDateType == ResourceFile.ServiceDueDateText)
            {
                vehicleList = vehicleList.Where(Vin => Vin.HasPendingtasks == true).OrderBy(order => order.VIN).OrderBy(r => r.NextPM).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VehicleNameText && selectedDateType == ResourceFile.ServiceDueDateText)
            {
                vehicleList = vehicleList.Where(vehicleName => vehicleName.HasPendingtasks == true).OrderBy(order => order.Vehicle).OrderBy(r => r.NextPM).ToList();
            }
            //To handle AppointmentDate selection
            else if (selectedVehicleType == ResourceFile.VehicleNumberText && selectedDateType == ResourceFile.AppointmentDateText)
            {
                // Appointment-date mode keeps only appointment vehicles that have a date, ordered
                // by the parsed date.
                vehicleList = vehicleList.Where(vehicle => vehicle.IsAppointment == true && !string.IsNullOrEmpty(vehicle.AppointmentDate)).OrderBy(order => order.VehicleNumber).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VINText && selectedDateType == ResourceFile.AppointmentDateText)
            {
                vehicleList = vehicleList.Where(Vin => Vin.IsAppointment == true && !string.IsNullOrEmpty(Vin.AppointmentDate)).OrderBy(order => order.VIN).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
            }
            else if (selectedVehicleType == ResourceFile.VehicleNameText && selectedDateType == ResourceFile.AppointmentDateText)
            {
                vehicleList = vehicleList.Where(vehicleName => vehicleName.IsAppointment == true && !string.IsNullOrEmpty(vehicleName.AppointmentDate)).OrderBy(order => order.Vehicle).OrderBy(r => DateTime.ParseExact(r.AppointmentDate, "M/d/yy", null)).ToList();
            }
            // Any other combination, such as tag, location, in-shop or defect, returns the input
            // list in its original order.
            return vehicleList;
        }

        #endregion

        /// <summary>
        /// The share popup takes the screen width minus 80 and a third of the screen height. For
        /// example, a width of 375 gives a popup width of 295 and a button width of 270.
        /// </summary>
        public double ShareGroupLayoutHeight => BaseContentPage.screenHeight;

        public double ShareGroupLayoutWidth => BaseContentPage.screenWidth - 80;
        public double ShareGroupLayoutWidthRequest => ShareGroupLayoutWidth;
        public double ShareGroupLayoutHeightRequest => ShareGroupLayoutHeight / 3;
        public double ButtonWidthRequest => ShareGroupLayoutWidth - 25;

        /// <summary>
        /// Raises change notification so a bound entry border picks up the new color.
        /// </summary>
        public string NameEntryBordercolor
        {
            get => nameEntryBordercolor;
            set
            {
                nameEntryBordercolor = value;
                RaisePropertyChanged(() => NameEntryBordercolor);
            }
        }

        /// <summary>
        /// Opens the share popup with empty email and phone and the default button color, which
        /// ShareVehicleGroup treats as not ready.
        /// </summary>
        public void ShowShareGroupView()
        {
            Model.IsShareGroupLayoutVisible = true;
            Model.ShareEmail = string.Empty;
            Model.SharePhone = string.Empty;
            Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
        }

        /// <summary>
        /// Closes the popup and resets role, role index and both inputs, so the next opening starts
        /// with nothing selected.
        /// </summary>
        public void CancelShareGroupPopup()
        {
            Model.IsShareGroupLayoutVisible = false;
            Model.Role = string.Empty;
            Model.SelectIndex = -1;
            Model.ShareEmail = string.Empty;
            Model.SharePhone = string.Empty;
        }
        /// <summary>
        /// Sends the share request only when ChangeButtonColor has switched the button to
        /// entryBorderErrorColor and a role index is chosen with an email or phone entered.
        /// Otherwise the call only raises and lowers the busy indicator.
        /// </summary>
        public async void ShareVehicleGroup()
        {
            try
            {
                Model.ShowBusyIndicator = true;

                if (Model.ShareGroupButtonColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor)
                    && ((Model.SelectIndex != -1 && Model.ShareEmail?.Trim() != string.Empty) || (Model.SelectIndex != -1 && Model.SharePhone?.Trim() != string.Empty)))
                {
                    Model.IsShareGroupLayoutVisible = false;

                    ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share", 1);

                    if (Model.SelectIndex == 0) ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share_FleetManager", 1);
                    else if (Model.SelectIndex == 1) ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share_Driver", 1);
                    else if (Model.SelectIndex == 2) ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share_Other", 1);

                    // The role index is reset before the request, so a failed call still leaves
                    // the picker cleared.
                    Model.SelectIndex = -1;

                    // A non-empty email takes priority. Phone is sent only when email is empty.
                    string data = !string.IsNullOrEmpty(Model.ShareEmail) ? Model.ShareEmail : Model.SharePhone;
                    bool response = await unitDetailsService.ShareGroup(Model.GroupId, data?.Trim(), Model.Role);
                    if (response)
                    {
                        // Success is shown only through the toast. A false response shows nothing,
                        // and the inputs are cleared either way.
                        if (Application.Current != null)
                            DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.OkayMeassageText);
                    }
                    Model.Role = string.Empty;
                    Model.ShareEmail = string.Empty;
                    Model.SharePhone = string.Empty;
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


        //To select Manager
        void ManagerSelectClicked()
        {
            // Only Role is set here. ChangeButtonColor checks Model.SelectIndex, not Role.
            Model.Role = ResourceFile.FleetRole;
            ChangeButtonColor();
        }

        /// <summary>
        /// To change the share button color based on entries in email and phone
        /// </summary>
        void ChangeButtonColor()
        {
            // Trim is called on both inputs without a null check, so ShareEmail and SharePhone
            // must be non-null. ShowShareGroupView and CancelShareGroupPopup set them to empty
            // strings.
            if ((Model.SelectIndex != -1 && Regex.IsMatch(Model.ShareEmail.Trim(), EmailPattern)) ||
                (Model.SelectIndex != -1 && Regex.IsMatch(Model.SharePhone.Trim(), PhonePattern)))
            {
                Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
            }
            else
            {
                Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            }
        }


        /// <summary>
        /// Typing an email sets HideSharePhoneInput false and switches PhoneDisabledColor. Clearing
        /// the email restores both and returns the button to the default color.
        /// </summary>
        public void EmailEnterTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry emailEntry = (Entry)sender;
            Regex emailRegex = new Regex(EmailPattern);
            if (!string.IsNullOrEmpty(Model.ShareEmail))
            {
                Model.HideSharePhoneInput = false;
                Model.PhoneDisabledColor = Color.FromHex("#E8E8E8");
                var isValidEmailID = emailRegex.IsMatch(Model.ShareEmail?.Trim());
                if (isValidEmailID)
                {
                    // Removing and then adding the same handler leaves it attached exactly once if
                    // it was attached once.
                    emailEntry.TextChanged -= new EventHandler<TextChangedEventArgs>(EmailEnterTextChanged);
                    emailEntry.TextChanged += new EventHandler<TextChangedEventArgs>(EmailEnterTextChanged);
                    ChangeButtonColor();
                }
                ChangeButtonColor();
            }
            else
            {
                // With the email empty, the button goes back to the default color without
                // consulting the phone input.
                Model.HideSharePhoneInput = true;
                Model.PhoneDisabledColor = Color.White;
                Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            }

        }


        /// <summary>
        /// Mirrors EmailEnterTextChanged for the phone input. The typed text is reformatted first,
        /// and the pattern then checks the reformatted value.
        /// </summary>
        public void PhoneEnterTextChanged(object sender, TextChangedEventArgs e)
        {
            Entry emailEntry = (Entry)sender;
            Regex phoneRegex = new Regex(PhonePattern);
            if (!string.IsNullOrEmpty(Model.SharePhone))
            {
                // PhoneNumberFormatter rewrites SharePhone before validation, so PhonePattern must
                // accept its output for the button to become ready.
                Model.SharePhone = Model.SharePhone.PhoneNumberFormatter();
                Model.HideShareEmailInput = false;
                Model.EmailDisabledColor = Color.FromHex("#E8E8E8");
                var isValidEmailID = phoneRegex.IsMatch(Model.SharePhone?.Trim());
                if (isValidEmailID)
                {
                    emailEntry.TextChanged -= new EventHandler<TextChangedEventArgs>(PhoneEnterTextChanged);
                    emailEntry.TextChanged += new EventHandler<TextChangedEventArgs>(PhoneEnterTextChanged);
                    ChangeButtonColor();
                }
                ChangeButtonColor();
            }
            else
            {
                Model.EmailDisabledColor = Color.White;
                Model.HideShareEmailInput = true;
                Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            }
        }

        //To select Driver
        void DriverSelectClicked()
        {
            Model.Role = ResourceFile.DriverRole;
            ChangeButtonColor();
        }

        //To select Other
        void OtherSelectClicked()
        {
            Model.Role = ResourceFile.AlrarelOther;
            ChangeButtonColor();
        }
        /// <summary>
        /// Opens the tapped vehicle. Vehicles with neither pending tasks nor an appointment go to
        /// VehicleInfoViewModel; all others go to UnitViewModel. Any exception, including one from
        /// an unset navigation, is reported and the gesture is re-enabled.
        /// </summary>
        public async Task ManageFleetListViewItemSelected(VehicleInformation selectedVehicleInformation)
        {
            try
            {
                EnableMasterDetailPageGesture(false);

                if (Connectivity.IsConnected)
                {
                    // App.vehicleInformation is the tapped object itself, so the LocationNumber
                    // assignments below change the list item too.
                    Model.SelectedIndex = Model.ScheduleServiceList.IndexOf(selectedVehicleInformation);
                    App.vehicleInformation = selectedVehicleInformation;
                    // A non-empty App.LocationCode replaces the location only for vehicles without
                    // an appointment.
                    if (!string.IsNullOrEmpty(App.LocationCode) && !App.vehicleInformation.IsAppointment)
                    {
                        App.vehicleInformation.LocationNumber = App.LocationCode;
                    }
                    else
                    {
                        App.vehicleInformation.LocationNumber = selectedVehicleInformation.LocationNumber;
                    }
                    if (!App.vehicleInformation.HasPendingtasks && !App.vehicleInformation.IsAppointment)
                    {
                        // Navigation is skipped when the target page is already on top, which
                        // guards against a double tap pushing two pages.
                        if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(VehicleInfo))
                        {

                            // Navigation is posted to the main thread, and the busy indicator is
                            // lowered after the navigation completes.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationService.Navigate<VehicleInfoViewModel, VehicleInfoModel>
                                    (new VehicleInfoModel
                                    {
                                        VehicleInformation = App.vehicleInformation
                                    });

                                // To handle rapid click issue
                                Model.ShowBusyIndicator = false;
                            });
                        }
                    }

                    else
                    {
                        if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(ServiceDetails))
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                await NavigationService.Navigate<UnitViewModel, UnitModel>
                                    (new UnitModel
                                    {
                                        VehicleInformation = App.vehicleInformation
                                    });

                                // To handle rapid click issue
                                Model.ShowBusyIndicator = false;
                            });
                        }
                    }
                }

                else
                {
                    // When offline, the gesture is restored immediately because no navigation
                    // follows.
                    EnableMasterDetailPageGesture(true);
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Back handling, checked in order. First, an open share popup is closed and reset. Second,
        /// the stored IsLoginForScheduleServiceOrViewFleet property is removed and the app goes to
        /// location search. Otherwise, pages below this one are removed and this view model is
        /// closed.
        /// </summary>
        private async void DeleteCall()
        {
            try
            {
                if (Model.IsShareGroupLayoutVisible == true)
                {
                    Model.IsShareGroupLayoutVisible = false;
                    Model.Role = string.Empty;
                    Model.SelectIndex = -1;
                    Model.ShareEmail = string.Empty;
                    Model.SharePhone = string.Empty;
                }
                else if (Application.Current.Properties.ContainsKey("IsLoginForScheduleServiceOrViewFleet"))
                {
                    // The property is removed before navigating, so the next back press takes the
                    // normal page-removal path.
                    Application.Current?.Properties.Remove("IsLoginForScheduleServiceOrViewFleet");
                    if (navigation.NavigationStack[navigation.NavigationStack.Count - 1].GetType() != typeof(LocationSearch))
                    {
                        NavigationService.Navigate<LocationSearchViewModel>();
                    }
                }
                else
                {
                    // Stack [A, MyGroups, NewVehicleGroup, this]: the first RemovePage drops
                    // NewVehicleGroup, and the second, again at Count-2, drops MyGroups. The stack
                    // becomes [A, this], and closing returns to A.
                    if (navigation.NavigationStack?.Count > 0
                        && navigation.NavigationStack[navigation.NavigationStack.Count - 2].GetType() == typeof(NewVehicleGroup)
                        && navigation.NavigationStack[navigation.NavigationStack.Count - 3].GetType() == typeof(MyGroups))
                    {
                        navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                        navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                        await NavigationService.Close(this);
                    }
                    else
                    {
                        // Stack [A, B, this]: B is removed and closing returns to A, so back skips
                        // the page directly beneath.
                        navigation.RemovePage(navigation.NavigationStack[navigation.NavigationStack.Count - 2]);
                        await NavigationService.Close(this);
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }

        /// <summary>
        /// Switches the search icon to the clear icon once text is entered, and back when the
        /// trimmed text is empty. SearchVehicleText must not be null because Trim is called on it.
        /// </summary>
        public void VehicleNumberTextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()) && Model.SearchImage == "searchgray.png")
            {
                Model.SearchImage = "CrossIcon.png";
            }
            else if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.SearchImage = "searchgray.png";
            }
        }

        /// <summary>
        /// Case analysis on leaving the search box. Three or more trimmed characters reload with
        /// the search. One or two characters, such as "ab", show an alert asking for more. An empty
        /// box after an earlier search reloads the full list. An empty box with the left column
        /// hidden and an empty list also reloads.
        /// </summary>
        public void SearchvehicleUnfocused(object sender, FocusEventArgs e)
        {
            if (!VehicleTapped)
            {
                if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                {
                    GetVehicleList();
                    Model.ShowLeftColumn = false;
                }
                else if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length != 0)
                {
                    // A short search reloads nothing. The current list stays while the alert is
                    // shown.
                    Model.ShowLeftColumn = false;
                    dialog.Alert(ResourceFile.MoreInformationAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else if (!string.IsNullOrEmpty(PreviousSearchText) && Model.SearchVehicleText.Trim().Length == 0)
                {
                    // PreviousSearchText is cleared after the reload is started, so later focus
                    // changes with an empty box do not reload again.
                    Model.ShowLeftColumn = true;
                    GetVehicleList();
                    PreviousSearchText = string.Empty;

                }
                else if (!Model.ShowLeftColumn && Model.ScheduleServiceList != null && Model.ScheduleServiceList.Count == 0)
                {
                    // The reload is started before ShowLeftColumn is set back to true.
                    GetVehicleList();
                    Model.ShowLeftColumn = true;
                }
            }
            else
            {
                VehicleTapped = false;
            }
        }

        /// <summary>
        /// When App.IsAppointmentCreated is set, the list is rebuilt from scratch with the pickers
        /// reset to the first entries and status mode. The flag is then cleared, so the refresh
        /// happens once per created appointment.
        /// </summary>
        public override void ViewAppeared()
        {
            VehicleTapped = false;
            //Refresh page after updating the appointment
            if (App.IsAppointmentCreated)
            {
                Model.ShowBusyIndicator = false;
                Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>();
                //Changing the selection to default
                Model.SelectedVinTypeIndex = 0;
                Model.SelectedPickerDateTypeIndex = 0;

                //Clearing the previous information for fesh load
                Model.UnitInfo = null;

                //Assinging the selected values
                Model.SelectedDateType = ResourceFile.StatusText;

                GetVehicleList();
                App.IsAppointmentCreated = false;
            }
            base.ViewAppeared();
        }
        /// <summary>
        /// The navigation parameter is ignored. The model is built in the constructor.
        /// </summary>
        public override void Prepare(UnitDetailsModel parameter)
        {
        }

        #region for adjusting margin of items in my in group page
        /// <summary>
        /// Android screens shorter than 595 get a top margin of 60; every other case gets 15.
        /// </summary>
        public Thickness MyGroupStackMargin => BaseContentPage.screenHeight < 595 && Device.RuntimePlatform == "Android" ? new Thickness(0, 60, 0, 0) : new Thickness(0, 15, 0, 0);
        #endregion

    }
    #endregion
}
