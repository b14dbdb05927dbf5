/*
 * Wraps one static HttpClient behind IHttpClient, so every HttpClientImpl instance sends requests
 * through the same client and edits the same headers. Header members change DefaultRequestHeaders,
 * which then apply to all later requests from any instance, and Timeout is shared in the same way.
 * The request methods handle failure differently: GET and DELETE rethrow, POST logs and returns
 * null, and PUT lets exceptions pass. Disposing any instance disposes the shared client for all of
 * them.
 */
using System;
using System.Net.Http;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;
using System.Net.Http.Headers;
using System.Linq;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using ZenleFen.Utils;

namespace ZenleFen.APIHelper
{
    /// <summary>
    /// Http client implementation.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class HttpClientImpl : IHttpClient
    {
        /// <summary>
        /// Static and created once for the process; its headers, timeout and lifetime are common to
        /// every wrapper instance.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();

        public HttpClientImpl()
        {
            var CurrentHandler = new HttpClientHandler();
        }

        /// <summary>
        /// Http timeout.
        /// </summary>
        public TimeSpan Timeout
        {
            // HttpClient accepts a new Timeout only before its first request and throws
            // InvalidOperationException afterwards; because the client is shared, that means
            // before any instance has sent anything.
            get => _httpClient.Timeout;
            set => _httpClient.Timeout = value;
        }

        /// <summary>
        /// Timing comes from the shared client's Timeout; the catch rethrows unchanged, so callers
        /// see the original exception.
        /// </summary>
        public async Task<HttpResponseMessage> DeleteAsync(Uri requestUri, TimeSpan span)
        {
            try
            {
                return await _httpClient.DeleteAsync(requestUri);
            }
            catch (Exception)
            {
                throw;
            }
        }

        public async Task<HttpResponseMessage> GetAsync(Uri requestUri, TimeSpan span)
        {
            try
            {
                return await _httpClient.GetAsync(requestUri);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Any exception, including timeouts and network errors, is logged and turned into a null
        /// result, so callers must check for null rather than catch.
        /// </summary>
        public async Task<HttpResponseMessage> PostAsync(Uri requestUri, HttpContent content, TimeSpan timeoutOverride = new TimeSpan())
        {
            try
            {
                return await _httpClient.PostAsync(requestUri, content);
            }
            catch (Exception e)
            {
                LogHelper.Logging.WriteException(e);
                return null;
            }
        }

        /// <summary>
        /// Has no try/catch, so failures reach the caller as exceptions, unlike PostAsync.
        /// </summary>
        public async Task<HttpResponseMessage> PutAsync(Uri requestUri, HttpContent content, TimeSpan timeoutOverride = new TimeSpan())
        {
            return await _httpClient.PutAsync(requestUri, content);
        }

        private void DisposeAll()
        {
            _httpClient?.Dispose();
        }

        #region IDisposable Support

        /// <summary>
        /// Disposes the static client, so once any instance is disposed, requests from every
        /// instance fail with ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            DisposeAll();
        }

        #endregion


        #region Headers

        /// <summary>
        /// Default request headers.
        /// </summary>
        public IDictionary<string, string> DefaultRequestHeaders
        {
            // Flattens each header to one string, joining multiple values with ", ".
            get
            {
                if (_httpClient != null)
                    return _httpClient.DefaultRequestHeaders
                                      .ToDictionary(h => h.Key,
                                                    h => string.Join(", ", h.Value));

                throw new InvalidOperationException();
            }
            // Replaces all default headers by clearing first and then adding each pair;
            // HttpRequestHeaders.Add throws for content headers such as Content-Type, leaving only
            // the pairs added before it.
            set
            {
                if (_httpClient != null)
                {
                    _httpClient.DefaultRequestHeaders.Clear();
                    foreach (var header in value)
                    {
                        _httpClient.DefaultRequestHeaders.Add(header.Key, header.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Add appends, so a key that already exists gets a second value instead of being replaced;
        /// a null key or value is ignored.
        /// </summary>
        public void AddDefaultRequestHeader(string key, string value)
        {
            if(_httpClient != null)
            {
                if(key != null && value != null) {
                    _httpClient.DefaultRequestHeaders.Add(key, value);
                }
            }
        }

        /// <summary>
        /// Removing a key that is not present does nothing.
        /// </summary>
        public void RemoveDefaultRequestHeader(string key)
        {
            if(_httpClient != null)
            {
                if(key != null) {
                    _httpClient.DefaultRequestHeaders.Remove(key);
                }
            }
        }

        /// <summary>
        /// Adds Cache-Control: no-cache, must-revalidate to all later requests of the shared
        /// client.
        /// </summary>
        public void DisableCache()
        {
            if(_httpClient != null)
            {
                _httpClient.DefaultRequestHeaders.CacheControl = new CacheControlHeaderValue()
                {
                    MustRevalidate = true,
                    NoCache = true,
                };
            }
        }

        /// <summary>
        /// Gets the http user agent header.
        /// </summary>
        /// <remarks>
        /// Useful for sending the version or SKU of your app in the request header.
        /// </remarks>
        public IEnumerable<string> UserAgentHeader
        {
            get => _httpClient?.DefaultRequestHeaders.UserAgent.Select(info => info.ToString());
            // Appends each product string without clearing existing ones; ParseAdd throws
            // FormatException on a malformed value.
            set
            {
                if (value != null)
                {
                    if (_httpClient != null)
                    {
                        foreach (var product in value)
                            _httpClient.DefaultRequestHeaders.UserAgent.ParseAdd(product);
                    }
                }
            }
        }

        /// <summary>
        /// The Authorization Scheme to be used.
        /// </summary>
        /// <remarks>
        /// Examples: Bearer, Basic, etc.
        /// </remarks>
        public KeyValuePair<string, string> AuthorizationHeader
        {
            // Without an Authorization header this returns default, a pair whose key and value are
            // null.
            get => _httpClient?.DefaultRequestHeaders.Authorization == null ? default : new KeyValuePair<string, string>(_httpClient.DefaultRequestHeaders.Authorization.Scheme, _httpClient.DefaultRequestHeaders.Authorization.Parameter);
            set
            {
                if (_httpClient != null)
                {
                    // A null key clears the header, so assigning default removes authorization.
                    if (value.Key != null)
                    {
                        _httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue(value.Key, value.Value);
                    }
                    else
                    {
                        _httpClient.DefaultRequestHeaders.Authorization = null;
                    }
                }
            }
        }

        /// <summary>
        /// Sets value for ExpectContinue header.
        /// </summary>
        /// <remarks>
        /// Determines if the client sends an Expect: 100-Continue header with its requests.
        /// </remarks>
        public bool ExpectContinueHeader
        {
            // ExpectContinue is a nullable bool; an unset value reads as false.
            get => _httpClient?.DefaultRequestHeaders.ExpectContinue ?? false;
            set
            {
                if (_httpClient != null)
                {
                    _httpClient.DefaultRequestHeaders.ExpectContinue = value;
                }
            }
        }

        public void AddAcceptHeader(string headerValue)
        {
            // MediaTypeWithQualityHeaderValue throws on an invalid media type; repeated calls add
            // further Accept entries rather than replacing them.
            _httpClient?.DefaultRequestHeaders?.Accept?.Add(new MediaTypeWithQualityHeaderValue(headerValue));
        }

        public void ClearAcceptHeader()
        {
            if(_httpClient != null && _httpClient.DefaultRequestHeaders != null && _httpClient.DefaultRequestHeaders.Accept != null)
            {
                _httpClient.DefaultRequestHeaders.Accept.Clear();
            }
        }
        #endregion
    }
}
