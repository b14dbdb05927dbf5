/*
 * Declares the vehicle and fuel receipt API. It covers looking up a domicile location by code,
 * plus GraphQL posts for service schedules, fuel receipt submission, vehicle or VIN validation,
 * receipt history and sharing, vehicle groups and end-share. It also includes calls to an OCR
 * endpoint and a cloud function. Most methods take a prebuilt postData string.
 */
using System.Net.Http;
using System.Threading.Tasks;

using ZenleFen.Models;

using ZenleFen.ServiceModels;

using ZalvoLix;

namespace ZenleFen.ApiServiceModel
{
    public interface IVehicleInfoService
    {
        Task<DomicileLocationResponse> RetriveLocationByCodeUsingGetAsync(string locationcode);

        Task<GraphqlResponse> RetriveGraphqlScheduleServiceUsingPostAsync(string postData);

        Task<SubmitFuelReceiptResponse> GraphqlSubmitFuelReceiptPostAsync(string postData);

        Task<ValidateVehicleResponse> GraphqlValidateVehicleOrVinPostAsync(string postData);

        /// <summary>
        /// The image travels as a Base64 string, not a stream or byte array, so callers must encode
        /// it first.
        /// </summary>
        Task<JsonOCRResponses> CallVisionOCRApiPOSTAsync(string base64String);

        Task<CloudFunctionResponse> CallCloudFunctionApiGetAsync(string fullJsonText);

        Task<GraphqlResponse> GetReceiptHistory(string postData);

        Task<GraphqlResponse> GetFuelReceipt(string postData);

        Task<SubmitEmailId> ShareFuelReceipt(string postData);

        Task<ServiceModels.Data> CreateVehicleGroup(string postData);

        Task<UpdateGroupResponse> UpdateVehicleGroup(string postData);

        Task<GroupHistoryResponse> GetGroupsHistory(string postData);

        Task<EndShareResponse> RetriveEndShareResponseUsingPostAsync(string postData);
    }
}
