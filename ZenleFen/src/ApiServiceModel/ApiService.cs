/*
 * Fronts a user service for sign-in, profile, registration, lessee validation and account recovery
 * calls, held in one shared instance. CreateInstanceAsync builds the instance once, and InitAsync
 * selects either a mock or a live client aimed at the configured SSO host with a 120-second
 * timeout. Most methods pass results straight through. The user-ID and password-reset requests
 * instead read the returned body, pull a status code out of it and translate that code into an
 * ApiResult with MapHttpStatusToApi. The two parsing methods differ only in the body shape: one
 * expects a single statusCode, the other a collection whose first entry is used.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZenleFen.APIHelper;
using ZenleFen.Mocks;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;

namespace ZenleFen.ApiServiceModel
{
    [ExcludeFromCodeCoverage]
    public class ApiService
    {
        #region Private Members
        /// <summary>
        /// Null until InitAsync runs. Every forwarding method and the UserService property read it.
        /// </summary>
        private IUserService _userService = null;
        #endregion

        #region Public Properties
        public static IAPIHelper ApiHelper { get; set; } = APIHelperInstance.Instance;
        #endregion
        #region Constructor 
        /// <summary>
        /// Private, so instances come only from CreateInstanceAsync.
        /// </summary>
        private ApiService()
        {
        }

        /// <summary>
        /// The work is synchronous and is wrapped in an already completed task whose result is
        /// always true.
        /// </summary>
        public Task<bool> InitAsync(bool IsTest = false)
        {
            _userService = IsTest ? (IUserService)new SSOServiceMock() :
              ApiHelper.CreateUserService(APISettings.Instance.FormUrlforSSOHost(), TimeSpan.FromSeconds(120));
            return Task.FromResult(true);
        }

        private static ApiService _Instance = null; // instance
        private static object _instanceLock = new object(); // Instance Lock
        public static async Task<ApiService> CreateInstanceAsync(bool isTest = false)
        {
            // The null check sits outside the lock. Initialisation is awaited after leaving the
            // lock because await cannot appear inside a lock block.
            if (_Instance == null)
            {
                lock (_instanceLock)
                {
                    _Instance = new ApiService();
                }
                await _Instance.InitAsync(isTest);
            }
            return _Instance;
        }

        #endregion Constructor 

        #region Properies
        /// <summary>
        /// Never creates the instance: it returns null until CreateInstanceAsync has run, so
        /// startup code must await that call first.
        /// </summary>
        public static ApiService Instance
        {
            get
            {
                lock (_instanceLock)
                {
                    try
                    {
                        return _Instance;
                    }
                    catch (Exception e)
                    {
                        throw e.InnerException;
                    }
                }
            }
        }
        /// <summary>
        /// Exposes the backing service directly, for callers that need operations not wrapped here.
        /// </summary>
        public IUserService UserService => _userService;
        #endregion

        /// <summary>
        /// Codes from 200 to 299 return Success before the switch is reached. Codes that are not
        /// listed, such as 418, fall through to ServerError, the same result as 500 and 503.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private static ApiResult MapHttpStatusToApi(int code)
        {
            if (code >= 200 && code < 300)
                return ApiResult.Success;
            switch (code)
            {
                // A code of 0 is treated as no connection reached and maps to NoInternet.
                case 0:
                    return ApiResult.NoInternet;
                case 400:
                // 502 is grouped with 400 as BadRequest, not with the server errors.
                case 502:
                    return ApiResult.BadRequest;
                case 409: //409	Conflict?request/status/ModelError means that chosen credentials are not compliant
                    return ApiResult.Conflict;
                case 401:
                case 403:
                    return ApiResult.Unauthorized;
                case 404:
                    return ApiResult.NotFound;
                case 416: //416 OnBoarding Disabled	This either indicates OnBoarded user is not part of Subscribed Lessee(disabled/disavowed).
                    return ApiResult.Disabled;
                case 433: //433 OnBoarding Pending	This indicates that GIves existing account status is not ACCEPTED.
                    return ApiResult.ExistingAccount;
                case 463: //463 Multiple Resource Types	This indicates that email address is registered as both Driver and Lessee
                    return ApiResult.Used;
                case 500:
                case 503:
                    return ApiResult.ServerError;
            }
            return ApiResult.ServerError;
        }

        public async Task<LoginResponse> LoginUsingPostAsync(string emailaddress, Logincredentials logincredentials)
        {
            var response = await _userService.LoginUsingPostAsync(emailaddress, logincredentials);
            return response;

        }

        public async Task<GetUserProfile> ReadProfileUsingPostAsync(LoginTransactionId loginTransactionId)
        {
            var response = await _userService.ReadProfileUsingPostAsync(loginTransactionId);
            return response;

        }

        public async Task<UserRegistration> UpdateProfileUsingPutAsync(UpdateUserProfile updateUserProfile)
        {
            var response = await _userService.UpdateProfileUsingPutAsync(updateUserProfile);
            return response;
        }

        public async Task<EmailValidation> EmailAvailabilityUsingGetAsync(string emailaddress)
        {
            var response = await _userService.EmailAvailabilityUsingGetAsync(emailaddress);
            return response;
        }

        public async Task<UserRegistration> CreateOrUpdateUserUsingPostAsync(UserRegistrationRequest userRegistrationRequest)
        {
            var response = await _userService.CreateOrUpdateUserUsingPostAsync(userRegistrationRequest);
            return response;
        }

        public async Task<LesseeValidationResponse> ValidateLesseeUsingPostAsync(System.Collections.Generic.List<string> accounts)
        {
            var response = await _userService.ValidateLesseeUsingPostAsync(accounts);
            return response;
        }

        public async Task<ApiResult> RequestUserIDUsingGETAsync(string emailAddress, string applicationname)
        {
            var response = await _userService.RequestUserIDUsingGETAsync(emailAddress, applicationname);
            // This endpoint's body is parsed in the version 2 shape, where statusCode is a
            // collection.
            return await ProcessResponseVersion2String(response);
        }

        public async Task<ApiResult> ResetPasswordUsingGETAsync(string emailAddress, string appname)
        {
            var response = await _userService.ResetPasswordUsingGETAsync(emailAddress, appname);
            // This endpoint's body is parsed in the version 1 shape, with a single statusCode.
            return await ProcessResponseString(response);
        }

        /// <summary>
        /// Any failure (an unreadable body, JSON that does not match, or a code that is not
        /// numeric) is caught and becomes ServerError, so the caller always receives an ApiResult.
        /// </summary>
        public async Task<ApiResult> ProcessResponseString(HttpResponseMessage response)
        {
            try
            {
                var resposeContent = await response.Content.ReadAsStringAsync();
                //Version1 Model HttpResponseMessageVersion1
                HttpResponseMessageVersion1 responseObject = JsonConvert.DeserializeObject<HttpResponseMessageVersion1>(resposeContent);
                // Json.NET returns null for empty content, so an empty body lands in ServerError.
                if (responseObject != null)
                {
                    var data = responseObject.statusCode;
                    if (data != null)
                    {
                        // Going through ToString lets a code sent either as a number or as a
                        // numeric string parse. For example, "404" becomes 404 and then NotFound.
                        int code = Convert.ToInt32(data.ToString());
                        return MapHttpStatusToApi(code);
                    }
                    else
                        return ApiResult.ServerError;
                }
                else
                    return ApiResult.ServerError;
            }
            catch (Exception)
            {
                return ApiResult.ServerError;
            }
        }

        public async Task<ApiResult> ProcessResponseVersion2String(HttpResponseMessage response)
        {
            try
            {
                var resposeContent = await response.Content.ReadAsStringAsync();
                //Version2 Model HttpResponseMessageVersion2
                HttpResponseMessageVersion2 responseObject = JsonConvert.DeserializeObject<HttpResponseMessageVersion2>(resposeContent);
                if (responseObject != null)
                {
                    // Only the first code is mapped, so ["401", "500"] yields Unauthorized. A null
                    // statusCode makes FirstOrDefault throw, and the catch below turns that into
                    // ServerError.
                    var data = responseObject.statusCode.FirstOrDefault();
                    if (data != null)
                    {
                        int code = Convert.ToInt32(data.ToString());
                        return MapHttpStatusToApi(code);
                    }
                    else
                        return ApiResult.ServerError;
                }
                else
                    return ApiResult.ServerError;
            }
            catch (Exception)
            {
                return ApiResult.ServerError;
            }
        }
    }
}
