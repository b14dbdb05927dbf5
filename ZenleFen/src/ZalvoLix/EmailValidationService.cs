using System;
using System.Threading.Tasks;
using LogHelper;
using ZenleFen.ApiServiceModel;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;

namespace ZenleFen.ZalvoLix
{
    /// <summary>
    /// Asks the SSO service whether an e-mail address is already registered.
    /// </summary>
    public class EmailValidationService : IEmailValidationService
    {
        private bool disposedValue = false;

        /// <summary>
        /// Returns the service's answer, or null when the call fails.
        /// </summary>
        public async Task<EmailValidation> CheckEmailAvailability(string emailId)
        {
            using (Logging log = new Logging(this))
            {
                try
                {
                    return await ApiService.Instance.UserService.EmailAvailabilityUsingGetAsync(emailId);
                }
                catch (Exception ex)
                {
                    Logging.WriteException(ex);
                    return null;
                }
            }
        }

        [ExcludeFromCodeCoverage]
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        [ExcludeFromCodeCoverage]
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
