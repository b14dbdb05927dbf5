using System.Collections.Generic;
using System.Threading.Tasks;
using ZenleFen.Models;
using ZenleFen.UsedVehicles.Models.Dto;
using ZalvoLix.UsedVehicles.Models.Dto;
using UsedVehicleSales = ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales;

namespace ZalvoLix.Location.Interfaces
{
    /// <summary>
    /// Perfoms the different operations by calling the API
    /// </summary>
    public interface IUsedVehicleApi
    {
        /// <summary>
        /// Get all the avaialble used vehicle to sell in a particular location
        /// Sorts and splits based on the keyword provided
        /// </summary>
        /// <param name="locationCode"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        Task<List<UsedVehicleSales>> GetVehicleByLocationName(string locationCode, string keyword = null);

        /// <summary>
        /// Get all the vehicles that are available to buy (Used to display on the vehicle filter page)
        /// </summary>
        /// <param name="usedVehicleSales"></param>
        /// <param name="requestedPage"></param>
        /// <param name="requestedPageSize"></param>
        /// <param name="keyword"></param>
        /// <returns></returns>
        Task<UsedVehicleDetailsWithSorting> GetVehicleTypeDetails(UsedVehicleSales usedVehicleSales, int requestedPage,
            int requestedPageSize, string keyword);

        /// <summary>
        /// Any shopper can show there interest on the particular vehicle and the call might be placed back to 
        /// concern dealer to get more details to process the intersted lead.
        /// </summary>
        /// <param name="expressInterest"></param>
        /// <returns></returns>
        Task<string> SendExpressInterest(ExpressInterest expressInterest);

        /// <summary>
        /// Get the keywords that helps in searching the inventory adapter.
        /// </summary>
        /// <param name="keyword"></param>
        /// <returns></returns>
        Task<List<string>> GetInventoryKeywords(string keyword = null);
    }
}
