using System.Collections.ObjectModel;
using Xamarin.Forms;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// State of a group's share history: who it was shared with and the share form.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ViewGroupHistoryModel : ObservableBase
    {
        bool _isGroupHistoryListVisible;
        public bool IsGroupHistoryListVisible { get => _isGroupHistoryListVisible; set => SetProperty(ref _isGroupHistoryListVisible, value); }
        bool _showShareGroupPopUp;
        public bool ShowShareGroupPopUp { get => _showShareGroupPopUp; set => SetProperty(ref _showShareGroupPopUp, value); }
        ObservableCollection<History> _groupHistoryList;
        public ObservableCollection<History> GroupHistoryList { get => _groupHistoryList; set => SetProperty(ref _groupHistoryList, value); }
        int _groupId;
        public int GroupId { get => _groupId; set => SetProperty(ref _groupId, value); }
        ObservableCollection<GroupInfo> _groupList;
        public ObservableCollection<GroupInfo> GroupList { get => _groupList; set => SetProperty(ref _groupList, value); }
        bool _isNewGroupNameLayoutVisible;
        public bool IsNewGroupNameLayoutVisible { get => _isNewGroupNameLayoutVisible; set => SetProperty(ref _isNewGroupNameLayoutVisible, value); }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set => SetProperty(ref _isNoDataFound, value); }
        bool _isShareGroupLayoutVisible;
        public bool IsShareGroupLayoutVisible { get => _isShareGroupLayoutVisible; set => SetProperty(ref _isShareGroupLayoutVisible, value); }
        string _newGroupHeading;
        public string NewGroupHeading { get => _newGroupHeading; set => SetProperty(ref _newGroupHeading, value); }
        string _newGroupName;
        public string NewGroupName { get => _newGroupName; set => SetProperty(ref _newGroupName, value); }
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set => SetProperty(ref _nextButtonColor, value); }
        string _role;
        public string Role { get => _role; set => SetProperty(ref _role, value); }
        int _selectIndex;
        public int SelectIndex { get => _selectIndex; set => SetProperty(ref _selectIndex, value); }
        int _shareButtonHeight;
        public int ShareButtonHeight { get => _shareButtonHeight; set => SetProperty(ref _shareButtonHeight, value); }
        string _shareEmail;
        public string ShareEmail { get => _shareEmail; set => SetProperty(ref _shareEmail, value); }
        Color _shareGroupButtonColor;
        public Color ShareGroupButtonColor { get => _shareGroupButtonColor; set => SetProperty(ref _shareGroupButtonColor, value); }
        string _shareGroupQuestion;
        public string ShareGroupQuestion { get => _shareGroupQuestion; set => SetProperty(ref _shareGroupQuestion, value); }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set => SetProperty(ref _showBusyIndicator, value); }
    }
}
