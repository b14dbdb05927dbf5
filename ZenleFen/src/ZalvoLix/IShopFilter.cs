using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Models;
using System.Collections.Generic;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Provides interface to shop filters.
    /// </summary>
    public interface IShopFilter
    {
        /// <summary>
        /// Returns all the service locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<LocationShop> GetAllServiceLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Returns only the service locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterServiceLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Returns only the service locations.
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterServiceLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Returns all the fuel locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<LocationShop> GetAllFuelLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Returns only fuel locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterFuelLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Returns only fuel locations.
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterFuelLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Returns combined list of Service and Fuel locations.
        /// </summary>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterServiceAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// Returns combined list of Service and Fuel locations.
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Location Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> CombineServiceAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);
    }
}
