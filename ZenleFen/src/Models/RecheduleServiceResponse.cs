using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The work items of a schedule or reschedule request.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RecheduleServiceResponse
    {
        public List<WorkItem> workItems { get; set; }
    }
}
