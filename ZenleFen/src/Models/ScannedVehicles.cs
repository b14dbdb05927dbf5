using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A vehicle the user scanned, as driver.scannedVehicles lists it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ScannedVehicles
    {
        public Vehicle vehicle { get; set; }
    }
}
