using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A defect the electronic logging device reported for the vehicle.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class EldDefect
    {
        public string comments { get; set; }
        public int defectId { get; set; }
        public string taskDescription { get; set; }
        public string vehicleNumber { get; set; }
    }
}
