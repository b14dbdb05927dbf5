/*
 * Maps the PendingWorkItems SQLite table: one Data text per vehicle, keyed by the unique
 * VehicleNumber string.
 */
using ZenleFen.Models;
using ZenleFen.Utils;
using SQLite;

namespace ZenleFen.MockServices
{
    [TableAttribute("PendingWorkItems")]
    [ExcludeFromCodeCoverage]
    public class PendingWorkItems
    {
        [PrimaryKeyAttribute]
        public string VehicleNumber { get; set; }
        public string Data { get; set; }
    }
}
