/*
 * Stands in for IUserService in tests. It hands back whatever object the test queued beforehand
 * instead of calling the SSO backend. The test calls the static QueueResponse first, and the next
 * service call made on any instance dequeues that object and casts it to the method's return type.
 * The queue is static, so every instance shares it and it outlives any one test. Because
 * QueueResponse clears the queue before adding, only one response is pending at a time, and each
 * service call consumes it. The constructor only wires a RestClient to a mock HTTP client; no
 * service method reads it.
 */
using System;
using ZenleFen.APIHelper;
using ZenleFen.ApiServiceModel;
using System.Threading.Tasks;
using ZenleFen.ServiceModels;
using System.Net.Http;
using ZenleFen.Utils;
using System.Collections.Generic;
using ZenleFen.APIHelper.Mocks;

namespace ZenleFen.Mocks
{
    [ExcludeFromCodeCoverage]
    public class SSOServiceMock : IUserService
    {
        RestClient _restClient;
        Dictionary<string, string> HeaderParams;
        /// <summary>
        /// Shared by every SSOServiceMock instance. It is separate from ScheduleServiceMock's
        /// queue, because a static field belongs to its own class.
        /// </summary>
        private static Queue<object> _responses = new Queue<object>();
       
        public SSOServiceMock()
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
        /// Clear runs first, so a leftover response from an earlier test is dropped. For example,
        /// QueueResponse(a) followed by QueueResponse(b) leaves only b to be returned.
        /// </summary>
        public static void QueueResponse(object response)
        {
            _responses.Clear();
            _responses.Enqueue(response);
        }

        public async Task<HttpResponseMessage> ResetPasswordUsingGETAsync(string emailaddress, string applicationname)
        {
            // The dequeue runs before the await, so the response is taken at call time. If the
            // queue is empty, Dequeue throws InvalidOperationException. Because the method is
            // async, that exception is carried by the returned task instead of being thrown at the
            // call.
            var response = _responses.Dequeue() as HttpResponseMessage;
            // The one-millisecond delay makes the task finish asynchronously, so callers go
            // through a real await continuation rather than a synchronously completed task.
            await Task.Delay(1);
            return response;
        }

        public async Task<LogoutResponse> LogoutDataWithPostAsync(string userId, string transactionId)
        {
            // If the queued object is not a LogoutResponse, the as cast yields null. The object is
            // still removed from the queue, so a second call then finds it empty.
            var response = _responses.Dequeue() as LogoutResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<HttpResponseMessage> RequestUserIDUsingGETAsync(string emailaddress, string applicationname)
        {
            var response = _responses.Dequeue() as HttpResponseMessage;
            await Task.Delay(1);
            return response;
        }

        public async Task<LoginResponse> LoginUsingPostAsync(string emailaddress, Logincredentials logincredentials)
        {
            // For example, QueueResponse(loginResponse) then LoginUsingPostAsync returns that
            // object. Calling ReadProfileUsingPostAsync next faults with
            // InvalidOperationException, because the queue is now empty.
            var response = _responses.Dequeue() as LoginResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<GetUserProfile> ReadProfileUsingPostAsync(LoginTransactionId loginTransactionId)
        {
            var response = _responses.Dequeue() as GetUserProfile;
            await Task.Delay(1);
            return response;
        }

        public async Task<UserRegistration> UpdateProfileUsingPutAsync(UpdateUserProfile updateUserProfile)
        {
            var response = _responses.Dequeue() as UserRegistration;
            await Task.Delay(1);
            return response;
        }

        public async Task<EmailValidation> EmailAvailabilityUsingGetAsync(string emailaddress)
        {
            var response = _responses.Dequeue() as EmailValidation;
            await Task.Delay(1);
            return response;
        }

        public async Task<UserRegistration> CreateOrUpdateUserUsingPostAsync(UserRegistrationRequest userRegistrationRequest)
        {
            var response = _responses.Dequeue() as UserRegistration;
            await Task.Delay(1);
            return response;
        }

        public async Task<LesseeValidationResponse> ValidateLesseeUsingPostAsync(List<string> accounts)
        {
            var response = _responses.Dequeue() as LesseeValidationResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<RentalValidateResponse> ValidateRentalUsingPostAsync(string account, string email)
        {
            var response = _responses.Dequeue() as RentalValidateResponse;
            await Task.Delay(1);
            return response;
        }

        public async Task<LoginTransactionId> GetTempSessionToken(LoginTransactionId transactionId)
        {
            // The result here is whatever LoginTransactionId was queued, not the transactionId
            // argument passed in.
            var response = _responses.Dequeue() as LoginTransactionId;
            await Task.Delay(1);
            return response;
        }
    }
}
