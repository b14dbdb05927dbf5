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
        public int id { get => _id; set => SetProperty(ref _id, value); }
        int _parentId;
        public int parentId { get => _parentId; set => SetProperty(ref _parentId, value); }
        string _displayName;
        public string displayName { get => _displayName; set => SetProperty(ref _displayName, value); }
        bool _deleted;
        public bool Deleted { get => _deleted; set => SetProperty(ref _deleted, value); }
    }
}
