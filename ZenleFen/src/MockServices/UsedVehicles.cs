/*
 * Maps the UsedVehicles SQLite table; VehicleType is the key, so each type holds at most one JSON
 * Data row.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    [TableAttribute("UsedVehicles")]
    [ExcludeFromCodeCoverage]
    public class UsedVehicles
    {
        [PrimaryKeyAttribute]
        public string VehicleType { get; set; }
        public string Data { get; set; }
    }
}
