/*
 * Plain auto-properties with no change notification, so a value changed after the row is bound
 * does not update the view. The several AutomationId strings hold identifiers for the parts of
 * each row.
 */
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A pending work item as the service-details list shows it, mapped from a WorkItem.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class GetPendingWorkItemsResult
    {
        public bool createdByCustomer { get; set; }
        public string display { get; set; }
        public string displayAutomationId { get; set; }
        public string estimatedTime { get; set; }
        public string estimatedTimeAutomationId { get; set; }
        /// <summary>
        /// eTC is a decimal held next to the string estimatedTime, and this class does not derive
        /// one from the other.
        /// </summary>
        public decimal eTC { get; set; }
        public bool HasRequiredService { get; set; }
        public int id { get; set; }
        public bool isdefect { get; set; }
        public bool IsWarningIconVisible { get; set; }
        public string locationNumber { get; set; }
        public string requiredTextAutomationId { get; set; }
        public string SeparationLineAutomationId { get; set; }
        public bool ShowVerticalDots { get; set; }
        public int skillId { get; set; }
        public bool sOPTask { get; set; }
        public string type { get; set; }
        public string warningIconAutomationId { get; set; }
    }
}
