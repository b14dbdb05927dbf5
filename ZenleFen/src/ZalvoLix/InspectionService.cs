/*
 * Sends eDVIR inspection and defect GraphQL requests, plus one working-hours query to a schedule
 * endpoint, through a single RestClient built from a base URL with a JSON accept header and
 * non-SSO headers. A process-wide instance is reached through Instance, which creates it lazily
 * under a lock. Most methods follow one path: build the endpoint URL and a JSON body with
 * CreateGraphQLRequest, POST it, deserialize a GraphqlResponse and return the needed part of data.
 * Failures are logged and become null, false or an empty object rather than exceptions.
 * SubmitInspection also records analytics events, and PrintReport downloads the PDF that the
 * response points to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using LogHelper;
using Newtonsoft.Json;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.Common;
using ZenleFen.Models;
using ZenleFen.Resources;
using ZenleFen.ViewModels;

namespace ZenleFen.ZalvoLix
{
    public class InspectionService : IInspectionService
    {

        /// <summary>
        /// Built once in the constructor and passed with every CallApiAsync call made by this
        /// instance.
        /// </summary>
        private Dictionary<string, string> _headerParams;
        private RestClient _restClient;

        /// <summary>
        /// Backing field for the shared instance, assigned only by CreateInstance.
        /// </summary>
        private static InspectionService _Instance = null;
        private static readonly object _instanceLock = new object();
        public static IAPIHelper ApiHelper { get; set; } = APIHelperInstance.Instance;

        /// <summary>
        /// Constructs the InspectionService.
        /// </summary>
        /// <param name="server">BaseURL of the server.</param>
        public InspectionService(string server)
        {
            // Every request made by this instance goes through this one client, so the accept
            // header added below applies to all of them.
            _restClient = new RestClient(server);
            _headerParams = APIHelper.APISettings.Instance.PrepareNonSSOHeader();
            _restClient.APIClient.AddAcceptHeader("application/json");
        }

        /// <summary>
        /// Instantiate the InspectionService using base URL. 
        /// </summary>
        /// <returns>InspectionService object.</returns>
        public static InspectionService CreateInstance()
        {
            // The base URL is read from FormLocationBaseUrl only when the object is first created,
            // and later calls return that same object.
            if (_Instance == null)
            {
                _Instance = new InspectionService(APIHelper.APISettings.Instance.FormLocationBaseUrl());
            }
            return _Instance;
        }

        public static InspectionService Instance
        {
            get
            {
                // The lock means that concurrent first reads through this getter create only one
                // instance.
                lock (_instanceLock)
                {
                    try
                    {
                        if (_Instance == null)
                            CreateInstance();
                        return _Instance;
                    }
                    catch (Exception)
                    {
                        // If construction throws, callers get null and must check for it;
                        // _Instance stays null, so the next access tries again.
                        return null;
                    }
                }
            }
        }

        public async Task<GraphqlResponse> GetInspectionItems(string postData)
        {
            // Stays null unless a response with inspectionItems is parsed, so null is the result
            // for every failure path.
            GraphqlResponse output = null;
            string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();
            // The POST happens before the try block, so an exception from CallApiAsync reaches the
            // caller instead of becoming null.
            var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", postData, _headerParams);
            try
            {
                if (response != null)
                {
                    // A 400 body is parsed too, but it is returned only when it includes
                    // inspectionItems; otherwise the method returns null.
                    if (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest)
                    {
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        if (result?.data?.initVehicleInspection?.inspectionItems != null)
                            return result;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return output;
        }

        public async Task<CreateInspection> SubmitInspection(string[] coordinates, Inspection inspections)
        {
            using (new Logging(this, nameof(SubmitInspection)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();
                // CreateGraphQLRequest takes its arguments by position: the coordinates go in the
                // fourth slot and the inspection object in the last, with the unused slots null or
                // false.
                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Inspection,
                ResourceFile.SubmitInspectionQuery,
                null,
                coordinates,
                null,
                null,
                false,
                null,
                null,
                inspections);
                try
                {
                    // An empty body skips the network call, and the method returns null.
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        // Analytics are sent only after the server confirms createInspection, so
                        // failed submissions are never counted.
                        if (result?.data?.createInspection != null)
                        {
                            // For example, type "kiosk" with ShouldCheckin true sends
                            // "eDVIR_Submitted_Checkin", then an "Inspection_Checkin" event named
                            // "eDVIR_Checkin_" plus the location code. Types other than pre, post
                            // and kiosk send no event but still return the result.
                            switch (inspections.type)
                            {
                                case "pre":
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Submitted", "eDVIR_Submitted_Pre-trip", 1);
                                    break;
                                case "post":
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Submitted", "eDVIR_Submitted_Post-trip", 1);
                                    break;
                                case "kiosk":
                                    // ShouldCheckin is read once for this label and again below,
                                    // so both events use the same check-in state only if it does
                                    // not change between the two reads.
                                    ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Submitted",
                                        App.CheckInLocation.ShouldCheckin == true ? "eDVIR_Submitted_Checkin" : "eDVIR_Submitted_Kiosk", 1);

                                    if (App.CheckInLocation.ShouldCheckin)
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Checkin", "eDVIR_Checkin_" + inspections.locationCode, 1);
                                    else
                                        ViewModelLocator.AnalyticsService.TrackEventInformation("eDVIR", "Inspection_Kiosk", "eDVIR_Kiosk_" + inspections.locationCode, 1);
                                    break;
                                default:
                                    break;
                            }
                            return result?.data?.createInspection;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
                return null;
            }
        }

        public async Task<InspectionHistory> GetInspectionHistory(string vehicleNumber)
        {
            using (new Logging(this, nameof(GetInspectionHistory)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();
                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default,
                ResourceFile.GetInspectionHistory.Replace("{0}", vehicleNumber));
                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        // Success requires the nested results list; a response without it is
                        // treated like a failure.
                        if (result?.data?.inspectionHistory?.inspections?.results != null)
                        {
                            return result?.data?.inspectionHistory;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    // On failure this method returns an empty InspectionHistory rather than null,
                    // unlike most other methods here, so callers get a non-null object either way.
                    return new InspectionHistory();
                }
                return new InspectionHistory();
            }
        }

        public async Task<Inspection> GetInspectionDetails(int inspectionID)
        {
            using (new Logging(this, nameof(GetInspectionDetails)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();
                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Default,
                ResourceFile.GetInspectionDetails.Replace("{0}", inspectionID.ToString()));
                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        if (result?.data?.inspection != null)
                        {
                            return result?.data?.inspection;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// The status list is wrapped in brackets, so the default "1,3" puts "[1,3]" in place of
        /// "{1}" in the query.
        /// </summary>
        public async Task<Defects> GetAllOpenDefects(string vehicleNumber, string defectspage, string status = "1,3")
        {
            using (new Logging(this, nameof(GetAllOpenDefects)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();

                // The Filter carries only the page value and is passed in the eleventh argument
                // slot of CreateGraphQLRequest.
                var filter = new Filter
                {
                    defectsPage = defectspage
                };

                // vehicleNumber.ToString() on a string returns the same string, so a null
                // vehicleNumber throws here, before the try block, and the exception reaches the
                // caller.
                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Defects,
                    ResourceFile.GetAllOpenDefects.Replace("{0}", vehicleNumber.ToString()).Replace("{1}", $"[{status}]"),
                    null,
                    null,
                    null,
                    null,
                    false,
                    null,
                    null,
                    null,
                    filter);

                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        if (result?.data?.defects != null)
                        {
                            return result?.data?.defects;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
                return null;
            }
        }

        public async Task<string> ShareReport(int inspectionID, string emails)
        {
            using (new Logging(this, nameof(ShareReport)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();
                // The email string fills "{1}" verbatim, so any separators it contains must
                // already be in the form the query expects.
                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Defects,
                ResourceFile.ShareEdvirPDFQuery.Replace("{0}", inspectionID.ToString()).Replace("{1}", emails));
                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {

                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        // Success means a non-empty shareEdvirPDF string, which is returned as is;
                        // an empty or missing value gives null.
                        if (!string.IsNullOrEmpty(result?.data?.shareEdvirPDF))
                        {
                            return result?.data?.shareEdvirPDF;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
                return null;
            }
        }

        public async Task<Stream> PrintReport(int inspectionId)
        {
            using (new Logging(this, nameof(PrintReport)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();
                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Defects,
                ResourceFile.InspectionPDFUrlQuery.Replace("{0}", inspectionId.ToString()));
                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {

                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        if (!string.IsNullOrEmpty(result?.data?.inspectionPDFUrl))
                        {
                            // The PDF is fetched with a second, synchronous download of the
                            // returned URL; a download error lands in the catch below and yields
                            // null.
                            return GetStreamFromUrl(result?.data?.inspectionPDFUrl);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// The whole body is buffered in memory, and the returned MemoryStream starts at position
        /// 0; the caller owns the stream and should dispose it.
        /// </summary>
        private static Stream GetStreamFromUrl(string url)
        {
            byte[] imageData = null;

            // Disposing the WebClient after DownloadData is fine, because the bytes are already
            // copied into the array.
            using (var webClient = new WebClient())
            {
                imageData = webClient.DownloadData(url);
            }

            return new MemoryStream(imageData);
        }

        public async Task<bool> DeferDefect(int defectId, string deferredReason, string newStatus, string updatedBy)
        {
            using (new Logging(this, nameof(DeferDefect)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();

                var defectToUpdate = new DefectToUpdate()
                {
                    defectId = defectId,
                    deferredReason = deferredReason,
                    newStatus = newStatus
                };

                // "{0}" gets updatedBy and "{1}" gets the local time as month/day/year with
                // 12-hour time and an AM/PM marker, always in en-US form whatever the device
                // culture is.
                var updateDefectsQuery = ResourceFile.UpdateDefectsQuery.Replace("{0}", updatedBy).Replace("{1}", DateTime.Now.ToString("MM/dd/yyyy hh:mm tt", System.Globalization.CultureInfo.GetCultureInfo("en-US")));

                // The defect update object goes in the thirteenth argument slot; the query text
                // itself carries only the updater and the timestamp.
                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Defects,
                    updateDefectsQuery,
                    null,
                    null,
                    null,
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    defectToUpdate);
                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);

                        // A null updateDefects list makes the lifted comparison false, so the
                        // result is true only when at least one defect came back updated.
                        return result?.data?.updateDefects?.Count > 0;
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return false;
                }
                return false;
            }
        }

        public async Task<bool> DeferEldDefect(EldDefect eldDefect, string deferredReason, string updatedBy)
        {
            using (new Logging(this, nameof(DeferEldDefect)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();

                // Only the defect ID and vehicle number are taken from eldDefect, and a null
                // eldDefect throws here, before the try block.
                var eldDefectToUpdate = new EldDefectToUpdate()
                {
                    eldDefectId = eldDefect.defectId,
                    deferredReason = deferredReason,
                    updatedBy = updatedBy,
                    vehicleNumber = eldDefect.vehicleNumber
                };

                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.EldDefects,
                    ResourceFile.UpdateEldDefectsQuery,
                    null,
                    null,
                    null,
                    null,
                    false,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    eldDefectToUpdate);
                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);

                        // There is no null check: a response without data throws
                        // NullReferenceException, which the catch turns into false.
                        return result.data.deferEldDefects;
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return false;
                }
                return false;
            }
        }

        public async Task<List<DeferredReason>> GetDeferredReasons()
        {
            using (new Logging(this, nameof(GetDeferredReasons)))
            {
                string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlEDVIR();

                var jsonData = APIHelper.APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.Defects,
                    ResourceFile.DefectStatusReasonsQuery);
                try
                {
                    if (!string.IsNullOrEmpty(jsonData))
                    {
                        var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", jsonData, _headerParams);
                        string content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        // Returns only the deferredReasons list; if any link in the chain is
                        // missing, the result is null.
                        if (result?.data?.defer?.deferredReasons != null)
                        {
                            return result?.data?.defer?.deferredReasons;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Get LocationCode Working Hours from GraphQL quiry
        /// </summary>
        /// <param name="locationCode">Should be a Valid Location Code</param>
        /// <returns></returns>
        public async Task<List<AvailableTimeSlot>> GetWorkingHoursByLocation(string locationCode)
        {
            // Starts as an empty list, so every failure path returns an empty list rather than
            // null.
            var operatingHours = new List<AvailableTimeSlot>();

            // This query goes to the schedule service endpoint, not the eDVIR endpoint used by the
            // other methods, but it still uses the same client and headers.
            string serviceMethodName = APIHelper.APISettings.Instance.FormUrlforGraphqlScheduleService();
            var graphquiry = Resources.ResourceFile.WorkingHoursByLocationQuery.Replace("{0}", locationCode);

            
            try
            {
                // The location code is sent twice: once put into the query text through "{0}" and
                // once as the locationNumber variable.
                GraphQLRequest request = new GraphQLRequest
                {
                    query = graphquiry,
                    variables = new Variables { locationNumber = locationCode }
                };
                var postData = Newtonsoft.Json.JsonConvert.SerializeObject(request);


                var response = (HttpResponseMessage)await this._restClient.CallApiAsync(serviceMethodName, "POST", postData, _headerParams);
                if (response != null)
                {
                    // Unlike GetInspectionItems, a 400 response is not read here, so it yields the
                    // empty list.
                    if (response.IsSuccessStatusCode)
                    {
                        string content = await response.Content.ReadAsStringAsync();
                        // DateTimeZoneHandling.Utc makes the parsed DateTime values UTC, so
                        // convert them before showing local hours.
                        var graphqlResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<GraphqlResponse>(content, new Newtonsoft.Json.JsonSerializerSettings { DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc });
                        if (graphqlResponse?.data?.workingHoursByLocation != null)
                        {
                            operatingHours = graphqlResponse.data.workingHoursByLocation;
                        }
                    }

                }
            }
            catch
            {
                
            }
            // A non-success status, an exception and a location with no hours all return an empty
            // list, so callers cannot tell these cases apart.
            return operatingHours;
        }
    }
}
