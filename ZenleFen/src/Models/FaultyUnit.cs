using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A broken-down vehicle of a roadside case and the failure code (variables.faultyUnits).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class FaultyUnit
    {
        public string failure { get; set; }
        public string vehicleNumber { get; set; }
    }
}
