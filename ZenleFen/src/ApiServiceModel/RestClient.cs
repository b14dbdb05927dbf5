/*
 * Wraps an injected IHttpClient for the app's REST and GraphQL calls. CallApiAsync joins a
 * relative path to BasePath, copies caller headers into the client's default headers, where they
 * stay for later calls, picks the HTTP verb by name, and returns the raw response or null.
 * RetreiveCoordinatesUsingGetAsync, GetAsync and PostAsync take absolute URLs; they read the body
 * as text or deserialize it with Newtonsoft, and return an empty string or null on failure.
 * OnetimeTimeoutOverride is passed to the verb calls and reset after each CallApiAsync.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenleFen.APIHelper;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Net.Http;
using System.Text;
using ZenleFen.Utils;
using ZenleFen.Resources;
using ZenleFen.ViewModels;

namespace ZenleFen.ApiServiceModel
{
    public class RestClient
    {
        /// <summary>
        /// Defaults to the shared APIHelper instance, which is used only to create the HTTP client,
        /// both here and in the lazy null checks of the other methods.
        /// </summary>
        public IAPIHelper ApiHelper { get; set; } = ZenleFen.APIHelper.APIHelperInstance.Instance;
        public string BasePath { get; set; } = null;
        private int environment = Convert.ToInt32(ResourceFile.CurrentEnvironment);
        /// <summary>
        /// Passed to each CallApiAsync request and then reset to a zero TimeSpan, so a value set
        /// before a call applies to that call only; PostAsync also passes it but leaves it as is.
        /// </summary>
        public TimeSpan OnetimeTimeoutOverride { get; set; }

        public IHttpClient APIClient {
            get; set;
        }= null;

        public ZenleFen.Utils.Dialogs dialogs;
        private JsonSerializerSettings serializerSettings = new JsonSerializerSettings { ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor };

        public RestClient(String server)
        {
            BasePath = server;
            OnetimeTimeoutOverride = new TimeSpan();
            // The property initializer leaves APIClient null, so the constructor always creates a
            // client; it can be swapped afterwards through the setter.
            if (APIClient == null)
                APIClient = ApiHelper.CreateHttpClient(new TimeSpan());
        }

        public async Task<object> CallApiAsync(String path, String method, object postBody = null, Dictionary<string, string> headerParams = null)
        {
            using (new LogHelper.Logging(this, "CallApiAsync"))
            {

                HttpContent content = null;
                Dictionary<string, string> headerDict = new Dictionary<string, string>();
                String url = BasePath + "/" + path;

                var builder = new UriBuilder(url);

                if (headerParams?.Any() == true)
                {
                    // Headers are kept in the client defaults and persist for every later call; a
                    // new value for an existing key replaces the old one.
                    foreach (var headerParamsHeaderParam in headerParams)
                        if (!APIClient.DefaultRequestHeaders.TryGetValue(headerParamsHeaderParam.Key, out var currentValue) || currentValue != headerParamsHeaderParam.Value)
                        {
                            APIClient.RemoveDefaultRequestHeader(headerParamsHeaderParam.Key);
                            APIClient.AddDefaultRequestHeader(headerParamsHeaderParam.Key, headerParamsHeaderParam.Value);
                        }
                }

                HttpResponseMessage resp = null;
                try
                {
                    if (postBody != null)
                    {
                        // GraphQL paths send postBody.ToString() unchanged, so callers must pass
                        // ready JSON text; any other path serializes the object, which would turn
                        // a string into a quoted JSON string literal.
                        if (path == "CustomerGraphQL_QA/api/graphql"|| path==APISettings.Instance.FormUrlforGraphqlScheduleService()||path==APISettings.Instance.FormUrlforGraphqlEDVIR())
                        {
                            content = new StringContent(postBody.ToString(),
                                   Encoding.UTF8, "application/json");
                        }
                        else
                        {
                            var payload = Newtonsoft.Json.JsonConvert.SerializeObject(postBody);
                            content = new StringContent(payload, Encoding.UTF8, "application/json");
                        }
                    }

                    // Only these four upper-case names are handled; any other name, such as get or
                    // PATCH, sends nothing and leads to a null return. GET and DELETE ignore the
                    // built content.
                    switch (method)
                    {
                        case "GET":
                            resp = await APIClient.GetAsync(builder.Uri,OnetimeTimeoutOverride);
                            break;
                        case "DELETE":
                            resp = await APIClient.DeleteAsync(builder.Uri, OnetimeTimeoutOverride);
                            break;
                        case "PUT":
                            resp = await APIClient.PutAsync(builder.Uri, content, OnetimeTimeoutOverride);
                            break;
                        case "POST":
                            resp = await APIClient.PostAsync(builder.Uri, content, OnetimeTimeoutOverride);
                           
                            break;
                    }
                }
                catch (Exception ex)
                {
                    // Failures are logged and swallowed, leaving resp null for the caller to
                    // handle.
                    LogHelper.Logging.WriteException(ex);
                }
                finally
                {
                    // The request content is disposed once the verb call has finished or failed.
                    content?.Dispose();
                }
                // The reset also runs after a failed request, since the catch does not rethrow.
                OnetimeTimeoutOverride = new TimeSpan();

                if (resp == null)
                    return null;

                // Returned as object; callers cast it to HttpResponseMessage.
                return resp;
            }
        }

        //Added these method for location Services
        public async Task<string> RetreiveCoordinatesUsingGetAsync(string methodName)
        {
            // Takes a full URL, not a path under BasePath, and adds no headers of its own beyond
            // the client defaults. It returns the body text of a successful response, or an empty
            // string on any other status or on an exception.
            string returnVal = string.Empty;
            try
            {
                if (APIClient == null)
                    APIClient = ApiHelper.CreateHttpClient(new TimeSpan());
                var builder = new UriBuilder(methodName);
                var response = await APIClient.GetAsync(builder.Uri);

                if (response != null)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        returnVal = content;
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.Logging.WriteException(ex);
            }
            return returnVal;
        }


        /// <summary>
        /// Deserializes a successful response into TResponse; returns null on other statuses and on
        /// any exception, without logging.
        /// </summary>
        public async Task<TResponse> GetAsync<TResponse>(string url) where TResponse : class
        {
            try
            {
                if (APIClient == null)
                    APIClient = ApiHelper.CreateHttpClient(new TimeSpan());

                var builder = new UriBuilder(url);
                var response = await APIClient.GetAsync(builder.Uri);
                if (response != null)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var content = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<TResponse>(content);

                        return result;
                    }
                }

                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike CallApiAsync, always serializes postBody with JsonConvert, so a string body is
        /// sent as a JSON string literal; headers are stored in the client defaults the same way.
        /// </summary>
        public async Task<TResponse> PostAsync<TResponse>(string url, object postBody,
            Dictionary<string, string> headerParams) where TResponse : class
        {
            try
            {
                HttpContent content = null;

                if (APIClient == null)
                    APIClient = ApiHelper.CreateHttpClient(new TimeSpan());

                var builder = new UriBuilder(url);

                if (headerParams?.Any() == true)
                {
                    foreach (var headerParamsHeaderParam in headerParams)
                        if (!APIClient.DefaultRequestHeaders.TryGetValue(headerParamsHeaderParam.Key, out var currentValue) || currentValue != headerParamsHeaderParam.Value)
                        {
                            APIClient.RemoveDefaultRequestHeader(headerParamsHeaderParam.Key);
                            APIClient.AddDefaultRequestHeader(headerParamsHeaderParam.Key, headerParamsHeaderParam.Value);
                        }
                }

                if (postBody != null)
                {
                    content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(postBody),
                        Encoding.UTF8, "application/json");
                }

                // OnetimeTimeoutOverride is not reset here, so it also applies to later requests
                // until CallApiAsync clears it.
                var response = await APIClient.PostAsync(builder.Uri, content,OnetimeTimeoutOverride) ;

                if (response != null)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var contentval = await response.Content.ReadAsStringAsync();
                        var result = JsonConvert.DeserializeObject<TResponse>(contentval);

                        return result;
                    }
                }
                return null;
            }
            catch (Exception) { return null; }
        }
    }
}
