/*
 * Client for the user account REST endpoints: login, profile read and update, email availability,
 * registration, lessee and rental validation, password reset, user ID reminder, logout and session
 * key retrieval. Each method builds a path relative to the server and sends it through the shared
 * RestClient with the headers prepared at construction. It then logs the status and headers and
 * deserialises the JSON body into a model with Newtonsoft.Json. A missing response gives null, and
 * a non-2xx status throws from EnsureSuccessStatusCode. The exceptions are two methods that catch
 * and return null, and two that hand back the raw HttpResponseMessage unchecked.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZenleFen.ServiceModels;
using ZenleFen.APIHelper;
using Xamarin.Essentials;
using ZenleFen.Resources;
using System.Net.Http.Headers;
using System.Collections.Generic;

using Microsoft.AppCenter;
using ZenleFen.Utils;
using ZenleFen.Common;
using static ZenleFen.Constants;
using ZenleFen.ZalvoLix;

namespace ZenleFen.ApiServiceModel
{
    [ExcludeFromCodeCoverage]
    public class UserService : IUserService
    {
        /// <summary>
        /// One RestClient per service instance, bound to the server address; every method routes
        /// its request through it.
        /// </summary>
        private RestClient _restClient;
		/// <summary>
		/// Header set built once in the constructor and passed unchanged with every request from
		/// this instance.
		/// </summary>
		private Dictionary<string, string> HeaderParams;

        public UserService(string server, TimeSpan defaultTimeout)
        {
            _restClient = new RestClient(server);
            // Fetched once here and reused by every request this instance makes.
            HeaderParams = APISettings.Instance.PrepareNonSSOHeader();
            // Adds an Accept header for application/json to the underlying client before any
            // request is made.
            _restClient.APIClient.AddAcceptHeader("application/json");
		}


		/// <summary>
		/// Login for user id and password.
		/// </summary>
		/// <param name="emailaddress">User Email address</param>
		/// <param name="logincredentials">Password with Captcha Id and response</param>
		public async Task<LoginResponse> LoginUsingPostAsync(string emailaddress, Logincredentials logincredentials)
		{
			// The logging scope spans the whole call, including each return path.
			using (new LogHelper.Logging(this, "LoginUsingPostAsync"))
			{
				var strBuilder = new StringBuilder();
				strBuilder.Append("iam/im/pub/rws/users/");
				strBuilder.Append(emailaddress.Trim());
				strBuilder.Append("/login");
				var serviceMethodName = strBuilder.ToString();
				// The cast lets a null result pass through, but throws InvalidCastException if
				// CallApiAsync returns some other non-null type.
				var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", logincredentials, HeaderParams);
				// The null-conditional operators let this log line run even when no response came
				// back.
				LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

				if (response != null)
				{
					// EnsureSuccessStatusCode throws HttpRequestException for any non-2xx status,
					// and this method has no catch, so the exception reaches the caller. The check
					// below therefore only ever sees successful responses.
					response.EnsureSuccessStatusCode();
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();

						LoginResponse result = JsonConvert.DeserializeObject<LoginResponse>(content);
						return result;
					}
				}

				// Reached only when response is null, since a failed status has already thrown.
				LogHelper.Logging.Write("response is null");
				return null;
			}
		}
        /// <summary>
        /// Read profile of user details with the mentioned login transaction id.
        /// </summary>
        /// <param name="loginTransactionId">Login Transation Id</param>
        public async Task<GetUserProfile> ReadProfileUsingPostAsync(LoginTransactionId loginTransactionId)
        {
			using (new LogHelper.Logging(this, "ReadProfileUsingPostAsync"))
			{
				// Unlike login, any exception here is logged and turned into a null result,
				// whether it comes from a non-2xx status or a JSON error. Callers therefore cannot
				// tell a failed status from a missing response.
				try
				{
					var strBuilder = new StringBuilder();
					strBuilder.Append("iam/im/pub/rws/m/users/customer");
					var serviceMethodName = strBuilder.ToString();
					var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", loginTransactionId, HeaderParams);
					LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

					if (response != null)
					{
						response.EnsureSuccessStatusCode();
						if (response.IsSuccessStatusCode)
						{
							var content = await response.Content.ReadAsStringAsync();

							GetUserProfile result = JsonConvert.DeserializeObject<GetUserProfile>(content);
							return result;
						}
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
		/// Sends the profile with PUT to the same customer path that the profile read uses with
		/// POST, and parses the reply as UserRegistration. Errors propagate as in login.
		/// </summary>
		public async Task<UserRegistration> UpdateProfileUsingPutAsync(UpdateUserProfile updateUserProfile)
		{
			using (new LogHelper.Logging(this, "UpdateProfileUsingPutAsync"))
			{
				var strBuilder = new StringBuilder();
				strBuilder.Append("iam/im/pub/rws/m/users/customer");
				var serviceMethodName = strBuilder.ToString();
				var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "PUT", updateUserProfile, HeaderParams);
				LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

				if (response != null)
				{
					response.EnsureSuccessStatusCode();
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();

						UserRegistration result = JsonConvert.DeserializeObject<UserRegistration>(content);
						return result;
					}
				}

				LogHelper.Logging.Write("response is null");
				return null;
			}
		}
        /// <summary>
        /// Check if the email already exists
        /// </summary>
		public async Task<EmailValidation> EmailAvailabilityUsingGetAsync(string emailaddress)
        {
			using (new LogHelper.Logging(this, "EmailAvailabilityUsingGetAsync"))
			{
				// Created up front, so an empty body still returns a non-null object with default
				// fields rather than null.
				EmailValidation emailValidationResponse = new EmailValidation();
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.Append("iam/im/pub/rws/users/");
                strBuilder.Append(emailaddress);
                strBuilder.Append("/customer/istaken");
                var serviceMethodName = strBuilder.ToString();
                // GET with an empty string as the body argument; the email goes into the path as
                // given, without trimming.
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "GET", "", HeaderParams);
				LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

				if (response != null)
                {
                    response.EnsureSuccessStatusCode();
                    if (response.IsSuccessStatusCode)
                    {
                        var responseStr = await response.Content.ReadAsStringAsync();
                        if (!string.IsNullOrEmpty(responseStr))
                        {
                            // The model is chosen by a raw substring match, not by parsing. A body
                            // containing "statusCode":["200"] takes the success model; the same
                            // value with a space after the colon, or any other code, falls to the
                            // failure model.
                            string strSuccess = "\"statusCode\":[\"200\"]";
                            if (responseStr.Contains(strSuccess))
                            {
                                var emailValidSuccessResp = JsonConvert.DeserializeObject<EmailValidationSuccessResponse>(responseStr);

                                emailValidationResponse.status = emailValidSuccessResp.Status;
                                emailValidationResponse.statusCode = emailValidSuccessResp.StatusCode;
                                emailValidationResponse.statusDescription = emailValidSuccessResp.StatusDescription;
                                // The success shape carries no messages, so they are cleared here.
                                emailValidationResponse.messages = null;
                                emailValidationResponse.version = emailValidSuccessResp.Version;
                                emailValidationResponse.result = emailValidSuccessResp.Result;
                            }
                            else
                            {
                                // The failure body is mapped field by field in the same way,
                                // keeping its messages.
                                var emailValidFailResp = JsonConvert.DeserializeObject<EmailValidationFailureResponse>(responseStr);
                                emailValidationResponse.status = emailValidFailResp.Status;
                                emailValidationResponse.statusCode = emailValidFailResp.StatusCode;
                                emailValidationResponse.statusDescription = emailValidFailResp.StatusDescription;
                                emailValidationResponse.messages = emailValidFailResp.Messages;
                                emailValidationResponse.version = emailValidFailResp.Version;
                                emailValidationResponse.result = emailValidFailResp.Result;
                            }
                        }
                        return emailValidationResponse;
                    }
                }

                LogHelper.Logging.Write("response is null");
                return null;
            }
        }
        /// <summary>
        /// Creates a new user.
        /// </summary>
        /// <param name="userRegistrationRequest">User Registration data</param>
		public async Task<UserRegistration> CreateOrUpdateUserUsingPostAsync(UserRegistrationRequest userRegistrationRequest)
		{
			using (new LogHelper.Logging(this, "CreateOrUpdateUserUsingPostAsync"))
			{
				// As in the email check, an empty body returns this default object rather than
				// null.
				UserRegistration userRegistration = new UserRegistration();
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.Append("iam/im/pub/rws/users/");
				// The user segment of the path comes from Constants.apiurlExtendedUserId, not from
				// the request data.
				strBuilder.Append(Constants.apiurlExtendedUserId);
				strBuilder.Append("/customer");
				var serviceMethodName = strBuilder.ToString();
				var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", userRegistrationRequest, HeaderParams);
				LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

				if (response != null)
				{
                    response.EnsureSuccessStatusCode();
                    if (response.IsSuccessStatusCode)
					{
                        var responseStr = await response.Content.ReadAsStringAsync();
                        if (!string.IsNullOrEmpty(responseStr))
                        {
                            // A created user is recognised by the substring "statusCode":["201"],
                            // so a body carrying any other code goes to the failure branch.
                            string strSuccess = "\"statusCode\":[\"201\"]";
                            if (responseStr.Contains(strSuccess))
                            {
                                var userRegSuccessResp = JsonConvert.DeserializeObject<UserRegistrationSuccessResponse>(responseStr);

                                userRegistration.status = userRegSuccessResp.status;
                                userRegistration.statusCode = userRegSuccessResp.statusCode;
                                userRegistration.statusDescription = userRegSuccessResp.statusDescription;
                                userRegistration.transactionId = userRegSuccessResp.transactionId;
                                userRegistration.messages = null;
                                userRegistration.version = userRegSuccessResp.version;
                                // The ?. operators leave entitlements and UserProfile null when
                                // the success body has no result object.
                                userRegistration.entitlements = userRegSuccessResp?.result?.entitlements;
                                userRegistration.UserProfile = userRegSuccessResp?.result?.UserProfile;
                            }
                            else
                            {
                                var userRegFailResp = JsonConvert.DeserializeObject<UserRegistrationFailureResponse>(responseStr);
                                userRegistration.status = userRegFailResp.status;
                                userRegistration.statusCode = userRegFailResp.statusCode;
                                userRegistration.statusDescription = userRegFailResp.statusDescription;
                                // On failure the transaction ID and version become empty strings,
                                // and entitlements and UserProfile keep their defaults.
                                userRegistration.transactionId = "";
                                userRegistration.messages = userRegFailResp.messages;
                                userRegistration.version = "";
                            }
                        }
                        return userRegistration;
                    }
				}

				LogHelper.Logging.Write("response is null");
				return null;
			}
		}
		
        /// <summary>
        /// Validate lessee accounts.
        /// </summary>
        public async Task<LesseeValidationResponse> ValidateLesseeUsingPostAsync(List<string> accounts)
        {
			using (new LogHelper.Logging(this, "ValidateLesseeUsingPostAsync"))
			{
				// The endpoint path comes from the resource file rather than being built here.
				var serviceMethodName = ResourceFile.LesseeValidationURL;
                LesseeList lesseeList = new LesseeList();
                // The account list is wrapped in a LesseeList body exactly as passed, with no
                // filtering.
                lesseeList.accounts = accounts;
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", lesseeList, HeaderParams);
				LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

				if (response != null)
				{
					response.EnsureSuccessStatusCode();
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();

						LesseeValidationResponse result = JsonConvert.DeserializeObject<LesseeValidationResponse>(content);
						return result;
					}
				}

				LogHelper.Logging.Write("response is null");
				return null;
			}
		}

        /// <summary>
        /// Validate Rental account.
        /// </summary>
        public async Task<RentalValidateResponse> ValidateRentalUsingPostAsync(string account, string email)
        {
			using (new LogHelper.Logging(this, "ValidateRentalUsingPostAsync"))
			{
				var serviceMethodName = ResourceFile.RentalValidationURL;
                // Account and email are sent together in one ValidateRental body.
                ValidateRental validateRental = new ValidateRental();
                validateRental.account = account;
                validateRental.email = email;
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", validateRental, HeaderParams);
				LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

				if (response != null)
				{
					response.EnsureSuccessStatusCode();
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();

						RentalValidateResponse result = JsonConvert.DeserializeObject<RentalValidateResponse>(content);
						return result;
					}
				}

				LogHelper.Logging.Write("response is null");
				return null;
			}
		}

        /// <summary>
        /// Requests a reset password link for the email Id which is passed.
        /// </summary>
        public async Task<HttpResponseMessage> ResetPasswordUsingGETAsync(string emailaddress, string applicationname)
        {
			using (new LogHelper.Logging(this, "ResetPasswordUsingGETAsync"))
			{
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.Append("iam/im/pub/rws/users/");
				strBuilder.Append(emailaddress);
				strBuilder.Append("/customer/resetpassword?m=");
				strBuilder.Append(applicationname);
				var serviceMethodName = strBuilder.ToString();
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "GET", "", HeaderParams);
                LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);
                // The raw response is returned without EnsureSuccessStatusCode, so the caller must
                // check the status itself and handle null.
                return response;
            }
        }

        /// <summary>
        /// Requests a user ID reminder for the email Id which is passed.
        /// </summary>
        public async Task<HttpResponseMessage> RequestUserIDUsingGETAsync(string emailaddress, string applicationname)
        {
			using (new LogHelper.Logging(this, "RequestUserIDUsingGETAsync"))
			{
				StringBuilder strBuilder = new StringBuilder();
				strBuilder.Append("iam/im/pub/rws/users/");
				strBuilder.Append(emailaddress);
				// Same shape as the password reset path, ending in idreminder with the application
				// name after ?m=.
				strBuilder.Append("/customer/idreminder?m=");
				strBuilder.Append(applicationname);
				var serviceMethodName = strBuilder.ToString();
                var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "GET", "", HeaderParams);
                LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);
                // As with password reset, the unchecked response, possibly null, goes straight
                // back to the caller.
                return response;

            }
        }

        /// <summary>
        /// Logs out the user with the given transaction Id.
        /// </summary>
        /// <param name="transactionId">Customer Transaction Id</param>
        /// <param name="userId">Customer User ID</param>
        public async Task<LogoutResponse> LogoutDataWithPostAsync(string userId, string transactionId)
        {
			using (new LogHelper.Logging(this, "LogoutDataWithPostAsync"))
			{
				var serviceMethodName = "iam/im/pub/rws/m/users/logout";
	            LogoutRequest logoutRequest = new LogoutRequest();
	            // Only the transaction ID goes into the request body.
	            logoutRequest.transactionId = transactionId;
	            var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", logoutRequest, HeaderParams);
				LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

				if (response != null)
				{
					response.EnsureSuccessStatusCode();
					if (response.IsSuccessStatusCode)
					{
						var content = await response.Content.ReadAsStringAsync();

						LogoutResponse result = JsonConvert.DeserializeObject<LogoutResponse>(content);
						return result;
					}
				}

				LogHelper.Logging.Write("response is null");
				return null;
			}
        }


        /// <summary>
        /// This service is used to get temp session token after login
        /// </summary>
        /// <param name="transactionId">Login response Id</param>
        public async Task<LoginTransactionId> GetTempSessionToken(LoginTransactionId transactionId)
        { 
			using (new LogHelper.Logging(this, "GetTempSessionToken"))
			{
				// Posts a LoginTransactionId and reads one back from the reply. As in the profile
				// read, any exception becomes a logged null.
				try
				{
					var strBuilder = new StringBuilder();
					strBuilder.Append("iam/im/pub/rws/m/users/sessionKey");
					var serviceMethodName = strBuilder.ToString();
					var response = (HttpResponseMessage)await _restClient.CallApiAsync(serviceMethodName, "POST", transactionId, HeaderParams);
					LogHelper.Logging.WriteHttpResponse(response?.StatusCode.ToString(), "\n" + response?.Headers);

					if (response != null)
					{
						response.EnsureSuccessStatusCode();
						if (response.IsSuccessStatusCode)
						{
							var content = await response.Content.ReadAsStringAsync();

							LoginTransactionId result = JsonConvert.DeserializeObject<LoginTransactionId>(content);
							return result;
						}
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
		
    }
}
