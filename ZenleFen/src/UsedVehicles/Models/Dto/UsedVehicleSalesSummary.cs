using System.Collections.Generic;
using ZenleFen.Utils;
using ZenleFen.UsedVehicles.Models.Dto;

namespace ZalvoLix.UsedVehicles.Models.Dto
{
    /// <summary>
    /// What a location has for sale: its inventory alias and the count per vehicle type.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UsedVehicleSalesSummary
    {
        public bool HasVehiclesForSale { get; set; }
        public string LocationAlias { get; set; }
        public string LocationCode { get; set; }
        public List<UsedVehicleSales> SalesSummary { get; set; }
    }
}
