namespace ZenleFen.ZalvoLix
{
    using ZenleFen.ApiServiceModel;
    using ZenleFen.DBModels;
    using ZenleFen.DBServices;
    using ZenleFen.ServiceModels;
    using System;
    using System.Net.Http;
    using System.Threading.Tasks;
    using LogHelper;
    using System.Text.RegularExpressions;
    using ViewModels;

    /// <summary>
    /// Manage User Service
    /// </summary>
    /// <seealso cref="ZenleFen.ZalvoLix.IManageUserService" />
    public class ManageUserService : IManageUserService, IDisposable
    {
        #region Fields

        /// <summary>
        /// The login response
        /// </summary>
        private LoginResponse loginResponse;

        /// <summary>
        /// The user information
        /// </summary>
        private UserInformation userInformation = new UserInformation();

        /// <summary>
        /// The user profile
        /// </summary>
        private GetUserProfile userProfile;

        /// <summary>
        /// The error message
        /// </summary>
        private string ErrorMessage = string.Empty;

        /// <summary>
        /// The temporary transaction identifier
        /// </summary>
        private LoginTransactionId tempTransactionId;

        #endregion

        #region Members

        /// <summary>
        /// Email and password validation
        /// </summary>
        /// <param name="emailId">The email identifier.</param>
        /// <param name="pwd">The password.</param>
        /// <returns>
        /// User profile response
        /// </returns>
        public async Task<LoginResponse> ValidateUser(string emailId, string pwd)
        {
            // Every public operation here is wrapped in a Logging scope that is disposed when the
            // method returns.
            using (Logging log = new Logging(this))
            {
                try
                {
                    // An empty email skips the call and returns whatever the previous call stored
                    // in the field, which is null before the first login.
                    if (string.IsNullOrEmpty(emailId))
                    {
                        Logging.Write("LoginResponse is null or empty");
                        return loginResponse;
                    }

                    #region Login Response

                    // The application name, expires of "0" and returnProfile of "1" are sent on
                    // every login, and only the password comes from the caller.
                    LoginUserProfile userInfo = new LoginUserProfile();
                    Logincredentials Logincredentials = new Logincredentials();
                    userInfo.password = pwd;
                    userInfo.application = "mobileFleetApp";
                    userInfo.expires = "0";
                    userInfo.returnProfile = "1";
                    Logincredentials.UserProfile = userInfo;
                    HttpClient objClint = new HttpClient();
                    // The response is kept in a field because SaveTransactionId later reads its
                    // transactionId from this same instance, so ValidateUser must run first.
                    loginResponse = await ApiService.Instance.UserService.LoginUsingPostAsync(emailId, Logincredentials);

                    // Logs the first entry of statusCode together with the status text.
                    Logging.WriteHttpResponse(loginResponse?.statusCode[0] + " " + loginResponse?.status, string.Empty);
                    #endregion Login Response
                }
                catch (Exception ex)
                {
                    // Failures are logged and not rethrown, and the stored response is cleared,
                    // so the caller gets null.
                    Logging.WriteException(ex);
                    loginResponse = null;
                }

                return loginResponse;
            }
        }


        /// <summary>
        /// Reads the profile asynchronous.
        /// </summary>
        /// <param name="transactionId">The transaction identifier.</param>
        /// <returns>
        /// User profile response
        /// </returns>
        public async Task<GetUserProfile> ReadUserProfileAsync(string transactionId)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    // An empty transaction id returns the profile cached by the last successful
                    // read, or null if there was none.
                    if (string.IsNullOrEmpty(transactionId))
                    {
                        Logging.Write("GetUserProfile is null or empty");
                        return userProfile;
                    }
                    LoginTransactionId loginTransactionId = new LoginTransactionId();
                    loginTransactionId.transactionId = transactionId;
                    // The call is started here and awaited below, and the result replaces the
                    // cached profile.
                    var result = ApiService.Instance?.UserService?.ReadProfileUsingPostAsync(loginTransactionId);

                    userProfile = await result;
                    Logging.WriteHttpResponse(userProfile?.StatusCode + " " + userProfile?.Status, string.Empty);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }

                // After an exception this is the previously cached profile, not a fresh one.
                return userProfile;
            }
        }

        /// <summary>
        /// Updates the user profile.
        /// </summary>
        /// <param name="request">The request.</param>
        /// <returns>
        /// User profile update status
        /// </returns>
        public async Task<UserRegistration> UpdateUserProfile(UpdateUserProfile request)
        {
            using (Logging log = new Logging(this))
            {
                // Starts as an empty object, so a caught exception returns an empty response
                // rather than null.
                UserRegistration updateResponse = new UserRegistration();

                if (request == null)
                {
                    Logging.Write("UserRegistration is null");
                    updateResponse = null;
                }
                
                    try
                    {
                        updateResponse = await ApiService.Instance.UserService.UpdateProfileUsingPutAsync(request);
                        Logging.WriteHttpResponse(updateResponse.statusCode + " " + updateResponse.status, string.Empty);
                    }
                    catch (Exception ex)
                    {
                        Logging.WriteException(ex);
                    }
                
                // Callers must expect either the server's response or an empty object.
                return updateResponse;
            }
        }

        /// <summary>
        /// Saves the transaction identifier .
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="userDatabaseMethods">The user database methods.</param>
        /// <returns>
        /// Saved transaction Id
        /// </returns>
        public string SaveTransactionId(string email, IUserDatabaseMethods  userDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                // Only one user row is kept, so any stored row is removed before a new one is
                // written, and the shared accounts flag is reset with it.
                if (userDatabaseMethods.GetUserInfo() != null)
                {
                    userDatabaseMethods.DeleteUserInfo();
                    App.HasSharedAccounts = false;
                }
                
                // Nothing is saved unless the last ValidateUser call produced a transaction id,
                // and in that case null is returned.
                if (loginResponse != null &&!string.IsNullOrEmpty(loginResponse.transactionId))
                {
                    Logging.WriteHttpResponse(loginResponse.statusCode + " " + loginResponse.status, string.Empty);
                    // The same userInformation field is reused for every save, so its other
                    // members keep their earlier values.
                    userInformation.transactionId = loginResponse.transactionId;
                    userInformation.userId = email;
                    userDatabaseMethods.SaveUserInfo(userInformation);
                }
                else
                    return null;
                // The returned id is the one just written to the database.
                return loginResponse.transactionId;
            }
        }

       
        /// <summary>
        /// Saves the user information.
        /// </summary>
        /// <param name="userInformation">The user information.</param>
        /// <param name="userDatabaseMethods">The user database methods.</param>
        [Utils.ExcludeFromCodeCoverage]
        public void SaveUserInfo(UserInformation userInformation, IUserDatabaseMethods userDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                // Deletes any stored row first, so saving never leaves two user records.
                if (userDatabaseMethods.GetUserInfo() != null)
                {
                    userDatabaseMethods.DeleteUserInfo();
                }

                Logging.Write("Save user info.");
                userDatabaseMethods.SaveUserInfo(userInformation);
            }
        }

       
        /// <summary>
        /// Gets the user information.
        /// </summary>
        /// <param name="userDatabaseMethods">The user database methods.</param>
        /// <returns>
        /// User information
        /// </returns>
        public UserInformation GetUserInfo(IUserDatabaseMethods userDatabaseMethods)
        {
            using (Logging log = new Logging(this))
            {
                // Never returns null: when nothing is stored or the read throws, the caller gets
                // an empty UserInformation.
                UserInformation result = new UserInformation();
                try
                {
                    UserInformation userInfo = userDatabaseMethods.GetUserInfo();
                    if(userInfo != null)
                    {
                        result = userInfo;
                    }
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                }
                return result;
            }
        }

        /// <summary>
        /// Validates the user selection.
        /// </summary>
        /// <param name="roleSelectionModel">The role selection model.</param>
        /// <returns>
        /// Role selection response
        /// </returns>
        public int ValidateUserSelection(RoleSelectionModel roleSelectionModel)
        {
            using (Logging log = new Logging(this))
            {
                // Counts the questions that are shown but not answered, and 0 means the selection
                // is complete. For example, with the driver and fleet questions shown and only
                // fleet answered, the result is 1.
                int result = 0;
                if (roleSelectionModel.IsDriverQuestionVisible || roleSelectionModel.IsRentalVisible ||
                    roleSelectionModel.IsFleetVisible || roleSelectionModel.IsOthersVisible)
                {
                    if (roleSelectionModel.IsDriverQuestionVisible)
                    {
                        if (!roleSelectionModel.IsDriverQuestionAnswered)
                            result++;
                    }
                    if (roleSelectionModel.IsRentalVisible)
                    {
                        if (!roleSelectionModel.IsRentalsQuestionAnswered)
                            result++;
                    }
                    if (roleSelectionModel.IsFleetVisible)
                    {
                        if (!roleSelectionModel.IsFleetQuestionAnswered)
                            result++;
                    }
                    if (roleSelectionModel.IsOthersVisible)
                    {
                        if (!roleSelectionModel.IsOthersQuestionAnswered)
                            result++;
                    }
                }
                return result;
            }
        }


        #endregion

        #region IDisposable Support
        /// <summary>
        /// The disposed value
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        [Utils.ExcludeFromCodeCoverage]
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                }

                disposedValue = true;
            }
        }
        
        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        [Utils.ExcludeFromCodeCoverage]
        public void Dispose()
        {
            Dispose(true);
        }
        
        /// <summary>
        /// Email validation
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns>
        ///   <c>true</c> if [is Email validation] [the specified email]; otherwise, <c>false</c>.
        /// </returns>
        public bool EmailValidation(string email)
        {
            // Inverted result: true means the email is not valid.
            bool status = false;
            if (!EmailFormatValiadtion(email.Trim()))
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Email format validiation
        /// </summary>
        /// <param name="email">The email.</param>
        /// <returns>
        ///   <c>true</c> if [is Email format validiation valid] [the specified email]; otherwise, <c>false</c>.
        /// </returns>
        public bool EmailFormatValiadtion(string email)
        {
            string expression = "^[+a-zA-Z0-9._-]+@[a-zA-Z0-9.-]{2,}[.][a-zA-Z]{2,4}$";
            return Regex.IsMatch(email.Trim(), expression);
        }

        /// <summary>
        /// User validation
        /// </summary>
        /// <param name="userid">User Id</param>
        /// <returns>
        ///   <c>true</c> if [is User Valid] [the specified userid]; otherwise, <c>false</c>.
        /// </returns>
        public bool UserValidation(string userid)
        {
            bool status = false;
            // True means invalid. The regex sees the trimmed id, but the length is taken before
            // trimming, so "abc12" with length 5 is rejected while an id padded with spaces can
            // pass the length test.
            if (!Regex.IsMatch(userid.Trim(), "^[0-9a-zA-Z]*$") || userid.Length < 6)
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Password validation
        /// </summary>
        /// <param name="password">The password.</param>
        /// <returns>
        /// Valiadate password
        /// </returns>
        public bool PasswordValidation(string password)
        {
            // Unlike the other checks here, true means valid, and only a non-empty password
            // counts.
            bool status = false;
            if(!string.IsNullOrEmpty(password))
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Gets the temporary transaction identifier.
        /// </summary>
        /// <param name="transactionId">The transaction identifier.</param>
        /// <returns>
        /// Temporary Transaction Id
        /// </returns>
        public async Task<string> GetTempTransactionId(string transactionId)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    // Without a transaction id no request is made and an empty string is returned.
                    if (string.IsNullOrEmpty(transactionId))
                    {
                        Logging.Write("LoginResponse is null or empty");
                        return string.Empty;
                    }
                    LoginTransactionId loginTransactionId = new LoginTransactionId();
                    loginTransactionId.transactionId = transactionId;
                    HttpClient objClint = new HttpClient();
                    tempTransactionId = await ApiService.Instance.UserService.GetTempSessionToken(loginTransactionId);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    // Any failure yields an empty string rather than an exception.
                    return string.Empty;
                }
                // This is null when the service returned no object, so callers must handle both
                // null and empty.
                return tempTransactionId?.transactionId;
            }
        }
        #endregion
    }
}
