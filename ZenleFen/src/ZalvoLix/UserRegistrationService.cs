using System;
using System.Threading.Tasks;
using ZenleFen.ApiServiceModel;
using ZenleFen.DBModels;
using ZenleFen.DBServices;
using ZenleFen.ServiceModels;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LogHelper;
using ZenleFen.Utils;

namespace ZenleFen.ZalvoLix
{
    public class UserRegistrationService : IUserRegistration, IDisposable
    {
        #region Fields
        UserRegistration updateResponse = new UserRegistration();
        private LesseeValidationResponse lesseeValidationResponse = new LesseeValidationResponse();

        private RentalValidateResponse rentalValidationResponse = new RentalValidateResponse();

        #endregion

        public async Task<UserRegistration> UserRegistration(UserRegistrationRequest request)
        {
            // A null request returns null with no call. An exception returns an empty object
            // instead, so the two outcomes can be told apart.
            UserRegistration userRegistrationResp = new UserRegistration();
            try
            {
                if(request!=null)
                {
                    userRegistrationResp = await ApiService.Instance.UserService.CreateOrUpdateUserUsingPostAsync(request);
                }
                else
                {
                    userRegistrationResp = null;
                }
                
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return userRegistrationResp;
            
        }


        /// <summary>
        /// Validates the User selection based on Validation rules
        /// </summary>
        /// <param name="accounts">requested Lessee Models</param>
        /// <returns></returns>
        public async Task<LesseeValidationResponse> ValidateLessee(List<string> accounts)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    // The field keeps the last response; after an exception it is reset, so the caller
                    // gets an empty object.
                    lesseeValidationResponse = await ApiService.Instance.UserService.ValidateLesseeUsingPostAsync(accounts);
                    Logging.WriteHttpResponse(lesseeValidationResponse.statusCode + " " + lesseeValidationResponse.status, string.Empty);
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                    LogHelper.Logging.WriteException(ex);
                    lesseeValidationResponse = new LesseeValidationResponse();
                }

                return lesseeValidationResponse;
            }
        }


        /// <summary>
        /// USes to  Validate user Selection request
        /// </summary>
        /// <param name="account">account will be requested</param>
        /// <param name="email">email will be requested</param>
        /// <returns>RentalValidate Response</returns>
        public async Task<RentalValidateResponse> ValidateRental(string account, string email)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    // As with lessee validation, an empty response is returned when
                    // this call throws.
                    rentalValidationResponse = await ApiService.Instance.UserService.ValidateRentalUsingPostAsync(account, email);
                    Logging.WriteHttpResponse(rentalValidationResponse.statusCode + " " + rentalValidationResponse.status, string.Empty);
                }
                catch (Exception ex)
                {
                    LogHelper.Logging.WriteException(ex);
                    rentalValidationResponse = new RentalValidateResponse();
                }

                return rentalValidationResponse;
            }
        }

        #region IDisposable Support
        private bool disposedValue = false; // To detect redundant calls

        [ExcludeFromCodeCoverage]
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
       
        // This code added to correctly implement the disposable pattern.
        [ExcludeFromCodeCoverage]
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
        }

        /// <summary>
        /// Phones the numbervalidation.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>Phone Number validation</returns>
        public bool PhoneNumbervalidation(string number)
        {
            // True means invalid. Only the exact form "+1 555-123-4567", with one space after the
            // country code, returns false.
            bool status = true;
            if (Regex.IsMatch(number, "^\\+(1)(\\s)(\\d{3})-(\\d{3})-(\\d{4})$"))
            {
                status = false;
            }
            return status;

        }

        /// <summary>
        /// Phones the numbervalidation without code area.
        /// </summary>
        /// <param name="number">The number</param>
        /// <returns>Phone validation without code area</returns>
        public bool PhoneNumbervalidationWithoutCodeArea(string number)
        {
            bool status = true;
            // Same inverted result for the bare form "555-123-4567", with no country code and no
            // spaces around the dashes.
            if (Regex.IsMatch(number, "^(\\d{3})-(\\d{3})-(\\d{4})$"))
            {
                status = false;

            }
            return status;
        }

        /// <summary>
        /// First name validation
        /// </summary>
        /// <param name="fName">First name</param>
        /// <returns>First name validation</returns>
        public bool FirstNamevalidation(string fName)
        {
            // True means invalid. Empty or null is invalid, and only ASCII letters and whitespace
            // pass, so "Anne Marie" passes and "José" fails.
            bool status = true;
            if(!string.IsNullOrEmpty(fName))
            {
                if (Regex.IsMatch(fName, "^[a-zA-Z\\s]{1,}$"))
                {
                    status = false;

                }
            }
            return status;

        }

        /// <summary>
        /// Last name validation
        /// </summary>
        /// <param name="lName">Last name</param>
        /// <returns>last name validation</returns>
        public bool LastNameValidation(string lName)
        {
            // Same rule as the first name, except an apostrophe is also allowed, so "O'Neil"
            // passes.
            bool status = true;
            if (!string.IsNullOrEmpty(lName))
            {
                if (Regex.IsMatch(lName, "^[a-zA-Z'\\s]{1,}$"))
                {
                    status = false;

                }
            }
            return status;
        }

        /// <summary>
        /// EMA il format valiadtion
        /// </summary>
        /// <param name="email">The email</param>
        /// <returns>EMail format Validation</returns>
        public bool EmailFormatValiadtion(string email)
        {
            // Uses the same pattern as ManageUserService.EmailFormatValiadtion, so the two must
            // change together to keep login and registration consistent.
            string expression = "^[+a-zA-Z0-9._-]+@[a-zA-Z0-9.-]{2,}[.][a-zA-Z]{2,4}$";
            return Regex.IsMatch(email.Trim(), expression);
        }

        /// <summary>
        /// EMail Webservice Data Validation
        /// </summary>
        /// <param name="email">EMail</param>
        /// <returns>EMail Webservice Data validation</returns>
        public bool EmailUIvalidation(string email)
        {
            // True means invalid, and a null or empty email is invalid.
            bool status = true;
            if (!string.IsNullOrEmpty(email))
            {
                if (EmailFormatValiadtion(email))
                {
                    status = false;
                }

            }
            return status;

        }

        /// <summary>
        /// ZIP code validation
        /// </summary>
        /// <param name="zip">ZIP code</param>
        /// <returns>ZIP code validation</returns>
        public bool ZIPCodevalidation(string zip)
        {
            // Empty or null returns true. A non-empty value returns false when it fails the
            // pattern and true when it matches it.
            bool status = true;
            if (!string.IsNullOrEmpty(zip))
            {
                if (!Regex.IsMatch(zip, "^(?!.*[DFIOQU])[A-VXY][0-9][A-Z]●?[0-9][A-Z][0-9]$"))
                {
                    status = false;

                }

            }
            return status;

        }

        /// <summary>
        /// SAP number validation
        /// </summary>
        /// <param name="SAP">SAP number</param>
        /// <returns>SAP number validation</returns>
        public bool SAPNumbervalidation(string SAP)
        {
            // Here true means valid. The value must be non-empty and contain only ASCII letters
            // and digits.
            bool status = false;
            if(!string.IsNullOrEmpty(SAP))
            {
                if (Regex.IsMatch(SAP, "^[a-zA-Z0-9]*$"))
                {
                    status = true;
                }
            }
            
            return status;

        }

        /// <summary>
        /// Lesseenumbervalidations the specified lessee.
        /// </summary>
        /// <param name="lessee">The lessee.</param>
        /// <returns>Lessee Validation</returns>
        public bool LesseeNumbervalidation(string lessee)
        {
            // True means valid: a non-empty string of digits only. The length is not limited, so
            // "0" passes.
            bool status = false;
            if (!string.IsNullOrEmpty(lessee))
            {
                if (Regex.IsMatch(lessee, "^[0-9]*$"))
                {
                    status = true;
                }
            }
                
            return status;

        }

        /// <summary>
        /// Account numbervalidation.
        /// </summary>
        /// <param name="accountNumber">The account number.</param>
        /// <returns>Account number validation</returns>
        public bool AccountNumbervalidation(string accountNumber)
        {
            // Uses the same digits-only rule as the lessee number, and true means valid.
            bool status = false;
            if (!string.IsNullOrEmpty(accountNumber))
            {
                if (Regex.IsMatch(accountNumber, "^[0-9]*$"))
                {
                    status = true;
                }
            }

            return status;

        }

        /// <summary>
        /// Step2 Validattion
        /// </summary>
        /// <param name="alrarelDriverNumber">DriverNumber</param>
        /// <param name="alrarelRenterNumber">RenterNumber</param>
        /// <param name="alrarelFleetManagerNumber">Fleetmanager number</param>
        /// <returns>Step2 Validattion</returns>
        public bool ValidateStepTwo(string alrarelDriverNumber, string alrarelRenterNumber, string alrarelFleetManagerNumber)
        {
            // True only when all three numbers are empty, so entering any one of them returns
            // false.
            bool status = false;
            if (string.IsNullOrEmpty(alrarelDriverNumber) && string.IsNullOrEmpty(alrarelRenterNumber) && string.IsNullOrEmpty(alrarelFleetManagerNumber))
            {
                status = true;
            }
            return status;
            
             

        }

        /// <summary>
        /// Password validation
        /// </summary>
        /// <param name="password">Password</param>
        /// <returns>Password Validation</returns>
        public bool Passwordvalidation(string password)
        {
            // True means invalid. An empty password is invalid, and a non-empty one passes only if
            // every character is in the listed set, so a space fails it.
            bool status = true;
            if(!string.IsNullOrEmpty(password))
            {
                if (Regex.IsMatch(password, "^[a-zA-Z0-9-!@#$^&*(),_+=:<>{}.?~|\"\"\"\"]*$"))
                {
                    status = false;

                }
            }
                
            
            return status;
        }

        #endregion
    }
}
