/*
 * Backs one row of an inspection list. Most setters store the value and raise a change
 * notification, while IsComplaintAvailable and IsPositionAvailable are computed from the lists on
 * each read. positions and complaints hold the choices offered, and selectedPositions and
 * selectedComplaint hold what the driver picked, kept in separate fields.
 */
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
        /// <summary>
        /// The height of the positions list is stored as given; nothing in this class computes it
        /// from the number of positions.
        /// </summary>
        double _positionsListHeight;
        public double positionsListHeight { get => _positionsListHeight; set { _positionsListHeight = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Uses a null-conditional count, so a null list gives null &gt; 0, which is false; null
        /// and empty lists both read as unavailable, while two complaints read as true. These
        /// properties raise no notification when complaints or positions is replaced.
        /// </summary>
        public bool IsComplaintAvailable => complaints?.Count > 0;
        public bool IsPositionAvailable => positions?.Count > 0;
        int _id;
        public int id { get => _id; set { _id = value; RaisePropertyChanged(); } }
        string _displayName;
        public string displayName { get => _displayName; set { _displayName = value; RaisePropertyChanged(); } }
        string _comments;
        public string Comments { get => _comments; set { _comments = value; RaisePropertyChanged(); } }
        string _defectCheckBoxSelected;
        /// <summary>
        /// A string rather than a bool, and it starts as null until something sets it.
        /// </summary>
        public string DefectCheckBoxSelected { get => _defectCheckBoxSelected; set { _defectCheckBoxSelected = value; RaisePropertyChanged(); } }
        bool _isSaved;
        public bool IsSaved { get => _isSaved; set { _isSaved = value; RaisePropertyChanged(); } }
        bool _isVisible;
        public bool IsVisible { get => _isVisible; set { _isVisible = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Replacing the list raises a notification, but adding to or removing from the existing
        /// List does not, because List is not observable.
        /// </summary>
        List<PositionItem> _positions;
        public List<PositionItem> positions { get => _positions; set { _positions = value; RaisePropertyChanged(); } }
        List<Complaint> _complaints;
        public List<Complaint> complaints { get => _complaints; set { _complaints = value; RaisePropertyChanged(); } }
        Complaint _selectedComplaint;
        public Complaint selectedComplaint { get => _selectedComplaint; set { _selectedComplaint = value; RaisePropertyChanged(); } }
        /// <summary>
        /// The selection is a separate list from positions, so a selected item is not removed from
        /// the offered positions.
        /// </summary>
        List<PositionItem> _selectedPositions;
        public List<PositionItem> selectedPositions { get => _selectedPositions; set { _selectedPositions = value; RaisePropertyChanged(); } }
        eDVIRType _type;
        public eDVIRType Type { get => _type; set { _type = value; RaisePropertyChanged(); } }
        bool _topItem;
        public bool topItem { get => _topItem; set { _topItem = value; RaisePropertyChanged(); } }
        bool _isLastTopDefect;
        public bool IsLastTopDefect { get => _isLastTopDefect; set { _isLastTopDefect = value; RaisePropertyChanged(); } }
    }
}
