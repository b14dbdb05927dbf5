/*
 * Declares the location API calls. They cover geocoding from coordinate strings, finding
 * coordinates for a place name, resolving a state name from latitude and longitude, fetching a
 * location by code, and posting GraphQL queries. The two GraphQL post methods take an isEdvir flag
 * alongside the query text.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using ZenleFen.Models;

namespace ZenleFen.ApiServiceModel
{
    public interface ILocationServices
    {
        Task<List<GeoLocationResponse>> RetriveGeoLocationsUsingGetAsync(string[] coordinates);

        Task<GraphqlResponse> RetriveGraphqlLocationsUsingPostAsync(string serviceMethodName);

        Task<List<double>> RetreiveCoordinatesUsingGetAsync(string searchLocation);

        /// <summary>
        /// The result is a pair of strings rather than a named model, so callers must know which
        /// item holds which value.
        /// </summary>
        Task<System.Tuple<string, string>> RetreiveStateNameUsingGetAsync(double latitudes, double longtudes);

        Task<string> GraphQLRequestUsingPostAsync(string postData, bool isEdvir);

        Task<Locations> GraphQLRequestLocationsPostAsync(string postData, bool isEdvir);
        Task<Locations> RetrieveLocationByCodeUsingGetAsync(string locationcode);
    }
}
