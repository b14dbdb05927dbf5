/*
 * Runs a vehicle inspection screen where the user marks defect items in four groups (front/engine,
 * coupling, in-cab, trailer), picks positions and a complaint for each, and then certifies.
 * Prepare takes the model passed in and, while ItemList is still empty, LoadPriorItems marks the
 * items matching the last inspection's defects as saved and adds them to ItemList. ShowOrHideItems
 * keeps at most one item expanded, tracked in _oldItem, and adds or removes items in ItemList as
 * they are toggled. UpdateItems refreshes an item's checkbox image and complaint, then removes it
 * and inserts it back at the same index in its group. CertifyInspection turns ItemList into Defect
 * records and navigates with them to the contact info screen.
 */
using LogHelper;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBServices;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZenleFen.ViewModels
{
    public class eDVIRInspectionViewModel : BaseViewModel<eDVIRInspectionModel>
    {
        public IMvxNavigationService NavigationService;
        public Interfaces.IDialog dialog;
        private IUserDatabaseMethods userDatabaseMethods;
        private IUnitDetailsService unitDetailsService;
        private Xamarin.Forms.INavigation navigation;
        /// <summary>
        /// The item expanded most recently; ShowOrHideItems compares each tapped item with it using
        /// == to decide between toggling that item and switching to a new one.
        /// </summary>
        private Item _oldItem;
        private IMvxCommand selectCommand;
        private IMvxCommand selectComplaintCommand;
        private IMvxCommand deleteCommand;

        public IMvxCommand SelectCommand => selectCommand ?? (selectCommand = new MvxCommand<PositionItem>(SelectClicked));
        public IMvxCommand SelectComplaintCommand => selectComplaintCommand ?? (selectComplaintCommand = new MvxCommand<Complaint>(SelectComplaintClicked));
        public IMvxCommand<Item> AddDefectCommand { get; private set; }
        public IMvxCommand<Item> CancelOrRefreshCommand { get; private set; }
        /// <summary>
        /// Items that become defects on certify; CertifyInspection builds one Defect per entry, and
        /// Prepare loads prior defects only while this list is empty, so they are loaded once per
        /// view model instance.
        /// </summary>
        List<Item> ItemList = new List<Item>();
        public eDVIRInspectionViewModel(Interfaces.IDialog dialog, IUserDatabaseMethods userDatabaseMethods, IUnitDetailsService unitDetailsService, ILocationSearchService locationSearch, IFuelDetailsService fuelDetailsService, IMvxLogProvider logProvider, IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            NavigationService = navigationService;
            this.dialog = dialog;
            this.userDatabaseMethods = userDatabaseMethods;
            this.unitDetailsService = unitDetailsService;
            Model = new eDVIRInspectionModel();
            // Prepare sets this colour again because it replaces Model with the navigation
            // parameter.
            Model.SubmitButtonColor = Xamarin.Forms.Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
            AddDefectCommand = new MvxCommand<Item>(ShowOrHideItems);
            CancelOrRefreshCommand = new MvxCommand<Item>(UpdateItems);

            // The page name tracked depends on kiosk mode; if AnalyticsService is null, the ?.
            // skips tracking.
            ViewModelLocator.AnalyticsService?.TrackPageInformation(userDatabaseMethods.IsKioskMode() ? "Kiosk Inspection Start" : "eDVIR Start");

        }

        /// <summary>
        /// Handler for CancelOrRefreshCommand; passing false means the selected complaint of an
        /// unsaved item is cleared during the refresh.
        /// </summary>
        private void UpdateItems(Item item)
        {
            UpdateItems(item, false);
        }

        public void ShowOrHideItems(Item item)
        {
            try
            {
                // Tapping the item that is already current toggles it; tapping any other item
                // collapses the old one and opens the new one. For example, with B expanded,
                // tapping A hides and refreshes B, shows A, refreshes A, and then makes A the
                // current item.
                if (_oldItem == item)
                {
                    // Closing a saved, open item records it in ItemList, but only when no entry
                    // with the same displayName is already there, so repeated toggles never add
                    // duplicates.
                    if (item.IsSaved && item.IsVisible)
                    {
                        var data = ItemList.Where(i => i.displayName == item.displayName);
                        if (data.Count() == 0)
                        {
                            ItemList.Add(item);
                        }
                    }
                    else
                    {
                        // Closing an item that was opened but never saved removes it from
                        // ItemList.
                        if (!item.IsSaved && item.IsVisible)
                            ItemList.Remove(item);
                    }

                    item.IsVisible = !item.IsVisible;
                }
                else
                {
                    if (_oldItem != null)
                    {
                        _oldItem.IsVisible = false;
                        UpdateItems(_oldItem, false);
                    }


                    item.IsVisible = true;
                }

                UpdateItems(item, false);

                _oldItem = item;
            }
            catch (Exception)
            {

            }
        }  

        /// <summary>
        /// The item must be in the collection that matches its Type: IndexOf would otherwise return
        /// -1, and Insert(-1) throws. The item is never null here, because its fields are read on
        /// the first line.
        /// </summary>
        private void UpdateItems(Item item, bool isFromPosSelection)
        {
            // Either a saved or an open item shows the selected image; only an item that is both
            // unsaved and closed shows the unselected one.
            item.DefectCheckBoxSelected = item.IsSaved || item.IsVisible ? "RolesBullets.png" : "CheckboxUnselected.png";
            // A position tap passes true so the complaint survives; every other refresh drops the
            // complaint of an unsaved item.
            if (item.selectedComplaint != null && !item.IsSaved && !isFromPosSelection)
            {
                item.selectedComplaint = null;
            }
            // Captured after the possible clear, so the else branches below restore whatever
            // complaint remains.
            Complaint complaint = item.selectedComplaint;
            switch (item.Type)
            {
                case eDVIRType.FrontAndEngine:
                    if (Model.FrontEngine != null && Model.FrontEngine.Count > 0)
                    {
                        // The index is taken before the removal, so the item goes back into its
                        // original slot and the order of the group does not change.
                        int index = Model.FrontEngine.IndexOf(item);
                        Model.FrontEngine.Remove(item);
                        Model.FrontEngine.Insert(index, item);

                        // If a defect from the last inspection has this item's name, the complaint
                        // is always reset to the entry in this item's complaints whose displayName
                        // matches that defect's complaint. The result is null when that defect has
                        // no complaint or nothing matches.
                        if (Model.LastInspectionDefects != null && Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName) != null)
                        {
                            Defect defect = Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName);
                            // After the reinsert, Model.FrontEngine[index] is this same item, so
                            // the lookup runs over its own complaints.
                            item.selectedComplaint = Model.FrontEngine[index].complaints.FirstOrDefault(i => defect.complaint != null && i.displayName == defect.complaint.displayName);
                        }
                        else
                        {
                            item.selectedComplaint = complaint;
                        }
                    }
                    break;
                case eDVIRType.Coupling:
                    if (Model.Coupling != null && Model.Coupling.Count > 0)
                    {
                        int index = Model.Coupling.IndexOf(item);
                        Model.Coupling.Remove(item);
                        Model.Coupling.Insert(index, item);

                        if (Model.LastInspectionDefects != null && Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName) != null)
                        {
                            Defect defect = Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName);
                            item.selectedComplaint = Model.Coupling[index].complaints.FirstOrDefault(i => defect.complaint != null && i.displayName == defect.complaint.displayName);
                        }
                        else
                        {
                            item.selectedComplaint = complaint;
                        }
                    }
                    break;
                case eDVIRType.InCab:
                    if (Model.InCab != null && Model.InCab.Count > 0)
                    {
                         int index = Model.InCab.IndexOf(item);
                        Model.InCab.Remove(item);
                        Model.InCab.Insert(index, item);

                        if (Model.LastInspectionDefects != null && Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName) != null)
                        {
                            Defect defect = Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName);
                            item.selectedComplaint = Model.InCab[index].complaints.FirstOrDefault(i => defect.complaint != null && i.displayName == defect.complaint.displayName);
                        }
                        else
                        {
                            item.selectedComplaint = complaint;
                        }
                    }
                    break;
                case eDVIRType.Trailer:
                    if (Model.Trailer != null && Model.Trailer.Count > 0)
                    {
                        int index = Model.Trailer.IndexOf(item);
                        Model.Trailer.Remove(item);
                        Model.Trailer.Insert(index, item);
                        if (Model.LastInspectionDefects != null && Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName) != null)
                        {
                            Defect defect = Model.LastInspectionDefects.FirstOrDefault(l => l.displayName == item.displayName);
                            item.selectedComplaint = Model.Trailer[index].complaints.FirstOrDefault(i => defect.complaint != null && i.displayName == defect.complaint.displayName);
                        }
                        else
                        {
                            item.selectedComplaint = complaint;

                        }
                    }
                    break;                
                // Any other type only gets the checkbox and complaint changes made above.
                default:
                    break;
            }
        }

        /// <summary>
        /// Like the other commands, this is created on first access and then reused.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxCommand(DeleteCall));

        public void SelectClicked(PositionItem item)
        {
            // Flips the position between the two images. IsSelected is set to true whichever way
            // the image goes.
            item.PositionCheckBoxButtonSelected = item.PositionCheckBoxButtonSelected.Equals("CheckboxUnselected.png") ? "RolesBullets.png" : "CheckboxUnselected.png";
            item.IsSelected = true;
            // The parent item is searched in the groups in this order, and the first match by id
            // wins. A null group, or one with no match, falls through to the next group. If no
            // group matches, data stays null and UpdateItems then throws, so parentId must point
            // to an existing item.
            Item data = Model.FrontEngine?.FirstOrDefault(x => x.id == item.parentId) ?? Model.Coupling?.FirstOrDefault(x => x.id == item.parentId) ?? Model.InCab?.FirstOrDefault(x => x.id == item.parentId) ?? Model.Trailer?.FirstOrDefault(x => x.id == item.parentId);

            if (data?.selectedPositions != null)
            {
                // The image just set decides whether the position is added to the parent's
                // selection or removed from it.
                if (item.PositionCheckBoxButtonSelected.Equals("RolesBullets.png"))
                    data.selectedPositions.Add(item);
                else if (item.PositionCheckBoxButtonSelected.Equals("CheckboxUnselected.png"))
                    data.selectedPositions.Remove(item);

            }
            else if (data != null)
            {
                // A parent with no selection list gets a new one holding only this position.
                data.selectedPositions = new List<PositionItem>() { item };
            }
            // Passing true keeps the item's complaint, even when the item is unsaved.
            UpdateItems(data, true);
        }

        public  void SelectComplaintClicked(Complaint item)
        {
            // The parent item is found in the same way, and in the same group order, as in
            // SelectClicked.
            Item data = Model.FrontEngine?.FirstOrDefault(x => x.id == item.parentId) ?? Model.Coupling?.FirstOrDefault(x => x.id == item.parentId) ?? Model.InCab?.FirstOrDefault(x => x.id == item.parentId) ?? Model.Trailer?.FirstOrDefault(x => x.id == item.parentId);

            // The tapped complaint replaces the current one only when a complaint is already set;
            // the item is then refreshed through CancelOrRefreshCommand.
            if (data?.selectedComplaint != null)
            {
                data.selectedComplaint = item;
            }
            CancelOrRefreshCommand.Execute(data);
        }

        public override Task Initialize()
        {
            // For each group, the last item flagged topItem is marked as the last top defect and
            // then removed and inserted back at the index it had.
            var lastTop = Model.FrontEngine?.Where(d => d.topItem)?.LastOrDefault();
            var lastTopCouple = Model.Coupling?.Where(d => d.topItem)?.LastOrDefault();
            var lastTopInCab = Model.InCab?.Where(d => d.topItem)?.LastOrDefault();
            var lastTopTrailer = Model.Trailer?.Where(d => d.topItem)?.LastOrDefault();

            // These are null when the group is null. .Value is read only when the matching item
            // was found, which means the group exists.
            int? indexTopFrontAndEngine = Model.FrontEngine?.IndexOf(lastTop);
            int? indexTopCoupling = Model.Coupling?.IndexOf(lastTopCouple);
            int? indexTopInCab = Model.InCab?.IndexOf(lastTopInCab);
            int? indexTopTrailer = Model.Trailer?.IndexOf(lastTopTrailer);

            if (lastTop != null)
                lastTop.IsLastTopDefect = true;
            if (lastTopCouple != null)
                lastTopCouple.IsLastTopDefect = true;
            if (lastTopInCab != null)
                lastTopInCab.IsLastTopDefect = true;
            if (lastTopTrailer != null)
                lastTopTrailer.IsLastTopDefect = true;

            if (lastTop != null)
            {
                Model.FrontEngine.Remove(lastTop);
                Model.FrontEngine.Insert(indexTopFrontAndEngine.Value, lastTop);
            }
            if (lastTopCouple != null)
            {
                Model.Coupling.Remove(lastTopCouple);
                Model.Coupling.Insert(indexTopCoupling.Value, lastTopCouple);
            }
            if (lastTopInCab != null)
            {
                Model.InCab.Remove(lastTopInCab);
                Model.InCab.Insert(indexTopInCab.Value, lastTopInCab);
            }
            if (lastTopTrailer != null)
            {
                Model.Trailer.Remove(lastTopTrailer);
                Model.Trailer.Insert(indexTopTrailer.Value, lastTopTrailer);
            }
            return base.Initialize();
        }

        public override void Prepare(eDVIRInspectionModel parameter)
        {
            /// when return from edvir vin scan, it new model was created and reset all the values. So need to assign values to existing model
            Model = parameter;
            Model.SubmitButtonColor = Xamarin.Forms.Color.FromHex(AppGlobalVariables.entryBorderErrorColor);
            // A non-empty ItemList means prior defects were already applied, and loading them
            // again would add duplicate entries.
            if(!ItemList.Any())
            {
                LoadPriorItems();
            }
        }

        /// <summary>
        /// For each defect from the last inspection, the groups are searched in a fixed order and
        /// the first item with the same displayName is taken. Defects that match nothing are
        /// skipped. If LastInspectionDefects is null, the loop throws; the catch then logs the
        /// error and hides the busy indicator.
        /// </summary>
        public void LoadPriorItems()
        {
           try { 
            eDVIRType selectedType = eDVIRType.FrontAndEngine;
            foreach (Defect defect in Model.LastInspectionDefects)
            {
                Item item = null;
                if (Model.FrontEngine != null && Model.FrontEngine.Count > 0 && item == null)
                {
                    item = Model.FrontEngine.FirstOrDefault(i => i.displayName == defect.displayName);
                    // selectedType is overwritten by each group that is searched. Since later
                    // groups are searched only while item is still null, it ends up naming the
                    // group where the item was found.
                    selectedType = eDVIRType.FrontAndEngine;
                }
                if (Model.Coupling != null && Model.Coupling.Count > 0 && item == null)
                {
                    item = Model.Coupling.FirstOrDefault(i => i.displayName == defect.displayName);
                    selectedType = eDVIRType.Coupling;
                }
                if (Model.InCab != null && Model.InCab.Count > 0 && item == null)
                {
                    item = Model.InCab.FirstOrDefault(i => i.displayName == defect.displayName);
                    selectedType = eDVIRType.InCab;
                }
                if (Model.Trailer != null && Model.Trailer.Count > 0 && item == null)
                {
                    item = Model.Trailer.FirstOrDefault(i => i.displayName == defect.displayName);
                    selectedType = eDVIRType.Trailer;
                }

                if (item != null)
                {
                    item.DefectCheckBoxSelected = "RolesBullets.png";
                    
                    item.Comments = defect.description;
                    item.Type = selectedType;
                    // Positions from the prior defect become the item's selection, and each of the
                    // item's own positions with the same positionId is shown as selected.
                    if (defect.positions != null)
                    {
                        item.selectedPositions = defect.positions;
                        foreach (var positionItem in item.positions)
                        {
                            if (item.selectedPositions.Any(selected => selected.positionId == positionItem.positionId))
                            {
                                positionItem.IsSelected = true;
                                positionItem.PositionCheckBoxButtonSelected = "RolesBullets.png";
                            }
                        }
                    }

                    if (defect.complaint != null)
                    {
                        item.selectedComplaint = defect.complaint;
                        // The complaint's parentId is pointed at this item so
                        // SelectComplaintClicked can find its parent.
                        item.selectedComplaint.parentId = item.id;
                    }
                    // Marking the item saved keeps its checkbox selected and stops UpdateItems
                    // from clearing its complaint.
                    item.IsSaved = true;
                    ItemList.Add(item);


                }
            }
            }catch(Exception ex)
            {
                Model.ShowBusyIndicator = false;
                Logging.WriteException(ex);
            }
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
        }

        public void SetNavigatePage(Xamarin.Forms.INavigation navigation)
        {
            this.navigation = navigation;
        }

        /// <summary>
        /// Abandoning needs a connection: offline, the user only sees an error alert. Online, the
        /// view model closes only after the user confirms.
        /// </summary>
        private async void DeleteCall()
        {
            if (!Connectivity.IsConnected)
            {
                await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkErrorMessage, ResourceFile.AlertOkText);
                return;
            }
            bool answer = await Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.AbandonMessage, ResourceFile.AlertYesText, ResourceFile.AlertNoText);
            if (answer)
            {
                await NavigationService.Close(this);
            }
        }

        protected override void ReloadFromBundle(IMvxBundle state)
        {
            // The bundle values are checked in a fixed order, Login then Authenticated then
            // SkipLogin, and only the first marker found takes effect. Authenticated also runs
            // OnLoginAction. The base method runs after in every case.
            var parameters = state.Data.Values;
            if (parameters.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (parameters.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (parameters.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }

            base.ReloadFromBundle(state);
        }

        public async Task CertifyInspection()
        {
            try{

            // Each item in ItemList becomes one Defect. A null position selection becomes an empty
            // list, so the Defect always carries a non-null positions list.
            List<Defect> currentDefectList = (from x in ItemList
                                              select
                                              new Defect()
                                              {
                                                  displayName = x.displayName,
                                                  description = x.Comments,
                                                  positions = x.selectedPositions ?? new List<PositionItem>(),
                                                  inspectionItemId = x.id,
                                                  complaint = x.selectedComplaint
                                              }).ToList();

            Model.CurrentInspectionDefects = new ObservableCollection<Defect>(currentDefectList);
            foreach (Defect inspectionItem in Model.CurrentInspectionDefects)
                {
                    // Each defect is sent as its own analytics event, named from the prefix plus
                    // its displayName, with a count of 1.
                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Defects", "eDVIR_Defect_" + inspectionItem.displayName, 1);
                }
           

            // Navigation is queued on the main thread and runs after this method returns, so
            // exceptions thrown inside the lambda are not caught by the catch below.
            Device.BeginInvokeOnMainThread(async () => await NavigationService.Navigate<eDVIRContactInfoViewModel, eDVIRContactInfoModel>(new eDVIRContactInfoModel()
            {
                DriverVehicleInfoList = Model.DriverVehicleInfoList,
                CurrentInspectionDefects = Model.CurrentInspectionDefects,
                Mileage = Model.Mileage,
                Appointment = Model.Appointment,
                VehiclePMTasks = Model.VehiclePMTasks,
                EldDefects=Model.EldDefects,UseUpcomingAppointment=Model.UseUpcomingAppointment
            }));
            }
            catch (Exception ex)
            {
                // A failure while building or tracking the defects hides the busy indicator and
                // logs the exception instead of navigating.
                Model.ShowBusyIndicator = false;
                Logging.WriteException(ex);
            }
        }
    }
}
