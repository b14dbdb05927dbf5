using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Reply of the vehicle-number or VIN validation query: data.validateVehicle is the vehicle
    /// found, null when none matches.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ValidateVehicleResponse
    {
        public ValidateVehicleData data { get; set; }
    }

    /// <summary>
    /// The data object of the validation reply.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ValidateVehicleData
    {
        public InspectionVehicle validateVehicle { get; set; }
    }
}
