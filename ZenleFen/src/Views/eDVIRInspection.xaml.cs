/*
 * Code-behind for a tabbed vehicle inspection page with sections for front and engine, coupling,
 * in cab and trailer, driven by an MvvmCross view model. The constructor sets up the header, the
 * menu, the button heights and the tab events, and OnViewModelSet wires list selection and the
 * delete command and removes tabs that the model's data rules out. Tapping a row's add control
 * opens a defect form through the view model and records that row in visibleItem. While any
 * section has a visible item, a submit, a tab change or a tap on another row opens a confirm
 * dialog. Its answer comes back through onTakeAction, where Yes saves the recorded defect and No
 * discards it. Each completed tab change recolours the tab headers and reports a page name to
 * analytics.
 */
using System;
using System.Linq;
using Xam.Plugin.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using MvvmCross.Forms.Views;
using ZenleFen.Resources;

namespace ZenleFen.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class eDVIRInspection : MvxContentPage<eDVIRInspectionViewModel>
    {
        /// <summary>
        /// Cached view model; the add, save, cancel and select handlers all call commands through
        /// it, so they rely on OnViewModelSet having run first.
        /// </summary>
        private eDVIRInspectionViewModel context;
        /// <summary>
        /// A single recognizer is shared by the header's delete image and its layout, so a tap on
        /// either runs whatever command OnViewModelSet assigns.
        /// </summary>
        private readonly TapGestureRecognizer deleteTapped = new TapGestureRecognizer();
        private bool _isLastTab = false;
        private int _frontEnginelastItemAppearedIdx = 0;
        private int _exteriorlastItemAppearedIdx = 0;
        private int _incablastItemAppearedIdx = 0;
        private int _trailerlastItemAppearedIdx = 0;
        /// <summary>
        /// Callback handed to every confirm dialog on this page; the dialog's yes/no answer reaches
        /// OnTakeActionResult through it.
        /// </summary>
        private  Action<bool> onTakeAction;
        /// <summary>
        /// The item whose defect form the save, cancel and dialog-result paths act on; set when a
        /// defect is added, or to the open item of a section when another row in it is picked.
        /// </summary>
        private Item visibleItem;

        public eDVIRInspection()
        {
            InitializeComponent();
            // Subscribing in the constructor means the delegate is already non-null by the time
            // any dialog receives it.
            onTakeAction += OnTakeActionResult;

            Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SetUseSafeArea(On< Xamarin.Forms.PlatformConfiguration.iOS>(), true);
            NavigationPage.SetHasNavigationBar(this, false);
            
            // Any inspection mode other than PreTrip or PostTrip falls through to the generic
            // vehicle inspection header.
            switch (App.AppInspectionMode)
            {
                case InspectionMode.PreTrip:
                    pageHeader.GetheaderDetails(ResourceFile.PreTripInspectionHeader);
                    break;
                case InspectionMode.PostTrip:
                    pageHeader.GetheaderDetails(ResourceFile.PostTripInspectionHeader);
                    break;
                default:
                    pageHeader.GetheaderDetails(ResourceFile.VehicleInspectionHeader);
                    break;
            }

            // Both the icon and its surrounding layout get the recognizer, so a tap slightly off
            // the icon still triggers delete.
            pageHeader.DeleteImage.GestureRecognizers.Add(deleteTapped);
            pageHeader.DeleteImageLayout.GestureRecognizers.Add(deleteTapped);
            // Hiding the back image, together with OnBackButtonPressed returning true, leaves no
            // back route off this page.
            pageHeader.BackImage.IsVisible = false;

            layoutHamburgerMenu.RoadsideAssistanceImage.IsVisible = false;
            layoutHamburgerMenu.RoadsideAssistanceText.Text = layoutHamburgerMenu.RoadsideAssistanceHelp.Text = string.Empty;

            // Android button stacks get 130 units of height and every other platform gets 60.
            frontEnginebuttonStack.HeightRequest = Device.RuntimePlatform == Device.Android ? 130 : 60;
            couplingbuttonStack.HeightRequest = Device.RuntimePlatform == Device.Android ? 130 : 60;
            inCabbuttonStack.HeightRequest = Device.RuntimePlatform == Device.Android ? 130 : 60;
            trailerbuttonStack.HeightRequest = Device.RuntimePlatform == Device.Android ? 130 : 60;
            // PositionChanging can cancel a move, and PositionChanged runs only for moves that
            // complete.
            inspectionTab.PositionChanged += TabView_PositionChanged;
            inspectionTab.PositionChanging += TabView_PositionChanging;
        }

        /// <summary>
        /// Returning true consumes the Android hardware back press, so the page stays open.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true;
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        protected override void OnViewModelSet()
        {
            context = ViewModel;
            deleteTapped.Command = ViewModel.DeleteCommand;
            ViewModel.SetNavigatePage(Navigation);
            frontEngineListView.ItemSelected += OnItemTappedFrontEngine;
            couplingListView.ItemSelected += OnItemTappedCoupling;
            inCabListView.ItemSelected += OnItemTappedInCab;
            trailerListView.ItemSelected += OnItemTappedTrailer;

            // Index 3 is the trailer tab when all four tabs are present; after removing it, the
            // first tab is selected.
            if (!ViewModel.Model.IsTrailerTabVisible)
            {
                inspectionTab.RemoveTab(3);
                inspectionTab.SelectedTabIndex = 0;
            }

            // When the in-cab, front-engine and coupling lists are all null or empty, only the
            // trailer tab is kept. The lookup matches the header text "TRAILER", so if no tab has
            // that header, nothing changes.
            if ((ViewModel.Model?.InCab == null || ViewModel.Model?.InCab?.Count == 0)
                                                && (ViewModel.Model?.FrontEngine == null || ViewModel.Model?.FrontEngine?.Count == 0)
                                                && (ViewModel.Model?.Coupling == null || ViewModel.Model?.Coupling?.Count == 0))
            {
                var tabItem = inspectionTab.ItemSource.FirstOrDefault(t => t.HeaderText.Equals("TRAILER"));
                if (tabItem != null)
                {
                    //Remove other tabs
                    while (inspectionTab.ItemSource.Count > 0)
                    {
                        // Each removal at index 0 shifts the remaining tabs down, so the loop
                        // empties the collection; tabItem keeps its reference so it can be added
                        // back.
                        inspectionTab.RemoveTab(0);
                    }

                    //Positioning only trailer tab
                    tabItem.IsCurrent = true;
                    // The trailer tab comes back as the first and current tab, styled red as step
                    // one.
                    tabItem.HeaderIcon = "Step1Red.png";
                    tabItem.HeaderTextColor = Color.Red;
                    inspectionTab.AddTab(tabItem, 0, true);
                }
            }
        }

        private async void BtnSubmitIOS_OnClicked(object sender, EventArgs e)
        {
            // A visible item in any section means a defect form is open. Submitting then asks for
            // confirmation, and the answer is applied to visibleItem. Otherwise the inspection is
            // certified.
            if ((ViewModel.Model.Trailer != null && ViewModel.Model.Trailer.Any(f => f.IsVisible))
                || (ViewModel.Model.InCab != null && ViewModel.Model.InCab.Any(f => f.IsVisible))
                || (ViewModel.Model.Coupling != null && ViewModel.Model.Coupling.Any(f => f.IsVisible))
                || (ViewModel.Model.FrontEngine != null && ViewModel.Model.FrontEngine.Any(f => f.IsVisible)))
            {
                var dialog = new Utils.Dialogs();
                dialog.Confirm(ResourceFile.eDVIRWCancelDefect, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onTakeAction);
            }
            else
            {
                await NavigateTableView();
            }
        }

        /// <summary>
        /// With no defect form open, submitting certifies the inspection.
        /// </summary>
        private System.Threading.Tasks.Task NavigateTableView() => ViewModel.CertifyInspection();

        private void TabView_PositionChanging(object sender, PositionChangingEventArgs e)
        {
            // The keyboard is hidden before every tab move, including moves that are then
            // cancelled.
            DependencyService.Get<Utils.Interfaces.IKeyboardHelper>().HideKeyboard();

            if ((ViewModel.Model.Trailer != null && ViewModel.Model.Trailer.Any(f => f.IsVisible))
                || (ViewModel.Model.InCab != null && ViewModel.Model.InCab.Any(f => f.IsVisible))
                || (ViewModel.Model.Coupling != null && ViewModel.Model.Coupling.Any(f => f.IsVisible))
                || (ViewModel.Model.FrontEngine != null && ViewModel.Model.FrontEngine.Any(f => f.IsVisible)))
            {
                // Cancelling keeps the user on the current tab; after answering the dialog they
                // must choose the tab again.
                e.Canceled = true;
                var dialog = new Utils.Dialogs();
                dialog.Confirm(ResourceFile.eDVIRWCancelDefect, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onTakeAction);
            }
        }

        private void TabView_PositionChanged(object sender, Xam.Plugin.TabView.PositionChangedEventArgs e)
        {
            // With trailer items the last tab index is 3, otherwise 2; a null model or list counts
            // as no trailer items. Example: no trailer items and NewPosition 2 gives true.
            _isLastTab = ViewModel.Model?.Trailer?.Count > 0 ? e.NewPosition == 3 : e.NewPosition == 2;

            var nextTab = e.NewPosition;
            // counter numbers tabs from 1 in list order. Non-current tabs get a gray icon named by
            // their position, and the current tab gets a red icon named NewPosition + 1. Example:
            // moving to position 1 of four tabs gives Step1Gray, Step2Red, Step3Gray, Step4Gray.
            var counter = 1;
            (sender as TabViewControl).ItemSource.ToList().ForEach(t =>
            {
                if (!t.IsCurrent)
                {
                    t.HeaderIcon = t.HeaderIcon = $"Step{counter}Gray";
                    t.HeaderTextColor = t.HeaderTextColor = Color.Gray;
                }
                else
                {
                    t.HeaderIcon = t.HeaderIcon = $"Step{nextTab + 1}Red";
                    t.HeaderTextColor = t.HeaderTextColor = Color.Red;
                }
                counter++;
            });
            // The analytics name is chosen by tab position, then by check-in, then by kiosk mode,
            // with eDVIR otherwise; positions above 3 report nothing.
            switch (e.NewPosition)
            {
                case 0:
                    ViewModelLocator.AnalyticsService?.TrackPageInformation(App.CheckInLocation.ShouldCheckin ? "Checkin Front and Engine" :
                         ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode() ? "Kiosk Inspection Front and Engine" : "eDVIR Front and Engine");
                    break;
                case 1:
                    ViewModelLocator.AnalyticsService?.TrackPageInformation(App.CheckInLocation.ShouldCheckin ? "Checkin Coupling" :
                         ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode() ? "Kiosk Inspection Coupling" : "eDVIR Coupling");
                    break;
                case 2:
                    ViewModelLocator.AnalyticsService?.TrackPageInformation(App.CheckInLocation.ShouldCheckin ? "Checkin In Cab" :
                        ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode() ? "Kiosk Inspection In Cab" : "eDVIR In Cab");
                    break;
                case 3:
                    ViewModelLocator.AnalyticsService?.TrackPageInformation(App.CheckInLocation.ShouldCheckin ? "Checkin Trailer" :
                         ViewModelLocator.Locator.UserDatabaseMethods.IsKioskMode() ? "Kiosk Inspection Trailer" : "eDVIR Trailer");
                    break;
            }
        }

        /// <summary>
        /// The four add handlers differ only in the section type they pass; a parameter that is not
        /// an Item reaches AddDefectOnTapped as null.
        /// </summary>
        private void AddFrontEngineDefectOnTapped(object sender, EventArgs e)
        {
            var tappedEventArgs = e as TappedEventArgs;
            var item = tappedEventArgs?.Parameter as Item;
            AddDefectOnTapped(item, Models.eDVIRType.FrontAndEngine);
        }

        private void AddCouplingDefectOnTapped(object sender, EventArgs e)
        {
            var tappedEventArgs = e as TappedEventArgs;
            var item = tappedEventArgs?.Parameter as Item;
            AddDefectOnTapped(item, Models.eDVIRType.Coupling);
        }

        private void AddInCabDefectOnTapped(object sender, EventArgs e)
        {
            var tappedEventArgs = e as TappedEventArgs;
            var item = tappedEventArgs?.Parameter as Item;
            AddDefectOnTapped(item, Models.eDVIRType.InCab);
        }
        private void AddTrailerDefectOnTapped(object sender, EventArgs e)
        {
            var tappedEventArgs = e as TappedEventArgs;
            var item = tappedEventArgs?.Parameter as Item;
            AddDefectOnTapped(item, Models.eDVIRType.Trailer);
        }        

        /// <summary>
        /// Records the item as visibleItem, tags its section type, runs AddDefectCommand, hides the
        /// keyboard and scrolls the trailer list to it. Any exception, such as a null item failing
        /// at item.Type, is swallowed, and visibleItem is left as set.
        /// </summary>
        private void AddDefectOnTapped(Item item, Models.eDVIRType eDVIRType)
        {
            try
            {
                visibleItem = item;
                item.Type = eDVIRType;
                context.AddDefectCommand.Execute(item);
                DependencyService.Get<Utils.Interfaces.IKeyboardHelper>().HideKeyboard();
                trailerListView.ScrollTo(item, ScrollToPosition.MakeVisible, false);
            }
            catch (Exception)
            {                
                // ignored
            }
        }

        private void SaveDefectOnClick(object sender, EventArgs e)
        {
            try
            {
                Item item;

                // On Android the save control is a tap gesture carrying the item as its parameter;
                // on other platforms it is a Button carrying it as CommandParameter.
                if (Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android)
                {
                    var tappedEventArgs = e as TappedEventArgs;
                    item = tappedEventArgs?.Parameter as Item;
                }
                else
                {
                    var button = sender as Button;
                    item = button.CommandParameter as Item;
                }
                SaveDefect(item, false);
            }
            catch (Exception)
            {                
                // ignored
            }
        }

        private void SaveDefect(Item item, bool fromQuestion)
        {
            // An "Other" defect needs a comment; a null, empty or whitespace-only comment shows an
            // alert and leaves the item and its form untouched.
            if (item.displayName == "Other" && string.IsNullOrWhiteSpace(item.Comments))
            {
                DisplayAlert(ResourceFile.AlertHeader, ResourceFile.LaneInspectionRequired, ResourceFile.AlertOkText);
            }
            else
            {
                // Saving toggles. An unsaved item becomes saved and its complaint is restored. A
                // saved item pressed from the form's button is unsaved, cleared and its complaint
                // marked deleted.
                if (!item.IsSaved)
                {
                    item.IsSaved = true;
                    if (item.selectedComplaint != null) item.selectedComplaint.Deleted = false;
                }
                else
                {
                    // From the dialog, a saved item keeps its state, so confirming never undoes an
                    // existing defect; the commands below still run.
                    if (!fromQuestion)
                    {
                        item.IsSaved = false;
                        item.Comments = string.Empty;
                        item.positions.Where(p => p.IsSelected).ToList().ForEach(p =>
                        {
                            p.PositionCheckBoxButtonSelected = "CheckboxUnselected.png";
                            p.IsSelected = false;
                        });
                        if (item.selectedComplaint != null) item.selectedComplaint.Deleted = true;
                    }
                }
                // On every path that passes the comment check, the item is sent through
                // AddDefectCommand, its form is closed and the refresh command runs.
                context.AddDefectCommand.Execute(item);
                item.IsVisible = false;
                context.CancelOrRefreshCommand.Execute(item);
            }
        }

        private void CancelDefectOnClick(object sender, EventArgs e)
        {
            ExecuteCancelOrRefreshCommand(visibleItem);
        }

        /// <summary>
        /// Yes saves visibleItem with fromQuestion true, and No discards the open form's edits.
        /// </summary>
        private void OnTakeActionResult(bool isOk)
        {
            if (!isOk)
            {
                ExecuteCancelOrRefreshCommand(visibleItem);
            }
            else
            {
                SaveDefect(visibleItem, true);
            }
        }

        private void ExecuteCancelOrRefreshCommand(Item item)
        {
            // With no recorded item this does nothing. Otherwise it closes the form, clears the
            // comment and unchecks every selected position.
            if (item != null)
            {
                item.IsVisible = false;
                item.Comments = string.Empty;
                item.positions.Where(p => p.IsSelected).ToList().ForEach(p =>
                {
                    p.PositionCheckBoxButtonSelected = "CheckboxUnselected.png";
                    p.IsSelected = false;
                });
                // Only a complaint that was never saved is marked deleted, so cancelling edits on
                // a saved defect keeps it.
                if (item.selectedComplaint != null && !item.IsSaved) item.selectedComplaint.Deleted = true;
                context.CancelOrRefreshCommand.Execute(item);
            }
        }

        private void SelectOnTapped(object sender, EventArgs e)
        {
            var tappedEventArgs = e as TappedEventArgs;
            var item = tappedEventArgs?.Parameter as PositionItem;
            // The tapped PositionItem, or null if the parameter has another type, is passed to
            // SelectCommand.
            context.SelectCommand.Execute(item);
        }

        private void OnItemTappedFrontEngine(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as Models.Item;

            // Only the tapped row's own section is checked. Picking a different row while a form
            // in that section is open points visibleItem at the open item, so the dialog answer
            // applies to it, not to the tapped row.
            if (ViewModel.Model.FrontEngine != null
                && ViewModel.Model.FrontEngine.Any(f => f.IsVisible)
                && !item.IsVisible)
            {
                var dialog = new Utils.Dialogs();
                visibleItem = ViewModel.Model.FrontEngine.FirstOrDefault(f => f.IsVisible);
                dialog.Confirm(ResourceFile.eDVIRWCancelDefect, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onTakeAction);
            }
        }

        private void OnItemTappedCoupling(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as Models.Item;

            if (ViewModel.Model.Coupling != null
                && ViewModel.Model.Coupling.Any(f => f.IsVisible)
                && !item.IsVisible)
            {
                var dialog = new Utils.Dialogs();
                visibleItem = ViewModel.Model.Coupling.FirstOrDefault(f => f.IsVisible);
                dialog.Confirm(ResourceFile.eDVIRWCancelDefect, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onTakeAction);
            }
        }

        private void OnItemTappedInCab(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as Models.Item;

            if (ViewModel.Model.InCab != null
                && ViewModel.Model.InCab.Any(f => f.IsVisible)
                && !item.IsVisible)
            {
                var dialog = new Utils.Dialogs();
                visibleItem = ViewModel.Model.InCab.FirstOrDefault(f => f.IsVisible);
                dialog.Confirm(ResourceFile.eDVIRWCancelDefect, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onTakeAction);
            }
        }

        private void OnItemTappedTrailer(object sender, ItemTappedEventArgs e)
        {
            var item = e.Item as Models.Item;

            if (ViewModel.Model.Trailer != null
                && ViewModel.Model.Trailer.Any(f => f.IsVisible)
                && !item.IsVisible)
            {
                var dialog = new Utils.Dialogs();
                visibleItem = ViewModel.Model.Trailer.FirstOrDefault(f => f.IsVisible);
                dialog.Confirm(ResourceFile.eDVIRWCancelDefect, ResourceFile.AlertHeader, ResourceFile.AlertYesText, ResourceFile.AlertNoText, onTakeAction);
            }
        }

        private void FrontEngineListView_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The scroll-down hint is hidden only when the last row appears; any other appearing
            // row shows it again. Example: with 10 items, index 9 hides it and index 3 shows it.
            fgScrollDownIndicator.IsVisible = e.ItemIndex != ViewModel.Model.FrontEngine.Count - 1;
        }

        private void CouplingListView_OnItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // Same rule for the coupling list: with 5 items, index 4 hides the hint and index 0
            // shows it again.
            exteriorScrollDownIndicator.IsVisible = e.ItemIndex != ViewModel.Model.Coupling.Count - 1;
        }
    }
}
