using System;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ZalvoLix.ContactUs.Interfaces;
using ZalvoLix.ContactUs.Model;
using ZenleFen.Resources;

namespace ZalvoLix.ContactUs
{
    /// <summary>
    /// Reads the Vimeo player configuration of the help videos.
    /// </summary>
    public class ContactUsService : IContactUsService
    {
        private readonly HttpClient httpClient = new HttpClient();
        private bool disposedValue = false;

        /// <summary>
        /// Fetches the player configuration of one video; it lists the video's playable files.
        /// </summary>
        public async Task<VimeoVideo> GetVimeoVideo(int id)
        {
            var json = await httpClient.GetStringAsync(ResourceFile.VimeoConfigUrl.Replace("{0}", id.ToString()));
            return JsonConvert.DeserializeObject<VimeoVideo>(json);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    httpClient.Dispose();
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
