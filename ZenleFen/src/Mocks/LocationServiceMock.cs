using ZenleFen.ApiServiceModel;
using ZenleFen.APIHelper.Mocks;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZenleFen.Models;
using System;
using ZenleFen.Utils;
using System.Net.Http;
using ZenleFen.APIHelper;

namespace ZenleFen.Mocks
{
    [ExcludeFromCodeCoverage]
    public class LocationServiceMock : ILocationServices
    {
        /// <summary>
        /// Created in the constructor against the test base address; its APIClient is replaced
        /// there before use.
        /// </summary>
        RestClient _restClient;
        /// <summary>
        /// <c>HeaderParams</c> Stores the header params values.
        /// </summary>
        private Dictionary<string, string> HeaderParams;
        /// <summary>
        /// Each instance builds its own RestClient and asks a fresh APIHelperMock for the HTTP
        /// client.
        /// </summary>
        public LocationServiceMock()
        {
            _restClient = new RestClient("http://www.test.com");
            HeaderParams = new Dictionary<string, string>()
            {
                { "X-Parse-Application-Id", string.Empty },
                { "X-Parse-REST-API-Key", string.Empty }
            };

            // Override APIClient
            _restClient.APIClient = new APIHelperMock().CreateHttpClient(TimeSpan.MaxValue);
            // The Accept header is added after the swap so it lands on the mock client; adding it
            // earlier would put it on the client that the assignment above discards.
            _restClient.APIClient.AddAcceptHeader("application/json");
        }
        public Task<List<double>> RetreiveCoordinatesUsingGetAsync(string searchLocation)
        {
            throw new NotImplementedException();
        }

        public Task<System.Tuple<string, string>> RetreiveStateNameUsingGetAsync(double lat, double log)
        {
            throw new NotImplementedException();
        }

        public Task<String> GraphQLRequestUsingPostAsync(string postData, bool isEdvir)
        {
            throw new NotImplementedException();
        }

        public Task<List<GeoLocationResponse>> RetriveGeoLocationsUsingGetAsync(string[] coordinates)
        {
            throw new NotImplementedException();
        }

        public Task<GraphqlResponse> RetriveGraphqlLocationsUsingPostAsync(string serviceMethodName)
        {
            throw new NotImplementedException();
        }

        public Task<Locations> GraphQLRequestLocationsPostAsync(string postData, bool isEdvir)
        {
            throw new NotImplementedException();
        }

        public Task<Locations> RetrieveLocationByCodeUsingGetAsync(string locationcode)
        {
            throw new NotImplementedException();
        }
    }
}
