/*
 * Holds one vehicle row of the scanned and shared lists; apart from the two flags, properties take
 * effect only if set before the row is bound, since they don't notify.
 */
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.Models
{
    /// <summary>
    /// A scanned or shared vehicle as the roadside and eDVIR screens list it. Selection and the
    /// issue mark notify the list.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ScannedVehicleInformation : ObservableBase
    {
        /// <summary>
        /// Plain auto-properties: a value changed after binding does not redraw the row.
        /// </summary>
        public string accountNumber { get; set; }
        public string number { get; set; }
        public string vehicleNumber { get; set; }
        public string vin { get; set; }
        public string vehicleTypeName { get; set; }
        public string CheckImageAutomationId { get; set; }
        public string CheckMarkTextAutomationId { get; set; }
        public string EditVehicleTextAutomationId { get; set; }
        /// <summary>
        /// Both flags start false, so a new row is unselected with its warning hidden until a
        /// caller sets them.
        /// </summary>
        bool _isSelected;
        public bool IsSelected { get => _isSelected; set { _isSelected = value; RaisePropertyChanged(); } }
        bool _isShowIssue;
        public bool IsShowIssue { get => _isShowIssue; set { _isShowIssue = value; RaisePropertyChanged(); } }
        public string PencilImageAutomationId { get; set; }
        public string separationLineAutomationId { get; set; }
        public string TruckIcon { get; set; }
        public string TruckIconAutomationId { get; set; }
        public string VehicleAutomationId { get; set; }
        public string WarningIconAutomationId { get; set; }
    }
}
