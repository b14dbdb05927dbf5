using ZenleFen.ServiceModels;
using System;
using System.Threading.Tasks;

namespace ZenleFen.ZalvoLix
{
	/// <summary>
	/// Collects user details information and communicates with the service to create an account for the user
	/// </summary>
	public interface IUserRegistration : IDisposable
    {
		/// <summary>
		/// Submit's user's account info to the 
		/// service's user registration endpoint
		/// </summary>
		/// <param name="request"></param>
		/// <returns>
		/// A <see cref="ServiceModels.UserRegistration"/> if successful
		/// </returns>
		Task<UserRegistration> UserRegistration(UserRegistrationRequest request);

        /// <summary>
        /// Validates the password.
        /// </summary>
        /// <param name="password"></param>
        /// <returns></returns>
        bool Passwordvalidation(string password);

        /// <summary>
        /// Validates the lessee accounts.
        /// </summary>
        /// <param name="accounts"></param>
        /// <returns></returns>
        Task<LesseeValidationResponse> ValidateLessee(System.Collections.Generic.List<string> accounts);

        /// <summary>
        /// Validates the rental account and email address.
        /// </summary>
        /// <param name="account"></param>
        /// <param name="email"></param>
        /// <returns></returns>
        Task<RentalValidateResponse> ValidateRental(string account, string email);

        /// <summary>
        /// Validates phone number.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        bool PhoneNumbervalidation(string number);

        /// <summary>
        /// Validates the phone number without code area.
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        bool PhoneNumbervalidationWithoutCodeArea(string number);

        /// <summary>
        /// Validates the first name.
        /// </summary>
        /// <param name="fName"></param>
        /// <returns></returns>
        bool FirstNamevalidation(string fName);

        /// <summary>
        /// Validates the last name.
        /// </summary>
        /// <param name="lName"></param>
        /// <returns></returns>
        bool LastNameValidation(string lName);

        /// <summary>
        /// Validates the email address.
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        bool EmailUIvalidation(string email);

        /// <summary>
        /// Validates the zipcode.
        /// </summary>
        /// <param name="zip"></param>
        /// <returns></returns>
        bool ZIPCodevalidation(string zip);

        /// <summary>
        /// Validates the sap number.
        /// </summary>
        /// <param name="SAP"></param>
        /// <returns></returns>
        bool SAPNumbervalidation(string SAP);

        /// <summary>
        /// Validates the lessee number.
        /// </summary>
        /// <param name="lessee"></param>
        /// <returns></returns>
        bool LesseeNumbervalidation(string lessee);

        /// <summary>
        /// validate the account number.
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <returns></returns>
        bool AccountNumbervalidation(string accountNumber);

        /// <summary>
        /// Validates which are needed for step 2.
        /// </summary>
        /// <param name="alrarelDriverNumber"></param>
        /// <param name="alrarelRenterNumber"></param>
        /// <param name="alrarelFleetManagerNumber"></param>
        /// <returns></returns>
        bool ValidateStepTwo(string alrarelDriverNumber, string alrarelRenterNumber, string alrarelFleetManagerNumber);


        /// <summary>
        /// Returns validation whether email format is valid.
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        bool EmailFormatValiadtion(string email);

    }
}
