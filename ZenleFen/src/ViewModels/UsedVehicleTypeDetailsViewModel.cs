/*
 * Backs a used-vehicle search screen: it loads vehicle-type entries for a location and search
 * text, then pages through the detail records of the selected type. Typing, picking a suggestion
 * or scanning a barcode each fetch the type list, mark the matching type through
 * GetCurrentVehicleSales and pass it to GetVehicleTypeDetails, which loads page one and computes
 * Model.Pages. GetVehicleDataInBackground then fetches later pages, and UpdateVehicleList appends
 * them to Model.CurrentVehicleTypeResponse. A fresh first-page load sets IsExecutionCancelled, so
 * a background page still in flight is discarded. Prepare has to run first, because every method
 * reads Model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Logging;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using ZenleFen.DBServices;
using ZenleFen.Interfaces;
using ZenleFen.MockServices;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.Utils;
using ZenleFen.Views;
using ZalvoLix.UsedVehicles.Models.Dto;
using Xamarin.Forms;
using UsedVehicleSales = ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales;
using UsedVehicleSalesTypeDetails = ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSalesTypeDetails;
using ZalvoLix.Location.Interfaces;
using ZalvoLix;
using ZenleFen.ZalvoLix;
using System.Web;
using ZenleFen.UsedVehicles.Models.Dto;

namespace ZenleFen.ViewModels
{
    public class UsedVehicleTypeDetailsViewModel : BaseViewModel<UsedVehicleTypeDetailsModel>
    {
        private readonly IUsedVehicleApi _usedVehicle;
        public IMvxNavigationService NavigationService;
        private IUserDatabaseMethods _userDatabaseMethods;
        private ILocationSearchService locationSearch;
        private IFuelDetailsService fuelDetailsService;
        private IDemoUsedVehicleDatabaseMethods _demoUsedVehicleDatabaseMethods;
        private INavigation navigation;
        public IDialog dialog;
        private NavigateToScheduleServiceAndViewFleet navigateToScheduleServiceAndViewFleet;
        private IMvxCommand deleteCommand;
        private IMvxCommand launchBarCodeScanCommand;
        private IMvxCommand searchForCommand;
        /// <summary>
        /// Set true by GetVehicleTypeDetails and by a failed background load, and set false when a
        /// background page request starts; a background result that arrives while it is true is
        /// thrown away.
        /// </summary>
        public bool IsExecutionCancelled = false;

        /// <summary>
        /// Each command is created on first access and cached in its backing field, so repeated
        /// binding reads get the same instance.
        /// </summary>
        public IMvxCommand DeleteCommand => deleteCommand ?? (deleteCommand = new MvxAsyncCommand(DeleteCall));
        public IMvxCommand LaunchBarCodeScanCommand => launchBarCodeScanCommand ?? (launchBarCodeScanCommand = new MvxAsyncCommand(LaunchBarCodeScan));
        public IMvxCommand SearchForCommand => searchForCommand ?? (searchForCommand = new MvxAsyncCommand(SearchForSuggestion));


        public UsedVehicleTypeDetailsViewModel(IDialog dialog,
                                               IUsedVehicleApi usedVehicle,
                                               ILocationSearchService locationSearch,
                                               IFuelDetailsService fuelDetailsService,
                                               IUserDatabaseMethods userDatabaseMethods,
                                               IDemoUsedVehicleDatabaseMethods demoUsedVehicleDatabaseMethods,
                                               IMvxLogProvider logProvider,
                                               IMvxNavigationService navigationService) : base(logProvider, navigationService)
        {
            this.dialog = dialog;
            _usedVehicle = usedVehicle;
            _userDatabaseMethods = userDatabaseMethods;
            _demoUsedVehicleDatabaseMethods = demoUsedVehicleDatabaseMethods;
            // ReloadFromBundle invokes this handler when the restored bundle reports
            // "Authenticated".
            OnLoginAction += LoginSucess;
            NavigationService = navigationService;
            this.locationSearch = locationSearch;
            this.fuelDetailsService = fuelDetailsService;
            navigateToScheduleServiceAndViewFleet = new NavigateToScheduleServiceAndViewFleet(NavigationService);
        }

        /// <summary>
        /// Matches bundle values rather than keys, checking "Login", "Authenticated" and
        /// "SkipLogin" in that order; only the first match applies, and with no match the overlay
        /// visibility is left as it was.
        /// </summary>
        protected override void ReloadFromBundle(IMvxBundle state)
        {
            var values = state.Data.Values;
            if (values.Contains("Login"))
            {
                IsLoginOverLayVisible = true;
            }
            else if (values.Contains("Authenticated"))
            {
                IsLoginOverLayVisible = false;
                OnLoginAction?.Invoke();
            }
            else if (values.Contains("SkipLogin"))
            {
                IsLoginOverLayVisible = false;
            }
            base.ReloadFromBundle(state);
        }
        public async void LoginSucess()
        {
            try
            {
                // In the schedule-service flow, navigation is requested before the page is flagged
                // as logged in.
                if (App.IsSchduleService)
                    navigateToScheduleServiceAndViewFleet.NavigateToScheduleService();
                // Once this is set, DeleteCall goes to location search instead of closing the
                // page.
                Model.IsLoginInthisPage = true;
            }
            catch (Exception ex)
            {
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Scans a code, uses the first result as the search text and runs the same search as
        /// leaving the entry field; when exactly one detail record comes back, that record is
        /// opened at once.
        /// </summary>
        public async Task LaunchBarCodeScan()
        {
            try
            {
                Model.ShowBusyIndicator = true;
                Model.IsSearchSuggestionsVisible = false;
                var scanResult = await ScanDriverVehicle(_userDatabaseMethods, NavigationService, locationSearch, fuelDetailsService, dialog, getScannedVehicleDetails: false, multipleScan: false, true, ResourceFile.UsedVehicleBarCodeScan, isFromEditVehicle: false, isFromeDVIRSelection: false, isFromUVSSearch: true);
                // A cancelled or empty scan skips the search and only clears the busy indicator.
                if (scanResult != null && scanResult.Results?.Count() > 0)
                {
                    Model.SearchVehicleText = scanResult.Results.FirstOrDefault();
                    await SearchEntry_Unfocused();
                    // Only a single match opens directly; zero or several matches leave the result
                    // list on screen.
                    if (Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails != null && Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails.Count == 1)
                    {
                        var usedVehicleSalesdetails = Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails?.FirstOrDefault();
                        // The search text is cleared before the detail page is opened.
                        Model.SearchVehicleText = string.Empty;
                        UvsListItemSelected(usedVehicleSalesdetails);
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
        /// Copies the chosen suggestion into the search text and searches with it; unlike
        /// SearchEntry_Unfocused, it URL path encodes the term and does not check connectivity
        /// first.
        /// </summary>
        private async Task SearchForSuggestion()
        {
            try
            {
                Model.ShowBusyIndicator = true;
                Model.IsSearchSuggestionsVisible = false;
                Model.SearchVehicleText = Model.Suggestion;
                // An empty location code is sent when all locations are loaded; otherwise
                // App.LocationCode limits the query.
                Model.UsedVehicle = await _usedVehicle.GetVehicleByLocationName(App.IsUVSAllLocationLoaded ? string.Empty : App.LocationCode, HttpUtility.UrlPathEncode(Model.Suggestion));
                // Prefers the entry the service returned as selected, and falls back to the first
                // entry.
                Model.SelectedUsedVehicleType = Model.UsedVehicle.FirstOrDefault(c => c.IsSelected) ?? Model.UsedVehicle.FirstOrDefault();
                await GetVehicleTypeDetails(GetCurrentVehicleSales(Model.SelectedUsedVehicleType));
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
        /// If the login happened on this page, it opens location search; otherwise it closes this
        /// view model.
        /// </summary>
        private async Task DeleteCall()
        {
            if (Model.IsLoginInthisPage)
                NavigateLocationSearch();
            else
                await NavigationService.Close(this);
        }

        [ExcludeFromCodeCoverage]
        void NavigateLocationSearch()
        {
            NavigationService.Navigate<LocationSearchViewModel>();
        }
        /// <summary>
        /// The view passes in its INavigation so UvsListItemSelected can inspect the page stack.
        /// </summary>
        public void SetNavigatePage(INavigation navigation)
        {
            this.navigation = navigation;
        }
        /// <summary>
        /// Starts a new result set: it resets to page one, flags any background load as cancelled,
        /// empties the current list, picks the selected type, sets Pages and fetches page one. On
        /// success, CurrentPage moves to 2, so the background loader continues from the second
        /// page.
        /// </summary>
        public async Task GetVehicleTypeDetails(List<UsedVehicleSales> currentUsedVehicle)
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    Model.CurrentPage = 1;
                    IsExecutionCancelled = true;
                    Model.IsNoDataFound = false;
                    Model.UsedVehicle = currentUsedVehicle;
                    // The bound collection is cleared in place, so the list empties while the new
                    // request runs.
                    Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails?.Clear();
                    Model.ShowBusyIndicator = true;

                    Model.SelectedUsedVehicleType = Model.UsedVehicle.FirstOrDefault(c => c.IsSelected) ?? Model.UsedVehicle.FirstOrDefault();
                    if (Model.SelectedUsedVehicleType != null)
                    {
                        Model.CurrentCount = Model.SelectedUsedVehicleType.Count;
                        // Pages is the type's count divided by the page size, rounded up. For
                        // example, a count of 45 with PageSize 20 gives Ceiling(2.25) = 3. When
                        // CheckEnvironment returns true, there is only one page.
                        Model.Pages = _userDatabaseMethods.CheckEnvironment()
                            ? 1
                            : (int)Math.Ceiling((double)Model.SelectedUsedVehicleType.Count / Model.PageSize);
                        Model.CurrentVehicleTypeResponse =
                            await _usedVehicle.GetVehicleTypeDetails(Model.SelectedUsedVehicleType, Model.CurrentPage, Model.PageSize, HttpUtility.UrlPathEncode(Model.SearchVehicleText));
                    }
                    Model.ShowBusyIndicator = false;

                    // An empty or missing response shows the LocationNotFound alert and leaves
                    // CurrentPage at 1, which stops the background paging from advancing past it.
                    if (Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails?.Count > 0)
                    {
                        PrepareAutomationIds();
                        Model.CurrentPage += 1;
                        // IsBrowsAll is true if any entry in the type list is flagged IsBrowsAll.
                        Model.IsBrowsAll = currentUsedVehicle.Any(c => c.IsBrowsAll);
                    }
                    else
                        dialog.Alert(ResourceFile.LocationNotFound, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
                }
                else
                {
                    Model.ShowBusyIndicator = false;
                    // When offline, the network alert is shown without being awaited.
                    Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
                }
            }
            catch (Exception ex)
            {
                // On failure, the master-detail gesture is enabled again, and IsNoDataFound shows
                // whether any rows survived.
                EnableMasterDetailPageGesture(true);
                Model.ShowBusyIndicator = false;
                Model.IsNoDataFound = Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails == null || Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails.Count == 0;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Fetches the next page while CurrentPage is at most Pages. With Pages 3, a call at page 2
        /// appends page 2 and moves to 3, and the next call appends page 3 and moves to 4. After
        /// that, calls do nothing.
        /// </summary>
        public async Task GetVehicleDataInBackground()
        {
            try
            {
                UsedVehicleDetailsWithSorting currentVehicle = null;
                // Past the last page, currentVehicle stays null and the method changes nothing.
                if (Model.CurrentPage <= Model.Pages)
                {
                    IsExecutionCancelled = false;
                    // As with the first-page request, the search text is passed URL path
                    // encoded.
                    currentVehicle = await _usedVehicle.GetVehicleTypeDetails(Model.SelectedUsedVehicleType, Model.CurrentPage, Model.PageSize, HttpUtility.UrlPathEncode(Model.SearchVehicleText));
                }

                if (currentVehicle != null)
                {
                    // This check runs after the await. If GetVehicleTypeDetails started a new
                    // search meanwhile, the flag is true, the page belongs to the old search and
                    // is dropped, and CurrentPage is set to 1.
                    if (!IsExecutionCancelled)
                    {
                        if(Model.PagedVehicleTypeResponse != null)
                            Model.PagedVehicleTypeResponse?.UsedVehicleSalesTypeDetails?.ToList().Clear();
                        else
                            Model.PagedVehicleTypeResponse = new UsedVehicleDetailsWithSorting();
                        // The fetched page becomes PagedVehicleTypeResponse, which
                        // UpdateVehicleList reads from.
                        Model.PagedVehicleTypeResponse = currentVehicle;
                        if (Model.PagedVehicleTypeResponse?.UsedVehicleSalesTypeDetails?.Count > 0)
                        {
                            // The page is appended, automation ids are renumbered across the whole
                            // list, and paging moves forward by one.
                            UpdateVehicleList();
                            PrepareAutomationIds();
                            Model.CurrentPage += 1;
                        }
                    }
                    else
                    {
                        Model.CurrentPage = 1;
                    }
                }
                currentVehicle = null;
            }
            catch (Exception ex)
            {
                // After a failed background load, paging returns to page one and later results are
                // treated as cancelled.
                Model.CurrentPage = 1;
                Model.ShowBusyIndicator = false;
                IsExecutionCancelled = true;
                ViewModelLocator.Locator.ExceptionHandler.ReportException(ex);
                ViewModelLocator.Locator.ExceptionHandler.ShowAlert(ResourceFile.InternalError, ResourceFile.AlertHeader, ResourceFile.AlertOkText);
            }
        }
        /// <summary>
        /// Expects PagedVehicleTypeResponse to be set. Items are added one by one to an existing
        /// non-empty list; an empty or null list is replaced by a new ObservableCollection of the
        /// page. When CurrentVehicleTypeResponse is null, nothing is added.
        /// </summary>
        public void UpdateVehicleList()
        {
            var usedVehicles = Model.PagedVehicleTypeResponse.UsedVehicleSalesTypeDetails;
            if (usedVehicles != null && usedVehicles.Any())
            {
                if (Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails != null && Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails.Any())
                {
                    foreach (var usedVehicle in usedVehicles)
                    {
                        Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails.Add(usedVehicle);
                    }
                }
                else if (Model.CurrentVehicleTypeResponse != null)
                    Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails = new System.Collections.ObjectModel.ObservableCollection<UsedVehicleSalesTypeDetails>(usedVehicles);
            }
            // IsNoDataFound is true when the combined list is null or empty.
            Model.IsNoDataFound = Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails == null || Model.CurrentVehicleTypeResponse?.UsedVehicleSalesTypeDetails.Count == 0;
        }
        /// <summary>
        /// Opens the vehicle info page for the tapped record unless a UsedVehicleInfo page is
        /// already on top of the stack, which prevents a second push. If no navigation was
        /// supplied, the check yields null, which never equals the type, so navigation goes ahead.
        /// </summary>
        public async void UvsListItemSelected(UsedVehicleSalesTypeDetails usedVehicleSalesTypeDetails)
        {
            Model.ShowBusyIndicator = true;
            if (navigation?.NavigationStack?[navigation.NavigationStack.Count - 1].GetType() != typeof(UsedVehicleInfo))
            {
                // The navigation runs on the main thread and is not awaited. The busy flag is
                // therefore cleared at once below, and again after navigation completes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.Navigate<UsedVehicleInfoViewModel, UsedVehicleInfoModel>(new UsedVehicleInfoModel()
                    {
                        UsedVehicleSalesTypeDetails = usedVehicleSalesTypeDetails,
                        SelectedUsedVehicleType = Model.SelectedUsedVehicleType
                    });
                    Model.ShowBusyIndicator = false;
                });
            }
            Model.ShowBusyIndicator = false;
        }
        /// <summary>
        /// Clears IsSelected on every entry, then selects entries whose Type matches
        /// itemSelected.Type ignoring case, as long as they have a count. It returns the same list
        /// after changing it in place. When the match has no count, nothing is selected and callers
        /// fall back to the first entry.
        /// </summary>
        public List<UsedVehicleSales> GetCurrentVehicleSales(UsedVehicleSales itemSelected)
        {
            foreach (var c in Model.UsedVehicle)
            {
                c.IsSelected = false;
            }

            foreach (var c in Model.UsedVehicle)
            {
                if (!c.Type.ToLower().Equals(itemSelected.Type.ToLower()))
                    continue;
                if (c.HasCount)
                    c.IsSelected = true;
            }
            return Model.UsedVehicle;
        }
        /// <summary>
        /// Gives each row ids ending in its one-based position; for example, the third row gets the
        /// name resource followed by "3". IndexOf finds the first equal item, so rows that compare
        /// equal share a number.
        /// </summary>
        public void PrepareAutomationIds()
        {
            if (Model.CurrentVehicleTypeResponse != null)
            {
                foreach (var responseVehicle in Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails)
                {
                    // Because the index comes from the full list, appended pages continue the
                    // numbering instead of restarting at 1.
                    var index = Model.CurrentVehicleTypeResponse.UsedVehicleSalesTypeDetails.IndexOf(responseVehicle) + 1;
                    responseVehicle.AutomationIdVehicleName = $"{ResourceFile.AutomationUVSVehicleName}{index}";
                    responseVehicle.AutomationIdVehicleNumber = $"{ResourceFile.AutomationUVSVehicleNumber}{index}";
                    responseVehicle.AutomationIdPrice = $"{ResourceFile.AutomationUVSVehiclePrice}{index}";
                    responseVehicle.AutomationIdMileage = $"{ResourceFile.AutomationUVSVehicleMileage}{index}";
                }
            }
        }

        /// <summary>
        /// Non-blank text shows the clear icon and suggestions and hides the barcode icon. Blank
        /// text removes the clear icon, hides suggestions and shows the barcode icon.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async void SearchEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                // The clear icon is set only when no icon is currently shown.
                if (Model.SearchImage == string.Empty)
                    Model.SearchImage = "CrossIcon.png";
                Model.IsSearchSuggestionsVisible = true;
            }
            else if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.SearchImage = string.Empty;
                Model.IsSearchSuggestionsVisible = false;
            }

            // After the first block, blank text always leaves SearchImage empty, so this branch
            // applies whenever the text is blank.
            if (string.IsNullOrEmpty(Model.SearchVehicleText.Trim()) && Model.SearchImage == string.Empty)
            {
                Model.BarCodeImageIsVisible = true;
            }
            else if (!string.IsNullOrEmpty(Model.SearchVehicleText.Trim()))
            {
                Model.BarCodeImageIsVisible = false;
            }
        }

        /// <summary>
        /// Runs the search with the raw, unencoded search text. LaunchBarCodeScan also calls it
        /// after a scan.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public async Task SearchEntry_Unfocused()
        {
            try
            {
                if (Connectivity.IsConnected)
                {
                    Model.ShowBusyIndicator = true;
                    Model.IsSearchSuggestionsVisible = false;

                    // The location scope follows the same rule as in SearchForSuggestion: empty
                    // when all locations are loaded.
                    Model.UsedVehicle = await _usedVehicle.GetVehicleByLocationName(App.IsUVSAllLocationLoaded ? string.Empty : App.LocationCode, Model.SearchVehicleText);
                    Model.SelectedUsedVehicleType = Model.UsedVehicle.FirstOrDefault(c => c.IsSelected) ?? Model.UsedVehicle.FirstOrDefault();
                    await GetVehicleTypeDetails(GetCurrentVehicleSales(Model.SelectedUsedVehicleType));
                    Model.ShowBusyIndicator = false;
                }
                else
                {
                    await Xamarin.Forms.Application.Current.MainPage.DisplayAlert(ResourceFile.AlertHeader, ResourceFile.NetworkError, ResourceFile.AlertOkText);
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
        /// Takes the navigation parameter as Model and resets the paging and search controls to
        /// their starting state.
        /// </summary>
        public override void Prepare(UsedVehicleTypeDetailsModel parameter)
        {
            Model = parameter;
            Model.CurrentPage = 1;
            Model.SearchImage = string.Empty;
            Model.IsSearchSuggestionsVisible = false;
            Model.BarCodeImageIsVisible = true;
            // The border colour comes from the application resource "WhiteBordercolor"; if there
            // is no current Application, it is null.
            Model.SearchEntryBordercolor = Application.Current?.Resources["WhiteBordercolor"]?.ToString();
            Model.SearchEntryLayoutBounds = new Rectangle(0d, 0.01d, 1d, 0.40d);
        }
    }
}
