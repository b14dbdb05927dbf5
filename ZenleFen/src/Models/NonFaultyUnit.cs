using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A vehicle of a roadside case that is not broken down (variables.nonFaultyUnits).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class NonFaultyUnit
    {
        public string vehicleNumber { get; set; }
    }
}
