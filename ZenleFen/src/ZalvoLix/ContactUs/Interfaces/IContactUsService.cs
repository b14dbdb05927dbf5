using ZalvoLix.ContactUs.Model;
using System;
using System.Threading.Tasks;

namespace ZalvoLix.ContactUs.Interfaces
{
    /// <summary>
    /// Service bus related methods.
    /// </summary>
    public interface IContactUsService : IDisposable
    {
        /// <summary>
        /// Returns the vidoe information from the given vidoe id.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        Task<VimeoVideo> GetVimeoVideo(int id);
    }
}
