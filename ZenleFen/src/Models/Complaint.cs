/*
 * Each setter stores its value and then raises a change notification through ObservableBase, so a
 * bound view refreshes when a complaint's id, parent id, display name or Deleted flag changes.
 */
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.Models
{
    /// <summary>
    /// A complaint that can be reported on an inspection item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Complaint : ObservableBase
    {
        int _id;
        public int id { get => _id; set { _id = value; RaisePropertyChanged(); } }
        int _parentId;
        public int parentId { get => _parentId; set { _parentId = value; RaisePropertyChanged(); } }
        string _displayName;
        public string displayName { get => _displayName; set { _displayName = value; RaisePropertyChanged(); } }
        bool _deleted;
        public bool Deleted { get => _deleted; set { _deleted = value; RaisePropertyChanged(); } }
    }
}
