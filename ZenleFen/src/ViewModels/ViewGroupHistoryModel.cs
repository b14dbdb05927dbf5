/*
 * Holds the bindable state of a group's share-history screen as plain fields, each behind a
 * property whose setter stores the new value and then calls RaisePropertyChanged from
 * ObservableBase. No setter compares the old and new values, so assigning the same value again
 * still makes the call. No property reads or updates another. Anything that keeps the list, the
 * popup flags and the button state consistent with each other is done outside this class.
 */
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
        /// <summary>
        /// This is the only field given a starting value, so the history list begins shown. Every
        /// other flag here starts false, the numbers start at 0 and the references start null.
        /// </summary>
        bool _isGroupHistoryListVisible = true;
        public bool IsGroupHistoryListVisible { get => _isGroupHistoryListVisible; set { _isGroupHistoryListVisible = value; RaisePropertyChanged(); } }
        bool _showShareGroupPopUp;
        public bool ShowShareGroupPopUp { get => _showShareGroupPopUp; set { _showShareGroupPopUp = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Assigning a new collection goes through the setter. Adding or removing items in the
        /// existing ObservableCollection does not, and depends on the collection's own change
        /// events.
        /// </summary>
        ObservableCollection<History> _groupHistoryList;
        public ObservableCollection<History> GroupHistoryList { get => _groupHistoryList; set { _groupHistoryList = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Stays 0 until something assigns it; nothing in this class sets it.
        /// </summary>
        int _groupId;
        public int GroupId { get => _groupId; set { _groupId = value; RaisePropertyChanged(); } }
        ObservableCollection<GroupInfo> _groupList;
        public ObservableCollection<GroupInfo> GroupList { get => _groupList; set { _groupList = value; RaisePropertyChanged(); } }
        bool _isNewGroupNameLayoutVisible;
        public bool IsNewGroupNameLayoutVisible { get => _isNewGroupNameLayoutVisible; set { _isNewGroupNameLayoutVisible = value; RaisePropertyChanged(); } }
        bool _isNoDataFound;
        public bool IsNoDataFound { get => _isNoDataFound; set { _isNoDataFound = value; RaisePropertyChanged(); } }
        bool _isShareGroupLayoutVisible;
        public bool IsShareGroupLayoutVisible { get => _isShareGroupLayoutVisible; set { _isShareGroupLayoutVisible = value; RaisePropertyChanged(); } }
        string _newGroupHeading;
        public string NewGroupHeading { get => _newGroupHeading; set { _newGroupHeading = value; RaisePropertyChanged(); } }
        string _newGroupName;
        public string NewGroupName { get => _newGroupName; set { _newGroupName = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Color is a struct, so this and ShareGroupButtonColor hold the struct's default value
        /// until assigned rather than null.
        /// </summary>
        Color _nextButtonColor;
        public Color NextButtonColor { get => _nextButtonColor; set { _nextButtonColor = value; RaisePropertyChanged(); } }
        string _role;
        public string Role { get => _role; set { _role = value; RaisePropertyChanged(); } }
        int _selectIndex;
        public int SelectIndex { get => _selectIndex; set { _selectIndex = value; RaisePropertyChanged(); } }
        int _shareButtonHeight;
        public int ShareButtonHeight { get => _shareButtonHeight; set { _shareButtonHeight = value; RaisePropertyChanged(); } }
        string _shareEmail;
        public string ShareEmail { get => _shareEmail; set { _shareEmail = value; RaisePropertyChanged(); } }
        Color _shareGroupButtonColor;
        public Color ShareGroupButtonColor { get => _shareGroupButtonColor; set { _shareGroupButtonColor = value; RaisePropertyChanged(); } }
        string _shareGroupQuestion;
        public string ShareGroupQuestion { get => _shareGroupQuestion; set { _shareGroupQuestion = value; RaisePropertyChanged(); } }
        bool _showBusyIndicator;
        public bool ShowBusyIndicator { get => _showBusyIndicator; set { _showBusyIndicator = value; RaisePropertyChanged(); } }
    }
}
