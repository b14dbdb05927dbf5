using ZenleFen.Models;
using ZenleFen.Utils;
using System.Collections.Generic;

namespace ZenleFen.MockServices
{
  
    /// <summary>
    /// Shape of the demo pending-work-items payload: the list of results, available dates and a
    /// total.
    /// </summary>
    public class DemoPendingWorkItems
    {
        public List<GetPendingWorkItemsResult> GetPendingWorkItemsResult { get; set; }
        public object AvailableDates { get; set; }
        public double TotalEtc { get; set; }
    }
}
