/*
 * Drives the screen that lists the user's groups and lets the user rename, delete, open or view
 * the history of a group, or start creating a new one. Prepare and ViewAppearing load the list
 * through GetGroupList, which asks the unit details service for all groups of the stored user and
 * then numbers each item's automation ids. A name-entry overlay on the Model serves both create
 * and rename: ShowNewGroupView opens it for a new name, CreatNewGroup checks the entered name for
 * duplicates and then either renames in place or navigates to the new-group page, and DeleteCall
 * or ViewDisappearing closes it. Opening a group or its history stores it in the static
 * App.groupInformation before navigating, and SetNavigatePage must be called first so the current
 * navigation stack can be inspected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.IoC;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.Views;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// All screen state lives on Model, which Prepare replaces with the navigation parameter.
    /// </summary>
    public class MyGroupViewModel : BaseViewModel<MyGroupModel>
    {
        public IDialog dialog;
        INavigation navigation;
        IUnitDetailsService unitDetailsService;              
        public IMvxNavigationService NavigationService;
        IManageUserService manageUserService;
        IUserDatabaseMethods userDatabaseMethods;
        /// <summary>
        /// Both flags start false and are set to true each time GetGroupList starts a connected
        /// load; nothing in this class reads them.
        /// </summary>
        public bool IsExecutionCancelled;
        public bool IsCancelledBackgroundTread;
        string PreviousSearchText;
        /// <summary>
        /// Compared with the entered name in CreatNewGroup, ignoring case and outer spaces; a match
        /// closes the overlay without a service call. It starts empty, so it only matters once it
        /// is set from outside.
        /// </summary>
        public string GroupName;
        string nameEntryBordercolor;
        public MyGroupViewModel(IDialog dialog, IManageUserService manageUserService, IUserDatabaseMethods userDatabaseMethods, IUnitDetailsService unitDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            IsExecutionCancelled = false;
            IsCancelledBackgroundTread = false;
            PreviousSearchText = string.Empty;
            GroupName = string.Empty;
            // Null when no Application is running, so the view model can be built without one.
            nameEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"].ToString();
            NavigationService = navigationService;
            this.dialog = dialog;
            this.manageUserService = manageUserService;
            this.unitDetailsService = unitDetailsService;
            this.userDatabaseMethods = userDatabaseMethods;
            Model = new MyGroupModel();
        }
        IMvxCommand deleteCommand;
        public IMvxCommand DeleteCommand
        {
            get
            {
                // Created lazily once and reused, so every binding gets the same command instance.
                deleteCommand = deleteCommand ?? new MvxCommand(DeleteCall);
                return deleteCommand;
            }
        }
        IMvxCommand createnewgroupCommand;
        public IMvxCommand CreateNewGroupCommand
        {
            get
            {
                createnewgroupCommand = createnewgroupCommand ?? new MvxCommand(ShowNewGroupView);
                return createnewgroupCommand;
            }
        }
        public void ShowNewGroupView()
        {
            // Resets the overlay for a fresh name; IsReNameGroup false sends CreatNewGroup down
            // the navigation path instead of the rename call.
            Model.NewGroupHeading = ResourceFile.NewGroupNameQuestion;
            Model.IsNewGroupNameLayoutVisible = true;
            Model.IsReNameGroup = false;
            Model.NewGroupName = string.Empty;
        }

        public void CreatNewGroup()
        {
            // Proceeds only when NextButtonColor equals the color parsed from
            // entryBorderErrorColor; Prepare sets it to entryBorderColor, so until that value is
            // changed elsewhere the method does nothing.
            if (Model.NextButtonColor == Color.FromHex(AppGlobalVariables.entryBorderErrorColor))
            {
                bool isGroupExists = false;
                if (Model.GroupList != null && Model.GroupList.Count != 0)
                {
                    // An unchanged name, for example " Trucks " against "trucks", just hides the
                    // overlay; this check runs only when the list has items.
                    if (GroupName?.ToLower().Trim() == Model.NewGroupName?.ToLower().Trim())
                    {
                        Model.IsNewGroupNameLayoutVisible = false;
                        return;
                    }
                    // The duplicate test drops every space, not just outer ones, and ignores case:
                    // "North Fleet" and "northfleet" count as the same name, which leads to the
                    // alert below.
                    isGroupExists = Model.GroupList.Any((GroupInfo group) => group.name.ToLower().Replace(" ", string.Empty) == Model.NewGroupName.ToLower().Replace(" ", string.Empty));
                }
                if (!isGroupExists)
                {                    
                    // ReNameGroup is async void, so the overlay hides as soon as the request is
                    // sent, before the result is known.
                    if (Model.IsReNameGroup)
                    {
                        ReNameGroup();
                        Model.IsNewGroupNameLayoutVisible = false;
                    }
                    else
                    {
                        // No group is created here; the name is handed to the next page in its
                        // model.
                        NavigationService.Navigate<NewVehicleGroupViewModel, NewVehicleGroupModel>(new NewVehicleGroupModel() { NewGroupNameText = Model.NewGroupName });
                    }
                }
                else
                {
                    dialog.Alert(ResourceFile.ChooseAtleaseText, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
            }
        }

        public async void ReNameGroup()
        {
            ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Rename", "MyGroup_Rename", 1);
            Model.ShowBusyIndicator = true;
            // Sends the id held in SeletedGroupInfo with the new name, so SeletedGroupInfo must be
            // set before the rename path is taken.
            bool renamed = await unitDetailsService.ReNameGroup(new Models.Group { id = Model.SeletedGroupInfo.id, name= Model.NewGroupName });           
            if(renamed)
            {
                // Reloads the whole list rather than patching the renamed item, which also
                // renumbers the automation ids. GetGroupList is not awaited, so the busy flag
                // below is cleared once that load reaches its first await.
                GetGroupList();
                if (Application.Current != null)
                    DependencyService.Get<IToastMessage>().LongAlert(ResourceFile.GroupNameToastText);
            }
            else
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
            Model.ShowBusyIndicator = false;
        }
        /// <summary>
        /// Must be called before ViewHistory or GroupListViewItemSelected, which read the top of
        /// this stack; without it they throw and fall into their catch blocks.
        /// </summary>
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }

        void DeleteCall()
        {
            // Acts as back: the first press only closes the name overlay, a second press closes
            // the page. Closing is skipped when no Application exists.
            if (Model.IsNewGroupNameLayoutVisible)
            {
                Model.IsNewGroupNameLayoutVisible = false;
            }
            else if (Application.Current != null)
                NavigationService.Close(this);
        }

        public double LayoutHeight => BaseContentPage.screenHeight;

        /// <summary>
        /// With a 400-unit screen width, LayoutWidth is 320 and ButtonWidthRequest 295;
        /// LayoutHeightRequest is a third of the screen height.
        /// </summary>
        public double LayoutWidth => BaseContentPage.screenWidth - 80;

        public double LayoutWidthRequest => LayoutWidth;

        public double LayoutHeightRequest => LayoutHeight / 3;

        public double ButtonWidthRequest => LayoutWidth - 25;
        public string NameEntryBordercolor
        {
            get
            {
                return nameEntryBordercolor;
            }
            set
            {
                nameEntryBordercolor = value;
                // Raised by literal name, so renaming the property needs this string changed too.
                RaisePropertyChanged("NameEntryBordercolor");
            }
        }
        public async void GetGroupList()
        {
            try
            {
                // The side-menu swipe gesture stays disabled while the list loads and is turned
                // back on after the online and offline paths and in the catch block.
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    IsExecutionCancelled = true;
                    IsCancelledBackgroundTread = true;
                    Model.IsNoDataFound = false;
                    Model.ShowBusyIndicator = true;
                    var userInfo = manageUserService.GetUserInfo(userDatabaseMethods);
                    if (userInfo != null)
                    {
                        // Replaces the list with the service result; a null or empty result sets
                        // IsNoDataFound.
                        Model.GroupList = await unitDetailsService.GetAllGroups(userInfo.userId, userInfo.transactionId, string.Empty);
                        if (Model.GroupList != null && Model.GroupList?.Count>0)
                        {
                            // Automation ids are assigned only for a non-empty list, and in this
                            // branch IsNoDataFound always ends false.
                            PrepareAutomationIds();
                            Model.IsNoDataFound = Model.GroupList == null || Model.GroupList.Count == 0;
                            Model.ShowBusyIndicator = false;
                        }
                        else
                        {
                            Model.ShowBusyIndicator = false;
                            Model.IsNoDataFound = Model.GroupList == null || Model.GroupList.Count == 0;
                        }                        
                    }
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // The alert is not awaited, so the gesture is re-enabled while it is still
                    // showing.
                    Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);                    
                }
                EnableMasterDetailPageGesture(true);
            }
            catch (Exception ex)
            {
                Model.ShowBusyIndicator = false;
                EnableMasterDetailPageGesture(true);
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        public async void DeleteGroup(int groupId, GroupInfo groupInfo)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    // The four-argument Alert returns whether the user confirmed; cancelling
                    // leaves the list and busy state untouched. Offline, the method does nothing
                    // at all.
                    Task<bool> isConfirm = dialog.Alert(ResourceFile.AlertHeader, ResourceFile.DeleteGroupConfirmationText, ResourceFile.OkText, ResourceFile.CancelTextAlert);
                    if (await isConfirm)
                    {
                        ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_Deleted", "MyGroup_Deleted", 1);
                        Model.ShowBusyIndicator = true;
                        // The service gets groupId while the local removal matches on
                        // groupInfo.id, so callers pass the same group in both.
                        bool deleted = await unitDetailsService.DeleteGroup(groupId.ToString());
                        if (deleted)
                        {
                            // Removes the item from the existing list instead of reloading it.
                            GroupInfo group = Model.GroupList.Where((GroupInfo s) => s.id == groupInfo.id).FirstOrDefault();
                            Model.GroupList.Remove(group);
                        }
                        else
                        {
                            ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                        }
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

        public async Task ViewHistory(Group selectedGroupInformation)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {                    
                    ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_History", "MyGroup_History", 1);
                    Model.ShowBusyIndicator = true;
                    // The static App.groupInformation carries the chosen group to the next page,
                    // alongside the id and name passed in the navigation model.
                    App.groupInformation = selectedGroupInformation;
                    // Skips navigation when ViewGroupHistory is already on top, so a double tap
                    // does not push it twice. The if guards only the BeginInvokeOnMainThread call.
                    if (navigation.NavigationStack[(navigation.NavigationStack.Count - 1)].GetType() != typeof(ViewGroupHistory))
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                       await NavigationService.Navigate<ViewGroupHistoryViewModel, ViewGroupHistoryModel>
                       (new ViewGroupHistoryModel { GroupId = selectedGroupInformation.id, NewGroupHeading = selectedGroupInformation.name });
                       Model.ShowBusyIndicator = false;
                    });
                    // Cleared at once after queueing, and again after navigation finishes; on this
                    // path the gesture is not re-enabled.
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // The gesture comes back only after the user dismisses the offline alert.
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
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

        public void PrepareAutomationIds()
        {
            if (Model.GroupList != null)
            {
                foreach (GroupInfo groupInfo in Model.GroupList)
                {
                    // Numbers are 1-based by list position: the third group gets each resource
                    // prefix followed by 3.
                    int index = Model.GroupList.IndexOf(groupInfo) + 1;
                    groupInfo.groupAutomationId = string.Format("{0}{1}", ResourceFile.AutmationgroupText, index);
                    groupInfo.VerticaldotsAutomationId = string.Format("{0}{1}", ResourceFile.AutomationVerticaldots, index);
                    groupInfo.emailAutomationId = string.Format("{0}{1}", ResourceFile.AutomationGroupNameText, index);
                }
            }
        }

        [ExcludeFromCodeCoverage]
        public async Task GroupListViewItemSelected(Group selectedGroupInformation)
        {
            try
            {
                EnableMasterDetailPageGesture(false);
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    App.groupInformation = selectedGroupInformation;
                    // Same duplicate-push guard as ViewHistory, checking for ViewGroup.
                    // ViewGroupViewModel gets no parameter, so it depends on App.groupInformation
                    // set above.
                    if (navigation.NavigationStack[(navigation.NavigationStack.Count - 1)].GetType() != typeof(ViewGroup))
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
                    await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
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
        public override void ViewDisappearing()
        {
            // Closing the overlay here means it is never still open when the page returns.
            Model.IsNewGroupNameLayoutVisible = false;
            base.ViewDisappearing();
        }
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            // The shared App.IsMygroupsRefreshed flag asks for a full reload, with list and
            // overlay reset first. The flag is cleared right after the load starts, not when it
            // ends, because GetGroupList is async void.
            if(App.IsMygroupsRefreshed)
            {
                Model.IsNewGroupNameLayoutVisible = false;
                Model.NewGroupName = string.Empty;
                Model.ShowBusyIndicator = false;
                Model.GroupList = null;
                GetGroupList();
                App.IsMygroupsRefreshed = false;
            }
        }
        public override void Prepare(MyGroupModel parameter)
        {
            // Replaces the Model made in the constructor with the navigation parameter, so values
            // the caller set on it survive; NextButtonColor is then forced to the normal border
            // color before the first load.
            Model = parameter;
            Model.NextButtonColor = Color.FromHex(AppGlobalVariables.entryBorderColor);
            GetGroupList();
        }
    }
}
