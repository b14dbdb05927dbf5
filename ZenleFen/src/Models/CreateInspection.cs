using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Reply of the inspection submission (data.createInspection); null when it failed.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CreateInspection
    {
        public bool hasAccessToVehicle { get; set; }
    }
}
