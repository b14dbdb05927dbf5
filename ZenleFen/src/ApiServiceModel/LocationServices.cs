/*
 * Fetches location data: geo-locations around a point over REST, location records through GraphQL
 * posts to the schedule and EDVIR endpoints, and Google geocoding results that turn a search text
 * into coordinates or a point into state and country names. Every request goes through the one
 * RestClient made in the constructor. REST and GraphQL calls use CallApiAsync, which prefixes the
 * server path and applies the prepared header dictionary, while the Google lookups pass full URLs.
 * JSON bodies are read with Newtonsoft. Most methods log failures and return null, an empty list
 * or empty strings instead of throwing.
 */
namespace ZenleFen.ApiServiceModel
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Text;
    using System.Threading.Tasks;
    using Newtonsoft.Json;
    using ZenleFen.APIHelper;
    using ZenleFen.Models;
    using ZenleFen.Resources;
    using ZenleFen.ServiceModels;
    using ZenleFen.ViewModels;

    [ZenleFen.Utils.ExcludeFromCodeCoverage]
    public class LocationServices : ILocationServices
    {
        private RestClient _restClient;
        private Dictionary<string, string> HeaderParams;
        private int environment = 0;

        public LocationServices(string server, TimeSpan defaultTimeout)
        {
            // The server string becomes the base path that CallApiAsync puts in front of every
            // relative path, joined with a slash.
            _restClient = new RestClient(server);
            // Prepared once per instance; each CallApiAsync call compares these pairs with the
            // client's default headers and replaces any that differ.
            HeaderParams = APISettings.Instance.PrepareNonSSOHeader();
            // Set once on the client rather than per request.
            _restClient.APIClient.AddAcceptHeader("application/json");
        }

        /// <summary>
        /// Expects at least three strings in the order latitude, longitude, radius; fewer throws an
        /// index error, and since this method has no catch, that error reaches the caller.
        /// </summary>
        public async Task<List<GeoLocationResponse>> RetriveGeoLocationsUsingGetAsync(string[] coordinates)
        {
            using (new LogHelper.Logging(this, "RetriveGeoLocationsUsingGetAsync"))
            {
                StringBuilder strBuilder;
                strBuilder = new StringBuilder();
                // Example: base URL U with coordinates {"40.7", "-74.0", "25"} gives
                // U40.7/longitude/-74.0/radius/25; the values are inserted as given, with no
                // separator added after U.
                strBuilder.Append(APISettings.Instance.FormUrlforLocationService());
                strBuilder.Append(coordinates[0]);
                strBuilder.Append("/longitude/");
                strBuilder.Append(coordinates[1]);
                strBuilder.Append("/radius/");
                strBuilder.Append(coordinates[2]);

                string serviceMethodName = strBuilder.ToString();

                // CallApiAsync logs and swallows transport errors and then yields null, which the
                // null checks below handle.
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "GET", "", HeaderParams);

                LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers?.ToString());

                if (response != null)
                {
                    // A 400 response is read and deserialized the same way as a success, so its
                    // body must also parse as a list of GeoLocationResponse, or the parse
                    // exception propagates.
                    if (response.IsSuccessStatusCode || response.StatusCode ==  HttpStatusCode.BadRequest)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<List<GeoLocationResponse>>(content);

                        return result;
                    }
                }

                // Reached when no response came back and also when the status was neither success
                // nor 400.
                LogHelper.Logging.Write("response is null");
                return null;
            }
        }

        /// <summary>
        /// postData must already be JSON text, because CallApiAsync sends bodies for the schedule
        /// GraphQL URL verbatim instead of serializing them.
        /// </summary>
        public async Task<GraphqlResponse> RetriveGraphqlLocationsUsingPostAsync(string postData)
        {
            using (new LogHelper.Logging(this, "RetriveGraphqlLocationsUsingPostAsync"))
            {
                try
                {
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(APISettings.Instance.FormUrlforGraphqlScheduleService(), "POST", postData, HeaderParams);

                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                    if (response != null)
                    {
                        // A 400 body is also parsed as a GraphqlResponse, so it reaches the caller
                        // as an object rather than as null.
                        if (response.IsSuccessStatusCode||response.StatusCode==HttpStatusCode.BadRequest)
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);

                            return result;
                        }
                    }

                    return null;
                }
                catch (System.Exception e)
                {
                    // Any failure, including a body that isn't valid JSON, ends here and yields
                    // null.
                    LogHelper.Logging.WriteException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns a two-item list [latitude, longitude] from the first result when the status is
        /// OK, and an empty list when the request, parsing or status check fails.
        /// </summary>
        public async Task<List<double>> RetreiveCoordinatesUsingGetAsync(string searchLocation)
        {
            using (new LogHelper.Logging(this, "RetreiveCoordinatesUsingGetAsync"))
            {
                List<double> coordinates = new List<double>();

                try
                {
                    // The search text fills {1} and the API key fills {2} by plain string
                    // replacement, with no encoding in this method.
                    string requestUrl = ResourceFile.GoogleGeocodeAPIURL.Replace("{1}", searchLocation).Replace("{2}", APISettings.Instance.GoogleAPIKey());
                    // Uses the full URL without the base path and without HeaderParams; the
                    // RestClient method yields the body text, or an empty string when the status
                    // isn't a success.
                    var responseStr = await _restClient.RetreiveCoordinatesUsingGetAsync(requestUrl);

                    if (responseStr != null)
                    {
                        var requestResponse = JsonConvert.DeserializeObject<GoogleAPIResponse>(responseStr);
                        LogHelper.Logging.WriteHttpResponse(requestResponse.status,"\n" + string.Empty);

                        if (requestResponse != null && requestResponse.Results.Any())
                        {
                            // Only an OK status fills the list; any other status leaves it empty.
                            if (requestResponse.status == "OK")
                            {
                                string latitude = requestResponse.Results.FirstOrDefault()?.Geometry.Location.lat;
                                string longitude = requestResponse.Results.FirstOrDefault()?.Geometry.Location.lng;
                                // Parsed with en-US so that the point is read as the decimal
                                // separator: "40.7128" gives 40.7128 whatever the device culture.
                                coordinates.Add(Convert.ToDouble(latitude, new CultureInfo("en-US")));
                                coordinates.Add(Convert.ToDouble(longitude, new CultureInfo("en-US")));
                                // Runs after both values are added, so if the analytics call
                                // throws, for example on a null types list, the catch below still
                                // returns the filled list.
                                SendAnalyticsDataForLocationSearch(requestResponse.Results.FirstOrDefault()?.types);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                    LogHelper.Logging.WriteException(ex);
                }
                return coordinates;
            }
        }

        /// <summary>
        /// Records one analytics event naming the kind of place the search matched. Checks run in
        /// the order zip, state, county, city, point of interest, address, route, and the first
        /// match wins. Example: types {"locality", "political"} gives SearchBy_City, while
        /// {"postal_code", "locality"} gives SearchBy_Zip. If none of these types appears, nothing
        /// is tracked.
        /// </summary>
        public void SendAnalyticsDataForLocationSearch(List<string> types)
        {
            using (new LogHelper.Logging(this, "SendAnalyticsDataForLocationSearch"))
            {
                // types must not be null: Contains would throw, and this method has no catch of
                // its own.
                if (types.Contains("postal_code"))
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_Zip", 1);
                    LogHelper.Logging.Write("Track Event - Location - Search - SearchBy_Zip");
                }
                else if (types.Contains("administrative_area_level_1"))
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_State", 1);
                    LogHelper.Logging.Write("Track Event - Location - Search - SearchBy_State");
                }
                else if (types.Contains("administrative_area_level_2"))
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_County", 1);
                    LogHelper.Logging.Write("Track Event - Location - Search - SearchBy_County");
                }
                else if (types.Contains("locality"))
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_City", 1);
                    LogHelper.Logging.Write("Track Event - Location - Search - SearchBy_City");
                }
                else if (types.Contains("point_of_interest"))
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_PointOfInterest", 1);
                    LogHelper.Logging.Write("Track Event - Location - Search - SearchBy_PointOfInterest");
                }
                else if (types.Contains("street_address"))
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_Address", 1);
                    LogHelper.Logging.Write("Track Event - Location - Search - SearchBy_Address");
                }
                else if (types.Contains("route"))
                {
                    ViewModelLocator.AnalyticsService.TrackEventInformation("Location", "Search", "SearchBy_Route", 1);
                    LogHelper.Logging.Write("Track Event - Location - Search - SearchBy_Route");
                }
            }
        }
        /// <summary>
        /// Returns the state and country long names from the first Google result; either is an
        /// empty string when the lookup fails and null when the result has no matching component.
        /// </summary>
        public async Task<Tuple<string, string>> RetreiveStateNameUsingGetAsync(double latitudes, double longtudes)
        {
            using (new LogHelper.Logging(this, "RetreiveStateNameUsingGetAsync"))
            {
                string stateName = string.Empty;
                string countryName = string.Empty;
                try
                {
                    // Coordinates are formatted with the invariant culture, so the URL always
                    // carries points as decimal separators.
                    string requestUrl = ResourceFile.GoogleGetStateNameAPIURL.Replace("{0}", latitudes.ToString(CultureInfo.InvariantCulture)).Replace("{1}", longtudes.ToString(CultureInfo.InvariantCulture)).Replace("{2}", Convert.ToString(APISettings.Instance.GoogleAPIKey()));
                    var responseStr = await _restClient.RetreiveCoordinatesUsingGetAsync(requestUrl);

                    if (responseStr != null)
                    {
                        var requestResponse = JsonConvert.DeserializeObject<GoogleAPIResponse>(responseStr);
                        LogHelper.Logging.WriteHttpResponse(requestResponse.status,"\n" + string.Empty);

                        if (requestResponse != null && requestResponse.Results.Any() && requestResponse.status == "OK")
                        {
                            // Only the first entry of each component's types list is tested, by
                            // substring: a component whose types start with
                            // administrative_area_level_1 matches, while one listing it second
                            // does not. With no match, FirstOrDefault gives null, which replaces
                            // the empty default.
                            stateName = requestResponse.Results.FirstOrDefault()?.address_components.Where(q => q.types.FirstOrDefault().Contains("administrative_area_level_1")).Select(stateName => stateName.long_name).FirstOrDefault();
                            // The country follows the same rule, testing only the first type for
                            // the text country.
                            countryName = requestResponse.Results.FirstOrDefault()?.address_components.Where(q => q.types.FirstOrDefault().Contains("country")).Select(countryName => countryName.long_name).FirstOrDefault();
                            
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                    LogHelper.Logging.WriteException(ex);
                }

                return Tuple.Create(stateName, countryName);
            }
        }

        /// <summary>
        /// Posts postData verbatim to the EDVIR GraphQL URL; every path, success included, returns
        /// an empty string.
        /// </summary>
        public async Task<string> GraphQLRequestUsingPostAsync(string postData, bool isEdvir)
        {
            using (new LogHelper.Logging(this, "GraphQLRequestUsingPostAsync"))
            {
                try
                {
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(APISettings.Instance.FormUrlforGraphqlEDVIR(), "POST", postData, HeaderParams);

                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                    if (response != null)
                    {
                        if (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);

                            return string.Empty;
                        }
                    }

                    return string.Empty;
                }
                catch (System.Exception e)
                {
                    LogHelper.Logging.WriteException(e);
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Posts to the same EDVIR URL but returns the availableCheckIn entry of the parsed data.
        /// </summary>
        public async Task<Locations> GraphQLRequestLocationsPostAsync(string postData, bool isEdvir)
        {

            using (new LogHelper.Logging(this, "GraphQLRequestLocationsPostAsync"))
            {

                try
                {
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(APISettings.Instance.FormUrlforGraphqlEDVIR(), "POST", postData, HeaderParams);
                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                    if (response != null)
                    {
                        if (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest)
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                            // If the body parses to null or lacks data, this dereference throws
                            // and the catch returns null.
                            return result.data.availableCheckIn;
                        }
                    }
                    return null;
                }
                catch (System.Exception e)
                {
                    LogHelper.Logging.WriteException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// Builds the location-by-code GraphQL query itself, where the other GraphQL methods take
        /// ready JSON, and returns the location from the response data.
        /// </summary>
        public async Task<Locations> RetrieveLocationByCodeUsingGetAsync(string locationcode)
        {
            using (new LogHelper.Logging(this, "RetrieveLocationByCodeUsingGetAsync"))
            {
                try
                {
                    GraphQLRequest request = new GraphQLRequest();
                    // The trimmed code replaces {0} in the query template by plain text
                    // substitution; a null code throws here and ends in the catch with null.
                    request.query = ResourceFile.GraphqlLocationbyCodeAPI.Replace("{0}", locationcode.Trim());
                    // Serialized to JSON text because CallApiAsync sends schedule-service bodies
                    // with ToString rather than serializing them.
                    string jsonData = JsonConvert.SerializeObject(request);
                        string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                        var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", jsonData, HeaderParams);
                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                    if (response != null)
                        {
                            if (response.IsSuccessStatusCode || response.StatusCode ==  HttpStatusCode.BadRequest)
                            {
                                var content = await response.Content.ReadAsStringAsync();
                                // NullValueHandling.Ignore leaves properties at their defaults
                                // where the JSON holds null, and the null-conditional chain
                                // returns null when data or location is missing.
                                var result = JsonConvert.DeserializeObject<GraphqlResponse>(content,new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                return result?.data?.location;
                            }
                        }
                        // Also reached for statuses other than success and 400, not only for a
                        // null response.
                        LogHelper.Logging.Write("response is null");
                        return null;
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                    return null;
                }
            }
        }
    }
}
