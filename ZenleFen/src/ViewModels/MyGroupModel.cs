/*
 * Holds the bindable state of a page that lists groups and edits a group name. Each property
 * stores its field and then calls RaisePropertyChanged, whose CallerMemberName parameter supplies
 * the property name, so IsNoDataFound = true notifies views of "IsNoDataFound" even when the value
 * was already true.
 */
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
        /// <summary>
        /// GroupList is null until assigned. Items added to or removed from the
        /// ObservableCollection notify views through its own CollectionChanged, while replacing the
        /// whole collection notifies through this property.
        /// </summary>
        ObservableCollection<GroupInfo> _groupList;
        public ObservableCollection<GroupInfo> GroupList { get => _groupList; set { _groupList = value; RaisePropertyChanged(); } }
        bool _isFromScheduleService;
        public bool IsFromScheduleService { get => _isFromScheduleService; set { _isFromScheduleService = value; RaisePropertyChanged(); } }
        bool _isNewGroupNameLayoutVisible;
        public bool IsNewGroupNameLayoutVisible { get => _isNewGroupNameLayoutVisible; set { _isNewGroupNameLayoutVisible = value; RaisePropertyChanged(); } }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set { _isNoDataFound = value; RaisePropertyChanged(); } }
        bool _isReNameGroup;
        public bool IsReNameGroup { get => _isReNameGroup; set { _isReNameGroup = value; RaisePropertyChanged(); } }
        string _newGroupHeading;
        public string NewGroupHeading { get => _newGroupHeading; set { _newGroupHeading = value; RaisePropertyChanged(); } }
        string _newGroupName;
        public string NewGroupName { get => _newGroupName; set { _newGroupName = value; RaisePropertyChanged(); } }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set { _nextButtonColor = value; RaisePropertyChanged(); } }
        /// <summary>
        /// SeletedGroupInfo holds a Group, which is a different type from the GroupInfo items in
        /// GroupList.
        /// </summary>
        Group _seletedGroupInfo;
        public Group SeletedGroupInfo { get => _seletedGroupInfo; set { _seletedGroupInfo = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
    }
}
