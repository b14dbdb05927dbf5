using ZenleFen.Models;
using ZenleFen.Utils;
using System.Collections.ObjectModel;

namespace ZenleFen.Models
{
  
    /// <summary>
    /// The pending work items of a vehicle, the dates service can be booked on, and the total
    /// estimated hours of the items.
    /// </summary>
    public class PendingWorkItemsAndAvailableDates
    {
        public ObservableCollection<GetPendingWorkItemsResult> GetPendingWorkItemsResult { get; set; }
        public AvailableDates AvailableDates { get; set; }
        public decimal TotalEtc { get; set; }
    }
}
