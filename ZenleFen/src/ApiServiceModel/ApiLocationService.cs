/*
 * Wraps a location service behind one shared instance and forwards each request for GraphQL
 * locations, geocoding and location lookup to it, returning the result unchanged. InitLocation
 * picks the backing object: a mock in test mode, otherwise a client built from the configured
 * location base URL with a 120-second timeout. CreateInstance builds and initialises the shared
 * instance once, and Instance calls it with test mode off when no instance exists yet. A test run
 * must therefore call CreateInstance(true) before the first Instance read, because once the
 * instance exists, later isTest arguments are ignored.
 */
using ZenleFen.APIHelper;
using ZenleFen.Mocks;
using ZenleFen.Models;
using ZenleFen.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenleFen.ApiServiceModel
{
    [ExcludeFromCodeCoverage]
    public class ApiLocationService
    {
        #region Private Members
        /// <summary>
        /// Backing service that every public method delegates to. It stays null until InitLocation
        /// runs, so a method called on an uninitialised object fails on this field.
        /// </summary>
        private ILocationServices _locationServices = null;
        #endregion

        #region Public Properties
        /// <summary>
        /// Static and settable, so all instances share it. Replacing it only affects services
        /// created by later InitLocation calls.
        /// </summary>
        public static IAPIHelper ApiHelper { get; set; } = APIHelperInstance.Instance;
        #endregion

        #region Constructor
        /// <summary>
        /// Both branches return true. Each call reassigns the backing service, so calling it again
        /// switches between the mock and the live client.
        /// </summary>
        public bool InitLocation(bool IsTest = false)
        {
            _locationServices = IsTest ? (ILocationServices)new LocationServiceMock()
                : ApiHelper.CreateLocationService(APISettings.Instance.FormLocationBaseUrl(), TimeSpan.FromSeconds(120));

            return true;
        }

        private static ApiLocationService _Instance = null; // instance
        private static readonly object _instanceLock = new object(); // Instance Lock
        public static ApiLocationService CreateInstance(bool isTest = false)
        {
            // Only the first call creates the instance. A later CreateInstance(true) made after a
            // live instance exists returns that live instance.
            if (_Instance == null)
            {
                _Instance = new ApiLocationService();
                _Instance.InitLocation(isTest);
            }
            return _Instance;
        }
        #endregion
        public static ApiLocationService Instance
        {
            get
            {
                // The lock makes concurrent first reads through this getter create the instance
                // only once.
                lock (_instanceLock)
                {
                    try
                    {
                        if (_Instance == null)
                            CreateInstance(false);
                        return _Instance;
                    }
                    catch (Exception Ex)
                    {
                        throw Ex.InnerException;
                    }
                }
            }
        }
        /// <summary>
        /// Get Graphql Check-Out and Check-In Locations POST
        /// </summary>
        /// <param name="serviceMethodName"></param>
        /// <returns></returns>
        public async Task<GraphqlResponse> RetriveGraphqlLocationsUsingPostAsync(string serviceMethodName)
        {
            var response = await _locationServices.RetriveGraphqlLocationsUsingPostAsync(serviceMethodName);
            return response;
        }

        /// <summary>
        /// Get Graphql Post Request 
        /// </summary>
        /// <param name="serviceMethodName"></param>
        /// <param name="isEDVIR"></param>
        /// <returns></returns>
        public async Task<string> GraphQLRequestUsingPostAsync(string serviceMethodName, bool isEDVIR)
        {
            var response = await _locationServices.GraphQLRequestUsingPostAsync(serviceMethodName, isEDVIR);
            return response;
        }

        /// <summary>
        /// Get Location Data using Geo Coordinates
        /// </summary>
        /// <param name="coordinates"></param>
        /// <returns></returns>
        /// 
        public async Task<System.Collections.Generic.List<GeoLocationResponse>> RetriveGeoLocationsUsingGetAsync(string[] coordinates)
        {
            // The coordinates array goes through as given, with no count or format check at this
            // level.
            var response = await _locationServices.RetriveGeoLocationsUsingGetAsync(coordinates);
            return response;
        }

        /// <summary>
        /// Get Geo Coordinates for valid Search text provided
        /// </summary>
        /// <param name="searchLocation"></param>
        /// <returns></returns>
        /// 
        public async Task<System.Collections.Generic.List<double>> RetreiveCoordinatesUsingGetAsync(string searchLocation)
        {
            var response = await _locationServices.RetreiveCoordinatesUsingGetAsync(searchLocation);
            return response;
        }

        /// <summary>
        /// Get state name using latitudes and longtudes
        /// </summary>
        /// <param name="latitudes"></param>
        /// <param name="longtudes"></param>
        /// <returns></returns>
        public async Task<System.Tuple<string, string>> RetreiveStateNameUsingGetAsync(double latitudes, double longtudes)
        {
            var response = await _locationServices.RetreiveStateNameUsingGetAsync(latitudes, longtudes);
            // Repacks the two items into a new Tuple<string, string>, so ("A", "B") from the
            // backing service comes out as ("A", "B").
            return Tuple.Create(response.Item1, response.Item2);
        }
        /// <summary>
        /// Get Graphql Check-In Locations POST
        /// </summary>
        /// <param name="serviceMethodName"></param>
        /// <param name="isEDVIR"></param>
        /// <returns></returns>
        public async Task<Locations> GraphQLRequestAvailableCheckInLocationPostAsync(string serviceMethodName, bool isEDVIR)
        {
            // Delegates to the backing service's general locations request with the same two
            // arguments and returns its Locations result.
            var response = await _locationServices.GraphQLRequestLocationsPostAsync(serviceMethodName, isEDVIR);
            return response;
        }
        /// <summary>
        /// Retrieves Location By Code
        /// </summary>
        /// <param name="locationCode"></param>
        /// <returns></returns>
        public async Task<Locations> RetrieveLocationByCodeUsingGetAsync(string locationCode)
        {
            var response = await _locationServices.RetrieveLocationByCodeUsingGetAsync(locationCode);
            return response;
        }
    }
}
