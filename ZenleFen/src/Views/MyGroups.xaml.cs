/*
 * Code-behind for a page that lists the user's groups, lets each row slide aside to reveal
 * History, Edit and Delete actions, and hosts the entry for naming a new or renamed group. On iOS
 * a left swipe opens a row; on Android a long press does. The field previousSender remembers the
 * last opened row, so most handlers call GroupName_OnSwipeRight with it to slide that row back
 * before or after acting. Row actions read the GroupInfo bound two layout levels above the tapped
 * view and pass a Group to the view model. Each row-opening path disables the master-detail
 * gesture, and the close paths in GroupName_OnSwipeRight and GroupNameChildItem_OnSwipeRight
 * re-enable it.
 */
using System;
using System.Text.RegularExpressions;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.Xaml;
using static Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page;
using Group = ZenleFen.Models.Group;

namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyGroups : MvxContentPage<MyGroupViewModel>
    {
        /// <summary>
        /// Row view last slid open, passed to GroupName_OnSwipeRight to close it; it starts as a
        /// plain object, so the first close attempt matches no type check and does nothing.
        /// </summary>
        private object previousSender = new object();
        private bool isSelectedIndexChanged = false;
        public MyGroups()
        {
            InitializeComponent();
            // Keeps the page content inside the iOS safe area.
            this.On<iOS>().SetUseSafeArea(true);
            NavigationPage.SetHasNavigationBar(this, false);
        }
        protected override void OnViewModelSet()
        {
            // Hands the page's navigation to the view model before any command can run.
            ViewModel.SetNavigatePage(Navigation);
            pageHeader.GetheaderDetails(ResourceFile.MyGroups);
            // Each recognizer is shared by an image and its surrounding layout, so a tap on either
            // one fires the same command; both are bound to DeleteCommand below.
            var backRecognizer = new TapGestureRecognizer();
            var deleteRecognizer = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(backRecognizer);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(backRecognizer);
            backRecognizer.Command = ViewModel.DeleteCommand;
            deleteRecognizer.Command = ViewModel.DeleteCommand;
            pageHeader.BackImage.GestureRecognizers.Add(deleteRecognizer);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(deleteRecognizer);
            // Both create buttons span the full screen width stored on BaseContentPage.
            btnCreateNewGroupAndroid.WidthRequest = BaseContentPage.screenWidth;
            btnCreateNewGroupAndroid.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnCreateNewGroupIOS.WidthRequest = BaseContentPage.screenWidth;
            // The name entry gets the view model both as binding context and as a direct
            // reference.
            newGroupName.BindingContext = ViewModel;
            newGroupName.ViewModel = ViewModel;
            // Unsubscribing before subscribing keeps one handler attached even if OnViewModelSet
            // runs more than once.
            MyGroupListView.IsScrolling -= MyGroupListView_IsScrolling;
            MyGroupListView.IsScrolling += MyGroupListView_IsScrolling;
            newGroupName.TxtGroupName.TextChanged -= TxtGroupName_TextChanged;
            newGroupName.TxtGroupName.TextChanged += TxtGroupName_TextChanged;
            // The hamburger menu layout navigates through the view model's navigation service.
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups");
            base.OnViewModelSet();
        }
        void TxtGroupName_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Reverts any edit that leaves the trimmed text with characters other than letters,
            // digits and whitespace, or longer than 25 characters; "ab#" goes back to "ab", and "
            // " also goes back because it trims to "", which the + pattern rejects.
            Entry entry = (Entry)sender;
            var regex = new Regex(@"^[A-Za-z0-9\s]+$");
            if ((!string.IsNullOrEmpty(entry.Text) && !regex.IsMatch(entry.Text?.Trim())) || entry.Text?.Trim()?.Length > 25)
            {
                // The handler is detached while the old text is restored so that setting Text does
                // not run this check again on the restored value.
                entry.TextChanged -= TxtGroupName_TextChanged;
                entry.Text = e.OldTextValue;
                entry.TextChanged += TxtGroupName_TextChanged;
            }
            // Text of three or more characters switches NextButtonColor to the
            // entryBorderErrorColor hex; shorter or null text uses entryBorderColor.
            if (ViewModel != null)
                ViewModel.Model.NextButtonColor = entry.Text?.Length >= 3 ? Color.FromHex(AppGlobalVariables.entryBorderErrorColor) : Color.FromHex(AppGlobalVariables.entryBorderColor);
        }
        void MyGroupListView_IsScrolling(object sender, int e)
        {
            // Any scroll of the list closes the row that is currently open.
            GroupName_OnSwipeRight(previousSender, new EventArgs());
        }
        void ParentStackRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel.Model.IsNewGroupNameLayoutVisible = false;
        }
        void NewGroupNameRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel.Model.IsNewGroupNameLayoutVisible = false;
        }
        /// <summary>
        /// Closes an open row before the create command runs, then logs the naming page to
        /// analytics.
        /// </summary>
        void CreateNewGroup_OnTapped(object sender, EventArgs e)
        {
            GroupName_OnSwipeRight(previousSender, e);
            ViewModel.CreateNewGroupCommand.Execute(null);
            ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups Name");

        }
        void GroupName_OnSwipeLeft(object sender, EventArgs e)
        {
            try
            {
                // Swipe opening is used only off Android; Android opens rows through
                // Handle_LongPressed.
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is SwipeGestureView)
                    {
                        // The swiped view sits directly in a Grid whose first two children are the
                        // row content and its action panel.
                        var parent = ((SwipeGestureView)sender).Parent;
                        if (parent != null && parent is Grid)
                        {
                            var grd = (Grid)parent;
                            // Both children slide left over 150 ms; with screenWidth 375 the first
                            // moves to -325 and the second to -340, leaving the action panel
                            // showing.
                            grd.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                            grd.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);
                            // Opening a different row first slides the previous one back, so at
                            // most one row stays open.
                            if (previousSender != sender)
                            {
                                GroupName_OnSwipeRight(previousSender, e);
                            }
                            previousSender = sender;
                            ((Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in the layout walk or animation shows a generic internal-error
                // alert.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }
        /// <summary>
        /// Slides a row back to its resting place and re-enables the master-detail gesture; the
        /// view's type and its depth under the Grid depend on the platform.
        /// </summary>
        void GroupName_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is SwipeGestureView)
                    {
                        // The SwipeGestureView is cast to StackLayout here to reach its parent
                        // Grid.
                        var parent = ((StackLayout)sender).Parent;
                        if (parent != null && parent is Grid)
                        {
                            var grd = (Grid)parent;
                            grd.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grd.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            ((Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                        }
                    }
                }
                else
                {
                    if (sender is LongPressGestureView)
                    {
                        // On Android the long-press view is nested three levels below the row
                        // Grid.
                        var parent = ((StackLayout)sender).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            var grd = (Grid)parent;
                            grd.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grd.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            ((Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }

        /// <summary>
        /// Android only: a long press opens the row by the same offsets as the iOS swipe.
        /// </summary>
        void Handle_LongPressed(object sender, EventArgs e)
        {
            try
            {
                if(Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is LongPressGestureView)
                    {
                        var parent = ((LongPressGestureView)sender).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            var grd = (Grid)parent;
                            grd.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                            grd.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);

                            // A press on a new row closes the old one and remembers the new one.
                            if (previousSender != sender)
                            {
                                GroupName_OnSwipeRight(previousSender, e);
                                previousSender = sender;
                            }
                            else
                            {
                                // A second press on the same row sends it back through
                                // GroupName_OnSwipeRight and clears previousSender, so the next
                                // press counts as a new row.
                                GroupName_OnSwipeRight(previousSender, e);
                                previousSender = null;
                            }
                            ((Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures show the same generic alert as the swipe handlers.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }

        /// <summary>
        /// Closes a row when the user swipes right on a label inside it, three levels below the
        /// Grid; Android is excluded here.
        /// </summary>
        void GroupNameChildItem_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is CustomLabel)
                    {
                        var parent = ((CustomLabel)sender).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            var grd = (Grid)parent;
                            grd.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grd.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            ((Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);

            }
        }

        /// <summary>
        /// Opens history for the row's group; both the label and stack layout variants find a
        /// GroupInfo two parents up and copy its id and name into a new Group.
        /// </summary>
        void History_Clicked(object sender, EventArgs e)
        {
            try
            {
                Group groupInformations = null;
                if (sender is CustomLabel)
                {
                    var label = (CustomLabel)sender;
                    if (label.Parent != null && label.Parent.Parent != null && label.Parent.Parent.BindingContext != null && label.Parent.Parent.BindingContext is GroupInfo)
                    {
                        var groupInfo = label.Parent.Parent.BindingContext as GroupInfo;

                        groupInformations = new Group
                        {
                            id = groupInfo.id,
                            name = groupInfo.name
                        };
                        ViewModel.ViewHistory(groupInformations);
                        // The open row slides back after the history request is issued.
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
                else if (sender is CustomStacklayout)
                {
                    var label = (CustomStacklayout)sender;
                    if (label.Parent != null && label.Parent.Parent != null && label.Parent.Parent.BindingContext != null && label.Parent.Parent.BindingContext is GroupInfo)
                    {
                        var groupInfo = label.Parent.Parent.BindingContext as GroupInfo;

                        groupInformations = new Group
                        {
                            id = groupInfo.id,
                            name = groupInfo.name
                        };
                        ViewModel.ViewHistory(groupInformations);
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Deletes the row's group; the new Group carries only the id, and the view model also
        /// receives the original GroupInfo.
        /// </summary>
        void Delete_Clicked(object sender, EventArgs e)
        {
            try
            {
                Group groupInformations = null;
                if (sender is CustomLabel)
                {
                    var label = (CustomLabel)sender;
                    if (label.Parent != null && label.Parent.Parent != null && label.Parent.Parent.BindingContext != null && label.Parent.Parent.BindingContext is GroupInfo)
                    {
                        var groupInfo = label.Parent.Parent.BindingContext as GroupInfo;
                        groupInformations = new Group
                        {
                            id = groupInfo.id,
                        };
                        ViewModel.DeleteGroup(groupInformations.id, groupInfo);
                        GroupName_OnSwipeRight(previousSender, e);
                    }

                }
                else if (sender is CustomStacklayout)
                {
                    var label = (CustomStacklayout)sender;
                    if (label.Parent != null && label.Parent.Parent != null && label.Parent.Parent.BindingContext != null && label.Parent.Parent.BindingContext is GroupInfo)
                    {
                        var groupInfo = label.Parent.Parent.BindingContext as GroupInfo;
                        groupInformations = new Group
                        {
                            id = groupInfo.id,
                        };
                        // The same delete path for taps that land on the stack layout instead of
                        // the label.
                        ViewModel.DeleteGroup(groupInformations.id, groupInfo);
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Opens the name panel in rename mode, filled with the group's current name, and stores
        /// the selected group on the model.
        /// </summary>
        void Edit_Clicked(object sender, EventArgs e)
        {
            try
            {
                if (sender is CustomLabel)
                {
                    var label = (CustomLabel)sender;
                    if (label.Parent != null && label.Parent.Parent != null && label.Parent.Parent.BindingContext != null && label.Parent.Parent.BindingContext is GroupInfo)
                    {
                        var groupInfo = label.Parent.Parent.BindingContext as GroupInfo;
                        ViewModel.Model.SeletedGroupInfo = new Group
                        {
                            id = groupInfo.id,
                            name = groupInfo.name
                        };
                        ViewModel.Model.NewGroupHeading = ResourceFile.RenameGroupText;
                        ViewModel.Model.NewGroupName = ViewModel.Model.SeletedGroupInfo.name;
                        // The label branch also copies the name into ViewModel.GroupName; the
                        // stack layout branch below leaves it unchanged.
                        ViewModel.GroupName = ViewModel.Model.NewGroupName;
                        ViewModel.Model.IsNewGroupNameLayoutVisible = true;
                        ViewModel.Model.IsReNameGroup = true;
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
                else if (sender is CustomStacklayout)
                {
                    var label = (CustomStacklayout)sender;
                    if (label.Parent != null && label.Parent.Parent != null && label.Parent.Parent.BindingContext != null && label.Parent.Parent.BindingContext is GroupInfo)
                    {
                        var groupInfo = label.Parent.Parent.BindingContext as GroupInfo;
                        ViewModel.Model.SeletedGroupInfo = new Group
                        {
                            id = groupInfo.id,
                            name = groupInfo.name
                        };
                        ViewModel.Model.NewGroupHeading = ResourceFile.RenameGroupText;
                        ViewModel.Model.NewGroupName = ViewModel.Model.SeletedGroupInfo.name;
                        ViewModel.Model.IsNewGroupNameLayoutVisible = true;
                        ViewModel.Model.IsReNameGroup = true;
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
                // Rename analytics are logged whatever the sender type, even when neither branch
                // matched.
                ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups Name");
            }
            catch (Exception ex)
            {
            }
        }
        async void VehicleInfo_Clicked(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// With a connection, logs the view event, builds a Group from the GroupInfo two levels
        /// above the tapped SwipeGestureView, and awaits the view model's selection handling; any
        /// open row is then closed.
        /// </summary>
        async void GroupName_OnTapped(object sender, EventArgs e)
        {
            if (Connectivity.IsConnected) {
                ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup", "MyGroup_ViewGroup", "MyGroup_ViewGroup", 1);
                Group groupInfomation = null;
                if (sender is SwipeGestureView)
                {
                    var swipeGestureGrid = (SwipeGestureView)sender;
                    if (swipeGestureGrid.Parent != null && swipeGestureGrid.Parent.Parent != null && swipeGestureGrid.Parent.Parent.BindingContext != null && swipeGestureGrid.Parent.Parent.BindingContext is GroupInfo)
                    {
                        var groupInfo = swipeGestureGrid.Parent.Parent.BindingContext as GroupInfo;
                        groupInfomation = new Group
                        {
                            id = groupInfo.id,
                            name = groupInfo.name
                        };
                    }
                }
                // A sender of another type, or one without a GroupInfo context, leaves
                // groupInfomation null and skips selection.
                if (groupInfomation != null)
                    await ViewModel.GroupListViewItemSelected(groupInfomation);

                GroupName_OnSwipeRight(previousSender, e);
            }
            else
            {
                // Without a connection the busy indicator is cleared and a network error alert is
                // shown instead.
                ViewModel.Model.ShowBusyIndicator = false;
                ViewModel.dialog.Alert(ResourceFile.NetworkError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
