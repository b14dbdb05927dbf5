/*
 * Fetches used-vehicle inventory, per-type vehicle details and keyword suggestions from a remote
 * inventory service, and posts express-interest submissions, turning each JSON reply into model
 * objects with Newtonsoft. One RestClient, built in the constructor, is shared by every call, and
 * its Authorization default header is shared state: each method except GetInventoryKeywords first
 * calls GetAccessToken and puts a fresh bearer token in that header. GetVehicleByLocationName
 * turns a location code into an alias, and GetVehicleTypeDetails later reads that alias back from
 * a UsedVehicleSales entry. No call checks the HTTP status before deserializing the body.
 */
using LogHelper;
using Newtonsoft.Json;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ZalvoLix;
using ZenleFen.UsedVehicles.Models.Dto;
using ZenleFen.ViewModels;
using ZalvoLix.Location.Interfaces;
using ZalvoLix.UsedVehicles.Models.Dto;
using UsedVehicleSales = ZenleFen.UsedVehicles.Models.Dto.UsedVehicleSales;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace ZenleFen.Location.ZalvoLix
{
    public class UsedVehicleApi : IUsedVehicleApi
    {
        private readonly CurrentEnvironment _environment;
        private readonly RestClient _client;
        /// <summary>
        /// Both location fields are overwritten by each GetVehicleByLocationName call, so the last
        /// call on an instance decides them.
        /// </summary>
        private string _currentLocationCode = string.Empty;
        private string _currentLocationAlias = string.Empty;
        public UsedVehicleApi()
        {
            // The resource value must convert to an integer, or construction throws; the number is
            // then cast to the enum with no range check.
            _environment = (CurrentEnvironment)Convert.ToInt32(ResourceFile.CurrentEnvironment);
            _client = new RestClient(_environment.GetEnvironmentVariablesUvs());
        }

        /// <summary>
        /// Looks up the location, builds the URL from its alias and the optional keyword, then maps
        /// the inventory reply into a list tagged with that alias.
        /// </summary>
        public async Task<List<UsedVehicleSales>> GetVehicleByLocationName(string locationCode, string keyword = null)
        {
            using (new LogHelper.Logging(this, nameof(GetVehicleByLocationName)))
            {
                _currentLocationCode = locationCode;

                // A null or empty code skips the lookup and leaves the alias empty, so the URL is
                // built with an empty alias.
                if (!string.IsNullOrEmpty(_currentLocationCode))
                {
                    var Location = await ApiLocationService.Instance
                        .RetrieveLocationByCodeUsingGetAsync(locationCode);
                    // The alias is the marketing name upper-cased with periods removed, e.g. "St.
                    // Mary" becomes "ST MARY"; a missing summary or name leaves it null.
                    _currentLocationAlias = Location.LocationSummary?.MarketingName?.ToUpper();
                    _currentLocationAlias = _currentLocationAlias?.Replace(".", "");

                }
                else
                {
                    _currentLocationAlias = string.Empty;
                }

                // Get access token before making request
                var token = await GetAccessToken(_client.APIClient);
                _client.APIClient.RemoveDefaultRequestHeader("Authorization");
                _client.APIClient.AddDefaultRequestHeader("Authorization", "Bearer " + token.AccessToken);

                var url = _environment.GetUsedVehicleUri(_currentLocationAlias, keyword);

                // The response is read whatever its status, so an error body also reaches the
                // deserializer.
                var getData = (HttpResponseMessage)await _client.CallApiAsync(url, "GET");
                LogHelper.Logging.WriteHttpResponse(getData.StatusCode.ToString(), "\n" + getData.Headers?.ToString());
                var content = await getData.Content.ReadAsStringAsync();
                //Deserialize the response 
                UVSInventory results = JsonConvert.DeserializeObject<UVSInventory>(content);

                // GetVehicleTypeDetails later reads CurrentLocationAlias back from one of these
                // entries to build its URL.
                return results.MapToUsedVehicleDto(_currentLocationAlias);
            }
        }

        /// <summary>
        /// Unlike the other calls, any exception, including one from the token request, is logged
        /// and turned into a null result; a null usedVehicleSales passes a null alias and type into
        /// the URL builder.
        /// </summary>
        public async Task<UsedVehicleDetailsWithSorting> GetVehicleTypeDetails(UsedVehicleSales usedVehicleSales, int requestedPage, int requestedPageSize, string keyword)
        {
            try
            {
                using (new LogHelper.Logging(this, nameof(GetVehicleTypeDetails)))
                {
                    // Get access token before making request
                    var token = await GetAccessToken(_client.APIClient);
                    _client.APIClient.RemoveDefaultRequestHeader("Authorization");
                    _client.APIClient.AddDefaultRequestHeader("Authorization", "Bearer " + token.AccessToken);

                    //Call API to get data for selected Vehicle type.
                    var url = _environment.GetUsedVehicleTypeUri(usedVehicleSales?.CurrentLocationAlias, usedVehicleSales?.Type, requestedPage, requestedPageSize, keyword);

                    var getData = (HttpResponseMessage)await _client?.CallApiAsync(url, "GET");

                    LogHelper.Logging.WriteHttpResponse(getData?.StatusCode.ToString(), "\n" + getData?.Headers?.ToString());

                    // If the response or its content is null, the awaited value is null and
                    // awaiting it throws, which the catch below turns into null.
                    var content = await getData?.Content?.ReadAsStringAsync();

                    if (content != null)
                    {
                        //Deserialize the response 
                        UVSInventory result = JsonConvert.DeserializeObject<UVSInventory>(content);

                        return result?.MapToUsedVehicleDetailsDto();
                    }

                    // default here is null, the same result a caught failure gives.
                    return default;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
                return null;
            }
        }

        /// <summary>
        /// No token is requested here; the call goes out with whatever Authorization header an
        /// earlier call left on the shared client, if any.
        /// </summary>
        public async Task<List<string>> GetInventoryKeywords(string keyword = null)
        {
            using (new LogHelper.Logging(this, nameof(GetInventoryKeywords)))
            {
                var url = _environment.GetInventoryKeywordsUri(keyword);

                var getData = (HttpResponseMessage)await _client.CallApiAsync(url, "GET");
                LogHelper.Logging.WriteHttpResponse(getData.StatusCode.ToString(), "\n" + getData.Headers?.ToString());
                var content = await getData.Content.ReadAsStringAsync();
                //Deserialize the response 
                List<string> results = JsonConvert.DeserializeObject<List<string>>(content);

                return results;
            }
        }

        /// <summary>
        /// Posts the submission and returns the Status from the reply, or null when the body
        /// deserializes to null.
        /// </summary>
        public async Task<string> SendExpressInterest(ExpressInterest expressInterest)
        {
            using (new LogHelper.Logging(this, nameof(SendExpressInterest)))
            {
                // Get access token before making request
                var token = await GetAccessToken(_client.APIClient);
                _client.APIClient.RemoveDefaultRequestHeader("Authorization");
                _client.APIClient.AddDefaultRequestHeader("Authorization", "Bearer " + token.AccessToken);

                // The POST goes through a second RestClient built from the QA environment
                // variables, not through _client, whose header was just set.
                var client = new RestClient(_environment.GetEnvironmentVariablesUvsQA());
                var url = _environment.GetExpressInterestUri();

                var getData = (HttpResponseMessage)await client.CallApiAsync(url, "POST", expressInterest);

                LogHelper.Logging.WriteHttpResponse(getData?.StatusCode.ToString(), "\n" + getData?.Headers?.ToString());
                var content = await getData?.Content?.ReadAsStringAsync();
                //Deserialize the response 
                ExpressInterestResponse results = JsonConvert.DeserializeObject<ExpressInterestResponse>(content);

                return results?.Status;
            }
        }


        /// <summary>
        /// Posts a password-grant form with the environment's credentials to the token endpoint and
        /// deserializes the reply; the status is not checked, so a failed request can return null,
        /// which throws at token.AccessToken in the caller.
        /// </summary>
        private async Task<Token> GetAccessToken(IHttpClient client)
        {
            string baseAddress = _environment.GetEnvironmentVariablesUvsToken();
            // The old bearer header is cleared from _client first; the post itself goes through
            // the client argument, which every caller sets to _client.APIClient.
            _client.APIClient.RemoveDefaultRequestHeader("Authorization");

            var form = new Dictionary<string, string>
            {
                {"grant_type", "password" },
                {"username", _environment.GetUserNameForToken()},
                {"password", _environment.GetPasswordForToken()},
                {"client_id", "YOUR_CLIENT_ID" },
                {"scope", "openid EngineAPI postman_api" }
            };

            var tokenResponse = await client.PostAsync(new Uri(baseAddress), new FormUrlEncodedContent(form));
            var jsonContent = await tokenResponse.Content.ReadAsStringAsync();
            var tok = JsonConvert.DeserializeObject<Token>(jsonContent);
            return tok;
        }
    }
}
