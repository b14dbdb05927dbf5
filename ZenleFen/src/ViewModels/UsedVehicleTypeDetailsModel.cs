/*
 * Holds the bindable state for the list of used vehicles of one type at a location: the loaded
 * responses, the paging counters and page size, the vehicle lists, and the search entry with its
 * suggestion. Each setter stores the value and then raises a change notice, with no equality
 * check. SearchVehicleText is the only setter that also sets another property.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZalvoLix.UsedVehicles.Models.Dto;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the used vehicles of one type at a location: the pages loaded and the search.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UsedVehicleTypeDetailsModel : ObservableBase
    {
        // The search and barcode bar above the type tabs; nothing hides it.
        bool _isVehicleStackVisible = true;
        public bool IsVehicleStackVisible { get => _isVehicleStackVisible; set { _isVehicleStackVisible = value; RaisePropertyChanged(); } }
        bool _barCodeImageIsVisible;
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set { _barCodeImageIsVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// CurrentCount, CurrentPage and Pages are stored as given; nothing here derives them from
        /// PageSize or from a response, so callers keep them in step.
        /// </summary>
        int _currentCount;
        public int CurrentCount { get => _currentCount; set { _currentCount = value; RaisePropertyChanged(); } }
        int _currentPage;
        public int CurrentPage { get => _currentPage; set { _currentPage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// CurrentVehicleTypeResponse and PagedVehicleTypeResponse share a type but have separate
        /// fields, so replacing one does not change the other.
        /// </summary>
        UsedVehicleDetailsWithSorting _currentVehicleTypeResponse;
        public UsedVehicleDetailsWithSorting CurrentVehicleTypeResponse { get => _currentVehicleTypeResponse; set { _currentVehicleTypeResponse = value; RaisePropertyChanged(); } }
        bool _isBrowsAll;
        public bool IsBrowsAll { get => _isBrowsAll; set { _isBrowsAll = value; RaisePropertyChanged(); } }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set { _isLoginInthisPage = value; RaisePropertyChanged(); } }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set { _isNoDataFound = value; RaisePropertyChanged(); } }
        bool _isSearchSuggestionsVisible;
        public bool IsSearchSuggestionsVisible { get => _isSearchSuggestionsVisible; set { _isSearchSuggestionsVisible = value; RaisePropertyChanged(); } }
        UsedVehicleDetailsWithSorting _pagedVehicleTypeResponse;
        public UsedVehicleDetailsWithSorting PagedVehicleTypeResponse { get => _pagedVehicleTypeResponse; set { _pagedVehicleTypeResponse = value; RaisePropertyChanged(); } }
        int _pages;
        public int Pages { get => _pages; set { _pages = value; RaisePropertyChanged(); } }
        // Vehicles asked for per page of the type list.
        int _pageSize = 20;
        public int PageSize { get => _pageSize; set { _pageSize = value; RaisePropertyChanged(); } }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set { _searchEntryBordercolor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Rectangle is a Xamarin.Forms struct, so reading this property returns a copy. Changing
        /// that copy's fields does nothing until the whole value is assigned back, and only that
        /// assignment raises a notice.
        /// </summary>
        Rectangle _searchEntryLayoutBounds;
        public Rectangle SearchEntryLayoutBounds { get => _searchEntryLayoutBounds; set { _searchEntryLayoutBounds = value; RaisePropertyChanged(); } }
        string _searchImage;
        public string SearchImage { get => _searchImage; set { _searchImage = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The setter first passes the same value through the Suggestion setter, so Suggestion's
        /// notice fires before SearchVehicleText's; typing abc leaves both as abc. Setting
        /// Suggestion alone leaves the search text untouched.
        /// </summary>
        string _searchVehicleText;
        // The typed text is what the "Search for" row offers.
        public string SearchVehicleText { get => _searchVehicleText; set { _searchVehicleText = value; Suggestion = value; RaisePropertyChanged(); } }
        /// <summary>
        /// These are List, not ObservableCollection, so adding or removing items raises nothing;
        /// bindings only see a change when a new list is assigned to the property.
        /// </summary>
        List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> _selectedUsedVehicle;
        public List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> SelectedUsedVehicle { get => _selectedUsedVehicle; set { _selectedUsedVehicle = value; RaisePropertyChanged(); } }
        ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales _selectedUsedVehicleType;
        public ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales SelectedUsedVehicleType { get => _selectedUsedVehicleType; set { _selectedUsedVehicleType = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
        string _suggestion;
        public string Suggestion { get => _suggestion; set { _suggestion = value; RaisePropertyChanged(); } }
        List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> _usedVehicle;
        public List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> UsedVehicle { get => _usedVehicle; set { _usedVehicle = value; RaisePropertyChanged(); } }
    }
}
