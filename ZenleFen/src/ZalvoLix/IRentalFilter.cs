using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.Models;
using System.Collections.Generic;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Rental Filter is used to filter rental locations.
    /// </summary>
    public interface IRentalFilter
    {
        /// <summary>
        /// This Service is used to filter Rental locations available in db.
        /// </summary>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterRentalLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to filter Rental locations on the basis of Location passed.
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterRentalLocations(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to get combined list of Rental and Service location.               
        /// </summary>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> FilterRentalAndServiceLocations(ILocationDatabaseMethods locationDatabaseMethods);

        /// <summary>
        /// This Service is used to get combined list of Rental and Service location based on location passed.
        /// </summary>
        /// <param name="geoLocations">Location List</param>
        /// <param name="locationDatabaseMethods">Access Database methods.</param>
        /// <returns></returns>
        List<GeoLocation> CombineRentalAndService(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        ///<summary>
        ///This Service is used to get combined list of Rental and Fuel location.
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database Methods</param>
        ///<returns></returns>
        List<GeoLocation> FilterRentalAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods);

        ///<summary>
        ///This Service is used to get combined list of Rental and UVS location.
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database Methods</param>
        ///<returns></returns>
        List<GeoLocation> FilterRentalAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods);

        ///<summary>
        ///This Service is used to get combined list of Rental and Fuel location based on location passed.
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database methods.</param>
        ///<param name="geoLocations">Location List</param>
        ///<returns></returns>
        List<GeoLocation> CombineRentalAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        ///<summary>
        ///This Service is used to get combined list of Rental,Service and Fuel Locations
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database Methods</param>
        ///<returns></returns>
        List<GeoLocation> FilterRentalAndServiceAndFuelLocations(ILocationDatabaseMethods locationDatabaseMethods);


        ///<summary>
        ///This Service is used to get combined list of Rental,Service and Fuel locations based on location passed.
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database methods.</param>
        ///<param name="geoLocations">Location List</param>
        ///<returns></returns>
        List<GeoLocation> CombineRentalAndServiceAndFuel(List<GeoLocation> geoLocations, ILocationDatabaseMethods locationDatabaseMethods);

        ///<summary>
        ///This Service is used to get combined list of Rental,Fuel and UVS Locations
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database Methods</param>
        ///<returns></returns>
        List<GeoLocation> FilterRentalAndFuelAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods);

        ///<summary>
        ///This Service is used to get combined list of Rental,Service and UVS Locations
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database Methods</param>
        ///<returns></returns>
        List<GeoLocation> FilterRentalAndServiceAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods);

        ///<summary>
        ///This Service is used to get combined list of Rental,Fuel,Service and UVS Locations
        ///</summary>
        ///<param name="locationDatabaseMethods">Access Database Methods</param>
        ///<returns></returns>
        List<GeoLocation> FilterRentalAndFuelAndServiceAndUVSLocations(ILocationDatabaseMethods locationDatabaseMethods);

    }
}
