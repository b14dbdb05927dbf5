using System.Collections.Generic;
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.Models
{
    /// <summary>
    /// An item of the eDVIR inspection lists (front engine, coupling, in cab, trailer) with the
    /// positions and complaints a defect on it can name and what the driver picked.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Item : ObservableBase
    {
        double _positionsListHeight;
        public double positionsListHeight { get => _positionsListHeight; set => SetProperty(ref _positionsListHeight, value); }
        public bool IsComplaintAvailable => complaints?.Count > 0;
        public bool IsPositionAvailable => positions?.Count > 0;
        int _id;
        public int id { get => _id; set => SetProperty(ref _id, value); }
        string _displayName;
        public string displayName { get => _displayName; set => SetProperty(ref _displayName, value); }
        string _comments;
        public string Comments { get => _comments; set => SetProperty(ref _comments, value); }
        string _defectCheckBoxSelected;
        public string DefectCheckBoxSelected { get => _defectCheckBoxSelected; set => SetProperty(ref _defectCheckBoxSelected, value); }
        bool _isSaved;
        public bool IsSaved { get => _isSaved; set => SetProperty(ref _isSaved, value); }
        bool _isVisible;
        public bool IsVisible { get => _isVisible; set => SetProperty(ref _isVisible, value); }
        List<PositionItem> _positions;
        public List<PositionItem> positions { get => _positions; set => SetProperty(ref _positions, value); }
        List<Complaint> _complaints;
        public List<Complaint> complaints { get => _complaints; set => SetProperty(ref _complaints, value); }
        Complaint _selectedComplaint;
        public Complaint selectedComplaint { get => _selectedComplaint; set => SetProperty(ref _selectedComplaint, value); }
        List<PositionItem> _selectedPositions;
        public List<PositionItem> selectedPositions { get => _selectedPositions; set => SetProperty(ref _selectedPositions, value); }
        eDVIRType _type;
        public eDVIRType Type { get => _type; set => SetProperty(ref _type, value); }
        bool _topItem;
        public bool topItem { get => _topItem; set => SetProperty(ref _topItem, value); }
        bool _isLastTopDefect;
        public bool IsLastTopDefect { get => _isLastTopDefect; set => SetProperty(ref _isLastTopDefect, value); }
    }
}
