using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A kind of used vehicle a location sells.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UsedVehicleType
    {
        public string Type { get; set; }
        public int Count { get; set; }
    }
}
