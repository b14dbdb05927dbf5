using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// An ELD defect to defer (variables.defect).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EldDefectToUpdate
    {
        public string deferredReason { get; set; }
        public int eldDefectId { get; set; }
        public string updatedBy { get; set; }
        public string vehicleNumber { get; set; }
    }
}
