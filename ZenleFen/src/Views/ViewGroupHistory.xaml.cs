/*
 * Code-behind for a group history page shown in the detail area of a master-detail app. Once
 * MvvmCross sets the view model, it wires the header icons, the list's scroll event and the
 * share-group email entry; after that it handles the taps and swipes declared in the XAML. List
 * rows slide sideways to reveal their actions: by swipe left off Android and by long press on
 * Android. They slide back on swipe right, on scroll, or after a row action. The field
 * previousSender remembers the last row opened, so opening another row, scrolling or tapping an
 * action first closes that row. Row actions find their History record in the BindingContext two
 * parents above the tapped control and pass it to the view model.
 */
using System;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace ZenleFen.Views
{
    [MvxMasterDetailPagePresentationAttribute(MasterDetailPosition.Detail)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ViewGroupHistory : MvxContentPage<ViewGroupHistoryViewModel>
    {
        /// <summary>
        /// Sender of the last row-open call. It starts as a plain object, which is neither a
        /// SwipeGestureView nor a LongPressGestureView, so any close call made through it before a
        /// row opens animates nothing.
        /// </summary>
        object previousSender = new object();
        bool isSelectedIndexChanged = false;
        public ViewGroupHistory()
        {
            InitializeComponent();
            // Lays iOS content inside the safe area and hides the navigation bar; the page's
            // header comes from the pageHeader control wired in OnViewModelSet.
            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On<Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            NavigationPage.SetHasNavigationBar(this, false);
        }
        /// <summary>
        /// Called when [view model set].
        /// </summary>
        protected override void OnViewModelSet()
        {
            // Runs after MvvmCross attaches the view model, so ViewModel and ViewModel.Model can
            // be used here but not in the constructor. Navigation is handed to the view model
            // before any of its other calls in this method.
            ViewModel.SetNavigatePage(Navigation);
            pageHeader.GetheaderDetails(ViewModel.Model.NewGroupHeading);//pageHeader text
            // Each recognizer is added to both an icon and the layout around it, so a tap on
            // either one fires. Both recognizers are bound to DeleteCommand, so the back arrow
            // runs the same command as the delete icon.
            TapGestureRecognizer tap = new TapGestureRecognizer();
            TapGestureRecognizer backTap = new TapGestureRecognizer();
            pageHeader.DeleteImage.GestureRecognizers.Add(tap);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(tap);
            tap.Command = ViewModel.DeleteCommand;
            backTap.Command = ViewModel.DeleteCommand;
            pageHeader.BackImage.GestureRecognizers.Add(backTap);
            pageHeader.BackArrowImageLayout.GestureRecognizers.Add(backTap);
            btnShareGroupIOS.WidthRequest = BaseContentPage.screenWidth;
            // Removing the handler before adding it keeps a single subscription if this method
            // runs more than once. TextChanged below follows the same pattern; Focused and
            // Unfocused are added without a prior removal.
            VehicleGroupHistoryListView.IsScrolling -= MyGroupListView_IsScrolling;
            VehicleGroupHistoryListView.IsScrolling += MyGroupListView_IsScrolling;
            ViewModel.GetGroupList();
            sharegroupName.SharedGroupEmailEntry.Focused += SharedGroupEmailEntry_Focused;
            sharegroupName.SharedGroupEmailEntry.Unfocused += SharedGroupEmailEntry_Unfocused;
            sharegroupName.SharedGroupEmailEntry.TextChanged -= ViewModel.EmailEnterTextChanged;
            sharegroupName.SharedGroupEmailEntry.TextChanged += ViewModel.EmailEnterTextChanged;
            // The share control and the hamburger menu are given this page's view model and its
            // navigation service.
            sharegroupName.HistoryViewModel = ViewModel;
            layoutHamburgerMenu.MvxNavigationService = ViewModel.NavigationService;
            ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups History");
            base.OnViewModelSet();
        }
        
        void MyGroupListView_IsScrolling(object sender, int e)
        {
            // Closes the last opened row whenever the list scrolls. Closing does not clear
            // previousSender, so repeated scroll events re-run the zero-offset animation on that
            // same row.
            GroupName_OnSwipeRight(previousSender, new EventArgs());//Close teh opened record when scrolling
        }
        /// <summary>
        /// Parents the stack recognizer on tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e.</param>
        void ParentStackRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Tapping the page background hides the new-group-name layout;
            // NewGroupNameRecognizer_OnTapped below does the same thing.
            ViewModel.Model.IsNewGroupNameLayoutVisible = false;
        }

        /// <summary>
        /// New group name layout recognizer on tapped.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">Event argument</param>
        void NewGroupNameRecognizer_OnTapped(object sender, EventArgs e)
        {
            ViewModel.Model.IsNewGroupNameLayoutVisible = false;
        }

        void ShareGroup_OnTapped(object sender, EventArgs e)
        {
            // Closes any open row first and clears the role segment, where -1 means nothing is
            // selected. It then builds the question from the resource text, two spaces and the
            // group heading, e.g. "<question>  Fleet A".
            GroupName_OnSwipeRight(previousSender, e);
            sharegroupName.RoleSelectionSegmentControl.SelectedSegment = -1;
            ViewModel.Model.ShareGroupQuestion = ResourceFile.ShareGroupSelectionQuestion + "  " + ViewModel.Model.NewGroupHeading;
            // Executes ShowShareGroupCommand with no parameter, then records the share-start event
            // and the share page view.
            ViewModel.ShowShareGroupCommand.Execute(null);
            ViewModelLocator.AnalyticsService?.TrackEventInformation("VehicleGroup","MyGroup_Share", "MyGroupShare_Initiate_FromGroupHistory",1);
            ViewModelLocator.AnalyticsService?.TrackPageInformation("My Groups Share");
        }

       
        /// <summary>
        /// Moves the listview item to the left to show its actions when swiped left.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        void GroupName_OnSwipeLeft(object sender, EventArgs e)
        {
            try
            {
                // Swipe-open runs only off Android; on Android rows open through
                // Handle_LongPressed instead. Here the sender must sit directly inside the row
                // Grid.
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is SwipeGestureView)
                    {
                        Element parent = ((SwipeGestureView)sender).Parent;
                        if (parent != null && parent is Grid)
                        {
                            Grid grid = ((Grid)parent);
                            // Slides both grid children left by nearly a screen width over 150 ms.
                            // With screenWidth 375, child 0 moves to -325 and child 1 to -340, so
                            // child 1 ends 15 units further left than child 0.
                            grid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                            grid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);

                            // Keeps only one row open: a different, earlier row is closed before
                            // this sender becomes previousSender. Swiping the same row again skips
                            // the close.
                            if (previousSender != sender)
                                GroupName_OnSwipeRight(previousSender, e);

                            // The flyout swipe gesture stays off while a row is open. If MainPage
                            // is not a MasterDetailPage, the cast gives null and the property set
                            // throws; the catch then shows the internal-error alert.
                            previousSender = sender;
                            ((FlyoutPage)(Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the casts or the animation is reported with the generic
                // internal-error alert rather than rethrown.
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Sending those listview items back to original place when swipe right
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        void GroupName_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                // Closing follows the same platform split as opening. Off Android the sender is
                // the row's direct child; on Android it is the long-press view. In both cases the
                // two children return to offset 0 over 150 ms and the flyout swipe is turned back
                // on.
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is SwipeGestureView)
                    {
                        Element parent = ((StackLayout)sender).Parent;
                        if (parent != null && parent is Grid)
                        {
                            Grid grid = ((Grid)parent);
                            grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            ((FlyoutPage)(Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                        }
                    }
                }
                else
                {
                    if (sender is LongPressGestureView)
                    {
                        // Parent.Parent.Parent climbs from the long-press view to the row Grid.
                        // Any change to the row's XAML nesting must keep this depth, or the Grid
                        // check fails and nothing moves.
                        Element parent = ((StackLayout)sender).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            Grid grid = ((Grid)parent);
                            grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            ((FlyoutPage)(Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Detect long press for android to move listview to left.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
        void Handle_LongPressed(object sender, EventArgs e)
        {
            try
            {
                // Android counterpart of GroupName_OnSwipeLeft, using the same offsets. A long
                // press on a new row opens it, closes the old row and records the new one. A
                // second long press on the same row starts the close animation right after the
                // open one and sets previousSender to null. Later close calls ignore that null
                // until another row opens.
                if (Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is LongPressGestureView)
                    {
                        Element parent = ((StackLayout)sender).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            Grid grid = ((Grid)parent);
                            grid.Children[0].TranslateTo(-(BaseContentPage.screenWidth - 50), 0, 150, Easing.SinOut);
                            grid.Children[1].TranslateTo(-(BaseContentPage.screenWidth - 35), 0, 150, Easing.SinIn);
                            if (previousSender != sender)
                            {
                                GroupName_OnSwipeRight(previousSender, e);
                                previousSender = sender;
                            }
                            else
                            {
                                GroupName_OnSwipeRight(previousSender, e);
                                previousSender = null;
                            }

                            ((FlyoutPage)(Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = false;
                        }
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }

        /// <summary>
        /// Event When Swipe The group name childs.
        /// </summary>
        /// <param name="sender">The grid in whcih user swiped.</param>
        /// <param name="e">SwipteGestureRecognizer events.</param>
        void GroupNameChildItem_OnSwipeRight(object sender, EventArgs e)
        {
            try
            {
                // Handles swipe-right on a CustomLabel inside a row, off Android only. The label
                // sits three levels below the row Grid. This handler does not update
                // previousSender.
                if (!Device.RuntimePlatform.Equals("Android"))
                {
                    if (sender is CustomLabel)
                    {
                        Element parent = ((CustomLabel)sender).Parent.Parent.Parent;
                        if (parent != null && parent is Grid)
                        {
                            Grid grid = ((Grid)parent);
                            grid.Children[0].TranslateTo(0, 0, 150, Easing.SinIn);
                            grid.Children[1].TranslateTo(0, 0, 150, Easing.SinOut);
                            ((FlyoutPage)(Application.Current.MainPage as MasterDetailPage)).IsGestureEnabled = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Handles the Clicked event of the Resend control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void Resend_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The tapped control is either a CustomLabel or a CustomStacklayout. In both cases
                // the History record is the BindingContext two parents up, and the open row is
                // closed only once that record is found.
                History currentHistory = null;
                if (sender is CustomLabel)
                {
                    var sec = (CustomLabel)sender;
                    if (sec.Parent != null && sec.Parent.Parent != null && sec.Parent.Parent.BindingContext != null && sec.Parent.Parent.BindingContext is History)
                    {
                        currentHistory = sec.Parent.Parent.BindingContext as History;
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
                else if (sender is CustomStacklayout)
                {
                    var sec = (CustomStacklayout)sender;
                    if (sec.Parent != null && sec.Parent.Parent != null && sec.Parent.Parent.BindingContext != null && sec.Parent.Parent.BindingContext is History)
                    {
                        currentHistory = sec.Parent.Parent.BindingContext as History;
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the Clicked event of the EndShare control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void EndShare_Clicked(object sender, EventArgs e)
        {
            try
            {
                // currentHistory stays null when the sender is neither type or the chain holds no
                // History. EndShare is still called in that case, with null. The row closes before
                // the view model call.
                History currentHistory = null;
                if (sender is CustomLabel)
                {
                    var sec = (CustomLabel)sender;
                    if (sec.Parent != null && sec.Parent.Parent != null && sec.Parent.Parent.BindingContext != null && sec.Parent.Parent.BindingContext is History)
                    {
                        currentHistory = sec.Parent.Parent.BindingContext as History;
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
                else if (sender is CustomStacklayout)
                {
                    var sec = (CustomStacklayout)sender;
                    if (sec.Parent != null && sec.Parent.Parent != null && sec.Parent.Parent.BindingContext != null && sec.Parent.Parent.BindingContext is History)
                    {
                        currentHistory = sec.Parent.Parent.BindingContext as History;
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }

                // Any exception from the lookup or from EndShare ends in the empty catch, with no
                // alert.
                ViewModel.EndShare(currentHistory);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles the Clicked event of the ResendHistory control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
        void ResendHistory_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Unlike EndShare_Clicked, the view model call happens only when a History is
                // found, and it runs before the open row is closed.
                History currentHistory = null;
                if (sender is CustomLabel)
                {
                    var sec = (CustomLabel)sender;
                    if (sec.Parent != null && sec.Parent.Parent != null && sec.Parent.Parent.BindingContext != null && sec.Parent.Parent.BindingContext is History)
                    {
                        currentHistory = sec.Parent.Parent.BindingContext as History;
                        ViewModel.ResendHistory(currentHistory);
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
                else if (sender is CustomStacklayout)
                {
                    var sec = (CustomStacklayout)sender;
                    if (sec.Parent != null && sec.Parent.Parent != null && sec.Parent.Parent.BindingContext != null && sec.Parent.Parent.BindingContext is History)
                    {
                        currentHistory = sec.Parent.Parent.BindingContext as History;
                        ViewModel.ResendHistory(currentHistory);
                        GroupName_OnSwipeRight(previousSender, e);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void ShareGroupTapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Clears the role segment before executing ShareGroupCommand. The question is set
            // after the command runs and joins the text and heading with one space, not the two
            // used in ShareGroup_OnTapped.
            sharegroupName.RoleSelectionSegmentControl.SelectedSegment = -1;
            ViewModel.ShareGroupCommand.Execute(null);
            ViewModel.Model.ShareGroupQuestion = ResourceFile.ShareGroupSelectionQuestion + " " + ViewModel.Model.NewGroupHeading;
        }

        void ShareGroupRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Hides the share panel and resets its form to no role, SelectIndex -1 for no choice,
            // and an empty email, so the next share starts blank.
            ViewModel.Model.IsShareGroupLayoutVisible = false;
            ViewModel.Model.Role = string.Empty;
            ViewModel.Model.SelectIndex = -1;
            ViewModel.Model.ShareEmail = string.Empty;
        }

        /// <summary>
        /// Handles the Focused event of the SharedGroupEmailEntry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FocusEventArgs"/> instance containing the event data.</param>
        void SharedGroupEmailEntry_Focused(object sender, FocusEventArgs e)
        {
            // Lifts the share panel 70 units while the email entry has focus; the Unfocused
            // handler below puts it back at 0.
            sharegroupName.SharedGroupStackLayout.TranslationY = -70;
        }

        /// <summary>
        /// Handles the Unfocused event of the SharedGroupEmailEntry control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="FocusEventArgs"/> instance containing the event data.</param>
        void SharedGroupEmailEntry_Unfocused(object sender, FocusEventArgs e)
        {
            sharegroupName.SharedGroupStackLayout.TranslationY = 0;
        }

        /// <summary>
        /// Both lifecycle overrides only call the base page. previousSender and any open row are
        /// left as they are when the page appears or disappears.
        /// </summary>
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
