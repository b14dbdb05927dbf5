using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.ServiceModels;
using ZenleFen.ViewModels;
using System;
using System.Threading.Tasks;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Manage User Service for loging the users and register the users.
    /// </summary>
   public interface IManageUserService : IDisposable
    {
        /// <summary>
        /// This service call is to validate the user by login credentials.
        /// </summary>
        /// <param name="emailId">User's email address is required.</param>
        /// <param name="pwd">Password is required.</param>
        /// <returns></returns>
        Task<LoginResponse> ValidateUser(string emailId, string pwd);

        /// <summary>
        ///  This service is to fetch the user profile based on the driver id.
        /// </summary>
        /// <param name="transactionId">User transtion id from login response</param>
        Task<GetUserProfile> ReadUserProfileAsync(string transactionId);
        
        /// <summary>
        /// This function is  to save the transaction iD first before digtal validationn.
        /// </summary>
        /// <param name="email">Users email id.</param>
        /// <param name="userDatabaseMethods">Databse methods</param>
        /// <returns></returns>
        string SaveTransactionId(string email, IUserDatabaseMethods userDatabaseMethods);
        
        /// <summary>
        /// This service is used to update the existing user's profile details.
        /// </summary>
        /// <param name="updateUserRole"></param>
        /// <returns></returns>
        Task<UserRegistration> UpdateUserProfile(UpdateUserProfile updateUserRole);
        
        /// <summary>
        /// Validates the selected user roles.
        /// </summary>
        /// <param name="roleSelectionModel"></param>
        /// <returns></returns>
        int ValidateUserSelection(RoleSelectionModel roleSelectionModel);
        
        /// <summary>
        /// Saves the user information to the db where later program flow can be access.
        /// </summary>
        /// <param name="userInformation"></param>
        /// <param name="userDatabaseMethods"></param>
        void SaveUserInfo(UserInformation userInformation, IUserDatabaseMethods userDatabaseMethods);

        /// <summary>
        /// Gets the user information from the db.
        /// </summary>
        /// <param name="userDatabaseMethods"></param>
        /// <returns></returns>
        UserInformation GetUserInfo(IUserDatabaseMethods userDatabaseMethods);

        /// <summary>
        /// Validates the email address.
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        bool EmailValidation(string email);

        /// <summary>
        /// Returns whether the email format is valid or not.
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        bool EmailFormatValiadtion(string email);

        /// <summary>
        /// Validates the user id.
        /// </summary>
        /// <param name="userid"></param>
        /// <returns></returns>
        bool UserValidation(string userid);

        /// <summary>
        /// Validates the password.
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        bool PasswordValidation(string password);

        /// <summary>
        /// Gets the temporary transaction id from Login service.
        /// </summary>
        /// <param name="transactionId"></param>
        /// <returns></returns>
        Task<string> GetTempTransactionId(string transactionId);
    }
}
