/*
 * Stands in for IVehicleInfoService in tests. It serves objects the test has queued instead of
 * calling the vehicle, fuel-receipt, group and OCR services. Tests fill the static queue through
 * QueueResponse, which empties the queue first, and AnotherQueueResponse, which appends. Each
 * service call then dequeues the oldest object and casts it to its own return type. The queue is
 * static and shared by all instances, so the number and order of queued objects must match the
 * order of calls the code under test makes. The RestClient set up in the constructor is not read
 * by any service method.
 */
using ZenleFen.APIHelper;
using ZenleFen.APIHelper.Mocks;
using ZenleFen.ApiServiceModel;
using ZenleFen.Models;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenleFen.Mocks
{
    [ExcludeFromCodeCoverage]
    public class ScheduleServiceMock : IVehicleInfoService
    {
        RestClient _restClient;
        Dictionary<string, string> HeaderParams;
        /// <summary>
        /// Static, so it is shared across instances and persists between tests until QueueResponse
        /// clears it.
        /// </summary>
        private static Queue<object> _responses = new Queue<object>();

        public ScheduleServiceMock()
        {
            _restClient = new RestClient("http://www.test.com");
            HeaderParams = new Dictionary<string, string>()
            {
                { "X-Parse-Application-Id", string.Empty },
                { "X-Parse-REST-API-Key", string.Empty }
            };

            // Override APIClient
            _restClient.APIClient = new APIHelperMock().CreateHttpClient(TimeSpan.MaxValue);
            _restClient.APIClient.AddAcceptHeader("application/json");
        }
        /// <summary>
        /// Starts a fresh sequence: anything left over is dropped and this object becomes the only
        /// one pending.
        /// </summary>
        public static void QueueResponse(object response)
        {
            _responses.Clear();
            _responses.Enqueue(response);
        }

        /// <summary>
        /// Appends without clearing, so calls are answered in FIFO order. For example,
        /// QueueResponse(a), AnotherQueueResponse(b) makes the first call return a, the second
        /// return b, and a third fault with InvalidOperationException because the queue is empty.
        /// </summary>
        public static void AnotherQueueResponse(object response)
        {
            _responses.Enqueue(response);
        }

        public async Task<GraphqlResponse> RetriveGraphqlScheduleServiceUsingPostAsync(string postData)
        {
            // A queued object of a different type is still consumed, but the as cast turns it into
            // a null result.
            var response = _responses.Dequeue() as Models.GraphqlResponse;
            // Delaying after the dequeue makes the task complete asynchronously, the way a network
            // call would.
            await Task.Delay(1);
            return response;
        }

        public async Task<DomicileLocationResponse> RetriveLocationByCodeUsingGetAsync(string locationcode)
        {
            var response = _responses.Dequeue() as DomicileLocationResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<Models.SubmitFuelReceiptResponse> GraphqlSubmitFuelReceiptPostAsync(string postData)
        {
            var response = _responses.Dequeue() as SubmitFuelReceiptResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<ValidateVehicleResponse> GraphqlValidateVehicleOrVinPostAsync(string postData)
        {
            var response = _responses.Dequeue() as ValidateVehicleResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<CloudFunctionResponse> CallCloudFunctionApiGetAsync(string fullJsonText)
        {
            var response = _responses.Dequeue() as CloudFunctionResponse;
            await Task.Delay(1);
            return response;
        }

        /// <summary>
        /// GetReceiptHistory and GetFuelReceipt both take GraphqlResponse objects from the same
        /// queue. When both run, the order of queuing decides which one gets which object.
        /// </summary>
        public async Task<GraphqlResponse> GetReceiptHistory(string postData)
        {
            var response = _responses.Dequeue() as GraphqlResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<GraphqlResponse> GetFuelReceipt(string postData)
        {
            var response = _responses.Dequeue() as GraphqlResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<SubmitEmailId> ShareFuelReceipt(string postData)
        {
            var response = _responses.Dequeue() as SubmitEmailId;
            await Task.Delay(1);
            return response;
        }

        public async Task<ServiceModels.JsonOCRResponses> CallVisionOCRApiPOSTAsync(string base64String)
        {
            var response = _responses.Dequeue() as ServiceModels.JsonOCRResponses;
            await Task.Delay(1);
            return response;
        }

        /// <summary>
        /// Does not touch the queue, so any queued objects stay for the next call that dequeues.
        /// </summary>
        public Task<ServiceModels.Data> CreateVehicleGroup(string postData)
        {
            return null;
        }

        public async Task<ZenleFen.Models.UpdateGroupResponse> UpdateVehicleGroup(string postData)
        {
            var response = _responses.Dequeue() as ZenleFen.Models.UpdateGroupResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<GroupHistoryResponse> GetGroupsHistory(string postData)
        {
            var response = _responses.Dequeue() as GroupHistoryResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<EndShareResponse> RetriveEndShareResponseUsingPostAsync(string postData)
        {
            var response = _responses.Dequeue() as EndShareResponse;
            await Task.Delay(1);
            return response;
        }
    }
}
