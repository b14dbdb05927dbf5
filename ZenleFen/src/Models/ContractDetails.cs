using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A contract with its locations turned into map locations.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ContractDetails
    {
        public List<GeoLocation> geoLocations { get; set; }
        public bool IsMatchingRates { get; set; }
    }
}
