using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// A row of a pick list (a state, or a roadside issue) that can be selected.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ListofStates : ObservableBase
    {
        public string SelectionImage { get; set; }
        bool _isSelected;
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(); } }
        public string SelectionImageAutomationId { get; set; }
        public string StateName { get; set; }
        public string StateNameAutomationId { get; set; }
    }
}
