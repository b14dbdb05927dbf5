using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.Models
{
    /// <summary>
    /// A position on an inspection item (for example left front) that a defect can name.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PositionItem : ObservableBase
    {
        int _positionId;
        public int positionId { get => _positionId; set => SetProperty(ref _positionId, value); }
        int _parentId;
        public int parentId { get => _parentId; set => SetProperty(ref _parentId, value); }
        bool _isSelected;
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        string _positionCheckBoxButtonSelected;
        public string PositionCheckBoxButtonSelected { get => _positionCheckBoxButtonSelected; set => SetProperty(ref _positionCheckBoxButtonSelected, value); }
    }
}
