using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// An item the driver inspects on a vehicle, as initVehicleInspection.inspectionItems lists
    /// them; its type says the section of the inspection it belongs to.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionItem : Item
    {
    }
}
