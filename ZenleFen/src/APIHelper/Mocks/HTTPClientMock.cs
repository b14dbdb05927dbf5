/*
 * Satisfies IHttpClient in tests without any network access. The header properties are plain
 * auto-properties that store and return whatever is assigned. Every request, header and disposal
 * method throws NotImplementedException, so code under test can only read and write the
 * properties.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using System.Net.Http;
using System.Runtime.CompilerServices;
using ZenleFen.Utils;

namespace ZenleFen.APIHelper.Mocks
{
    [ExcludeFromCodeCoverage]
    public class HTTPClientMock : IHttpClient
    {
        /// <summary>
        /// Dispose throws too, so wrapping this mock in a using block ends with
        /// NotImplementedException.
        /// </summary>
        public void Dispose()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Assigned dictionaries are kept as given, with none of the clearing, validation or
        /// comma-joining that HttpClientImpl applies.
        /// </summary>
        public IDictionary<string, string> DefaultRequestHeaders { get; set; }

        public IEnumerable<string> UserAgentHeader { get; set; }

        public void DisableCache()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Unlike HttpClientImpl, a pair with a null key is stored as is rather than clearing
        /// anything.
        /// </summary>
        public KeyValuePair<string,string> AuthorizationHeader { get; set; }

        public Task<HttpResponseMessage> DeleteAsync(Uri requestUri, TimeSpan timeoutOverride = default(TimeSpan))
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> GetAsync(Uri requestUri, TimeSpan timeoutOverride = default(TimeSpan))
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content, TimeSpan timeoutOverride = default(TimeSpan))
        {
            throw new NotImplementedException();
        }

        public Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content, TimeSpan timeoutOverride = default(TimeSpan))
        {
            throw new NotImplementedException();
        }

        public void AddAcceptHeader(string headerValue)
        {
            throw new NotImplementedException();
        }

        public void ClearAcceptHeader()
        {
            throw new NotImplementedException();
        }

        public void AddDefaultRequestHeader(string key, string value)
        {
            throw new NotImplementedException();
        }

        public void RemoveDefaultRequestHeader(string key)
        {
            throw new NotImplementedException();
        }
    }
}
