/*
 * Declares the user account API: login and logout, password reset and user-ID requests by email,
 * profile read and update, email availability, account creation, and lessee and rental validation.
 * Profile reads and temporary session tokens take a LoginTransactionId rather than raw
 * credentials.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

using ZenleFen.ServiceModels;

using ZalvoLix;

namespace ZenleFen.ApiServiceModel
{
    public interface IUserService
    {
        /// <summary>
        /// Returns the raw HttpResponseMessage instead of a parsed model, so the caller must check
        /// the status code itself.
        /// </summary>
        Task<HttpResponseMessage> ResetPasswordUsingGETAsync(string emailaddress, string applicationname);

        Task<LoginResponse> LoginUsingPostAsync(string emailaddress, Logincredentials logincredentials);

        Task<GetUserProfile> ReadProfileUsingPostAsync(LoginTransactionId loginTransactionId);

        Task<UserRegistration> UpdateProfileUsingPutAsync(UpdateUserProfile updateUserProfile);

        Task<EmailValidation> EmailAvailabilityUsingGetAsync(string emailaddress);

        Task<UserRegistration> CreateOrUpdateUserUsingPostAsync(UserRegistrationRequest userRegistrationRequest);
        
        /// <summary>
        /// Several lessee accounts are validated in one call. Rental validation instead takes a
        /// single account with an email.
        /// </summary>
        Task<LesseeValidationResponse> ValidateLesseeUsingPostAsync(List<string> accounts);

        Task<RentalValidateResponse> ValidateRentalUsingPostAsync(string account, string email);

        Task<LogoutResponse> LogoutDataWithPostAsync(string userId, string transactionId);

        Task<LoginTransactionId> GetTempSessionToken(LoginTransactionId transactionId);

        Task<HttpResponseMessage> RequestUserIDUsingGETAsync(string emailaddress, string applicationname);
    }
}
