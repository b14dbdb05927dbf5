/*
 * Loads a paged vehicle list from the unit details service, lets the user tick vehicles, and
 * either creates a new vehicle group or edits an existing one. Prepare sets up the model and calls
 * GetVehicleList, which builds a server query with GetPageQuery, fetches the first page, and
 * passes it through GetFleetManagerVehicleList and GetVehicleListBasedonType into
 * Model.ScheduleServiceList. GetVehicleDataInBackground then follows each nextpage link and
 * appends pages. A generation counter and two cancel flags let a newer load drop pages from an
 * older one. Row taps fill the AddVehicles and DeleteVehicles lists that CreateNewGroup sends when
 * it edits a group.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State lives in Model, which Prepare replaces. Model.NewVehicleList decides the mode: when it
    /// is null, CreateNewGroup makes a new group from the ticked rows; otherwise it edits the group
    /// held in App.groupInformation.
    /// </summary>
    public class NewVehicleGroupViewModel : BaseViewModel<NewVehicleGroupModel>
    {
        /// <summary>
        /// Hides the base member with the same name. The constructor assigns it the same navigation
        /// service instance it passes to the base class.
        /// </summary>
        public new IMvxNavigationService NavigationService;
        /// <summary>
        /// The Xamarin.Forms navigation object from SetNavigatePage. NavigateToViewGroup and
        /// DeleteCall use it only to inspect the page stack, and it stays null until the view sets
        /// it.
        /// </summary>
        private INavigation navigation;
        #region Services
        public IDialog dialog;
        private readonly IUserDatabaseMethods userDatabaseMethods;
        private readonly IManageUserService manageUserService;
        private readonly IUnitDetailsService unitDetailsService;
        #endregion Services
        #region Properties
        private IMvxCommand deleteCommand;
        private IMvxCommand creategroupCommand;

        /// <summary>
        /// Created on first access and then cached, so every binding gets the same command
        /// instance.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));
        public IMvxCommand CreateGroupCommand => creategroupCommand ?? (creategroupCommand = new MvxCommand(CreateNewGroup));
        /// <summary>
        /// Width given to the vehicle column. For example, width 400 and height 900 give 400 * 0.6
        /// = 240, while width 400 and height 800 give 400 - 230 = 170.
        /// </summary>
        public double LayoutWidth => BaseContentPage.screenHeight >= 850 ? BaseContentPage.screenWidth * 0.6 : BaseContentPage.screenWidth - 230;
        /// <summary>
        /// GetVehicleList sets this and the next flag to true at the start of each load. The
        /// background fetch sets both back to false once it starts requesting a next page. The
        /// continuation applies a page only while IsCancelledBackgroundTread is false, and appends
        /// it only while IsExecutionCancelled is false.
        /// </summary>
        public bool IsExecutionCancelled = false;
        public bool IsCancelledBackgroundTread = false;
        /// <summary>
        /// The search text of the last load that returned vehicles. When the search box is left
        /// empty, a non-empty value here makes SearchvehicleUnfocused reload the unfiltered list.
        /// </summary>
        private string PreviousSearchText = string.Empty;
        /// <summary>
        /// Incremented by each GetVehicleList call. A background fetch captures the value when it
        /// starts, and its continuation drops the result if another load has begun since.
        /// </summary>
        private int loadGeneration;
        /// <summary>
        /// When true, the next loss of focus on the search box does nothing except reset this flag
        /// to false.
        /// </summary>
        public bool VehicleTapped = false;
        /// <summary>
        /// Maps each picker label to the server field it stands for. GetPageQuery uses the selected
        /// entry for sorting and the non-empty filter. A search of three or more characters uses
        /// every entry, joined with OR in this dictionary's order.
        /// </summary>
        private Dictionary<string, string> _searchFields = new Dictionary<string, string>()
        {
            { ResourceFile.VINText, "UnitSummary.VehicleVin" },
            { ResourceFile.VehicleNumberText, "UnitSummary.UnitNumber" },
            { ResourceFile.VehicleNameText, "UnitSummary.CustomerUnitNumber" },
            { ResourceFile.VehicleTagText, "UnitDetail.VehicleLicenseTag" }
        };
        #endregion Properties
        #region Constructor
        /// <summary>
        /// Stores the injected services. The Model created here is only a placeholder, because
        /// Prepare replaces it with the navigation parameter.
        /// </summary>
        public NewVehicleGroupViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IUnitDetailsService unitDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            Model = new NewVehicleGroupModel();
        }
        #endregion Constructor
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            // Must run before NavigateToViewGroup or DeleteCall if their stack checks are to see
            // real pages.
            this.navigation = navigation;
        }

        [ExcludeFromCodeCoverage]
        public async void GetVehicleList()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    // Raising both flags and bumping the generation before the request means a
                    // page still arriving from an earlier load fails the continuation's checks and
                    // is thrown away.
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    loadGeneration++;
                    Model.ScheduleServiceList?.Clear();
                    Model.DeleteVehicles?.Clear();
                    Model.AddVehicles?.Clear();
                    Model.IsNoDataFound = false;
                    Model.ScheduleServiceList.Clear();
                    Model.ShowBusyIndicator = true;
                    // When no session is returned, no request is sent and the list stays cleared.
                    var session = manageUserService.GetUserInfo(userDatabaseMethods);
                    if (session != null)
                    {
                        var pageQuery = GetPageQuery();
                        Model.UnitInfo = await unitDetailsService.GetScheduleService(session.userId, session.transactionId, pageQuery, string.Empty, string.Empty);
                        // Session validation runs only when the response carries an authenticated
                        // value and CheckEnvironment returns false.
                        if (Model.UnitInfo?.authenticated.HasValue == true && !userDatabaseMethods.CheckEnvironment())
                            await ValidateAndHandleSession(Model.UnitInfo.authenticated.Value);
                        if (Model.UnitInfo?.vehicleinfo != null && Model.UnitInfo.count > 0)
                        {
                            // Recorded only after a load returns vehicles, so
                            // SearchvehicleUnfocused can tell that a filtered list is showing.
                            PreviousSearchText = Model.SearchVehicleText;
                            ObservableCollection<VehicleInformation> vehicleInfo = Model.UnitInfo.vehicleinfo;
                            // GetFleetManagerVehicleList reads ScheduleServiceSortList and
                            // GetVehicleListBasedonType clears it at the end. The sort list
                            // therefore only holds the page currently being processed.
                            Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(vehicleInfo);
                            GetFleetManagerVehicleList(Model.SelectedVinType, Model.SelectedDateType);
                            PrepareAutomationIds();
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                            Model.ShowBusyIndicator = false;
                            // Starts the chain that fetches the remaining pages after the first
                            // page has been shown.
                            GetVehicleDataInBackground();
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            // The "no matching vehicle" alert is shown only for a search of at
                            // least three trimmed characters that left the list empty.
                            if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3 && Model.ScheduleServiceList.Count == 0)
                                dialog.Alert(ResourceFile.VehicleInformationCheckAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                        }
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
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
        /// Declared async void and bound to CreateGroupCommand. Exceptions are reported in its own
        /// catch. The ticked rows are taken from ScheduleServiceList, and the branch is chosen by
        /// whether Model.NewVehicleList exists.
        /// </summary>
        public async void CreateNewGroup()
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    List<Vehicle> vehiclesList = new List<Vehicle>();
                    // FindAll always returns a list, possibly empty. The Count checks below
                    // therefore test whether at least one row is ticked.
                    List<VehicleInformation> SelectedList = Model.ScheduleServiceList.ToList().FindAll(vehicle => vehicle.IsSelected);
                    Model.showBusyIndicator = true;
                    if (Model.NewVehicleList == null)
                    {
                        // Create mode: no existing group list was passed in Prepare.
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Create", "MyGroup_Create", 1);
                        if (SelectedList?.Count() != 0)
                        {
                            foreach (VehicleInformation vehicleInfo in SelectedList)
                            {
                                // Each ticked row is sent as its vehicle number and account number
                                // only.
                                vehiclesList.Add(new Vehicle() { number = vehicleInfo.VehicleNumber, accountNumber = vehicleInfo.AccountNumber });
                            }
                            var response = await unitDetailsService.CreateGroup(Model.NewGroupNameText, vehiclesList);
                            // A new group counts as created only when the response carries a
                            // non-empty name. That group is handed to NavigateToViewGroup, and the
                            // call is not awaited.
                            if (!string.IsNullOrEmpty(response.name))
                            {
                                DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.GroupCreatedText);
                                NavigateToViewGroup(response);
                            }
                            else
                            {
                                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }

                        }
                        else
                        {
                            dialog.Alert(ResourceFile.ChooseAtleaseText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }

                        Model.showBusyIndicator = false;
                    }
                    else
                    {
                        // Edit mode. The group is changed by sending only the differences gathered
                        // in AddVehicles and DeleteVehicles, not the full selection.
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Modified", "MyGroup_Modified", 1);
                        // Compares the vehicle numbers first in the group with the numbers queued
                        // for deletion. With a group of {A, B} and deletions {A, B}, noselected is
                        // true. With deletions {A} only, it is false.
                        var newVehicleNumbers = new HashSet<string>(Model.NewVehicleList?.Select(has => has.VehicleNumber));
                        var deletedVehicleNumbers = new HashSet<string>(Model.DeleteVehicles?.Select(has => has.number));
                        var noselected = newVehicleNumbers.SetEquals(deletedVehicleNumbers);

                        // The edit goes ahead if any row is still ticked or if not every original
                        // vehicle is queued for deletion. With group {A, B}, deletions {A, B} and
                        // no ticks, the alert asking for at least one vehicle is shown instead.
                        if (SelectedList?.Count() != 0 || !noselected)
                        {
                            UpdateGroupResponse updateGroupResponse = new UpdateGroupResponse();
                            // The group id comes from App.groupInformation, which
                            // NavigateToViewGroup stores.
                            updateGroupResponse = await unitDetailsService.EditGroup(App.groupInformation.id, Model.NewGroupNameText, Model.AddVehicles, Model.DeleteVehicles);
                            // An edit counts as successful only when the nested response contains
                            // a vehicles list.
                            if(updateGroupResponse?.data?.updateGroup?.vehicles!=null)
                            {
                                // OnAppearing checks this flag, reloads the list when it is set,
                                // and clears it.
                                App.IsAppointmentCreated = true;
                                if (Application.Current != null)
                                {
                                    DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.VehicleListUpdatedText);
                                    await NavigationService.Close(this);
                                }
                            }
                            else
                            {
                                dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            }
                        }
                        else
                        {
                            dialog.Alert(ResourceFile.ChooseAtleaseText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                        Model.showBusyIndicator = false;
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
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
        [ExcludeFromCodeCoverage]
        public async Task NavigateToViewGroup(Group groupInfo)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    App.groupInformation = groupInfo;
                    // The group view is pushed only when the top page is not already a ViewGroup.
                    // If navigation has not been set, the left side is null, the comparison is
                    // true, and navigation goes ahead.
                    if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(ViewGroup))
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.Navigate<ViewGroupViewModel>();
                            Model.ShowBusyIndicator = false;
                        });
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    EnableMasterDetailPageGesture(true);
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
        /// Acts only when a stored transaction id exists and the server reported the session as not
        /// authenticated. It logs the user out first and then shows a two-button dialog. Each
        /// answer leads to one of the two navigation helpers below.
        /// </summary>
        public async Task ValidateAndHandleSession(bool authenticated)
        {
            UserInformation userInfo = userDatabaseMethods.GetUserInfo();
            if (!string.IsNullOrEmpty(userInfo?.transactionId) && !authenticated)
            {
                // Must run before the dialog. LogoutUser reads the user id and transaction id from
                // the stored record before it deletes that record.
                await LogoutUser(userInfo);
                bool isConfirm = await dialog.Alert(ResourceFile.AlertHeader, ResourceFile.HandleSessionMessage, ResourceFile.LoginAlertText, ResourceFile.CancelTextAlert);
                if (isConfirm)
                {
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("Login", "Login_Initiate", "Login_Initiate_FromTerminatedSession", 1);
                    NavigateLogin();
                }
                else NavigateLocationSearch();
            }
        }
        /// <summary>
        /// Ends the session on the server first, then deletes the local user and fuel price records
        /// and clears the shared-accounts flag.
        /// </summary>
        async Task LogoutUser(UserInformation userInfo)
        {
            await ApiService.Instance.UserService.LogoutDataWithPostAsync(userInfo.userId, userInfo.transactionId);
            userDatabaseMethods.DeleteUserInfo();
            userDatabaseMethods.DeleteFuelPriceInfo();
            App.HasSharedAccounts = false;
        }
        [ExcludeFromCodeCoverage]
        void NavigateLogin()
        {
            // Clears App.IsFromPasswordPage before navigating, which NavigateLocationSearch does
            // not do.
            App.IsFromPasswordPage = false;
            NavigationService.Navigate<LocationSearchViewModel>();
        }
        [ExcludeFromCodeCoverage]
        void NavigateLocationSearch()
        {
            NavigationService.Navigate<LocationSearchViewModel>();
        }
        /// <summary>
        /// Builds a case-insensitive "contains" clause for one field. For field
        /// UnitSummary.UnitNumber and text o'brien it returns "(UnitSummary.UnitNumber!= null AND
        /// UnitSummary.UnitNumber.ToLower().Contains('obrien'.ToLower()))". Removing single quotes
        /// stops the text from ending the quoted literal early.
        /// </summary>
        private string createFullTextSearchFilter(string fieldName, string searchText)
        {
            searchText = searchText?.Replace("'", string.Empty);
            return $"({fieldName}!= null AND {fieldName}.ToLower().Contains('{searchText}'.ToLower()))";
        }
        /// <summary>
        /// Builds a clause that keeps only rows where the field is not empty, for example
        /// "UnitSummary.VehicleVin!=''".
        /// </summary>
        private string createFieldSearchFilter(string fieldName)
        {
            return $"{fieldName}!=''";
        }
        /// <summary>
        /// Builds the query text for the first page. Rows are sorted by the selected field and then
        /// by location name. With the picker on VehicleNumberText, the order part is
        /// "UnitSummary.UnitNumber ASC, UnitSummary.locationName ASC". The filter always starts
        /// with the isShared==false condition.
        /// </summary>
        private string GetPageQuery()
        {

            string locationOrderby = "UnitSummary.locationName ASC";
            string vinTypeOrderby = !_searchFields.ContainsKey(Model.SelectedVinType) ? string.Empty : _searchFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value + " ASC";
            string ordreby = $"{vinTypeOrderby}, {locationOrderby}";
            string queryPrefixForMyFleet = "unitDetail.isShared==false AND ";
            string additionalmyfleetFilter;
            // A search of at least three trimmed characters searches all four fields, whatever the
            // picker shows. Shorter text is ignored here and only the selected field's non-empty
            // filter is added.
            if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
            {
                for (int i = 0; i < _searchFields.Count; i++)
                {
                    // The first term opens a group and the rest are joined with " OR "; the group
                    // is closed after the loop, so "isShared==false AND (a OR b OR c OR d)" is what
                    // reaches the service.
                    string where = i > 0 ? " OR " : "(";
                    queryPrefixForMyFleet += where + createFullTextSearchFilter(_searchFields.ElementAt(i).Value, Model.SearchVehicleText.Trim());
                }
                queryPrefixForMyFleet += ")";
            }
            else
            {
                if (_searchFields.ContainsKey(Model.SelectedVinType))
                    queryPrefixForMyFleet += createFieldSearchFilter(_searchFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value);
            }
            // The order part fills placeholder {0} of the PageQuery resource string and the filter
            // fills {1}.
            additionalmyfleetFilter = string.Format(ResourceFile.PageQuery, ordreby, queryPrefixForMyFleet);
            return additionalmyfleetFilter;
        }

        /// <summary>
        /// Fetches the page named by Model.UnitInfo.nextpage on a thread-pool thread. When there is
        /// no next page, the task returns null and the continuation does nothing. Each applied page
        /// calls this method again, so the chain runs until the link is empty or a page has no
        /// vehicles.
        /// </summary>
        public async void GetVehicleDataInBackground()
        {
            try
            {
                // Captured before the task starts. The continuation compares it with the current
                // loadGeneration to detect that a newer load has begun.
                int generation = loadGeneration;
                Task<UnitInformation> t = Task.Run(async () =>
                {
                    if (!string.IsNullOrEmpty(Convert.ToString(Model.UnitInfo?.nextpage)))
                    {
                        // Clearing the flags here means only a GetVehicleList call made after this
                        // point can cancel this page. The generation check handles a newer load
                        // whose own background fetch has already cleared the flags again.
                        IsCancelledBackgroundTread = false;
                        IsExecutionCancelled = false;
                        var session = manageUserService.GetUserInfo(userDatabaseMethods);
                        return await unitDetailsService.GetScheduleService(session.userId, session.transactionId, Model.UnitInfo?.nextpage, string.Empty, string.Empty);
                    }
                    return null;
                });
                // The continuation runs only if the fetch completed without fault. It runs on the
                // synchronization context that was current when this method was called, so a
                // faulted fetch is dropped and never reaches the catch below.
                Task c = t.ContinueWith(
                           (antecedent) =>
                           {
                               // Pages after the first are applied only when CheckEnvironment
                               // returns false. Otherwise the list stays at the first page.
                               if (antecedent.Result != null && !IsCancelledBackgroundTread && generation == loadGeneration
                                                      && !userDatabaseMethods.CheckEnvironment())
                               {
                                   if (!IsExecutionCancelled)
                                   {
                                       // The sort list is emptied before reuse. Replacing UnitInfo
                                       // moves nextpage forward, so the recursive call asks for
                                       // the following page.
                                       Model.ScheduleServiceSortList.Clear();
                                       Model.UnitInfo = antecedent.Result;
                                       if (Model.UnitInfo.count > 0)
                                       {
                                           if (Model.UnitInfo?.vehicleinfo is ObservableCollection<VehicleInformation> vehicleInfo)
                                           {
                                               Model.ScheduleServiceSortList = new ObservableCollection<VehicleInformation>(vehicleInfo);
                                               // ScheduleServiceList already holds earlier pages
                                               // here, so GetFleetManagerVehicleList appends to it.
                                               // Automation ids are then renumbered across the
                                               // whole list.
                                               GetFleetManagerVehicleList(Model.SelectedVinType, Model.SelectedDateType);
                                               PrepareAutomationIds();
                                               Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                                               Model.ShowBusyIndicator = false;
                                               GetVehicleDataInBackground();
                                           }
                                       }
                                       else
                                       {
                                           Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                                           Model.ShowBusyIndicator = false;
                                       }
                                   }
                                   else
                                   {
                                       // Reached when the page still belongs to the current load
                                       // but IsExecutionCancelled is set. Both lists are emptied
                                       // instead of being appended to.
                                       Model.ScheduleServiceList?.Clear();
                                       Model.ScheduleServiceSortList?.Clear();
                                   }

                               }

                           }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch (Exception)
            {
                Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
                Model.ShowBusyIndicator = false;
                IsExecutionCancelled = true;
            }

        }
        /// <summary>
        /// Shapes the rows in ScheduleServiceSortList and puts them into ScheduleServiceList. If
        /// the list already has rows, the new rows are appended. If it is null or empty, a new
        /// collection is created. For example, a first page of 50 rows creates the collection and a
        /// second page of 50 brings it to 100.
        /// </summary>
        public void GetFleetManagerVehicleList(string selectedVehicleType, string selectedLocationType)
        {
            List<VehicleInformation> vehicleNumber = new List<VehicleInformation>();
            vehicleNumber = GetVehicleListBasedonType(selectedVehicleType, selectedLocationType);
            if (vehicleNumber != null && vehicleNumber.Count != 0)
            {
                if (Model.ScheduleServiceList != null && Model.ScheduleServiceList.Count > 0)
                {
                    foreach (VehicleInformation vehicle in vehicleNumber)
                        Model.ScheduleServiceList.Add(vehicle);
                }
                else
                    Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>(vehicleNumber);
            }
            Model.IsNoDataFound = Model.ScheduleServiceList == null || Model.ScheduleServiceList.Count == 0;
        }
        /// <summary>
        /// Gives each row 1-based automation ids built from resource prefixes and the row position.
        /// The third row, for example, gets AutomationVechicle followed by 3. The list is
        /// renumbered in full after every page, so appended rows continue the count.
        /// </summary>
        public void PrepareAutomationIds()
        {
            if (Model.ScheduleServiceList != null)
            {

                foreach (VehicleInformation m in Model.ScheduleServiceList)
                {
                    var index = Model.ScheduleServiceList.IndexOf(m) + 1;
                    m.VehicleAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVechicle, index);
                    m.VinNumberAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVinNumber, index);
                    m.LocationNameAutomationId = string.Format("{0}{1}", ResourceFile.AutomationLocationName, index);
                    m.VerticaldotsAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVerticaldots, index);
                    m.separationLineAutomationId = string.Format("{0}{1}", ResourceFile.AutomationBoxView, index);
                }
            }
        }
        /// <summary>
        /// Builds display rows from ScheduleServiceSortList and sets each row's Vehicle text,
        /// column width, location name and ticked state. It returns an empty list when the sort
        /// list is null or empty, and clears the sort list after processing it.
        /// </summary>
        public List<VehicleInformation> GetVehicleListBasedonType(string selectedVehicleType, string selectedLocationType)
        {
            List<VehicleInformation> vehicleNumber = new List<VehicleInformation>();
            if (Model.ScheduleServiceSortList != null && Model.ScheduleServiceSortList.Count != 0)
            {
                for (int i = 0; i < Model.ScheduleServiceSortList.Count; i++)
                {
                    VehicleInformation y = Model.ScheduleServiceSortList[i];
                    VehicleInformation vehicleInformation = new VehicleInformation();
                    vehicleInformation = Model.ScheduleServiceSortList[i];
                    // With a search of three or more characters, the displayed text comes from the
                    // first field that contains the search, checked in the order number, VIN,
                    // name, tag. If no field matches, Vehicle and the column width are left
                    // unchanged.
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                    {
                        if (y.VehicleNumber != null && y.VehicleNumber.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInformation.Vehicle = y.VehicleNumber;
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                        }
                        else if (y.VIN != null && y.VIN.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInformation.Vehicle = y.VIN;
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                        }
                        else if (y.VehicleName != null && y.VehicleName.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                            if (string.IsNullOrEmpty(y.VehicleName))
                                vehicleInformation.Vehicle = y.VehicleNumber;
                            else
                                vehicleInformation.Vehicle = y.VehicleName;
                        }
                        else if (y.VehicleTag != null && y.VehicleTag.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            vehicleInformation.Vehicle = y.VehicleTag;
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                        }
                    }
                    else
                    {
                        // Without such a search, the picker choice decides the displayed field. A
                        // blank vehicle name falls back to the vehicle number.
                        if (selectedVehicleType == ResourceFile.VehicleNumberText)
                        {
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                            vehicleInformation.Vehicle = y.VehicleNumber;
                        }
                        else if (selectedVehicleType == ResourceFile.VINText)
                        {
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                            vehicleInformation.Vehicle = y.VIN;
                        }
                        else if (selectedVehicleType == ResourceFile.VehicleNameText)
                        {
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                            if (string.IsNullOrEmpty(y.VehicleName))
                                vehicleInformation.Vehicle = y.VehicleNumber;
                            else
                                vehicleInformation.Vehicle = y.VehicleName;
                        }
                        else if (selectedVehicleType == ResourceFile.VehicleTagText)
                        {
                            vehicleInformation.VehicleColumnWidth = LayoutWidth;
                            vehicleInformation.Vehicle = y.VehicleTag;
                        }
                    }
                    vehicleInformation.LocationName = y.LocationName;
                    // Title-cases each word and collapses runs of spaces. For example, "  NORTH
                    // yard " becomes "North Yard". An empty or null name becomes an empty string.
                    vehicleInformation.LocationName = !string.IsNullOrEmpty(vehicleInformation.LocationName)
                        ? string.Join(" ", vehicleInformation.LocationName.Split(' ').Select(w => w.Trim()).Where(w => w.Length > 0)
                            .Select(w => w.Substring(0, 1).ToUpper() + w.Substring(1).ToLower())) :
                        string.Empty;
                    // In edit mode, rows whose vehicle number is in the group's existing vehicle
                    // list come back ticked, so reloads and new pages keep showing group members
                    // as selected.
                    if (Model.NewVehicleList?.Count > 0)
                        vehicleInformation.IsSelected = Model.NewVehicleList?.ToList().Any(vehicle => vehicle.VehicleNumber == vehicleInformation.VehicleNumber) == true;
                    vehicleNumber.Add(vehicleInformation);
                }

                // When CheckEnvironment is true, rows are sorted by their displayed text. A search
                // then filters them by displayed text with a case-sensitive match on the untrimmed
                // search text, and an alert is shown when nothing is left.
                if (userDatabaseMethods.CheckEnvironment())
                    vehicleNumber = vehicleNumber.OrderBy(order => order.Vehicle).ToList();

                if (userDatabaseMethods.CheckEnvironment() && !string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                    vehicleNumber = vehicleNumber.Where((vehicle) => vehicle.Vehicle != null && vehicle.Vehicle.Contains(Model.SearchVehicleText)).ToList();
                if (userDatabaseMethods.CheckEnvironment() && !string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3 && vehicleNumber.Count == 0)
                    dialog.Alert(ResourceFile.VehicleInformationCheckAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                Model.ScheduleServiceSortList.Clear();
            }
            return vehicleNumber;
        }
        /// <summary>
        /// For a search of at least three trimmed characters, rebuilds ScheduleServiceList from its
        /// own rows that match by vehicle number, then by VIN, then by vehicle name, in that order.
        /// Matching ignores case and surrounding spaces.
        /// </summary>
        public void SortScheduleServiceList()
        {
            if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
            {
                List<VehicleInformation> resultList = new List<VehicleInformation>();
                List<VehicleInformation> searchByVehicleNumber = Model.ScheduleServiceList.Where(s => s.VehicleNumber != null && s.VehicleNumber.Trim().ToLower().Contains(Model.SearchVehicleText.Trim().ToLower())).ToList();
                List<VehicleInformation> searchByVin = Model.ScheduleServiceList.Where(s => s.VIN != null && s.VIN.Trim().ToLower().Contains(Model.SearchVehicleText.Trim().ToLower())).ToList();
                List<VehicleInformation> searchByVehicleName = Model.ScheduleServiceList.Where(s => s.VehicleName != null && s.VehicleName.Trim().ToLower().Contains(Model.SearchVehicleText.Trim().ToLower())).ToList();
                Model.ScheduleServiceList.Clear();
                resultList.AddRange(searchByVehicleNumber);
                resultList.AddRange(searchByVin);
                resultList.AddRange(searchByVehicleName);
                Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>(resultList);
            }
        }
        /// <summary>
        /// Toggles a tapped row and records the change as a difference from the saved group.
        /// Ticking a vehicle queued for deletion cancels that deletion instead of adding it.
        /// Unticking a vehicle queued for addition cancels that addition. For example, unticking
        /// group member A queues A for deletion, and ticking A again empties that queue.
        /// </summary>
        public async Task ManageFleetListViewItemSelected(VehicleInformation selectedVehicleInformation)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    Model.SelectedIndex = Model.ScheduleServiceList.IndexOf(selectedVehicleInformation);
                    App.vehicleInformation = selectedVehicleInformation;
                    // The row to toggle is looked up by VIN. The new state is the opposite of the
                    // tapped object's current state.
                    VehicleInformation item = Model.ScheduleServiceList.FirstOrDefault(i => i.VIN == selectedVehicleInformation.VIN);
                    if (item != null)
                    {
                        item.IsSelected = !selectedVehicleInformation.IsSelected;
                        if (item.IsSelected)
                        {
                            if (Model.DeleteVehicles.Any(num => num.number == item.VehicleNumber))
                            {
                                DeleteVehicles itemToRemove = Model.DeleteVehicles.Single(r => r.number == item.VehicleNumber);
                                Model.DeleteVehicles.Remove(itemToRemove);
                            }
                            else
                            {
                                Model.AddVehicles.Add(new AddVehicles { number = item.VehicleNumber, accountNumber = item.AccountNumber });

                            }
                        }
                        else
                        {
                            if (Model.AddVehicles.Any(num => num.number == item.VehicleNumber))
                            {
                                AddVehicles itemToRemove = Model.AddVehicles.Single(r => r.number == item.VehicleNumber);
                                Model.AddVehicles.Remove(itemToRemove);
                            }
                            else
                            {
                                Model.DeleteVehicles.Add(new DeleteVehicles { number = item.VehicleNumber, accountNumber = item.AccountNumber });
                            }
                        }

                    }
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                    EnableMasterDetailPageGesture(true);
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
        /// Closes this view model when the page stack is not empty. If navigation was never set,
        /// the count expression is null, which differs from 0, so the close still happens.
        /// </summary>
        private void DeleteCall()
        {
            try
            {
                if (navigation?.NavigationStack?.Count != 0)
                    NavigationService.Close(this);
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Swaps the search box icon. The cross icon appears once the text is non-blank while the
        /// search icon is showing, and the search icon returns when the text is blank.
        /// </summary>
        public void VehicleNumberTextChanged(object sender, Xamarin.Forms.TextChangedEventArgs e)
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
        /// Decides what leaving the search box does. "abc" reloads with the server filter and hides
        /// the left column. "ab" shows an alert asking for more text and does not reload. Clearing
        /// a previous search reloads the full list. An empty list with the left column hidden also
        /// reloads it.
        /// </summary>
        public void SearchvehicleUnfocused(object sender, Xamarin.Forms.FocusEventArgs e)
        {
            if (!VehicleTapped)
            {
                if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                {
                    GetVehicleList();
                    Model.ShowLeftColumn = false;
                }
                else if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length > 0)
                {
                    Model.ShowLeftColumn = false;
                    dialog.Alert(ResourceFile.MoreInformationAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else if (!string.IsNullOrEmpty(PreviousSearchText) && Model.SearchVehicleText.Trim().Length == 0)
                {
                    Model.ShowLeftColumn = true;
                    GetVehicleList();
                    PreviousSearchText = string.Empty;
                }
                else if (!Model.ShowLeftColumn && Model.ScheduleServiceList != null && Model.ScheduleServiceList.Count == 0)
                {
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
        /// Resets VehicleTapped. When App.IsAppointmentCreated is set, it resets both pickers to
        /// their first item, drops UnitInfo and reloads the list, then clears the flag so the
        /// reload happens once.
        /// </summary>
        public override Task OnAppearing()
        {
            VehicleTapped = false;
            if (App.IsAppointmentCreated)
            {
                Model.ShowBusyIndicator = false;
                Model.ScheduleServiceList.Clear();
                Model.SelectedVinTypeIndex = 0;
                Model.SelectedPickerDateTypeIndex = 0;
                Model.UnitInfo = null;
                GetVehicleList();
                App.IsAppointmentCreated = false;
            }
            return base.OnAppearing();
        }
        /// <summary>
        /// Uses the navigation parameter as the model, so a NewVehicleList passed by the caller
        /// switches the screen to edit mode. The difference lists and picker defaults are set
        /// before GetVehicleList so the first query sorts by vehicle number and taps have lists to
        /// write to.
        /// </summary>
        public override void Prepare(NewVehicleGroupModel parameter)
        {
            Model = parameter;
            Model.ScheduleServiceList = new ObservableCollection<VehicleInformation>();
            Model.SelectedDateType = ResourceFile.FleetLocationName;
            Model.SelectedVinType = ResourceFile.VehicleNumberText;
            Model.SearchImage = "searchgray.png";
            Model.AddVehicles = new List<AddVehicles>();
            Model.DeleteVehicles = new List<DeleteVehicles>();
            Model.ListVinType = new List<string>() { ResourceFile.VehicleNumberText, ResourceFile.VINText, ResourceFile.VehicleNameText, ResourceFile.VehicleTagText };
            Model.ListLocationName = new List<string>() { ResourceFile.FleetLocationName };
            GetVehicleList();
        }
    }
}
