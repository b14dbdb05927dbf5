using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenleFen.DBModels;
using ZenleFen.Models;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Provides interface for location search service.
    /// </summary>
    public interface ILocationSearchService : IDisposable
    {
        /// <summary>
        /// Returns list of locations around the given coordinates.
        /// </summary>
        /// <param name="coordinates"></param>
        /// <returns></returns>
        Task<DriverDetails> GetGraphqlLocations(string[] coordinates);

        /// <summary>
        /// Returns list of maximum locations around the given coordinates.
        /// </summary>
        /// <param name="geoLocationResponse"></param>
        /// <returns></returns>
        List<GeoLocation> GetMaximumLocations(List<GeoLocation> geoLocationResponse);

        /// <summary>
        /// Add the list of locations to the database.
        /// </summary>
        /// <param name="locations"></param>
        void AddLocationsToDatabase(List<GeoLocation> locations);

        /// <summary>
        /// Returns all the geolocation objects from DB.
        /// </summary>
        /// <returns></returns>
        List<GeoLocation> GetAllGeoLocationsFromDB();

        /// <summary>
        /// Returns the coordinates of the given location.
        /// </summary>
        /// <param name="locationName"></param>
        /// <returns></returns>
        Task<List<double>> GetLocationCoordinates(string locationName);

        /// <summary>
        /// Returns a limited set of geolocations.
        /// </summary>
        /// <returns></returns>
        List<GeoLocation> GetLimitedGeoLocationsFromDB();

        /// <summary>
        /// Returns an altitude from the given locations.
        /// </summary>
        /// <param name="locations"></param>
        /// <returns></returns>
        double GetMapAltitudeFromLocations(List<GeoLocation> locations);

        /// <summary>
        /// Returns all the captive shops geolocations.
        /// </summary>
        /// <param name="locations"></param>
        /// <returns></returns>
        List<GeoLocation> GetAllIsCaptiveGeoLocations(List<GeoLocation> locations);

        /// <summary>
        /// Returns the geolocations which has service available.
        /// </summary>
        /// <param name="geolocationlist"></param>
        /// <returns></returns>
        List<GeoLocation> FilterServiceLocations(List<GeoLocation> geolocationlist);

        /// <summary>
        /// Returns whether the given locations is available for the given radius.
        /// </summary>
        /// <param name="locations"></param>
        /// <param name="radius"></param>
        /// <returns></returns>
        bool IsLocationsAvailable(List<GeoLocation> locations, double radius);

        /// <summary>
        /// Returns the roadside Assistance.
        /// </summary>
        /// <param name="coordinates"></param>
        /// <returns></returns>
        Task<string> GetRoadsideAssistance(string[] coordinates);

        /// <summary>
        /// Returns the current location state name.
        /// </summary>
        /// <param name="latitudes"></param>
        /// <param name="longtudes"></param>
        /// <returns></returns>
        Task<string> GetCurrentLocationStateName(double latitudes, double longtudes);

        /// <summary>
        /// Returns the current location country name.
        /// </summary>
        /// <param name="latitudes"></param>
        /// <param name="longtudes"></param>
        /// <returns></returns>
        Task<Tuple<string, string>> GetCurrentLocationCountryName(double latitudes, double longtudes);

        /// <summary>
        /// Returns the scanned vehicle details.
        /// </summary>
        /// <returns></returns>
        Task<List<string>> GetScannedVehicleDetails();

        /// <summary>
        /// Returns the scanned vehicle deatils from service.
        /// </summary>
        /// <param name="vehicleNumber"></param>
        /// <returns></returns>
        Task<List<string>> ScannedVehicle(List<string> vehicleNumber);

        /// <summary>
        /// Returns the scanned vehicles list for roadside Assistance case.
        /// </summary>
        /// <returns></returns>
        Task<List<ScannedVehicleInformation>> ScannedVehiclesForRoadSideAssistanceCaseCreations();

        /// <summary>
        /// Returns the locations available for check in.
        /// </summary>
        /// <param name="coordinates"></param>
        /// <returns></returns>
        Task<CheckInLocation> GetCheckinAvailableLocation(string[] coordinates);
        
        /// <summary>
        /// Get a single Locations object by its unique code
        /// </summary>
        /// <param name="locationCode"></param>
        /// <returns></returns>
        Task<Locations> GetLocationByCode(string locationCode);
    }
}
