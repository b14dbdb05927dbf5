using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A defect whose status changes (variables.defectsToUpdate.defects).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DefectToUpdate
    {
        public int defectId { get; set; }
        public string deferredReason { get; set; }
        public string newStatus { get; set; }
    }
}
