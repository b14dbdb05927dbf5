/*
 * Holds one position a defect can name, shown as a checkbox row, with each setter raising a change
 * notice so the bound row redraws at once.
 */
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
        public int positionId { get => _positionId; set { _positionId = value; RaisePropertyChanged(); } }
        string _displayName;
        public string displayName { get => _displayName; set { _displayName = value; RaisePropertyChanged(); } }
        int _parentId;
        public int parentId { get => _parentId; set { _parentId = value; RaisePropertyChanged(); } }
        bool _isSelected;
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Starts on the unselected image; the image name and IsSelected are set separately, and
        /// changing one leaves the other as it was.
        /// </summary>
        string _positionCheckBoxButtonSelected = "CheckboxUnselected.png";
        public string PositionCheckBoxButtonSelected { get => _positionCheckBoxButtonSelected; set { _positionCheckBoxButtonSelected = value; RaisePropertyChanged(); } }
    }
}
