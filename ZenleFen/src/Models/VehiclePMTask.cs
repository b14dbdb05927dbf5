using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A preventive-maintenance task that is due on the vehicle.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class VehiclePMTask
    {
        public string description { get; set; }
        public int taskId { get; set; }
    }
}
