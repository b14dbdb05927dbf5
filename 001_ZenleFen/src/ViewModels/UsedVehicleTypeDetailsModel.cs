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
        bool _isVehicleStackVisible;
        public bool IsVehicleStackVisible { get => _isVehicleStackVisible; set => SetProperty(ref _isVehicleStackVisible, value); }
        bool _barCodeImageIsVisible;
        public bool BarCodeImageIsVisible { get => _barCodeImageIsVisible; set => SetProperty(ref _barCodeImageIsVisible, value); }
        int _currentCount;
        public int CurrentCount { get => _currentCount; set => SetProperty(ref _currentCount, value); }
        int _currentPage;
        public int CurrentPage { get => _currentPage; set => SetProperty(ref _currentPage, value); }
        UsedVehicleDetailsWithSorting _currentVehicleTypeResponse;
        public UsedVehicleDetailsWithSorting CurrentVehicleTypeResponse { get => _currentVehicleTypeResponse; set => SetProperty(ref _currentVehicleTypeResponse, value); }
        bool _isBrowsAll;
        public bool IsBrowsAll { get => _isBrowsAll; set => SetProperty(ref _isBrowsAll, value); }
        bool _isLoginInthisPage;
        public bool IsLoginInthisPage { get => _isLoginInthisPage; set => SetProperty(ref _isLoginInthisPage, value); }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set => SetProperty(ref _isNoDataFound, value); }
        bool _isSearchSuggestionsVisible;
        public bool IsSearchSuggestionsVisible { get => _isSearchSuggestionsVisible; set => SetProperty(ref _isSearchSuggestionsVisible, value); }
        UsedVehicleDetailsWithSorting _pagedVehicleTypeResponse;
        public UsedVehicleDetailsWithSorting PagedVehicleTypeResponse { get => _pagedVehicleTypeResponse; set => SetProperty(ref _pagedVehicleTypeResponse, value); }
        int _pages;
        public int Pages { get => _pages; set => SetProperty(ref _pages, value); }
        int _pageSize;
        public int PageSize { get => _pageSize; set => SetProperty(ref _pageSize, value); }
        string _searchEntryBordercolor;
        public string SearchEntryBordercolor { get => _searchEntryBordercolor; set => SetProperty(ref _searchEntryBordercolor, value); }
        Rectangle _searchEntryLayoutBounds;
        public Rectangle SearchEntryLayoutBounds { get => _searchEntryLayoutBounds; set => SetProperty(ref _searchEntryLayoutBounds, value); }
        string _searchImage;
        public string SearchImage { get => _searchImage; set => SetProperty(ref _searchImage, value); }
        string _searchVehicleText;
        public string SearchVehicleText { get => _searchVehicleText; set => SetProperty(ref _searchVehicleText, value); }
        List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> _selectedUsedVehicle;
        public List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> SelectedUsedVehicle { get => _selectedUsedVehicle; set => SetProperty(ref _selectedUsedVehicle, value); }
        ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales _selectedUsedVehicleType;
        public ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales SelectedUsedVehicleType { get => _selectedUsedVehicleType; set => SetProperty(ref _selectedUsedVehicleType, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
        string _suggestion;
        public string Suggestion { get => _suggestion; set => SetProperty(ref _suggestion, value); }
        List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> _usedVehicle;
        public List<ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales> UsedVehicle { get => _usedVehicle; set => SetProperty(ref _usedVehicle, value); }
    }
}
