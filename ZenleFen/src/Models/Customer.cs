/*
 * A plain bag of auto-properties with no logic or checks, so whatever a caller sets is sent as is;
 * the lower-case names follow the field names of the variables.
 */
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The signed-in user as GraphQL variables carry it (variables.customer).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Customer
    {
        public string accessingOneVehicleNumber { get; set; }
        public string confirmPassword { get; set; }
        public string email { get; set; }
        public string firstName { get; set; }
        public string id { get; set; }
        public string language { get; set; }
        public string lastName { get; set; }
        /// <summary>
        /// Latitude and longitude are decimals that default to 0 when unset, which cannot be told
        /// apart from a real coordinate of zero.
        /// </summary>
        public decimal latitude { get; set; }
        public decimal longitude { get; set; }
        public string name { get; set; }
        public string password { get; set; }
        public string phoneNumber { get; set; }
        public string receiptsPage { get; set; }
        public string ssoid { get; set; }
        public string token { get; set; }
        public string unitsPage { get; set; }
        public string userName { get; set; }
    }
}
