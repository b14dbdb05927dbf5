/*
 * Builds the UVS addresses and the relative query paths for the inventory calls. No method reads
 * its environment argument, so every environment gets the same base URL, token URL and token
 * credentials from ResourceFile. The query paths join their arguments into the string as they are.
 */
using ZenleFen.Resources;

namespace ZenleFen.APIHelper
{
    /// <summary>
    /// Addresses and credentials of the used-vehicle inventory service (UVS). The service has one
    /// address for every environment. Paths are relative to GetEnvironmentVariablesUvs, as
    /// RestClient.CallApiAsync expects.
    /// </summary>
    public static class CurrentEnvironmentExtensions
    {
        public static string GetEnvironmentVariablesUvs(this CurrentEnvironment environment) => ResourceFile.UVSBaseUrl;

        /// <summary>
        /// Returns the same UVSBaseUrl as GetEnvironmentVariablesUvs, so the QA environment shares
        /// the one address.
        /// </summary>
        public static string GetEnvironmentVariablesUvsQA(this CurrentEnvironment environment) => ResourceFile.UVSBaseUrl;

        public static string GetEnvironmentVariablesUvsToken(this CurrentEnvironment environment) => ResourceFile.UVSTokenUrl;

        public static string GetUserNameForToken(this CurrentEnvironment environment) => ResourceFile.UVSTokenUserName;

        public static string GetPasswordForToken(this CurrentEnvironment environment) => ResourceFile.UVSTokenPassword;

        public static string GetUsedVehicleUri(this CurrentEnvironment environment, string locationAlias, string keyword)
        {
            // For example, location "abc" and keyword "truck" give
            // api/inventory?location=abc&keyword=truck.
            return "api/inventory?location=" + locationAlias + "&keyword=" + keyword;
        }

        public static string GetUsedVehicleTypeUri(this CurrentEnvironment environment, string locationAlias, string type, int page, int size, string keyword)
        {
            // For example, location "abc", type "suv", page 2, size 20 and keyword "ford" give
            // api/inventory?location=abc&type=suv&page=2&size=20&keyword=ford.
            return "api/inventory?location=" + locationAlias + "&type=" + type + "&page=" + page + "&size=" + size + "&keyword=" + keyword;
        }

        public static string GetInventoryKeywordsUri(this CurrentEnvironment environment, string keyword)
        {
            return "api/keywords?keyword=" + keyword;
        }

        public static string GetExpressInterestUri(this CurrentEnvironment environment) => "api/expressinterest";
    }
}
