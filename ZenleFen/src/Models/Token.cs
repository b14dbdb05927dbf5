using Newtonsoft.Json;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The access token of the used-truck inventory API.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Token
    {
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }
    }
}
