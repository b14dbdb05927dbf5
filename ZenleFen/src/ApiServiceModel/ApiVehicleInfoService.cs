/*
 * Fronts a vehicle-info service through a shared instance, forwarding calls for location lookup,
 * vehicle groups, fuel receipts, vehicle validation, a cloud function and image OCR. InitSchedule
 * selects the backing object: a mock in test mode, otherwise a schedule client that uses the
 * location base URL and a 120-second timeout. CreateInstance makes and initialises the instance
 * once, and Instance falls back to a live one when none exists, so test mode must be requested
 * before the first Instance read. Every public method awaits one backing call and returns its
 * result unchanged.
 */
using System;
using System.Threading.Tasks;
using ZenleFen.APIHelper;
using ZenleFen.Mocks;
using ZenleFen.Models;
using ZenleFen.ServiceModels;
using ZenleFen.Utils;

namespace ZenleFen.ApiServiceModel
{
    [ExcludeFromCodeCoverage]
    public class ApiVehicleInfoService
    {
        #region Private Members
        /// <summary>
        /// Null until InitSchedule runs, and every forwarding method dereferences it.
        /// </summary>
        private IVehicleInfoService _vehicleInfoService = null;
        #endregion

        #region Public Properties
        [ExcludeFromCodeCoverage]
        public static IAPIHelper ApiHelper { get; set; } = APIHelperInstance.Instance;
        #endregion

        #region Constructor
        /// <summary>
        /// Always returns true. Calling it again replaces the backing service, switching between
        /// the mock and the live client.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public bool InitSchedule(bool IsTest = false)
        {
            if (!IsTest)
            {
                // Built from FormLocationBaseUrl, the same base address the location wrapper uses,
                // with a two-minute timeout.
                _vehicleInfoService = ApiHelper.CreateScheduleService(APISettings.Instance.FormLocationBaseUrl(), TimeSpan.FromSeconds(120));
            }
            else
            {
                _vehicleInfoService = new ScheduleServiceMock();
            }

            return true;
        }

        private static ApiVehicleInfoService _Instance = null; // instance
        private static readonly object _instanceLock = new object(); // Instance Lock
        public static ApiVehicleInfoService CreateInstance(bool isTest = false)
        {
            // Later calls return the existing instance whatever isTest is, so the first caller
            // fixes test or live mode.
            if (_Instance == null)
            {
                _Instance = new ApiVehicleInfoService();
                _Instance.InitSchedule(isTest);
            }
            return _Instance;
        }
        #endregion

        [ExcludeFromCodeCoverage]
        public static ApiVehicleInfoService Instance
        {
            get
            {
                // The lock keeps concurrent first reads through this getter from building two
                // instances.
                lock (_instanceLock)
                {
                    try
                    {
                        if (_Instance == null)
                                CreateInstance( false);
                        return _Instance;
                    }
                    catch (Exception Ex)
                    {
                        throw Ex.InnerException;
                    }
                }
            }
        }
        /// <summary>
        /// Retrive the Location 
        /// </summary>
        /// <param name="locationcode"></param>
        /// <returns></returns>
        /// 
        public async Task<DomicileLocationResponse> RetriveLocationByCodeUsingGetAsync(string locationcode)
        {
            var response = await _vehicleInfoService.RetriveLocationByCodeUsingGetAsync(locationcode);
            return response;
        }
        /// <summary>
        /// Graphql Get Groups Call
        /// </summary>
        /// <param name="postData"></param>
        /// <returns></returns>
        /// 
        public async Task<GraphqlResponse> RetriveGraphqlScheduleServiceUsingPostAsync(string postData)
        {
            var response = await _vehicleInfoService.RetriveGraphqlScheduleServiceUsingPostAsync(postData);
            return response;
        }

        /// <summary>
        /// Forwards to CreateVehicleGroup. postData is passed as-is, with no validation at this
        /// level.
        /// </summary>
        public async Task<ServiceModels.Data> CreateGroupUsingPostAsync(string postData)
        {
            var response = await _vehicleInfoService.CreateVehicleGroup(postData);
            return response;
        }

        /// <summary>
        /// Forwards to UpdateVehicleGroup with postData unchanged.
        /// </summary>
        public async Task<UpdateGroupResponse> UpdateGroupUsingPostAsync(string postData)
        {
            var response = await _vehicleInfoService.UpdateVehicleGroup(postData);
            return response;
        }
        public async Task<SubmitFuelReceiptResponse> SubmitFuelReceiptPostAsync(string postData)
        {
            var response = await _vehicleInfoService.GraphqlSubmitFuelReceiptPostAsync(postData);
            return response;

        }
        public async Task<ValidateVehicleResponse> ValidateVehicleDataPostAsync(string postData)
        {
            var response = await _vehicleInfoService.GraphqlValidateVehicleOrVinPostAsync(postData);
            return response;

        }

        /// <summary>
        /// The whole JSON text is forwarded unchanged to the cloud function call.
        /// </summary>
        public async Task<CloudFunctionResponse> CallCloudFunctionApiGetAsync(string fullJsonText)
        {
            var response = await _vehicleInfoService.CallCloudFunctionApiGetAsync(fullJsonText);
            return response;

        }

        /// <summary>
        /// Expects the image already encoded as a base64 string and hands it to the OCR call as-is.
        /// </summary>
        public async Task<JsonOCRResponses> CallVisionOCRApiPOSTAsync(string base64String)
        {
            var response = await _vehicleInfoService.CallVisionOCRApiPOSTAsync(base64String);
            return response;

        }

        public async Task<GraphqlResponse> GetReceiptHistory(string postData)
        {
            var response = await _vehicleInfoService.GetReceiptHistory(postData);
            return response;
        }

        public async Task<GraphqlResponse> GetFuelReceipt(string postData)
        {
            var response = await _vehicleInfoService.GetFuelReceipt(postData);
            return response;
        }

        /// <summary>
        /// Forwards to ShareFuelReceipt and returns its SubmitEmailId result.
        /// </summary>
        public async Task<SubmitEmailId> ShareFuelReceiptPostAsync(string postData)
        {
            var response = await _vehicleInfoService.ShareFuelReceipt(postData);
            return response;
        }

        public async Task<GroupHistoryResponse> GroupHistoryResponsePostAsync(string postData)
        {
            var response = await _vehicleInfoService.GetGroupsHistory(postData);
            return response;
        }

        /// <summary>
        /// Forwards postData to the backing end-share request and returns its EndShareResponse.
        /// </summary>
        public async Task<EndShareResponse> RetriveEndShareResponsePostAsync(string postData)
        {
            var response = await _vehicleInfoService.RetriveEndShareResponseUsingPostAsync(postData);
            return response;
        }
    }
}
