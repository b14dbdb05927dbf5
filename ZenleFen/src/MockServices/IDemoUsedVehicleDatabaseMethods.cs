/*
 * Declares demo used-vehicle sales data that is loaded, deleted, queried by vehicle type with a
 * count, and listed by location.
 */
using System.Collections.Generic;

using ZalvoLix.UsedVehicles.Models.Dto;

using ZenleFen.UsedVehicles.Models.Dto;

namespace ZenleFen.MockServices
{
    public interface IDemoUsedVehicleDatabaseMethods
    {
        void LoadUsedVehicleSalesData();

        void DeleteUsedVehicleSalesData();

        UsedVehicleDetailsWithSorting GetVehicleTypeDetails(string vehicleType, int vehicleCount);

        List<UsedVehicleSales> GetVehicleByLocationName();
    }
}
