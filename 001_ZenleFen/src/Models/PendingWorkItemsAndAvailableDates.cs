using System.Collections.ObjectModel;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// placeholder
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PendingWorkItemsAndAvailableDates
    {
        public ObservableCollection<GetPendingWorkItemsResult> GetPendingWorkItemsResult { get; set; }
        public AvailableDates AvailableDates { get; set; }
        public decimal TotalEtc { get; set; }
    }
}
