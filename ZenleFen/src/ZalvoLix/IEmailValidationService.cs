/*
 * Declares a disposable service that checks whether an email address is available.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;

using ZenleFen.ServiceModels;

using ZalvoLix;

namespace ZenleFen.ZalvoLix
{
    public interface IEmailValidationService : IDisposable
    {
        Task<EmailValidation> CheckEmailAvailability(string emailId);
    }
}
