using System.Collections.Generic;
using ZenleFen.Utils;
using ZenleFen.Models;

namespace ZalvoLix.ScheduleMaintenance.Models
{
    /// <summary>
    /// The work items a schedule-service request returns (data.scheduleServiceDetails).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ScheduleServiceDetails
    {
        public List<WorkItem> workItems { get; set; }
    }
}
