/*
 * Stores and reads the location search cache through the shared ViewModelLocator.sqliteconnection,
 * so that connection must be open before any method here runs. SaveCoordinatesInfo writes five
 * tables in one transaction. The readers return a whole table or the first row for a LocationId,
 * and each Delete method empties one table. Only the save and the update catch exceptions and log
 * them; errors from the readers and the deletes reach the caller.
 */
using System;
using System.Collections.Generic;
using LogHelper;
using ZenleFen.DBModels;
using ZenleFen.Utils;
using ZenleFen.ViewModels;

namespace ZenleFen.DBServices
{
    /// <summary>
    /// SQLite cache of the locations of the last search: one coordinates row per location and its
    /// shop, rental, used-vehicle-sales and fuel rows under the same LocationId.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class LocationDatabaseMethods : ILocationDatabaseMethods
    {
        /// <summary>
        /// Every list must be non-null. A null list throws inside the transaction, which rolls it
        /// back and leaves the tables as they were; the error is then logged.
        /// </summary>
        public void SaveCoordinatesInfo(List<CoordinatesInformation> coordinatesInfo, List<LocationShop> locationShopsInfo, List<LocationRental> locationRentalsInfo, List<LocationUsedVehicleSales> locationUsedVehiclesSalesInfo, List<LocationFuel> locationFuels)
        {
            try
            {
                // One transaction, so either every list is stored or none is.
                ViewModelLocator.sqliteconnection.RunInTransaction(() =>
                {
                    foreach (var item in coordinatesInfo)
                        ViewModelLocator.sqliteconnection.InsertOrReplace(item);
                    foreach (var item in locationShopsInfo)
                        ViewModelLocator.sqliteconnection.InsertOrReplace(item);
                    // Rentals and used-vehicle sales use plain Insert. If a row's primary key
                    // already exists in the table, Insert throws, the whole transaction rolls
                    // back, and nothing from this call is kept.
                    foreach (var item in locationRentalsInfo)
                        ViewModelLocator.sqliteconnection.Insert(item);
                    foreach (var item in locationUsedVehiclesSalesInfo)
                        ViewModelLocator.sqliteconnection.Insert(item);
                    foreach (var item in locationFuels)
                        ViewModelLocator.sqliteconnection.InsertOrReplace(item);
                });
            }
            catch (Exception ex)
            {
                // The error is logged and not rethrown, so a caller cannot tell a failed save from
                // a successful one.
                Logging.WriteException(ex);
            }
        }

        public void UpdateCoordinatesInfo(CoordinatesInformation coordinatesInfo)
        {
            try
            {
                // Update finds the row by its primary key. If no row matches, nothing changes and
                // no error is raised.
                ViewModelLocator.sqliteconnection.Update(coordinatesInfo);
            }
            catch (Exception ex)
            {
                Logging.WriteException(ex);
            }
        }

        public List<LocationRental> GetLocationRentalList()
        {
            return ViewModelLocator.sqliteconnection.Table<LocationRental>().ToList();
        }

        /// <summary>
        /// Returns null when no row has the locationId.
        /// </summary>
        public CoordinatesInformation GetCoordinatesInfo(int locationId)
        {
            // sqlite-net turns the filter into SQL. If several rows share the id, the first one
            // returned is used.
            return ViewModelLocator.sqliteconnection.Table<CoordinatesInformation>().Where(location => location.LocationId == locationId).FirstOrDefault();
        }

        /// <summary>
        /// Like GetCoordinatesInfo, the per-id lookups below return null when the location has no
        /// row in that table.
        /// </summary>
        public LocationRental LocationRentalsInfo(int locationId)
        {
            return ViewModelLocator.sqliteconnection.Table<LocationRental>().Where(location => location.LocationId == locationId).FirstOrDefault();
        }

        public LocationUsedVehicleSales LocationUsedVehicleSalesInfo(int locationId)
        {
            return ViewModelLocator.sqliteconnection.Table<LocationUsedVehicleSales>().Where(location => location.LocationId == locationId).FirstOrDefault();
        }

        public LocationShop LocationShopInfo(int locationId)
        {
            return ViewModelLocator.sqliteconnection.Table<LocationShop>().Where(location => location.LocationId == locationId).FirstOrDefault();
        }

        public List<LocationShop> GetLocationShopList()
        {
            return ViewModelLocator.sqliteconnection.Table<LocationShop>().ToList();
        }

        public LocationFuel LocationFuelInfo(int locationId)
        {
            return ViewModelLocator.sqliteconnection.Table<LocationFuel>().Where(location => location.LocationId == locationId).FirstOrDefault();
        }

        public List<LocationFuel> GetLocationFuelList()
        {
            return ViewModelLocator.sqliteconnection.Table<LocationFuel>().ToList();
        }

        public List<LocationUsedVehicleSales> GetLocationUsedVehiclesSalesList()
        {
            return ViewModelLocator.sqliteconnection.Table<LocationUsedVehicleSales>().ToList();
        }

        public List<CoordinatesInformation> GetCoordinatesList()
        {
            return ViewModelLocator.sqliteconnection.Table<CoordinatesInformation>().ToList();
        }

        public void DeleteCoordinatesInfo()
        {
            // Query runs the delete statement and returns an empty list, which is discarded. These
            // deletes are not in a transaction, so if a sequence of them fails partway, some
            // tables are already emptied.
            ViewModelLocator.sqliteconnection.Query<CoordinatesInformation>("delete from CoordinatesInformation");
        }

        public void DeleteLocationShopsInfo()
        {
            ViewModelLocator.sqliteconnection.Query<LocationShop>("delete from LocationShop");
        }

        public void DeleteLocationRentalsInfo()
        {
            ViewModelLocator.sqliteconnection.Query<LocationRental>("delete from LocationRental");
        }

        public void DeleteLocationUsedVehiclesInfo()
        {
            ViewModelLocator.sqliteconnection.Query<LocationUsedVehicleSales>("delete from LocationUsedVehicleSales");
        }

        public void DeleteLocationFuelsInfo()
        {
            ViewModelLocator.sqliteconnection.Query<LocationFuel>("delete from LocationFuel");
        }
    }
}
