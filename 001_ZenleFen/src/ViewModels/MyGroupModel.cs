using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of the vehicle-groups page: the groups and the new or renamed group name.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class MyGroupModel : ObservableBase
    {
        ObservableCollection<GroupInfo> _groupList;
        public ObservableCollection<GroupInfo> GroupList { get => _groupList; set => SetProperty(ref _groupList, value); }
        bool _isFromScheduleService;
        public bool IsFromScheduleService { get => _isFromScheduleService; set => SetProperty(ref _isFromScheduleService, value); }
        bool _isNewGroupNameLayoutVisible;
        public bool IsNewGroupNameLayoutVisible { get => _isNewGroupNameLayoutVisible; set => SetProperty(ref _isNewGroupNameLayoutVisible, value); }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set => SetProperty(ref _isNoDataFound, value); }
        bool _isReNameGroup;
        public bool IsReNameGroup { get => _isReNameGroup; set => SetProperty(ref _isReNameGroup, value); }
        string _newGroupHeading;
        public string NewGroupHeading { get => _newGroupHeading; set => SetProperty(ref _newGroupHeading, value); }
        string _newGroupName;
        public string NewGroupName { get => _newGroupName; set => SetProperty(ref _newGroupName, value); }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set => SetProperty(ref _nextButtonColor, value); }
        Group _seletedGroupInfo;
        public Group SeletedGroupInfo { get => _seletedGroupInfo; set => SetProperty(ref _seletedGroupInfo, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
    }
}
