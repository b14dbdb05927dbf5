/*
 * Loads the signed-in driver's fuel receipt history from a GraphQL service, filters it by vehicle
 * text or date range, and lets the user view or email a single receipt. GetHistory builds the
 * request, using GetPageQuery when a search of three or more characters or a first date is set,
 * and stores the response in Model.Receipts. Results pass through CurrentReceiptHistoryList as a
 * staging buffer, are labelled by GetReceiptHistoryListBasedonType, and are appended to
 * ReceiptHistoryList before PrepareAutomationIds numbers them. GetReceiptDataInBackground follows
 * the `next` cursor from the last response to append later pages, so it only has work after a
 * GetHistory call has filled Model.Receipts. The image and email commands toggle popup flags on
 * the same Model.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using ZenleFen.APIHelper;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.Utils.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class FuelReceiptHistoryViewModel : BaseViewModel<FuelReceiptHistoryModel>
    {
        /// <summary>
        /// Kept so DeleteCall can close this view model when no image overlay is open.
        /// </summary>
        public IMvxNavigationService NavigationService;
        Xamarin.Forms.INavigation navigation;
        public IDialog dialog;
        public IUserDatabaseMethods userDatabaseMethods;
        public IManageUserService manageUserService;
        private IFuelDetailsService _fuelDetailsService = null;
        /// <summary>
        /// Set to true when GetHistory or GetAFuelReceipt starts a request, and by the background
        /// pager when it fails.
        /// </summary>
        public bool IsExecutionCancelled = false;
        /// <summary>
        /// Never read or written by the code here.
        /// </summary>
        bool isNavigated = false;
        public bool IsCancelledBackgroundTread = false;
        string PreviousSearchText = string.Empty;
        /// <summary>
        /// One-shot guard: when true, the next search unfocus event only resets it instead of
        /// running a search. OnAppearing clears it as well.
        /// </summary>
        public bool FuelReceiptHistoryTapped = false;
        /// <summary>
        /// Bottom margin given to the receipt list whenever a loaded page holds ten receipts or
        /// fewer.
        /// </summary>
        public double entryStackHeight = 0;
        /// <summary>
        /// Maps the vehicle picker labels and "Date" to the names used inside the query text.
        /// GetPageQuery's OR search uses every entry except the last one enumerated, which is the
        /// two vehicle fields given this insertion order. The "Date" value is an expression rather
        /// than a bare field, and it becomes the date sort key.
        /// </summary>
        Dictionary<string, string> _searchFields = new Dictionary<string, string>()
        {
            {ResourceFile.VINText,"vehicleVin"},
              {ResourceFile.VehicleNumberText,"vehicleNumber"},
            {"Date","Convert.ToDateTime(Date).Date "}
        };
        /// <summary>
        /// Seeds the Model with picker defaults, the grey search icon and the normal editor border.
        /// It then starts GetHistory at once; because that method is async void, construction
        /// returns before the first load finishes.
        /// </summary>
        public FuelReceiptHistoryViewModel(IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IManageUserService manageUserService, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider,
         IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.manageUserService = manageUserService;
            this._fuelDetailsService = fuelDetailsService;
            NavigationService = navigationService;
            Model = new FuelReceiptHistoryModel();
            // Defaults to sorting and labelling by vehicle number rather than VIN, which affects
            // both the Vehicle column and the sort field in GetPageQuery.
            Model.SelectedVinType = ResourceFile.VehicleNumberText;
            Model.SelectedDateType = ResourceFile.DateText;
            Model.SelectedTotalType = ResourceFile.TotalText;
            Model.SearchImage = "searchgray.png";
            Model.SearchEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
            Model.DefaultIndex = 0;
            Model.ListVinType = new List<string>() { ResourceFile.VehicleNumberText, ResourceFile.VINText };
            Model.ListTotal = new List<string>() { "Total" };
            Model.ListDate = new List<string>() { "Date" };
            GetHistory();
        }
        /// <summary>
        /// Each command is created on first access and cached, so bindings always get the same
        /// instance.
        /// </summary>
        private IMvxCommand deleteCommand;
        public IMvxCommand DeleteCommand
        {
            get
            {
                deleteCommand = deleteCommand ?? new MvxCommand(DeleteCall);
                return deleteCommand;
            }
        }
        private IMvxCommand shareReceiptCommand;
        public IMvxCommand ShareReceiptCommand
        {
            get
            {
                shareReceiptCommand = shareReceiptCommand ?? new MvxCommand(ShareReceipt);
                return shareReceiptCommand;
            }
        }
        private IMvxCommand viewImageCommand;
        public IMvxCommand ViewImageCommand
        {
            get
            {
                // The receipt id bound as the command parameter is passed to ViewImage, which
                // fetches the image for that receipt.
                viewImageCommand = viewImageCommand ?? new MvxCommand<int>(ViewImage);
                return viewImageCommand;
            }
        }
        private IMvxCommand closeCommand;
        public IMvxCommand CloseImageCommand
        {
            get
            {
                closeCommand = closeCommand ?? new MvxCommand(CloseImage);
                return closeCommand;
            }
        }

        private IMvxCommand shareEmailCommand;

        public IMvxCommand ShareEmailCommand
        {
            get
            {
                shareEmailCommand = shareEmailCommand ?? new MvxCommand(ShareEmail);
                return shareEmailCommand;
            }
        }
        private IMvxCommand closeEmailPopUp;
        public IMvxCommand CloseEmailPopUp
        {
            get
            {
                closeEmailPopUp = closeEmailPopUp ?? new MvxCommand(CloseEmailPopup);
                return closeEmailPopUp;
            }
        }
        /// <summary>
        /// Hides the email popup and resets its validation state, meaning the normal border and no
        /// error text, so the next opening starts clean.
        /// </summary>
        private void CloseEmailPopup()
        {
            Model.ShowEnterEmailPopUp = false;
            Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
            Model.IsEmailVisible = false;
        }
        /// <summary>
        /// Sends the current receipt to the typed addresses. The busy indicator is shown before
        /// validation, so every branch below must turn it off: the invalid branch does it directly,
        /// and both server outcomes do it through closeShareReceiptPopUp. Offline or failing calls
        /// show an alert instead.
        /// </summary>
        public async void ShareEmail()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    // Removes focus from the editor before reading EmailText, so a keyboard still
                    // open over the popup is closed.
                    Model.CustomEditor?.Unfocus();
                    Model.ShowBusyIndicator = true;
                    if (ShareEmailsValidation() == true)
                    {
                        Model.EditorBorderColor = Color.FromHex(AppGlobalVariables.custompickerBorderColor);
                        Model.IsEmailVisible = false;
                        // A missing CurrentReceipt gives a null id, and ToString on that null id
                        // substitutes an empty string into the query.
                        int? receiptId = Model.CurrentReceipt?.receiptID;
                        string emailIds = (!String.IsNullOrEmpty(Model.EmailText)) ? Model.EmailText : string.Empty;
                        // Fills the {0} and {1} placeholders of the share query with the receipt
                        // id and the raw comma-separated address list.
                        string shareQueryData = ResourceFile.ShareFuelReceiptQuery.Replace("{0}", receiptId.ToString());
                        shareQueryData = shareQueryData.Replace("{1}", emailIds);
                        string requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, shareQueryData);
                        SubmitEmailId isSharedReceipt = await _fuelDetailsService.ShareFuelReceipt(requestData);
                        // Success is judged only by whether shareFuelReceipt comes back as a
                        // non-empty string. On both outcomes the popup closes and the typed
                        // addresses are cleared.
                        if (!string.IsNullOrEmpty(isSharedReceipt.data?.shareFuelReceipt))
                        {
                            closeShareReceiptPopUp();
                            // The confirmation text echoes the trimmed addresses back in place of
                            // {0}. It must run before EmailText is cleared on the next line.
                            dialog.Alert(ResourceFile.ShareFuelReceiptConfirmationMessage.Replace("{0}", Model.EmailText?.Trim()), ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            Model.EmailText = string.Empty;
                        }
                        else
                        {
                            closeShareReceiptPopUp();
                            dialog.Alert(ResourceFile.ShareReceiptFailureMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                            Model.EmailText = string.Empty;
                        }
                    }
                    else
                    {
                        Model.ShowBusyIndicator = false;
                        // On invalid input the popup stays open, its border turns to the error
                        // colour and the error message is shown.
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
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }

        }
        private void closeShareReceiptPopUp()
        {
            Model.ShowEnterEmailPopUp = false;
            Model.ShowBusyIndicator = false;
        }
        public void CloseImage()
        {
            Model.ShowImage = false;
            Model.CurrentReceiptImage = null;
        }
        /// <summary>
        /// Opens the email popup with an empty address field each time.
        /// </summary>
        public void ShareReceipt()
        {
            Model.EmailText = string.Empty;
            Model.ShowEnterEmailPopUp = true;
        }
        public bool ShareEmailsValidation()
        {
            if (!String.IsNullOrEmpty(Model.EmailText))
            {
                string[] EmailIds = Model.EmailText.Split(',');
                foreach (string EmailId in EmailIds)
                {
                    // The local part must start with a letter or underscore and may then hold
                    // letters, digits, underscores, hyphens and dots. The domain is either dotted
                    // labels ending in a label of two or more letters, or a bracketed IPv4
                    // address.
                    if (!Regex.IsMatch(EmailId.Trim(), @"^([a-zA-Z_])([a-zA-Z0-9_\-\.]*)@(\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\.){3}|((([a-zA-Z0-9\-]+)\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\])$"))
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
        /// Shows the receipt image and caches it in CurrentReceiptImage, so reopening the same
        /// image skips the network. CloseImage and DeleteCall clear the cache.
        /// </summary>
        private async void ViewImage(int receiptid)
        {
            if (Model.CurrentReceiptImage == null)
            {
                string imageData = await GetAFuelReceipt(Convert.ToString(receiptid));
                // GetAFuelReceipt turns the page gesture off and only turns it back on when it
                // fails, so it has to be re-enabled here after a successful fetch.
                EnableMasterDetailPageGesture(true);
                if (!string.IsNullOrEmpty(imageData))
                {
                    var array = Convert.FromBase64String(imageData);

                    // The factory makes a new MemoryStream over the decoded bytes on every call,
                    // so the image source can be read again without reusing a stream that was
                    // already consumed.
                    Model.CurrentReceiptImage = ImageSource.FromStream(() => new System.IO.MemoryStream(array));
                    imageData = string.Empty;
                    Model.ShowImage = true;

                }
            }
            else
                Model.ShowImage = true;
        }
        [ExcludeFromCodeCoverage]
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Acts as the back action: it first dismisses an open image overlay, and only closes the
        /// whole view model when no overlay is showing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void DeleteCall()
        {
            if (Model.ShowImage)
            {

                Model.ShowImage = false;
                Model.CurrentReceiptImage = null;
            }
            else
            {
                this.NavigationService.Close(this);
            }
        }
        /// <summary>
        /// Search Entry Changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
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
        /// Search Un-Focussed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [ExcludeFromCodeCoverage]
        public void SearchEntry_Unfocused(object sender, FocusEventArgs e)
        {
            try
            {
                if (!FuelReceiptHistoryTapped)
                {
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                    {
                        GetHistory();
                        Model.ShowLeftColumn = false;
                    }
                    else if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length > 0)
                    {
                        Model.ShowLeftColumn = false;
                        dialog.Alert(ResourceFile.MoreInformationAlertMessage, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                    }
                    else if (!(string.IsNullOrEmpty(PreviousSearchText)) && Model.SearchVehicleText.Trim().Length == 0)
                    {
                        Model.ShowLeftColumn = true;
                        GetHistory();
                        // Forgetting the previous search means a second unfocus with an empty box
                        // does not reload again, unless the list is empty.
                        PreviousSearchText = string.Empty;
                    }
                    else if (Model.ReceiptHistoryList != null && Model.ReceiptHistoryList.Count == 0)
                    {
                        GetHistory();
                        Model.ShowLeftColumn = true;
                    }
                }
                else
                {
                    FuelReceiptHistoryTapped = false;
                }
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Clears the list and reloads the first page from the server. It disables the page gesture
        /// and hides the body while the request runs, and restores both on success, on the offline
        /// path and in the catch.
        /// </summary>
        public async void GetHistory()
        {
            try
            {
                Model.IsBodyVisible = false;

                ViewModelLocator.AnalyticsService.TrackEventInformation("FuelReceipts", "FuelReceipts_History_Filtered", "FuelReceipts_Filtered_Vehicle", 1);
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    // Marks both public flags as cancelled before the new request starts.
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.ReceiptHistoryList?.Clear();
                    Model.IsNoDataFound = false;
                    Model.ShowBusyIndicator = true;
                    string query = string.Empty;
                    UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                    // Identifies the driver by the stored user Guid with dashes removed and
                    // uppercased. When there is no stored Guid it uses the device MAC address
                    // without dashes instead, so a Guid starting "1a2b-" becomes "1A2B".
                    var id = userInfo?.Guid?.Replace("-", string.Empty).ToUpper() ?? GetMacAddress().Replace("-", string.Empty);
                    // With no qualifying search and no first date, the query stays empty and the
                    // request goes out without a filter clause.
                    if (Model.SearchVehicleText != null && Model.SearchVehicleText.Trim().Length >= 3)
                    {

                        // Remembered so that clearing the box later can tell that a filter was
                        // applied and needs undoing.
                        PreviousSearchText = Model.SearchVehicleText;
                        query = GetPageQuery();
                    }
                    // In effect this is true whenever a first date is chosen; a second date on its
                    // own does not add a date filter.
                    if (Model.FirstDate != DateTime.MinValue || Model.FirstDate != DateTime.MinValue && Model.SecondDate != DateTime.MinValue)
                    {
                        query = GetPageQuery();
                    }
                    string requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.FuelReceiptQuery.Replace("{0}", id), query);
                    GraphqlResponse response = await _fuelDetailsService.GetReceiptHistory(requestData);
                    Model.Receipts = response.data?.driver?.fuelReceipts;

                    if (Model.Receipts?.results != null && Model.Receipts.count > 0)
                    {
                        // Results are staged in CurrentReceiptHistoryList, which
                        // GetReceiptHistoryListBasedonType empties again after copying them out.
                        var results = Model.Receipts?.results;
                        Model.CurrentReceiptHistoryList = new ObservableCollection<Result>(results);
                        GetReceiptHistoryList(Model.SelectedVinType, Model.SelectedDateType);
                        PrepareAutomationIds();
                        Model.IsNoDataFound = Model.ReceiptHistoryList == null || Model.ReceiptHistoryList.Count == 0;
                        // A null list compares as false, so the margin is only set when the list
                        // exists and holds ten receipts or fewer.
                        if (Model.ReceiptHistoryList?.Count <= 10)
                            Model.Listmargin = new Thickness(0, 0, 0, entryStackHeight);
                    }
                    else
                    {
                        Model.IsNoDataFound = true;
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                Model.IsBodyVisible = true;
            }
            catch (Exception ex)
            {
                Model.IsBodyVisible = true;
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                Model.IsNoDataFound = Model.ReceiptHistoryList == null || Model.ReceiptHistoryList.Count == 0;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Fetches the next page using the `next` cursor from the previous response as the query,
        /// then appends it to the visible list. It does nothing when there is no cursor. Errors are
        /// swallowed here and not reported, unlike in GetHistory.
        /// </summary>
        public async Task GetReceiptDataInBackground()
        {
            try
            {
                if (!string.IsNullOrEmpty(Convert.ToString(Model.Receipts?.next)))
                {
                    UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                    var id = userInfo?.Guid?.Replace("-", string.Empty).ToUpper() ?? GetMacAddress().Replace("-", string.Empty);
                    string requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.FuelReceipts, ResourceFile.FuelReceiptQuery.Replace("{0}", id), Model.Receipts?.next);
                    GraphqlResponse response = await _fuelDetailsService.GetReceiptHistory(requestData);
                    // The previous response is overwritten, so the cursor for the following call
                    // comes from this page.
                    Model.Receipts = response.data?.driver?.fuelReceipts;
                    // Stops before touching the list when the response has no receipt block, or
                    // when CheckEnvironment returns true.
                    if (Model.Receipts is null || userDatabaseMethods.CheckEnvironment())
                    {
                        return;
                    }
                    Model.CurrentReceiptHistoryList.Clear();
                    // Unlike GetHistory, this check uses the count reported by the server rather
                    // than the size of the visible list.
                    if (Model.Receipts.count <= 10)
                        Model.Listmargin = new Thickness(0, 0, 0, entryStackHeight);
                    if (Model.Receipts.count > 0)
                    {
                        var receipts = Model.Receipts.results;
                        if (receipts != null)
                        {
                            Model.CurrentReceiptHistoryList = new ObservableCollection<Result>(receipts);
                            GetReceiptHistoryList(Model.SelectedVinType, Model.SelectedDateType);
                            PrepareAutomationIds();
                            Model.IsNoDataFound = Model.ReceiptHistoryList == null || Model.ReceiptHistoryList.Count == 0;
                            Model.ShowBusyIndicator = false;
                        }
                    }
                    else
                    {
                        Model.IsNoDataFound = Model.ReceiptHistoryList == null || Model.ReceiptHistoryList.Count == 0;
                        Model.ShowBusyIndicator = false;
                    }
                }
            }
            catch (Exception)
            {
                Model.IsNoDataFound = Model.ReceiptHistoryList == null || Model.ReceiptHistoryList.Count == 0;
                Model.ShowBusyIndicator = false;
                IsExecutionCancelled = true;
            }
        }
        /// <summary>
        /// Labels the staged receipts and merges them into ReceiptHistoryList. It adds them one by
        /// one when the list already holds items, so pages append, and replaces the collection when
        /// the list is null or empty.
        /// </summary>
        void GetReceiptHistoryList(string selectedVinType, string selectedDateType)
        {
            List<Result> custommenucheck = GetReceiptHistoryListBasedonType(selectedVinType, selectedDateType);
            if (custommenucheck != null && custommenucheck.Count > 0)
            {
                if (Model.ReceiptHistoryList != null && Model.ReceiptHistoryList.Count > 0)
                {
                    foreach (var res in custommenucheck)
                        Model.ReceiptHistoryList.Add(res);
                }
                else
                    Model.ReceiptHistoryList = new ObservableCollection<Result>(custommenucheck);
            }
            Model.IsNoDataFound = Model.ReceiptList == null || Model.ReceiptList.Count == 0;
        }
        /// <summary>
        /// Sets each staged receipt's Vehicle text and returns them in order. newReceipt and
        /// receipt are the same object, so the fetched item itself is changed.
        /// </summary>
        private List<Result> GetReceiptHistoryListBasedonType(string selectedVehicleType, string selectedLocationType)
        {
            List<Result> receiptHistoryList = new List<Result>();
            if (Model.CurrentReceiptHistoryList != null && Model.CurrentReceiptHistoryList.Count > 0)
            {
                for (int i = 0; i < Model.CurrentReceiptHistoryList.Count; i++)
                {
                    var receipt = Model.CurrentReceiptHistoryList[i];

                    var newReceipt = Model.CurrentReceiptHistoryList[i];
                    // With an active search, Vehicle shows whichever field holds the search text,
                    // ignoring case, and the vehicle number wins when both match. For example,
                    // searching "abc" with vehicleNumber "XABC1" gives "XABC1". If neither
                    // matches, Vehicle keeps its earlier value.
                    if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
                    {
                        if (receipt.vehicleNumber != null && receipt.vehicleNumber.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            newReceipt.Vehicle = receipt.vehicleNumber;
                        }
                        else if (receipt.vehicleVIN != null && receipt.vehicleVIN.ToLower().Contains(Model.SearchVehicleText.Trim().ToLower()))
                        {
                            newReceipt.Vehicle = receipt.vehicleVIN;
                        }
                    }
                    else
                    {
                        // Without a search, Vehicle follows the picker: the vehicle number or the
                        // VIN.
                        if (selectedVehicleType == ResourceFile.VehicleNumberText)
                        {
                            newReceipt.Vehicle = receipt.vehicleNumber;
                        }

                        else if (selectedVehicleType == ResourceFile.VINText)
                        {
                            newReceipt.Vehicle = receipt.vehicleVIN;
                        }
                    }
                    receiptHistoryList.Add(newReceipt);
                }
                // Empties the staging buffer so the same receipts are not merged twice on the next
                // page.
                Model.CurrentReceiptHistoryList?.Clear();
            }
            return receiptHistoryList;
        }

        /// <summary>
        /// Numbers every item in the full list from 1 by its position and builds UI automation ids
        /// from that number. Id is set to the 0-based index, so the third receipt gets suffix 3 and
        /// Id 2. The whole list is renumbered after each page is appended.
        /// </summary>
        public void PrepareAutomationIds()
        {
            if (Model.ReceiptHistoryList != null)
            {
                foreach (Result results in Model.ReceiptHistoryList)
                {
                    int incrementCount = Model.ReceiptHistoryList.IndexOf(results) + 1;
                    results.VehicleAutomationId = $"{ResourceFile.AutomationVechicle}{incrementCount}";
                    results.DateAutomationId = $"{ResourceFile.AutomationDate}{incrementCount}";
                    results.StateAutomationId = $"{ResourceFile.AutomationState}{incrementCount}";
                    results.PricePerGallonAutomationId = $"{ResourceFile.AutomationPricePerGallon}{incrementCount}";
                    results.TotalCostAutomationId = $"{ResourceFile.AutomationTotal}{incrementCount}";
                    results.GallonAutomationId = $"{ResourceFile.AutomationGallon}{incrementCount}";
                    results.VerticaldotsAutomationId = $"{ResourceFile.AutomationVerticaldots}{incrementCount}";
                    results.Id = incrementCount - 1;
                }
            }
        }
        /// <summary>
        /// Reads the MAC address through the platform IAppVersionProvider registered with
        /// DependencyService, and returns it uppercased.
        /// </summary>
        public string GetMacAddress()
        {
            IAppVersionProvider all = DependencyService.Get<IAppVersionProvider>();
            string tmpString = all.MacAddress.ToUpper();
            return (!String.IsNullOrEmpty(tmpString)) ? tmpString : string.Empty;
        }
        /// <summary>
        /// Fetches one receipt by id and returns its image field, which ViewImage decodes as
        /// base64. It returns null when offline or on any exception. On success it leaves the page
        /// gesture disabled for the caller to restore.
        /// </summary>
        public async Task<string> GetAFuelReceipt(string receiptid)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.ShowBusyIndicator = true;
                    string requestData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default, ResourceFile.ReceiptQuery_OneReceipt.Replace("{0}", receiptid));
                    GraphqlResponse response = await _fuelDetailsService.GetFuelReceipt(requestData);
                    string imageData = response.data.fuelReceipt.image;
                    Model.ShowBusyIndicator = false;
                    return imageData;
                }
                Model.ShowBusyIndicator = false;
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                return null;
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                return null;
            }
        }
        /// <summary>
        /// Builds a case-insensitive contains test as query text. It first strips single quotes,
        /// double quotes and backslashes from the search text, since the text is placed inside
        /// single quotes. For example, field "vehicleNumber" and text "AB'12" give
        /// "(vehicleNumber!= null AND vehicleNumber.ToLower().Contains('AB12'.ToLower()))".
        /// </summary>
        private string createFullTextSearchFilter(string fieldName, string searchText)
        {
            searchText = searchText.Replace("'", string.Empty).Replace("\"", string.Empty).Replace("\\", string.Empty);
            return "(" + fieldName + "!= null AND " + fieldName + ".ToLower().Contains(" + "'" + searchText + "'" + "." + "ToLower()" + "))";
        }
        /// <summary>
        /// Builds an inclusive range test on the date part of Date. Both bounds are written as
        /// two-digit month/day/year in the invariant culture, so the text does not depend on the
        /// device's locale.
        /// </summary>
        private string CreateDateRangeFilter(string fieldName, DateTime firstDate, DateTime secondDate)
        {
            return ($"Date != null AND Convert.ToDateTime(Date).Date >= Convert.ToDateTime('{firstDate.ToString("MM/dd/yy", CultureInfo.InvariantCulture)}').Date AND Convert.ToDateTime(Date).Date <= Convert.ToDateTime('{secondDate.ToString("MM/dd/yy", CultureInfo.InvariantCulture)}').Date");
        }

        private string createFieldSearchFilter(string fieldName)
        {
            return (fieldName + "!=''");
        }
        /// <summary>
        /// Assembles the sort and filter text that fills the two placeholders of the page query.
        /// The default sort is the selected vehicle field ascending, then date descending, for
        /// example "vehicleNumber ASC, date DESC". If the picker value is not a key, the sort field
        /// is empty and the text starts with ", date DESC".
        /// </summary>
        private string GetPageQuery()
        {
            string query;
            query = ("date" + " DESC");
            var sortField = _searchFields.ContainsKey(Model.SelectedVinType) ?
                _searchFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value + " ASC" :
                string.Empty;
            var dateField = _searchFields.ContainsKey("Date") ?
                _searchFields.LastOrDefault(f => f.Key == "Date").Value + " ASC" :
                string.Empty;
            var sortQuery = $"{sortField}, {query}";
            var whereClause = string.Empty;
            if (!string.IsNullOrEmpty(Model.SearchVehicleText) && Model.SearchVehicleText.Trim().Length >= 3)
            {
                // Joins one contains test per vehicle field with OR. The first operand is a single
                // space, so the clause reads " (vehicleVin...) OR (vehicleNumber...)".
                for (int index = 0; index < _searchFields.Count - 1; index++)
                {
                    string operand = index > 0 ? " OR " : " ";
                    whereClause +=
                        operand +
                        createFullTextSearchFilter(_searchFields.ElementAt(index).Value, Model.SearchVehicleText.Trim());
                }
            }
            else if (Model.FirstDate != DateTime.MinValue && Model.SecondDate != DateTime.MinValue || Model.FirstDate != DateTime.MinValue)
            {
                // A single chosen date becomes a one-day range. This also writes back to
                // Model.SecondDate, so the range persists for later loads.
                if (Model.SecondDate == DateTime.MinValue)
                    Model.SecondDate = Model.FirstDate;
                whereClause += CreateDateRangeFilter(_searchFields.ElementAt(2).Value, Model.FirstDate, Model.SecondDate);
            }
            else if (_searchFields.ContainsKey(Model.SelectedVinType))
                whereClause = createFieldSearchFilter(_searchFields.FirstOrDefault(f => f.Key == Model.SelectedVinType).Value);
            // Whenever a first date is set, the sort switches to the Date expression ascending on
            // its own. This holds even when the filter came from the search text branch above.
            if (Model.FirstDate != DateTime.MinValue && Model.SecondDate != DateTime.MinValue || Model.FirstDate != DateTime.MinValue)
            {
                query = string.Format(ResourceFile.PageQuery, dateField, whereClause);
            }
            else
            {
                query = String.Format(ResourceFile.PageQuery, sortQuery, whereClause);
            }
            return query;

        }
        /// <summary>
        /// Clears the unfocus-skip guard each time the page appears, so a stale flag does not
        /// swallow the first search.
        /// </summary>
        public override Task OnAppearing()
        {
            FuelReceiptHistoryTapped = false;
            return base.OnAppearing();
        }
        public override void Prepare(FuelReceiptHistoryModel parameter)
        {
        }
        /// <summary>
        /// Sizes derived from the shared screen dimensions. LayoutHeightRequest ends up 200 below
        /// the screen height, so a screen height of 800 gives 600.
        /// </summary>
        public double LayoutHeight => BaseContentPage.screenHeight - 80;
        public double LayoutWidth => BaseContentPage.screenWidth - 12;
        /// <summary>
        /// Layout Request Width
        /// </summary>
        public double LayoutWidthRequest => LayoutWidth;
        /// <summary>
        /// Layout Request Height
        /// </summary>
        public double LayoutHeightRequest => LayoutHeight - 120;

    }
}
