/*
 * Drives a screen that lists a vehicle's defects. Prepare stores the incoming model, sets picker
 * defaults and option lists, then starts GetAllDefects. GetAllDefects turns the selected status
 * label into a status code list, swaps in a date-filtered query from GetPageQuery when a first
 * date is set, fetches defects and defer reasons from InspectionService, and groups the defects by
 * formatted date for display. DeferDefect posts a deferral and reloads the list on success, and
 * ScheduleCommand looks up the vehicle and opens the unit screen. Every method shares state
 * through Model and raises ShowBusyIndicator around network calls; when offline they show an alert
 * instead of calling the network.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Helpers.Grouping;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using static ZenleFen.ZalvoLix.InspectionService;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// View model for the defect list; all screen state lives in Model, which Prepare assigns
    /// before any other member reads it.
    /// </summary>
    public class eDVIRDefectsViewModel : BaseViewModel<eDVIRDefectsModel>
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="eDVIRDefectsViewModel"/> class.
        /// </summary>
        /// <param name="dialog"></param>
        /// <param name="userDatabaseMethods"></param>
        /// <param name="manageUserService"></param>
        /// <param name="unitDetailsService"></param>
        /// <param name="logProvider"></param>
        /// <param name="navigationService"></param>
        public eDVIRDefectsViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IUnitDetailsService unitDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            NavigationService = navigationService;
        }
        #endregion

        #region Properties

        # region public variables
        public IMvxNavigationService NavigationService;
        public bool IsExecutionCancelled = false;
        private INavigation navigation;
        public IDialog dialog;
        public IUserDatabaseMethods userDatabaseMethods;
        public IManageUserService manageUserService;
        IUnitDetailsService unitDetailsService;
        private bool isNavigated = false;
        public bool IsCancelledBackgroundTread = false;
        private string PreviousSearchText = string.Empty;
        public bool DefectListTapped = false;
        string status = string.Empty;
        public double entryStackHeight;
        /// <summary>
        /// Maps picker labels to server-side field expressions. GetPageQuery uses the VIN and
        /// vehicle-number entries as sort and not-empty filter keys. It uses the "Date" entry, with
        /// " ASC" appended, as the sort for date-filtered queries.
        /// </summary>
        Dictionary<string, string> _searchFields = new Dictionary<string, string>
        {
            { ResourceFile.VINText, "vehicleVin" },
            { ResourceFile.VehicleNumberText, "vehicleNumber" },
            { "Date", "Convert.ToDateTime(Date).Date " } };
        private IMvxCommand deleteCommand;
        private IMvxCommand closeCommand;
        private IMvxCommand scheduleCommand;
        #endregion

        #region Commands
        /// <summary>
        /// Each command is created on first access and cached in its backing field, so bindings
        /// always get the same instance.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));
        public IMvxCommand CloseImageCommand => closeCommand ?? (closeCommand = new MvxCommand(CloseImage));
        public IMvxCommand ScheduleCommand => scheduleCommand ?? (scheduleCommand = new MvxAsyncCommand(async () => await TakeToScheduleService()));

        #endregion
        #endregion
        public void CloseImage()
        {
            Model.ShowImage = false;
        }

        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Acts as a two-step back action: if the image overlay is showing, the first call only
        /// hides it; otherwise the view model is closed.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DeleteCall()
        {
            if(Model.ShowImage)
            {
                Model.ShowImage = false;
            }
            else
            {
                NavigationService.Close(this);
            }
            
        }

        #region Methods
        /// <summary>
        /// Gets all defects.
        /// </summary>
        /// <returns>The all defects.</returns>
        public async Task GetAllDefects()
        {
            
            try
            {
                Model.IsBodyVisible = true;
                // The master-detail swipe gesture stays off while loading. Every exit path turns
                // it back on, including the offline branch and the catch block.
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    // The old list is cleared and the no-data flag reset before the request, so a
                    // stale list or empty message does not show while the new one loads.
                    Model.DefectsList?.Clear();
                    Model.IsNoDataFound = false;
                    // Default query: one page of up to 100000 rows, newest day first and, within a
                    // day, latest time first.
                    string query = "?maximumRows=100000&startPageIndex=1&sortBy=Convert.ToDateTime(Date).Date DESC, Convert.ToDateTime(Date).TimeOfDay DESC";
                    UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                    // The whole condition holds whenever FirstDate is set, so any chosen first
                    // date switches to the date-filtered query from GetPageQuery.
                    if (Model.FirstDate != DateTime.MinValue || Model.FirstDate != DateTime.MinValue && Model.SecondDate != DateTime.MinValue)
                    {
                        query = GetPageQuery();
                    }
                       
                    // Maps the status picker label to the comma-separated status codes sent to the
                    // server, for example "Open/Progress" becomes "1,3" and "All" becomes
                    // "1,2,3,4,6". Any label not listed, including null, also falls back to "1,3".
                    switch (Model.SelectedStatusType)
                    {
                        case "Open/Progress":
                            status = "1,3";
                            break; 
                            case "Open":
                            status = "1";
                            break;
                        case "Scheduled":
                            status = "2";
                            break;
                        case "In Progress":
                            status = "3";
                            break;
                        case "Repaired":
                            status = "4";
                            break;
                        case "Deferred":
                            status = "6";
                            break;
                        case "All":
                            status = "1,2,3,4,6";
                            break;
                        default:
                            status = "1,3";
                            break;
                    }

                    Model.Defects = await InspectionService.Instance.GetAllOpenDefects(Model.VehicleNumber, query, status);
                    // A null result set becomes an empty list, so CurrentDefectsList is never null
                    // after a successful fetch.
                    Model.CurrentDefectsList = Model.Defects.results ?? new List<Models.Defect>();
                    // Sorts by date descending and then groups by FormattedDate. LINQ grouping
                    // keeps the order in which keys first appear, so the newest day's group comes
                    // first and each group's items stay newest first.
                    var sorted = from AllDefectSorted in Model.Defects.results ?? new List<Models.Defect>()
                                 orderby AllDefectSorted.date descending
                                 group AllDefectSorted by AllDefectSorted.FormattedDate into AllDefectSortedGrouped
                                 select new Grouping(AllDefectSortedGrouped.Key, AllDefectSortedGrouped);
                    Model.GroupedDefectsList = new ObservableCollection<Grouping>(sorted);
                    Model.DeferReasons = await InspectionService.Instance.GetDeferredReasons();
                                    // With ten or fewer defects the list gets a bottom margin
                                    // equal to entryStackHeight. If Defects is null, the lifted
                                    // comparison is false and the margin is left as it was.
                                    if (Model.Defects?.count <= 10)
                                    Model.Listmargin = new Thickness(0, 0, 0, entryStackHeight);
                    PrepareAutomationIds();
                    // Empty state is shown when grouping produced no groups, which covers a null
                    // or empty result set.
                    Model.IsNoDataFound = Model.GroupedDefectsList == null || Model.GroupedDefectsList.Count == 0;
                    Model.ShowBusyIndicator = false;

                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }

                EnableMasterDetailPageGesture(true);
                Model.IsBodyVisible = true;
            }
            catch (Exception ex)
            {
                // On any failure the UI is put back into a usable state first: body visible,
                // spinner off, gesture on. The empty flag reflects whatever grouping was last
                // assigned. Only then is the error reported and an alert shown.
                Model.IsBodyVisible = true;
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                Model.IsNoDataFound = Model.GroupedDefectsList == null || Model.GroupedDefectsList.Count == 0;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(
                    ResourceFile.InternalError,
                    ResourceFile.AlertHeader,
                    ResourceFile.AlertOkText
                );
            }
        }

        public void PrepareAutomationIds()
        {
            if(Model.CurrentDefectsList != null)
            {
                foreach (Defect defect in Model.CurrentDefectsList)
                {
                    int automationIndex = Model.CurrentDefectsList.IndexOf(defect) + 1;
                }
            }            
        }

        /// <summary>
        /// Builds a case-insensitive contains predicate as text for the server. For fieldName
        /// "vehicleVin" and searchText "AB" it returns "(vehicleVin!= null AND
        /// vehicleVin.ToLower().Contains('AB'.ToLower()))".
        /// </summary>
        string createFullTextSearchFilter(string fieldName, string searchText)
        {
            return $"({fieldName}!= null AND {fieldName}.ToLower().Contains('{searchText}'.ToLower()))";
        }

        /// <summary>
        /// Builds an inclusive day-range predicate on the Date field, comparing only the date part.
        /// Both bounds are written as MM/dd/yy with the invariant culture, so the text does not
        /// depend on device locale and the year has two digits.
        /// </summary>
        string CreateDateRangeFilter(string fieldName, DateTime firstDate, DateTime secondDate)
        {
            return "Date != null AND Convert.ToDateTime(Date).Date >= Convert.ToDateTime(" + "'" + firstDate.ToString("MM/dd/yy", CultureInfo.InvariantCulture) + "')" +
                ".Date AND Convert.ToDateTime(Date).Date <= Convert.ToDateTime(" + "'" + secondDate.ToString("MM/dd/yy", CultureInfo.InvariantCulture) + "')" + ".Date";
        }
        /// <summary>
        /// Builds a not-empty predicate, for example "vehicleNumber!=''" for the vehicle-number
        /// field.
        /// </summary>
        string createFieldSearchFilter(string fieldName)
        {
            return $"{fieldName}!=''";
        }

        /// <summary>
        /// Composes the paged query text from ResourceFile.PageQuery, passing a sort clause first
        /// and a filter clause second.
        /// </summary>
        private string GetPageQuery()
        {
            string query, sortfield, filterString, rangeFilter;
            query = "date DESC";
            // With SelectedVinType set to the vehicle-number label, sortfield becomes
            // "vehicleNumber ASC" and the sort string becomes "vehicleNumber ASC, date DESC". An
            // unknown label leaves sortfield empty, giving ", date DESC".
            sortfield = _searchFields.ContainsKey(Model.SelectedVinType) ? _searchFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value + " ASC" : string.Empty;
            rangeFilter = _searchFields.ContainsKey("Date") ? _searchFields.LastOrDefault(f => f.Key == "Date").Value + " ASC" : string.Empty;
            var sortString = string.Format("{0}, {1}", sortfield, query);
            filterString = string.Empty;
            if (Model.FirstDate != DateTime.MinValue || Model.FirstDate != DateTime.MinValue && Model.SecondDate != DateTime.MinValue)
            {
                // With only a first date chosen, the range collapses to that single day. The
                // second date is written back into Model, so it stays set for later calls.
                if (Model.SecondDate == DateTime.MinValue)
                    Model.SecondDate = Model.FirstDate;
                filterString += CreateDateRangeFilter(_searchFields.ElementAt(2).Value, Model.FirstDate, Model.SecondDate);
            }
            else
            {
                if (_searchFields.ContainsKey(Model.SelectedVinType))
                    filterString = createFieldSearchFilter(_searchFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value);
            }
            if (Model.FirstDate != DateTime.MinValue || Model.FirstDate != DateTime.MinValue && Model.SecondDate != DateTime.MinValue)
            {
                // A date-filtered query is sorted by the "Date" expression rather than by the VIN
                // or vehicle-number sort string.
                query = string.Format(ResourceFile.PageQuery, rangeFilter, filterString);
            }
            else
            {
                query = string.Format(ResourceFile.PageQuery, sortString, filterString);
            }
            return query;
        }

        /// <summary>
        /// Defer Defect
        /// </summary>
        /// <param name="deferredReason"></param>
        public async void DeferDefect(int defectId, string deferredReason)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    // Focus leaves the reason editor before the busy indicator appears and the
                    // request is sent.
                    Model?.CustomEditor?.Unfocus();
                    Model.ShowBusyIndicator = true;
                    var updatedBy = string.Empty;
                    UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                    // The deferral is stamped with "FirstName LastName" only when a first name is
                    // stored; otherwise updatedBy is sent as an empty string.
                    if (!string.IsNullOrEmpty(userInfo.FirstName))
                    {
                        updatedBy = userDatabaseMethods.GetUserInfo().FirstName + " " + userDatabaseMethods.GetUserInfo().LastName;
                    }

                    var isUpdateSuccessfull = await InspectionService.Instance.DeferDefect(defectId, deferredReason, "Deferred", updatedBy);
                    if (isUpdateSuccessfull)
                    {
                       
                            // On success the pop-up closes, then the list is reloaded with the
                            // current status filter, so the deferred defect moves or drops out
                            // before the toast appears. GetAllDefects controls the busy indicator
                            // from here on.
                            closeDeferDefectPopUp();
                            await GetAllDefects();
                            // The toast is skipped when no Application instance exists.
                            if (Xamarin.Forms.Application.Current != null)
                                DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.DefectUpdateSuccess);
                    }
                    else
                    {

                            // On failure the pop-up still closes, which also clears the busy
                            // indicator, before the failure alert.
                            closeDeferDefectPopUp();
                            dialog.Alert(ResourceFile.ShareDefectUpdateFailureMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(
                    ResourceFile.InternalError,
                    ResourceFile.AlertHeader,
                    ResourceFile.AlertOkText
                );
            }
        }

        /// <summary>
        /// Looks up schedule-service details for the current vehicle number and, when vehicle info
        /// comes back, records two analytics events and opens the unit screen with the first
        /// vehicle entry.
        /// </summary>
        private async Task TakeToScheduleService()
        {
            try
            {
                Model.ShowBusyIndicator = true;

                string vehicleNumer = Model.VehicleNumber;
                UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                // Only the user id, transaction id and vehicle number are supplied; the two middle
                // arguments are passed as empty strings.
                var unitInfo = await unitDetailsService.GetScheduleService(userInfo.userId,
                                                                userInfo.transactionId,
                                                                "", "", vehicleNumer);

                // A null vehicleinfo is treated as a failure and shows the internal-error alert
                // instead of navigating.
                if (unitInfo.vehicleinfo != null)
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Fleet", "Fleet_Vehicle", "Vehicle_Action_SchedulService_FromDefects", 1);
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Schedule Service", "Service_Initiate", "Service_Initiate_FromDefectList", 1);
                    await NavigationService.Navigate<UnitViewModel, UnitModel>(new UnitModel { VehicleInformation = unitInfo.vehicleinfo.FirstOrDefault() });
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    ViewModelLocator.Locator.ExceptionHandler.ShowAlert(
                        ResourceFile.InternalError,
                        ResourceFile.AlertHeader,
                        ResourceFile.AlertOkText
                    );
                }

                // The spinner is cleared after the navigate call returns as well, so it does not
                // stay on when the user comes back to this screen.
                Model.ShowBusyIndicator = false;
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(
                    ResourceFile.InternalError,
                    ResourceFile.AlertHeader,
                    ResourceFile.AlertOkText
                );
            }
        }

        /// <summary>
        /// Hides the defer defect pop-up.
        /// </summary>
        private void closeDeferDefectPopUp()
        {
            Model.ShowBusyIndicator = false;
            Model.IsDeferDefectPopUpVisible = false;
        }
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
        }

        #endregion

        #region LayoutSharing

        public double LayoutHeight
        {
            // Screen height minus 80; for an 800-unit-tall screen this is 720, and
            // LayoutHeightRequest below is 600.
            get => BaseContentPage.screenHeight - 80;
        }

        public double LayoutWidth
        {
            // Screen width minus 12; for a 400-unit-wide screen this is 388.
            get => BaseContentPage.screenWidth - 12;
        }

        public double LayoutWidthRequest
        {
            get => LayoutWidth;
        }

        public double LayoutHeightRequest
        {
            get => LayoutHeight - 120;
        }

        #endregion
        /// <summary>
        /// Model must be assigned first because every later step, including GetAllDefects, reads
        /// and writes it.
        /// </summary>
        public override void Prepare(eDVIRDefectsModel parameter)
        {
            Model = parameter;
            DefectListTapped = false;
            // The vehicle-number label is the default, so GetPageQuery finds it in _searchFields
            // and sorts by vehicleNumber.
            Model.SelectedVinType = ResourceFile.VehicleNumberText;
            Model.SelectedDateType = ResourceFile.DateText;
            Model.SelectedTotalType = ResourceFile.TotalText;
            Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
            Model.DefaultIndex = 0;
            Model.ListIssue = new List<string>
            {
                "Defect"
            };
            // These labels must match the switch cases in GetAllDefects exactly; any other text
            // falls to the "1,3" default.
            Model.ListStatus = new List<string>
            {
                "Open/Progress","Open","Scheduled","In Progress","Repaired","Deferred","All"
            };
            Model.ListDate = new List<string>
            {
                "Date"
            };

            // The load is started without awaiting, so Prepare returns while the fetch is still
            // running; GetAllDefects handles its own errors and busy state.
            GetAllDefects();
        }
    }
}
