using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A fuel receipt: sent as variables.fuelReceipt, and read back with its image
    /// (data.fuelReceipt) or the addresses it was shared with.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FuelReceipt
    {
        public string customerNbr { get; set; }
        public string date { get; set; }
        public double gallons { get; set; }
        public string image { get; set; }
        public bool isOCR { get; set; }
        public string pricePerGallon { get; set; }
        public string state { get; set; }
        public double total { get; set; }
        public string vehicleNumber { get; set; }
        public string vehicleVIN { get; set; }
        public string shareWith { get; set; }
    }
}
