/*
 * Drives a page that lists who a vehicle group is shared with and lets the user share it, re-share
 * it or end a share. Prepare takes the ViewGroupHistoryModel, and every other member reads and
 * writes that model, so Prepare must run first. GetGroupList loads the history from the unit
 * details service, keeps only active entries and tags each row for UI automation. The share popup
 * is gated by ShareGroupButtonColor: role and email handlers recolour it, and ShareVehicleGroup
 * proceeds only when it holds the ready colour. EndShare, ShareVehicleGroup and ResendHistory call
 * GetGroupList again after a successful server call so the list is refreshed.
 */
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// View model for the group history page, bound to a ViewGroupHistoryModel that holds the list,
    /// popup state and busy flags.
    /// </summary>
    public class ViewGroupHistoryViewModel : BaseViewModel<ViewGroupHistoryModel>
    {
        #region Variables

        /// <summary>
        /// Flag that GetGroupList sets to true whenever it starts a connected load.
        /// </summary>
        public bool IsExecutionCancelled;
        /// <summary>
        /// Set to true alongside IsExecutionCancelled when a connected list load begins.
        /// </summary>
        public bool IsCancelledBackgroundTread;
        /// <summary>
        /// Dialog service used for confirmations and error alerts; its Alert calls return awaitable
        /// results for the confirmation prompts.
        /// </summary>
        public IDialog dialog;

        INavigation navigation;
        IUnitDetailsService unitDetailsService;
        public IMvxNavigationService NavigationService;
        IManageUserService manageUserService;
        #endregion

        #region Private Variables

        /// <summary>
        /// Backing fields for the lazily created commands below; each is built on first access and
        /// then reused.
        /// </summary>
        private IMvxCommand deleteCommand;
        private IMvxCommand showsharegroupcommand;
        private IMvxCommand managerselectCommand;
        private IMvxCommand driverselectCommand;
        private IMvxCommand otherselectCommand;
        private IMvxCommand sharegroupCommand;
        private IMvxCommand cancelsharegroupCommand;
        private IMvxCommand okayCommand;
        /// <summary>
        /// Border colour for the name entry, seeded from the "WhiteBordercolor" application
        /// resource in the constructor.
        /// </summary>
        private string nameEntryBordercolor;
        IUserDatabaseMethods userDatabaseMethods;
        #endregion

        #region Public Variables

        /// <summary>
        /// Gets the delete command.
        /// </summary>
        /// <value>The delete command.</value>
        public IMvxCommand DeleteCommand
        {
            // Closes the share popup if it is open, otherwise closes the page (see DeleteCall).
            get { return deleteCommand = deleteCommand ?? new MvxCommand(DeleteCall); }
        }

        /// <summary>
        /// Gets the show share group command.
        /// </summary>
        /// <value>The show share group command.</value>
        public IMvxCommand ShowShareGroupCommand
        {
            // Opens the share popup and resets its email and button colour.
            get { return showsharegroupcommand = showsharegroupcommand ?? new MvxCommand(ShowShareGroupView); }
        }

        /// <summary>
        /// Gets the manager select command.
        /// </summary>
        /// <value>The manager select command.</value>
        public IMvxCommand ManagerSelectCommand
        {
            // Selects the fleet manager role and re-evaluates whether sharing is allowed.
            get { return managerselectCommand = managerselectCommand ?? new MvxCommand(ManagerSelectClicked); }
        }

        /// <summary>
        /// Gets the driver select command.
        /// </summary>
        /// <value>The driver select command.</value>
        public IMvxCommand DriverSelectCommand
        {
            get { return driverselectCommand = driverselectCommand ?? new MvxCommand(DriverSelectClicked); }
        }

        /// <summary>
        /// Gets the other select command.
        /// </summary>
        /// <value>The other select command.</value>
        public IMvxCommand OtherSelectCommand
        {
            get { return otherselectCommand = otherselectCommand ?? new MvxCommand(OtherSelectClicked); }
        }

        /// <summary>
        /// Gets the share command.
        /// </summary>
        /// <value>The share command.</value>
        public IMvxCommand ShareGroupCommand
        {
            // The share button and the Okay button both run ShareVehicleGroup, so either one
            // submits the share.
            get { return sharegroupCommand = sharegroupCommand ?? new MvxCommand(ShareVehicleGroup); }
        }

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        /// <value>The cancel command.</value>
        public IMvxCommand CancelShareGroupCommand
        {
            // Hides the share popup and clears the chosen role, selection index and email.
            get { return cancelsharegroupCommand = cancelsharegroupCommand ?? new MvxCommand(CancelShareGroupPopup); }
        }

        /// <summary>
        /// Gets the ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public IMvxCommand OkayCommand
        {
            get { return okayCommand = okayCommand ?? new MvxCommand(ShareVehicleGroup); }
        }



        #endregion

        /// <summary>
        /// Stores the injected services; the border colour read uses a null-conditional chain, so
        /// it stays null when no Application is running.
        /// </summary>
        public ViewGroupHistoryViewModel(IDialog dialog, IManageUserService manageUserService, IUserDatabaseMethods userDatabaseMethods, IUnitDetailsService unitDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            IsExecutionCancelled = false;
            IsCancelledBackgroundTread = false;
            nameEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            NavigationService = navigationService;
            this.dialog = dialog;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            this.userDatabaseMethods = userDatabaseMethods;
        }

        /// <summary>
        /// Toggles the busy indicator on and then off without doing any other work between the two
        /// steps.
        /// </summary>
        public async void ResendGroup(int groupId, GroupInfo groupInfo)
        {
            Model.ShowBusyIndicator = true;
            Model.ShowBusyIndicator = false;
        }

        /// <summary>
        /// Sets the navigate page.
        /// </summary>
        /// <param name="navigation">Navigation.</param>
        public void SetNavigatePage(INavigation navigation)
        {
            // Keeps the Xamarin.Forms navigation object handed in by the page.
            this.navigation = navigation;
        }

        /// <summary>
        /// Closes the share group layout, or the page when the layout is hidden.
        /// </summary>
        public void DeleteCall()
        {
            // One command serves two roles: when the share popup is open it acts as the popup's
            // close, resetting the same fields as CancelShareGroupPopup; otherwise it closes the
            // page.
            if (Model.IsShareGroupLayoutVisible)
            {
                Model.IsShareGroupLayoutVisible = false;
                Model.Role = string.Empty;
                // -1 means no role chosen; ChangeButtonColor and ShareVehicleGroup both treat it
                // as not ready.
                Model.SelectIndex = -1;
                Model.ShareEmail = string.Empty;
            }
            else
            {
                // Closing is skipped when no Application instance exists, so the page only closes
                // inside a running app.
                if (Application.Current != null)
                    NavigationService.Close(this);
            }
        }

        /// <summary>
        /// Gets the height of the layout.
        /// </summary>
        /// <value>The height of the layout.</value>
        public double LayoutHeight
        {
            // Full screen height; the height request below takes a third of it.
            get { return BaseContentPage.screenHeight * 1; }
        }

        /// <summary>
        /// Gets the width of the layout.
        /// </summary>
        /// <value>The width of the layout.</value>
        public double LayoutWidth
        {
            // Screen width minus an 80-unit margin; for example, a 400-wide screen gives 320.
            get { return BaseContentPage.screenWidth - 80; }
        }

        /// <summary>
        /// Gets the layout width request.
        /// </summary>
        /// <value>The layout width request.</value>
        public double LayoutWidthRequest
        {
            get { return LayoutWidth; }
        }

        /// <summary>
        /// Gets the layout height request.
        /// </summary>
        /// <value>The layout height request.</value>
        public double LayoutHeightRequest
        {
            // A third of the screen height; for example, 900 gives 300.
            get { return LayoutHeight / 3; }
        }

        /// <summary>
        /// Gets the width of the button width request.
        /// </summary>
        /// <value>The width of the button width request.</value>
        public double ButtonWidthRequest
        {
            // 25 units narrower than the layout; for example, a 320 layout gives 295.
            get { return LayoutWidth - 25; }
        }

        /// <summary>
        /// Bindable border colour; the setter raises PropertyChanged so the view repaints the
        /// entry.
        /// </summary>
        public string NameEntryBordercolor
        {
            get
            {
                return nameEntryBordercolor;
            }
            set
            {
                nameEntryBordercolor = value;
                RaisePropertyChanged("NameEntryBordercolor");
            }
        }

        /// <summary>
        /// Loads the share history for Model.GroupId. While it runs, the master-detail swipe
        /// gesture is disabled; both the normal path and the catch re-enable it.
        /// </summary>
        public async void GetGroupList()
        {

            try
            {
                EnableMasterDetailPageGesture(false);
                // When offline, no request is made: the busy indicator is cleared and a network
                // error alert is shown instead.
                if (Connectivity.IsConnected)
                {
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.IsNoDataFound = false;
                    Model.ShowBusyIndicator = true;
                    // The current user's id and transaction id are needed for the history request;
                    // with no stored user, nothing is fetched.
                    var userInfo = manageUserService.GetUserInfo(userDatabaseMethods);
                    if (userInfo != null)
                    {
                        Model.GroupHistoryList = await unitDetailsService.GetGroupHistory(Model.GroupId, userInfo.userId, userInfo.transactionId);

                        // Keeps only entries whose status is exactly "Active". The comparison is
                        // case-sensitive, and PrepareAutomationIds later upper-cases the kept
                        // statuses.
                        var data = from history in Model.GroupHistoryList
                                   where history.status == "Active"
                                   select history;
                        // Wraps the filtered results in a new ObservableCollection so the bound
                        // list view receives a fresh collection.
                        Model.GroupHistoryList = new ObservableCollection<History>(data);

                        if (Model.GroupHistoryList is null || Model.GroupHistoryList?.Count == 0)
                        {
                            Model.ShowBusyIndicator = false;
                            Model.IsNoDataFound = Model.GroupHistoryList == null || Model.GroupHistoryList.Count == 0;
                        }
                        else
                        {
                            // Automation ids and row Ids are assigned only when there are rows to
                            // tag.
                            PrepareAutomationIds();
                            Model.IsNoDataFound = Model.GroupHistoryList == null || Model.GroupHistoryList.Count == 0;

                            Model.ShowBusyIndicator = false;
                        }
                    }
                    // The share button area is 40 high when the "no data" state is shown and 65
                    // when rows are listed.
                    Model.ShareButtonHeight = (Model.IsNoDataFound) ? 40 : 65;

                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                // Any failure is reported and shown to the user as a generic internal error, with
                // the busy indicator cleared first.
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Ends the share.
        /// </summary>
        public async void EndShare(History history)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    // The comparison is against upper-case "DELETED" because PrepareAutomationIds
                    // upper-cases every status after loading.
                    if (history.status == "DELETED")
                    {
                        dialog.Alert(string.Format(ResourceFile.AlreadyEndedText, history.userName), ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        return;
                    }
                    // The message template is filled by text replacement: {0} becomes the group
                    // heading and {1} becomes the user name.
                    var isConfirm = dialog.Alert(ResourceFile.AlertHeader, ResourceFile.EndSharingConfirmationMessage.Replace("{0}", Model.NewGroupHeading.ToString()).Replace("{1}", history.userName), ResourceFile.OkText, ResourceFile.CancelTextAlert);
                    if (await isConfirm)
                    {
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_EndShare", "MyGroup_EndShare", 1);

                        Model.ShowBusyIndicator = true;
                        // Ends the share on the server using the group id and the row's user name.
                        var response = await unitDetailsService.EndShareGroup(Model.GroupId, history.userName);
                        if (response?.data != null)
                        {
                            // A toast confirms the share was ended; if the response reports the
                            // share was not ended, the "already ended" alert is shown instead.
                            if (response.data.endSharedGroup && Application.Current != null)
                                DependencyService.Get<IToastMessage>().LongAlert(string.Format(ResourceFile.SharedEndedText, history.userName));
                            else
                                dialog.Alert(string.Format(ResourceFile.AlreadyEndedText, history.userName), ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                        else
                        {
                            // A missing response or missing data is treated as an internal error.
                            dialog.Alert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
                        // Reloads the list whatever the outcome, so the row reflects the server
                        // state. GetGroupList is async void and is not awaited here.
                        GetGroupList();
                        Model.ShowBusyIndicator = false;
                    }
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
        /// Prepares the automation ids.
        /// </summary>
        public void PrepareAutomationIds()
        {
            // Tags each row with 1-based automation ids and a 0-based Id. For example, the second
            // row gets ids ending in "2", Id 1, and its status changes from "Active" to "ACTIVE".
            if (Model.GroupHistoryList != null)
            {
                foreach (var history in Model.GroupHistoryList)
                {
                    // The position comes from IndexOf on the same list, so it matches the row's
                    // position in the collection.
                    var index = Model.GroupHistoryList.IndexOf(history) + 1;
                    history.userNameAutomationId = string.Format("{0}{1}", ResourceFile.UserNameText, index);
                    history.roleAutomationId = string.Format("{0}{1}", ResourceFile.RoleText, index);
                    history.statusAutomationId = string.Format("{0}{1}", ResourceFile.StatusText, index);
                    history.VerticaldotsAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVerticaldots, index);
                    history.Id = index - 1;
                    // Upper-casing here sets the status form that EndShare checks against.
                    history.status = history.status.ToUpper();
                }
            }
        }

        /// <summary>
        /// Ons the view disappearing.
        /// </summary>
        public override void ViewDisappearing()
        {
            // Hides the new-group-name layout when leaving, so it is not still open when the page
            // returns.
            Model.IsNewGroupNameLayoutVisible = false;
            base.ViewDisappearing();

        }

        /// <summary>
        /// Ons the view appearing.
        /// </summary>
        public override void ViewAppearing()
        {
            // Resets transient page state on each appearance: the name layout, entered name, busy
            // flag and cached group list, plus the app-wide IsAppointmentCreated flag.
            base.ViewAppearing();
            Model.IsNewGroupNameLayoutVisible = false;
            Model.NewGroupName = string.Empty;
            Model.ShowBusyIndicator = false;
            Model.GroupList = null;
            App.IsAppointmentCreated = false;
        }

        /// <summary>
        /// Prepare the specified parameter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public override void Prepare(ViewGroupHistoryModel parameter)
        {
            // Takes the navigation parameter as the page model; every other member reads Model, so
            // this must run before any of them.
            Model = parameter;
            // The Next button starts in the plain border colour.
            Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
        }

        /// <summary>
        /// Share popup sizing uses the same formulas as the page layout: full height, width minus
        /// 80, and a third of the height for the request.
        /// </summary>
        public double ShareGroupLayoutHeight
        {
            get { return BaseContentPage.screenHeight * 1; }
        }

        /// <summary>
        /// Gets the width of the layout.
        /// </summary>
        /// <value>The width of the layout.</value>
        public double ShareGroupLayoutWidth
        {
            get { return BaseContentPage.screenWidth - 80; }
        }

        /// <summary>
        /// Gets the layout width request.
        /// </summary>
        /// <value>The layout width request.</value>
        public double ShareGroupLayoutWidthRequest
        {
            get { return ShareGroupLayoutWidth; }
        }

        /// <summary>
        /// Gets the layout height request.
        /// </summary>
        /// <value>The layout height request.</value>
        public double ShareGroupLayoutHeightRequest
        {
            get { return ShareGroupLayoutHeight / 3; }
        }

        /// <summary>
        /// Opens the share popup with an empty email and the plain colour, which ShareVehicleGroup
        /// treats as "not ready".
        /// </summary>
        public void ShowShareGroupView()
        {
            Model.IsShareGroupLayoutVisible = true;
            Model.ShareEmail = string.Empty;
            Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
        }
        /// <summary>
        /// Hides the popup and clears the role, selection index and email, so the next opening
        /// starts from nothing.
        /// </summary>
        public void CancelShareGroupPopup()
        {
            Model.IsShareGroupLayoutVisible = false;
            Model.Role = string.Empty;
            Model.SelectIndex = -1;
            Model.ShareEmail = string.Empty;
        }
        /// <summary>
        /// Sends the share request only when ChangeButtonColor has set the ready colour and a role
        /// and non-blank email are present; otherwise it only toggles the busy indicator.
        /// </summary>
        public async void ShareVehicleGroup()
        {
            try
            {
                Model.ShowBusyIndicator = true;
                // Comparing the button colour is how readiness is detected. The error-border
                // colour is the one ChangeButtonColor assigns when role and email both pass.
                if (Model.ShareGroupButtonColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor))
                {
                    if (Model.SelectIndex != -1 && Model.ShareEmail?.Trim() != string.Empty)
                    {
                        Model.IsShareGroupLayoutVisible = false;
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share", 1);
                        // Selection index 0, 1 and 2 are logged as fleet manager, driver and other
                        // shares.
                        if (Model.SelectIndex == 0)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share_FleetManager", 1);
                        else if (Model.SelectIndex == 1)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share_Driver", 1);
                        else if (Model.SelectIndex == 2)
                            ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Share", "MyGroup_Share_Other", 1);

                        // The index is reset before the request, while Role and ShareEmail are
                        // still read for the call.
                        Model.SelectIndex = -1;
                        var response = await unitDetailsService.ShareGroup(Model.GroupId, Model.ShareEmail?.Trim(), Model.Role);
                        // On success, a toast is shown and the list is reloaded. Role and email
                        // are cleared whether or not the share succeeded.
                        if (response)
                        {
                            if (Application.Current != null)
                                DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.OkayMeassageText);
                            GetGroupList();
                        }
                        Model.Role = string.Empty;
                        Model.ShareEmail = string.Empty;
                    }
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
        /// Re-shares the group with the row's existing user name and role after confirmation.
        /// </summary>
        public async void ResendHistory(History history)
        {
            try
            {
                // The confirmation dialog is started before the busy indicator is shown, and its
                // result is awaited inside the readiness check.
                var isConfirm = dialog.Alert(ResourceFile.AlertHeader, ResourceFile.ResendAlertMessageText + " " + history.userName + "?", ResourceFile.OkText, ResourceFile.CancelTextAlert);
                Model.ShowBusyIndicator = true;
                // The condition short-circuits: the confirmation is awaited only when the row
                // exists and has both a user name and a role.
                var isResendReady = ((history != null) && ((!(string.IsNullOrEmpty(history.userName))) && (!(string.IsNullOrEmpty(history.role))))) && (await isConfirm);
                if (isResendReady)
                {
                    Model.IsShareGroupLayoutVisible = false;
                    // Reuses ShareGroup with the row's stored role, so the user is invited again
                    // in the same role.
                    var response = await unitDetailsService.ShareGroup(Model.GroupId, history.userName?.Trim(), history.role);
                    if (response)
                    {
                        if (Application.Current != null)
                            DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.OkayMeassageText);
                        GetGroupList();
                    }
                    // Role and email are cleared after a confirmed resend whether or not the
                    // server call succeeded.
                    Model.Role = string.Empty;
                    Model.ShareEmail = string.Empty;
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
        /// Sets the fleet role text from resources, then re-checks readiness with the current
        /// email.
        /// </summary>
        public void ManagerSelectClicked()
        {
            Model.Role = ResourceFile.FleetRole;
            ChangeButtonColor();
        }
        /// <summary>
        /// Marks sharing as ready (error-border colour) only when a role index is selected and the
        /// trimmed email matches the address pattern. ShareEmail must not be null here;
        /// ShowShareGroupView and CancelShareGroupPopup set it to empty.
        /// </summary>
        public void ChangeButtonColor()
        {
            // The pattern accepts a name starting with a letter or underscore, then "@", then
            // either dotted domain labels ending in a 2-plus-letter suffix or a bracketed
            // dotted-decimal address.
            if ((Model.SelectIndex != -1) && Regex.IsMatch(Model.ShareEmail.Trim(), "^([a-zA-Z_])([a-zA-Z0-9_\\-\\.]*)@(\\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\.){3}|((([a-zA-Z0-9\\-]+)\\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\])$"))
            {
                Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
            }
            else
            {
                Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            }

        }
        /// <summary>
        /// Text-change handler for the email entry: a matching email re-runs the full check,
        /// anything else returns the button to the not-ready colour.
        /// </summary>
        public void EmailEnterTextChanged(object sender, TextChangedEventArgs e)
        {
            var entry = (Entry)sender;
            Regex masterRegex = new Regex("^([a-zA-Z_])([a-zA-Z0-9_\\-\\.]*)@(\\[((25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\.){3}|((([a-zA-Z0-9\\-]+)\\.)+))([a-zA-Z]{2,}|(25[0-5]|2[0-4][0-9]|1[0-9][0-9]|[1-9][0-9]|[0-9])\\])$");
            // Empty or null email skips the regex and goes straight to the not-ready colour.
            if (!(string.IsNullOrEmpty(Model.ShareEmail)) && masterRegex.IsMatch(Model.ShareEmail?.Trim()))
            {
                // Removing and re-adding the handler leaves it attached to the entry exactly once,
                // even if it had been attached before.
                entry.TextChanged -= EmailEnterTextChanged;
                entry.TextChanged += EmailEnterTextChanged;
                ChangeButtonColor();
            }
            else
            {
                Model.ShareGroupButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            }
        }
        /// <summary>
        /// Sets the driver role text from resources and re-checks readiness.
        /// </summary>
        public void DriverSelectClicked()
        {
            Model.Role = ResourceFile.DriverRole;
            ChangeButtonColor();
        }
        /// <summary>
        /// Sets the "other" role text from resources and re-checks readiness.
        /// </summary>
        public void OtherSelectClicked()
        {
            Model.Role = ResourceFile.AlrarelOther;
            ChangeButtonColor();
        }
    }
}
