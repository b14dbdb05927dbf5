/*
 * Defect and StillDefect are observable models whose setters each store the value and then raise a
 * change notification, so bound views update. Each new Defect owns a StillDefect that is created
 * with it, starts unselected and holds the "RadioUnselected.png" image name. FormattedDate is
 * computed from date on each read but raises no notification of its own, so a binding to it does
 * not refresh when date changes unless something else triggers it.
 */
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
        public int id { get => _id; set { _id = value; RaisePropertyChanged(); } }
        int _inspectionItemId;
        public int inspectionItemId { get => _inspectionItemId; set { _inspectionItemId = value; RaisePropertyChanged(); } }
        DateTime _date;
        public DateTime date { get => _date; set { _date = value; RaisePropertyChanged(); } }
        /// <summary>
        /// In a .NET custom format the "/" is replaced by the current culture's date separator, so
        /// the fifth of March gives "03/05/" followed by the four-digit year under a culture that
        /// uses "/".
        /// </summary>
        public string FormattedDate => date.ToString("MM/dd/yyyy");
        string _displayName;
        public string displayName { get => _displayName; set { _displayName = value; RaisePropertyChanged(); } }
        string _description;
        public string description { get => _description; set { _description = value; RaisePropertyChanged(); } }
        string _status;
        public string status { get => _status; set { _status = value; RaisePropertyChanged(); } }
        Complaint _complaint;
        public Complaint complaint { get => _complaint; set { _complaint = value; RaisePropertyChanged(); } }
        List<PositionItem> _positions;
        public List<PositionItem> positions { get => _positions; set { _positions = value; RaisePropertyChanged(); } }
        bool _isDefectStatusVisible;
        public bool IsDefectStatusVisible { get => _isDefectStatusVisible; set { _isDefectStatusVisible = value; RaisePropertyChanged(); } }
        bool _isDeferAllowed;
        public bool IsDeferAllowed { get => _isDeferAllowed; set { _isDeferAllowed = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Initialised inline so that StillDefect is not null on a new defect; the setter still
        /// accepts null.
        /// </summary>
        StillDefect _stillDefect = new StillDefect();
        public StillDefect StillDefect { get => _stillDefect; set { _stillDefect = value; RaisePropertyChanged(); } }
    }

    /// <summary>
    /// The driver's answer whether a carried-over defect is still there.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class StillDefect : ObservableBase
    {
        /// <summary>
        /// IsSelected and the image name below are separate fields, and nothing in this class keeps
        /// them in step.
        /// </summary>
        bool _isSelected;
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(); } }
        /// <summary>
        /// Holds an image file name for the radio button rather than a flag, and starts as the
        /// unselected image.
        /// </summary>
        string _yesStillDefectRadioButtonSelected = "RadioUnselected.png";
        public string YesStillDefectRadioButtonSelected { get => _yesStillDefectRadioButtonSelected; set { _yesStillDefectRadioButtonSelected = value; RaisePropertyChanged(); } }
    }
}
