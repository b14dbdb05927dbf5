using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Models;
using System.Collections.Generic;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Used Vehicles Sales Filter is used to filter used vehicles sales locations.
    /// </summary>
    public interface IUsedVehiclesSalesFilter
    {
        /// <summary>
        /// This Service is used to filter Used Vehicles Sales locations available in db.
        /// </summary>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterUsedVehiclesSalesLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to filter Used Vehicles Sales locations on the basis of Location passed.
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterUsedVehiclesSalesLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to get combined list of Used Vehicles Sales and Service location.               
        /// </summary>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterUVSAndServiceLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to get combined list of Used Vehicles Sales and Fuel location.               
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> CombineUVSAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to get combined list of Used Vehicles Sales and Fuel location.               
        /// </summary>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterUVSAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to get combined list of Used Vehicles Sales and Service location based on location passed.
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> CombineUVSAndService(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to get combined list of Used Vehicles Sales,Service and Fuel Locations
        /// </summary>
        /// <param name="locationDatabaseMethods">Access Database Methods</param>
        /// <returns></returns>
        List<GeoLocation> FilterUVSAndFuelAndServiceLocations(ILocationDatabaseMethods locationDatabaseMethods);

    }
}
