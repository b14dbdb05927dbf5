/*
 * Declares local storage for location data: coordinates records plus shop, rental,
 * used-vehicle-sales and fuel details. Data is written in one batch, then read back as whole lists
 * or as single records by integer locationId. Each table has its own delete method.
 */
using ZenleFen.DBModels;
using System.Collections.Generic;

namespace ZenleFen.DBServices
{
    public interface ILocationDatabaseMethods
    {
        /// <summary>
        /// All five lists are saved in one call, so the tables are filled together rather than one
        /// at a time.
        /// </summary>
        void SaveCoordinatesInfo(List<CoordinatesInformation> coordinatesInfo, List<LocationShop> locationShopsInfo, List<LocationRental> locationRentalsInfo, List<LocationUsedVehicleSales> locationUsedVehiclesSalesInfo, List<LocationFuel> locationFuels);

        /// <summary>
        /// Only coordinates records have an update method. The other four kinds can be saved, read
        /// or deleted, but not updated through this interface.
        /// </summary>
        void UpdateCoordinatesInfo(CoordinatesInformation coordinatesInfo);

        List<LocationRental> GetLocationRentalList();

        CoordinatesInformation GetCoordinatesInfo(int locationId);

        LocationRental LocationRentalsInfo(int locationId);

        LocationUsedVehicleSales LocationUsedVehicleSalesInfo(int locationId);

        LocationShop LocationShopInfo(int locationId);

        List<LocationShop> GetLocationShopList();

        LocationFuel LocationFuelInfo(int locationId);

        List<LocationFuel> GetLocationFuelList();

        List<LocationUsedVehicleSales> GetLocationUsedVehiclesSalesList();

        List<CoordinatesInformation> GetCoordinatesList();

        void DeleteCoordinatesInfo();
        void DeleteLocationShopsInfo();
        void DeleteLocationRentalsInfo();
        void DeleteLocationUsedVehiclesInfo();
        void DeleteLocationFuelsInfo();
    }
}
