/*
 * Declares the filtering layer between stored locations and map results. Getters take an
 * ILocationDatabaseMethods on every call instead of holding one, so the caller chooses the store.
 * They return whole lists, or single records by locationId. OrderByProximityDistance takes and
 * returns a list of GeoLocation.
 */
using System.Collections.Generic;
using ZenleFen.Models;
using ZenleFen.DBModels;
using ZenleFen.DBServices;

namespace ZenleFen.ZalvoLix
{
    public interface ILocationFilter
    {
        List<LocationRental> GetAllRentalLocations(ILocationDatabaseMethods locationDatabaseMethods);
        List<LocationShop> GetAllShopLocations(ILocationDatabaseMethods locationDatabaseMethods);
        List<LocationFuel> GetAllFuelLocations(ILocationDatabaseMethods locationDatabaseMethods);
        List<LocationUsedVehicleSales> GetAllUsedVehiclesSalesLocations(ILocationDatabaseMethods locationDatabaseMethods);
        /// <summary>
        /// Single-record getters all take an int locationId, matching the per-ID reads on
        /// ILocationDatabaseMethods.
        /// </summary>
        CoordinatesInformation GetLocationDetails(int locationId, ILocationDatabaseMethods locationDatabaseMethods);
        LocationShop GetShopLocation(int locationId, ILocationDatabaseMethods locationDatabaseMethods);
        LocationFuel GetLocationFuel(int locationId, ILocationDatabaseMethods locationDatabaseMethods);
        LocationUsedVehicleSales GetUsedVehicleSalesLocation(int locationId, ILocationDatabaseMethods locationDatabaseMethods);
        LocationRental GetRentalLocation(int locationId, ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Each Info method pairs a GeoLocation with one stored record and returns a GeoLocation.
        /// There is one such method for each of the five kinds: coordinates, shop, fuel,
        /// used-vehicle sales and rental.
        /// </summary>
        GeoLocation GetLocationInfo(GeoLocation geoLocation, CoordinatesInformation location);
        GeoLocation GetShopLocationInfo(GeoLocation geoLocation, LocationShop locationShop);
        GeoLocation GetFuelLocationInfo(GeoLocation geoLocation, LocationFuel locationFuel);
        GeoLocation GetUsedVehicleSalesLocationInfo(GeoLocation geoLocation, LocationUsedVehicleSales locationUsedVehicleSales);
        List<GeoLocation> OrderByProximityDistance(List<GeoLocation> geoLocations);
        GeoLocation GetRentalLocationInfo(GeoLocation geoLocation, LocationRental locationRental);
    }
}
