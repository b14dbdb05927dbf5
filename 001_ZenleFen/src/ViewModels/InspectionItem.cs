using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// An item the driver inspects on a vehicle.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionItem
    {

    }
}
