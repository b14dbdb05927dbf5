/*
 * Wraps HTTP calls for location lookup, fuel receipts, vehicle validation, vehicle groups, receipt
 * sharing and OCR, turning JSON responses into model objects. Eleven methods post a GraphQL body
 * to the one URL from FormUrlforGraphqlScheduleService through the shared RestClient, with the
 * header dictionary captured at construction. The body is either built by the caller or, for
 * location lookup, filled into a resource template. Those methods deserialize the body when the
 * status is success or 400 and return null otherwise. The two OCR-related methods instead use the
 * client's typed PostAsync with request objects built here. Exceptions inside the try blocks
 * become null or an empty object, logged in every catch but vehicle validation's; sends placed
 * before a try let their exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using ZenleFen.APIHelper;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using Newtonsoft.Json;

namespace ZenleFen.ApiServiceModel
{
    public class VehiclelInfoService : IVehicleInfoService
    {
        /// <summary>
        /// The single client bound to the server given to the constructor; every request this
        /// instance makes goes through it.
        /// </summary>
        private RestClient _restClient;
        /// <summary>
        /// Filled once in the constructor and passed unchanged as the headers of every request,
        /// GraphQL and OCR alike.
        /// </summary>
        Dictionary<string, string> HeaderParams;

        [ExcludeFromCodeCoverage]
        public VehiclelInfoService(string server, TimeSpan defaultTimeout)
        {
            // The server string becomes the client's base, while each method supplies its own
            // service URL from APISettings or the resources.
            _restClient = new RestClient(server);
            HeaderParams = APISettings.Instance.PrepareNonSSOHeader();
            // The Accept header is added on the client itself, so it applies to every call rather
            // than being part of HeaderParams.
            _restClient.APIClient.AddAcceptHeader("application/json");
        }

        #region non SSO Calls

        /// <summary>
        /// API Operation to retrieve a location by location code.
        /// </summary>
        /// <param name="locationcode">location code</param>
        /// <returns>DomicileLocationResponse Response Model</returns>
        public async Task<DomicileLocationResponse> RetriveLocationByCodeUsingGetAsync(string locationcode)
        {
            // The logging scope is disposed when the using block ends, whether the method returns
            // a result, returns null or leaves through the catch.
            using (new LogHelper.Logging(this))
            {
                try
                {
                    GraphQLRequest graphQLRequest = new GraphQLRequest();
                    // The location code is trimmed and substituted for each "{0}" placeholder in
                    // the query template, so " ABC " is inserted as "ABC". A null code throws
                    // here, and the catch below turns that into a null result.
                    graphQLRequest.query = (ResourceFile.GraphqlLocationbyCodeAPI).Replace("{0}", locationcode.Trim());
                    var jsonData = JsonConvert.SerializeObject(graphQLRequest);
                    var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                    // CallApiAsync returns an object that is cast to HttpResponseMessage; a result
                    // of another type would throw an InvalidCastException, which the catch
                    // handles.
                    var response = (HttpResponseMessage) await _restClient.CallApiAsync(serviceMethodName, "POST", jsonData, HeaderParams);

                    // Status code and headers are logged for every response before the status is
                    // examined.
                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                    
                    // A 400 response is read and deserialized exactly like a success, so callers
                    // get the parsed body instead of null; every other status falls through to the
                    // null return.
                    if (response != null &&
                        (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GetLocationByCodeResponse>(content);
                        // Only the nested location is returned; if the body, its data or its
                        // location is missing, the null-conditional chain yields null.
                        return result?.data?.location;
                    }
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

        /// <summary>
        /// Get the Post Response from Graphql API
        /// </summary>
        /// <returns>GraphqlResponse Model</returns>
        public async Task<GraphqlResponse> RetriveGraphqlScheduleServiceUsingPostAsync(string postData)
        {
            using (new LogHelper.Logging(this))
            {
                try
                {
                    var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                    // The caller supplies the complete serialized GraphQL request, and it is sent
                    // as is without any validation here.
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                    
                    if (response != null &&
                        (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        // The whole GraphqlResponse is returned, leaving the caller to pick out
                        // the data or errors it needs.
                        var  result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        return result;
                    }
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

        /// <summary>
        /// Get the Object of SubmitFuelReceiptResponse
        /// </summary>
        public async Task<SubmitFuelReceiptResponse> GraphqlSubmitFuelReceiptPostAsync(string postData)
        {
            var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            // The request is sent before the try block, so a failure while sending or casting
            // propagates to the caller; only reading and deserializing the body are guarded.
            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

            try
            {
                if (response != null &&
                   (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<SubmitFuelReceiptResponse>(content);
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            // Reached for any status other than success or 400, and after a logged exception.
            return null;
        }

        /// <summary>
        /// Validate the vehicle or VIN
        /// </summary>
        public async Task<ValidateVehicleResponse> GraphqlValidateVehicleOrVinPostAsync(string postData)
        {
            var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            // As with fuel receipt submission, sending happens outside the try, so send failures
            // reach the caller.
            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

            try
            {
                if (response != null &&
                   (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<ValidateVehicleResponse>(content);
                    return result;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// API Operation to Call googleVision
        /// </summary>
        public async Task<JsonOCRResponses> CallVisionOCRApiPOSTAsync(string base64String)
        {
            // Starting from an empty object means a failure inside the try returns this empty
            // instance, not null, so callers cannot use null to detect an error.
            JsonOCRResponses jsonOCRResponse = new JsonOCRResponses();
            try
            {
                List<Request> requestList = new List<Request>();
                // One request carrying the caller's base64 image content and a single
                // DOCUMENT_TEXT_DETECTION feature capped at one result.
                Request request = new Request
                {
                    image = new Image
                    {
                        content = base64String
                    },
                    features = new List<Feature>
                    {
                        new Feature
                        {
                            type = "DOCUMENT_TEXT_DETECTION",
                            maxResults=1
                        }
                    }
                };

                requestList.Add(request);

                RequestGoogleVision requestBody = new RequestGoogleVision
                {
                    requests = requestList
                };
                // The API key from settings is appended directly to the root string from resources
                // to form the full request URL.
                var url = ResourceFile.GOOGLE_VISION_API_ROOT + APISettings.Instance.GoogleAPIKey();
                // PostAsync serializes the request body and deserializes the reply into
                // JsonOCRResponses; its result replaces the empty object set above.
                jsonOCRResponse = await _restClient.PostAsync<JsonOCRResponses>(url, postBody: requestBody, headerParams: HeaderParams);
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return jsonOCRResponse;
        }

        /// <summary>
        /// API Operation to Call CallCloundFunctionAPI
        /// </summary>
        public async Task<CloudFunctionResponse> CallCloudFunctionApiGetAsync(string fullJsonText)
        {
            // Starts as an empty response so that a caught exception returns an empty object
            // rather than null.
            CloudFunctionResponse cloudFunctionResponse = new CloudFunctionResponse();
            try
            {
                var serviceMethodName = APISettings.Instance.FormUrlforCloudFunctions();
                CloudFunctionRequest cloudFunctionRequest = new CloudFunctionRequest();
                // The text is split on '\n' into one list entry per line; "a\nb\n" gives "a", "b"
                // and a trailing empty string, and any '\r' stays attached to its line. A null
                // input throws and is caught.
                cloudFunctionRequest.request = new List<string>(fullJsonText.Split('\n'));
                cloudFunctionResponse = await _restClient.PostAsync<CloudFunctionResponse>(serviceMethodName, postBody: cloudFunctionRequest, headerParams: HeaderParams);
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return cloudFunctionResponse;
        }

        /// <summary>
        /// To get the receipt history object from service
        /// </summary>
        /// <returns>Returns object of the receipt history</returns>
        public async Task<GraphqlResponse> GetReceiptHistory(string postData)
        {
            using (new LogHelper.Logging(this))
            {
                try
                {
                    // Receipt history has no request building of its own; postData must already be
                    // the full GraphQL request.
                    HttpResponseMessage response = (HttpResponseMessage)await _restClient.CallApiAsync(APISettings.Instance.FormUrlforGraphqlScheduleService(), "POST", postData, HeaderParams);

                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                    if (response != null &&
                        (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        return result;
                    }
                    // Non-success statuses other than 400 return null here without writing the
                    // "response is null" log line that some other methods write.
                    return null;
                }
                catch (Exception e)
                {
                    LogHelper.Logging.WriteException(e);
                    return null;
                }
            }
        }

        /// <summary>
        /// To get the receipt object from service
        /// </summary>
        /// <returns>Returns object of the receipt</returns>
        public async Task<GraphqlResponse> GetFuelReceipt(string postData)
        {
            using (new LogHelper.Logging(this))
            {
                try
                {
                    HttpResponseMessage response = (HttpResponseMessage)await _restClient.CallApiAsync(APISettings.Instance.FormUrlforGraphqlScheduleService(), "POST", postData, HeaderParams);

                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                    if (response != null &&
                        (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        // Deserialized into the generic GraphqlResponse, the same model the
                        // receipt history call uses.
                        var content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        return result;
                    }
                    return null;
                }
                catch (Exception e)
                {
                    LogHelper.Logging.WriteException(e);
                    return null;
                }
            }
        }
        /// <summary>
        /// Shared the fuel receipt to requested list of numbers.
        /// </summary>
        /// <returns>Returns object of the ShareFuelReceipt</returns>
        public async Task<SubmitEmailId> ShareFuelReceipt(string postData)
        {
            var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            // Sending happens before the try, so an exception from the call itself reaches the
            // caller rather than being logged here.
            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

            try
            {
                if (response != null &&
                    (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    // The share reply is read into SubmitEmailId, whichever recipients postData
                    // names.
                    var result = JsonConvert.DeserializeObject<SubmitEmailId>(content);
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return null;
        }
        /// <summary>
        /// API Operation to create vehicle group.
        /// </summary>
        public async Task<ServiceModels.Data> CreateVehicleGroup(string postData)
        {
            var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            // Sent outside the try like the other mutation calls; only response handling is
            // guarded.
            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

            try
            {
                if (response != null &&
                    (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<CreateGroupResponse>(content);
                    // Only the data part of the CreateGroupResponse is returned; a body without
                    // data yields null.
                    return result?.data;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return null;
        }
        /// <summary>
        /// API Operation to update vehicle group.
        /// </summary>
        public async Task<UpdateGroupResponse> UpdateVehicleGroup(string postData)
        {
            var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            // Same flow as group creation, but the full UpdateGroupResponse is returned instead of
            // just its data.
            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

            try
            {
                if (response != null &&
                    (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<UpdateGroupResponse>(content);
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return null;
        }
        /// <summary>
        /// API Operation to get group history
        /// </summary>
        public async Task<GroupHistoryResponse> GetGroupsHistory(string postData)
        {
            using (new LogHelper.Logging(this))
            {
                try
                {
                    var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                    // This call sits inside the try, so send failures are logged and turn into
                    // null.
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                    if (response != null &&
                        (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GroupHistoryResponse>(content);
                        return result;
                    }
                }
                catch (Exception e)
                {
                    LogHelper.Logging.WriteException(e);
                }
                // Shared exit for a status other than success or 400 and for a logged exception.
                return null;
            }
        }

        /// <summary>
        /// Posts the caller's end-share request and returns the deserialized EndShareResponse, or
        /// null when the status is neither success nor 400 or reading the body fails.
        /// </summary>
        public async Task<EndShareResponse> RetriveEndShareResponseUsingPostAsync(string postData)
        {
            using (new LogHelper.Logging(this))
            {
                var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                // Send and response logging occur inside the logging scope but outside the try, so
                // exceptions from them leave the method after the scope is disposed.
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

                LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                try
                {
                    if (response != null &&
                        (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<EndShareResponse>(content);
                        return result;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                }
                // Both non-matching statuses and caught exceptions pass through this log line
                // before null is returned.
                LogHelper.Logging.Write("response is null");
                return null;
            }
        }

        #endregion non SSO Calls
    }
}
