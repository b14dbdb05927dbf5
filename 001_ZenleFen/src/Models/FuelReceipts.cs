using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// One page of the receipt history (driver.fuelReceipts).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FuelReceipts
    {
        public int count { get; set; }
        public string next { get; set; }
        public List<Result> results { get; set; }
    }
}
