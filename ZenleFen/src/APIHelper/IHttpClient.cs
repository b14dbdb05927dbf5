/*
 * Wraps HTTP access behind an interface. Callers send DELETE, GET, POST and PUT requests and
 * manage shared default, accept, user-agent and authorization headers without touching a concrete
 * client. It is IDisposable, so whoever creates it must dispose it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZenleFen.APIHelper
{
    public interface IHttpClient : IDisposable
    {
        IDictionary<string, string> DefaultRequestHeaders { get; set; }
        IEnumerable<string> UserAgentHeader { get; set; }
      
        void DisableCache();
        KeyValuePair<string, string> AuthorizationHeader { get; set; }
        /// <summary>
        /// Each verb takes an optional timeoutOverride that defaults to TimeSpan.Zero. This
        /// interface does not say how an implementation treats that zero value.
        /// </summary>
        Task<HttpResponseMessage> DeleteAsync(Uri requestUri,TimeSpan timeoutOverride = default(TimeSpan));
        Task<HttpResponseMessage> GetAsync(Uri requestUri, TimeSpan timeoutOverride = default(TimeSpan));
        Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content, TimeSpan timeoutOverride = default(TimeSpan));
        Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content, TimeSpan timeoutOverride = default(TimeSpan));
        void AddAcceptHeader(string headerValue);
        void ClearAcceptHeader();
        void AddDefaultRequestHeader(string key, string value);
        void RemoveDefaultRequestHeader(string key);
    }
}
