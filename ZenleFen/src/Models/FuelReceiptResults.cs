using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// One page of the receipt history (driver.fuelReceipts). Not named FuelReceipts, which is the
    /// name of the fuel receipts page.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FuelReceiptResults
    {
        public int count { get; set; }
        public string next { get; set; }
        public List<Result> results { get; set; }
    }
}
