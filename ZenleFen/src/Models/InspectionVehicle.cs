using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A vehicle as the validation and inspection queries return it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionVehicle
    {
        public string accountNumber { get; set; }
        public string make { get; set; }
        public string model { get; set; }
        public string vehicleNumber { get; set; }
        public string vehicleTypeName { get; set; }
        public string vehicleVIN { get; set; }
        public string year { get; set; }
    }
}
