/*
 * Talks to a GraphQL scheduling service over HTTP POST to read and change a vehicle's pending work
 * items, appointments, blocked times, available time slots and work requests, and reads an area
 * list from a second GraphQL endpoint. Every call goes through one RestClient and one header
 * dictionary, both set up once in the constructor and reused on each request. Each method builds a
 * query from a ResourceFile template, either by replacing numbered placeholders in the text or by
 * serializing a query-plus-variables object, and posts it. When the status is a success or 400 Bad
 * Request, it deserializes the body into GraphqlResponse and takes one field from data. Failures
 * are logged and turned into null, false or an empty list, but code that runs before a method's
 * try block, such as trimming a null argument, can still throw to the caller.
 */
using Newtonsoft.Json;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.Models;
using ZenleFen.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using ZenleFen.Resources;
using ZenleFen.Utils;
using LogHelper;

namespace ZenleFen.ZalvoLix
{

    /// <summary>
    /// Implements ICWPService, so callers can depend on the interface and swap in another
    /// implementation.
    /// </summary>
    public class CWPService : ICWPService
    {
        /// <summary>
        /// Shared by every method; it is created once in the constructor with the form-location
        /// base URL, and each call passes only a method path relative to that base.
        /// </summary>
        RestClient _restClient;
        /// <summary>
        /// Built once by PrepareNonSSOHeader and sent unchanged with every request, so header
        /// values are fixed for the lifetime of this instance.
        /// </summary>
        private Dictionary<string, string> HeaderParams;

        /// <summary>
        /// Marked as excluded from coverage because it only wires up the client from the
        /// APISettings singleton and has no branching of its own.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public CWPService()
        {
            _restClient = new RestClient(APISettings.Instance.FormLocationBaseUrl());
            HeaderParams = APISettings.Instance.PrepareNonSSOHeader();
            // Asks for JSON on every request, which matches the JsonConvert deserialization each
            // method does on the body.
            _restClient.APIClient.AddAcceptHeader("application/json");
        }

        /// <summary>
        /// Returns the pending work items for one unit at one location, or null when the call fails
        /// or the body has no pendingWorkItems.
        /// </summary>
        public async Task<ObservableCollection<WorkItem>> GetPendingWorkItems(string unitNumber, string locationNumber)
        {
            using (new LogHelper.Logging(this))
            {

                // The template text itself is posted as the body, with no wrapping, so it must
                // already be a complete request. {1} is replaced before {0}, so a location value
                // that contained the text {0} would then get the unit number in the next step. A
                // null unitNumber or locationNumber throws on Trim before any request is made.
                string requestData = ResourceFile.GetPendingWorkItemsQuery.Replace("{1}", locationNumber.Trim());
                requestData = requestData.Replace("{0}", unitNumber.Trim());
                string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                // The result is cast straight to HttpResponseMessage, so CallApiAsync must return
                // that type here.
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", requestData, HeaderParams);
                LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                try
                {
                    // A 400 body is still parsed, because a GraphQL error reply can still carry a
                    // data section. Any other status skips to the null return.
                    if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        // A body that parses but has no data or no pendingWorkItems falls through
                        // to the null return, just like a failed call.
                        if (result?.data?.pendingWorkItems != null)
                            return new ObservableCollection<WorkItem>(result.data.pendingWorkItems);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                }

                // Reached both for a failed call and for a successful reply without the expected
                // field, so the message does not tell the two apart.
                LogHelper.Logging.Write("response is null");

                return null;
            }
        }

        /// <summary>
        /// Fetches the work items attached to one appointment and returns null on any failure or
        /// missing workItems field.
        /// </summary>
        public async Task<ObservableCollection<WorkItem>> GetScheduleAppointmentWorkItems(int appointmentId)
        {
            using (new LogHelper.Logging(this))
            {
                string requestData = string.Empty;
                // The appointment id goes into the template as its decimal text, for example 1234
                // becomes "1234" in place of {0}.
                requestData = ResourceFile.GetWorkItemsQuery.Replace("{0}", appointmentId.ToString());
                string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();

                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", requestData, HeaderParams);
                LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                try
                {
                    if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        if (result?.data?.workItems != null)
                            return new ObservableCollection<WorkItem>(result.data.workItems);
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                }

                LogHelper.Logging.Write("response is null");

                return null;
            }
        }

        /// <summary>
        /// Cancels an appointment by id and returns the service's CancelAppointment value. Any
        /// failure, including a reply without that field, returns false.
        /// </summary>
        public async Task<bool> CancelAppointment(int appointmentId)
        {
            using (new LogHelper.Logging(this))
            {
                var graphqlResult = ResourceFile.CancelAppointmentQuery.Replace("{0}", appointmentId.ToString());
                // Unlike the plain-template methods above, this wraps the filled-in query through
                // CreateGraphQLRequest for the schedule service before posting it.
                var postGraphQLData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.ScheduleService, graphqlResult);
                var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();

                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postGraphQLData, HeaderParams);
                LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                try
                {
                    if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        if (result?.data?.CancelAppointment != null)
                        {
                            return result.data.CancelAppointment;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                }

                LogHelper.Logging.Write("response is null");
                // False here means either the cancel call failed or the reply did not contain the
                // field; the caller cannot tell these apart from a real false result.
                return false;
            }
        }

        /// <summary>
        /// Asks the service for confirmed blocked times for the given work items at a location and
        /// unit. The request is built as a query plus a variables object, not by text replacement.
        /// </summary>
        public async Task<ObservableCollection<ConfirmedBlockedTimes>> GetBlockedTime(string locationNumber, string unitNumber, DateTime startDate, DateTime endDate, ObservableCollection<WorkItem> workItems)
        {
            using (new LogHelper.Logging(this))
            {
                // The query text is the raw template, and location, unit and work items travel in
                // the variables, so their values need no escaping in the query string.
                BlockedTime blockedTime = new BlockedTime
                {
                    query = ResourceFile.GetBlockedTimeQuery,
                    variables = new BlockedTimeVariables()
                    {
                        workItems = workItems,
                        tentative = new Tentative()
                        {
                            locationNumber = locationNumber,
                            unitNumber = unitNumber
                        }
                    }
                };

                // Serialized with default Json.NET settings, so DateTime values use Json.NET's
                // default format here, unlike GetAvailableTimeSlots.
                string jsonData = JsonConvert.SerializeObject(blockedTime);
                string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                // Json.NET returns a string for any non-null object, so this branch is the one
                // that runs for the request built above.
                if (jsonData != null)
                {
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", jsonData, HeaderParams);
                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                    try
                    {
                        if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                            if (result?.data?.confirmedBlockedTimes != null)
                                return new ObservableCollection<ConfirmedBlockedTimes>(result.data.confirmedBlockedTimes);
                        }
                        // Inside the try, a non-success status or a missing confirmedBlockedTimes
                        // field returns null straight away, without the log line below.
                        return null;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Logging.WriteException(ex);
                        return null;
                    }
                }

                LogHelper.Logging.Write("response is null");

                return null;
            }
        }

        /// <summary>
        /// Returns the open time slots for the given work items at a location and unit. It sends
        /// the same variables shape as GetBlockedTime, but with the available-slots query.
        /// </summary>
        public async Task<ObservableCollection<AvailableTimeSlot>> GetAvailableTimeSlots(string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems)
        {
            using (new LogHelper.Logging(this))
            {
                BlockedTime blockedTime = new BlockedTime
                {
                    query = ResourceFile.GetAvailableTimeSlotsQuery,
                    variables = new BlockedTimeVariables()
                    {
                        workItems = workItems,
                        tentative = new Tentative()
                        {
                            locationNumber = locationNumber,
                            unitNumber = unitNumber
                        }
                    }
                };

                // In this format T and Z are copied literally. A DateTime is written as its own
                // clock time followed by Z, for example a value at 14:30:00 ends in T14:30:00Z,
                // and it is not converted to UTC first.
                var jsonSettings = new JsonSerializerSettings
                {
                    DateFormatString = "yyyy-MM-ddTHH:mm:ssZ"
                };
                // The custom date format applies to any DateTime values inside the serialized
                // object graph.
                string jsonData = JsonConvert.SerializeObject(blockedTime, jsonSettings);
                string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                if (jsonData != null)
                {
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", jsonData, HeaderParams);
                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                    try
                    {
                        if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                            if (result?.data?.availableTimeSlots != null)
                            {
                                // The service's list is copied into a new ObservableCollection, so
                                // later changes to the returned collection do not touch the
                                // deserialized response.
                                return new ObservableCollection<AvailableTimeSlot>(result.data.availableTimeSlots);
                            }
                        }
                        return null;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Logging.WriteException(ex);
                        return null;
                    }
                }

                LogHelper.Logging.Write("response is null");
                return null;
            }
        }


        /// <summary>
        /// Books a new appointment for the given work items and start time and returns the
        /// service's appointmentCreated flag. Every failure path returns false.
        /// </summary>
        public async Task<bool> CreateAppointment(DateTime startDate, string locationNumber, string unitNumber, ObservableCollection<WorkItem> workItems,string requestedPickupDate)
        {
            using (new LogHelper.Logging(this))
            {
                // Customer details come from the locally stored user record. If it is null, each
                // customer field below falls back to an empty string instead of failing.
                UserInformation userInformation = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();

                // The requested pickup date is spliced into the query text through {0}, while
                // everything else is sent in variables, so its value must already be in the form
                // the query text expects.
                AppointmentRequest appointmentRequest = new AppointmentRequest
                {
                    query = ResourceFile.CreateAppointmentQuery.Replace("{0}",requestedPickupDate),
                    variables = new AppointmentRequestVariables()
                    {
                        customer = new Customer()
                        {
                            firstName = userInformation?.FirstName != null ? userInformation.FirstName : "",
                            lastName = userInformation?.LastName != null ? userInformation.LastName : "",
                            userName = !string.IsNullOrEmpty(userInformation?.userId) ? userInformation?.userId : string.Empty,
                            id = !string.IsNullOrEmpty(userInformation?.transactionId) ? userInformation?.transactionId : string.Empty,
                            ssoid = !string.IsNullOrEmpty(userInformation?.Guid) ? userInformation?.Guid : string.Empty,
                            language = Thread.CurrentThread.CurrentUICulture.Name,
                            phoneNumber = userInformation?.PhoneNumber != null ? userInformation.PhoneNumber : ""
                        },
                        workItems = workItems,
                        appointment = new AppointmentData()
                        {
                            locationNumber = locationNumber,
                            unitNumber = unitNumber,
                            startDate = startDate.ToString(CultureInfo.GetCultureInfo("en-US"))
                        }
                    }
                };
                // The start date was formatted above with the en-US culture's default pattern
                // (month/day/year and a 12-hour time with AM/PM), so the server gets the same
                // layout whatever the device culture is. The language field carries the current UI
                // culture name, for example "en-US".
                string jsonData = JsonConvert.SerializeObject(appointmentRequest);
                string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                if (jsonData != null)
                {
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", jsonData, HeaderParams);
                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                    try
                    {
                        if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                            if (result?.data?.createNewAppointment != null)
                            {
                                // A reply with createNewAppointment present but appointmentCreated
                                // false is passed through as false, the same as a failed call.
                                return result.data.createNewAppointment.appointmentCreated;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        return false;
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Logging.WriteException(ex);
                        return false;
                    }
                }

                LogHelper.Logging.Write("response is null");

                return false;
            }
        }

        /// <summary>
        /// Moves an existing appointment to a new start time and location and returns
        /// appointmentUpdated. Unlike most methods here, it opens no LogHelper.Logging scope and
        /// has no jsonData check.
        /// </summary>
        public async Task<bool> UpdateAppointment(DateTime startDate, string locationNumber, string unitNumber,int appointmentId, string requestedPickupDate)
        {
            UserInformation userInformation = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();

            // The customer block is filled the same way as in CreateAppointment, but workItems is
            // sent as an empty collection and appointmentId identifies which appointment to
            // change.
            AppointmentRequest appointmentRequest = new AppointmentRequest
            {
                query = ResourceFile.UpdateAppointmentMutation.Replace("{0}", requestedPickupDate),
                variables = new AppointmentRequestVariables()
                {
                    
                    customer = new Customer()
                    {
                        firstName = userInformation?.FirstName != null ? userInformation.FirstName : "",
                        lastName = userInformation?.LastName != null ? userInformation.LastName : "",
                        userName = !string.IsNullOrEmpty(userInformation?.userId) ? userInformation?.userId : string.Empty,
                        id = !string.IsNullOrEmpty(userInformation?.transactionId) ? userInformation?.transactionId : string.Empty,
                        ssoid = !string.IsNullOrEmpty(userInformation?.Guid) ? userInformation?.Guid : string.Empty,
                        language = Thread.CurrentThread.CurrentUICulture.Name,
                        phoneNumber = userInformation?.PhoneNumber != null ? userInformation.PhoneNumber : ""
                    },
                    workItems = new ObservableCollection<WorkItem>(),
                    appointment = new AppointmentData()
                    {
                        locationNumber = locationNumber,
                        unitNumber = unitNumber,
                        startDate = startDate.ToString(CultureInfo.GetCultureInfo("en-US")),
                        appointmentId = appointmentId
                    }
                }
            };

            string jsonData = JsonConvert.SerializeObject(appointmentRequest);
            string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", jsonData, HeaderParams);
            LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
            try
            {
                // Only a success or 400 reply is parsed; any other status, or an exception while
                // reading or parsing, yields false.
                if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                    if (result?.data?.updateAppointment != null)
                    {
                        return result.data.updateAppointment.appointmentUpdated;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
                return false;
            }
        }

        /// <summary>
        /// Files a work request (area, position, complaint and comments) for a unit at a location
        /// and returns the service's AddWorkRequest value, or false on failure.
        /// </summary>
        public async Task<bool> AddWorkRequest(string unitNumber, int subAreaId, int positionId, int complaintId, string comments, string username,string locationCode)
        {
            using (new LogHelper.Logging(this))
            {
                UserInformation userInformation = ViewModelLocator.Locator.UserDatabaseMethods.GetUserInfo();
                // Only the identity and language fields of the customer are set here; names and
                // phone number are left unset, unlike the appointment methods. The username is
                // spliced into the query text through {0}.
                WorkRequestQuery workRequestQuery = new WorkRequestQuery
                {
                    query = ResourceFile.AddWorkRequestQuery.Replace("{0}", username),
                    variables = new WorkRequestVariables()
                    {
                        customer = new Customer()
                        {
                            userName = !string.IsNullOrEmpty(userInformation?.userId) ? userInformation?.userId : string.Empty,
                            id = !string.IsNullOrEmpty(userInformation?.transactionId) ? userInformation?.transactionId : string.Empty,
                            ssoid = !string.IsNullOrEmpty(userInformation?.Guid) ? userInformation?.Guid : string.Empty,
                            language = Thread.CurrentThread.CurrentUICulture.Name,
                        },
                        workRequest = new WorkRequestData()
                        {
                            unitNumber = unitNumber,
                            subAreaId = subAreaId,
                            positionId = positionId,
                            complaintId = complaintId,
                            comments = comments,
                            locationCode = locationCode
                        }
                    }
                };
                string jsonData = JsonConvert.SerializeObject(workRequestQuery);
                string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
                if (jsonData != null)
                {
                    var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", jsonData, HeaderParams);
                    LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                    try
                    {
                        if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                        {
                            var content = await response.Content.ReadAsStringAsync();
                            GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                            // There is no null check here, so a parsed reply without data throws
                            // inside the try and ends in the catch, which returns false.
                            return result.data.AddWorkRequest;
                        }
                        return false;  
                    }
                    catch (Exception ex)
                    {
                        LogHelper.Logging.WriteException(ex);
                        return false;
                    }
                }

                LogHelper.Logging.Write("response is null");
                return false;
            }
        }

        /// <summary>
        /// Lists work requests of one type for an id and unit, localized to the current UI culture.
        /// It returns null on failure or when workRequest is missing.
        /// </summary>
        public async Task<ObservableCollection<WorkRequest>> GetWorkRequestList(WorkRequestType workRequestType ,int id, string unitNumber)
        {
            using (new LogHelper.Logging(this))
            {
                // An enum's ToString gives the member name, so the template receives the type's
                // name, not its numeric value.
                string requestData = ResourceFile.GetWorkRequestListQuery.Replace("{1}", workRequestType.ToString());
                requestData = requestData.Replace("{0}", id.ToString());
                requestData = requestData.Replace("{2}", unitNumber.Trim());
                // Passes the UI culture name, for example "en-US", so the service can answer in
                // the user's language.
                requestData = requestData.Replace("{3}", Thread.CurrentThread.CurrentUICulture.Name.Trim());
                string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();

                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", requestData, HeaderParams);
                LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());
                try
                {
                    if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        // The deserialized collection is returned as it is, without the copy into
                        // a new collection that other methods make.
                        if (result?.data?.workRequest != null)
                            return result.data.workRequest;
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                }

                LogHelper.Logging.Write("response is null");

                return null;
            }

        }

        /// <summary>
        /// Deletes one work item by id through the wrapped GraphQL request path and returns
        /// DeleteWorkItem, or false on any failure.
        /// </summary>
        public async Task<bool> DeleteWorkItem(int workItemId)
        {
            using (new LogHelper.Logging(this))
            {
                var graphqlResult = ResourceFile.DeleteWorkItemQuery.Replace("{0}", workItemId.ToString());
                // Uses the same CreateGraphQLRequest wrapping as CancelAppointment, so the
                // template holds only the query, not the whole body.
                var postGraphQLData = APISettings.Instance.CreateGraphQLRequest(GraphQLRequestType.ScheduleService, graphqlResult);
                var serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();

                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postGraphQLData, HeaderParams);
                LogHelper.Logging.WriteHttpResponse(response.StatusCode.ToString(), "\n" + response.Headers?.ToString());

                try
                {
                    if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                        if (result?.data?.DeleteWorkItem != null)
                        {
                            return result.data.DeleteWorkItem;
                        }
                    }
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                }

                LogHelper.Logging.Write("response is null");
                return false;
            }
        }

        /// <summary>
        /// Loads the area list from the EDVIR GraphQL endpoint instead of the schedule service. It
        /// writes no HTTP response log and opens no logging scope.
        /// </summary>
        public async Task<List<Area>> GetAreas()
        {
            // Only this method uses a different service URL; the RestClient base address and
            // headers are the same as for the schedule calls.
            string serviceMethodName = APISettings.Instance.FormUrlforGraphqlEDVIR();
            GraphQLRequest graphQLRequest = new GraphQLRequest()
            {
                query = ResourceFile.GetAreasListQuery,
            };

            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", JsonConvert.SerializeObject(graphQLRequest), HeaderParams);
            try
            {
                if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    GraphqlResponse result = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                    if (result?.data?.areas != null)
                    {
                        return result.data.areas;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }

            LogHelper.Logging.Write("response is null");
            // Returns an empty list, not null, on failure, so callers can iterate the result
            // without a null check.
            return new List<Area>();
        }


        /// <summary>
        /// Gets the work items to reschedule for a vehicle at a location under an existing
        /// appointment. Any exception is swallowed and the empty list created first is returned.
        /// </summary>
        public async Task<List<WorkItem>> GetRescheduleWorkItems(string vehicle, string locationNumber, string appointmentId)
        {
            List<WorkItem> result = new List<WorkItem>();
            string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            GraphqlResponse graphqlResponse = new GraphqlResponse();
            // All three values are put into the query text by plain replacement with no trimming,
            // so surrounding spaces reach the service unchanged.
            string jsonData = ResourceFile.RescheduleServiceQuery.Replace("{0}", vehicle)
                .Replace("{1}", locationNumber).Replace("{2}", appointmentId);

            try
            {
                // The filled-in query is wrapped with an empty Variables object so the body has
                // the query-plus-variables shape.
                GraphQLRequest graphQLRequest = new GraphQLRequest()
                {
                    query = jsonData,
                    variables = new Variables()
                };


                string postData = JsonConvert.SerializeObject(graphQLRequest);
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

                if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    graphqlResponse = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                    if (graphqlResponse?.data?.rescheduleServiceDetails != null)
                    {
                        result = graphqlResponse.data.rescheduleServiceDetails.workItems;
                    }
                }
            }
            catch
            {

            }

            // Holds the service's workItems list when the reply had rescheduleServiceDetails; that
            // list is passed through as it is, so it can be null if the reply lacked it.
            return result;
        }

        /// <summary>
        /// Same flow as the three-argument overload, but without an appointment id it uses the
        /// schedule query and reads scheduleServiceDetails instead.
        /// </summary>
        public async Task<List<WorkItem>> GetRescheduleWorkItems(string vehicle, string locationNumber)
        {
            List<WorkItem> result = new List<WorkItem>();
            string serviceMethodName = APISettings.Instance.FormUrlforGraphqlScheduleService();
            GraphqlResponse graphqlResponse = new GraphqlResponse();
            // Only {0} and {1} are replaced; the vehicle and location go in untrimmed, like in the
            // overload above.
            string jsonData = ResourceFile.ScheduleServiceQuery.Replace("{0}", vehicle).Replace("{1}", locationNumber);

            try
            {
                GraphQLRequest graphQLRequest = new GraphQLRequest()
                {
                    query = jsonData,
                    variables = new Variables()
                };


                string postData = JsonConvert.SerializeObject(graphQLRequest);
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", postData, HeaderParams);

                if (response != null && (response.IsSuccessStatusCode || response.StatusCode == HttpStatusCode.BadRequest))
                {
                    var content = await response.Content.ReadAsStringAsync();
                    graphqlResponse = JsonConvert.DeserializeObject<GraphqlResponse>(content);
                    if (graphqlResponse?.data?.scheduleServiceDetails != null)
                    {
                        result = graphqlResponse.data.scheduleServiceDetails.workItems;
                    }
                }
            }
            catch
            {

            }

            return result;
        }
    }
}
