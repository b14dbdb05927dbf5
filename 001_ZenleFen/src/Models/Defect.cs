using System;
using System.Collections.Generic;
using ZenleFen.Utils;
using ZenleFen.ViewModels;
using ZenleFen.ViewModels;

namespace ZenleFen.Models
{
    /// <summary>
    /// A defect found in an inspection, or an open one carried over from the last inspection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Defect : ObservableBase
    {
        int _id;
        public int id { get => _id; set => SetProperty(ref _id, value); }
        int _inspectionItemId;
        public int inspectionItemId { get => _inspectionItemId; set => SetProperty(ref _inspectionItemId, value); }
        DateTime _date;
        public DateTime date { get => _date; set => SetProperty(ref _date, value); }
        public string FormattedDate => date.ToString("MM/dd/yyyy");
        string _displayName;
        public string displayName { get => _displayName; set => SetProperty(ref _displayName, value); }
        string _description;
        public string description { get => _description; set => SetProperty(ref _description, value); }
        string _status;
        public string status { get => _status; set => SetProperty(ref _status, value); }
        Complaint _complaint;
        public Complaint complaint { get => _complaint; set => SetProperty(ref _complaint, value); }
        List<PositionItem> _positions;
        public List<PositionItem> positions { get => _positions; set => SetProperty(ref _positions, value); }
        bool _isDefectStatusVisible;
        public bool IsDefectStatusVisible { get => _isDefectStatusVisible; set => SetProperty(ref _isDefectStatusVisible, value); }
        bool _isDeferAllowed;
        public bool IsDeferAllowed { get => _isDeferAllowed; set => SetProperty(ref _isDeferAllowed, value); }
        StillDefect _stillDefect;
        public StillDefect StillDefect { get => _stillDefect; set => SetProperty(ref _stillDefect, value); }
    }

    /// <summary>
    /// The driver's answer whether a carried-over defect is still there.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StillDefect : ObservableBase
    {
        bool _isSelected;
        public bool IsSelected { get => _isSelected; set => SetProperty(ref _isSelected, value); }
        string _yesStillDefectRadioButtonSelected;
        public string YesStillDefectRadioButtonSelected { get => _yesStillDefectRadioButtonSelected; set => SetProperty(ref _yesStillDefectRadioButtonSelected, value); }
    }
}
