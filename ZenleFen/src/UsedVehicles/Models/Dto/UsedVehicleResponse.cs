/*
 * Envelope of a used-vehicle search reply: total count, timing, vehicle type groups, basic,
 * advanced and selected facets, the vehicles, and region and language details.
 */
using ZenleFen.ZalvoLix.UsedVehicles.Models;

namespace ZenleFen.UsedVehicles.Models.Dto
{
    public class UsedVehicleResponse
    {
        public int VehicleCount { get; set; }
        public string ExecutionTime { get; set; }
        public UsedVehicleSales[] VehicleTypes { get; set; }
        public Basicfacet[] BasicFacets { get; set; }
        public Advancefacet[] AdvanceFacets { get; set; }
        public Vehicle[] Vehicles { get; set; }
        public object Pages { get; set; }
        public Selectedfacet[] SelectedFacets { get; set; }
        public int WorkingFacet { get; set; }
        public string Region { get; set; }
        public string RegionName { get; set; }
        public string Language { get; set; }
        public object ResponseUrl { get; set; }
        /// <summary>
        /// The lower-camel name is kept as the JSON key under Newtonsoft's default naming.
        /// </summary>
        public string onlyOneVehicleTypeWithCount { get; set; }

    }

}
