using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// An item the driver inspects on a vehicle.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionItem
    {

    }
}
