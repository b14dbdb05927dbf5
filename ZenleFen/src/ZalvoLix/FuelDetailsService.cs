/*
 * Passes fuel and vehicle requests, each as a prepared string, to the shared ApiVehicleInfoService
 * instance and returns its typed response. The two receipt lookups run inside a Logging scope and
 * turn any exception into a logged null result. The vehicle validation, receipt submission and
 * receipt sharing calls have no try block, so their exceptions reach the caller.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using ZenleFen.ApiServiceModel;
using ZenleFen.Common;
using ZenleFen.Models;
using ZenleFen.Resources;
using LogHelper;

namespace ZenleFen.ZalvoLix
{
    public class FuelDetailsService : IFuelDetailsService
    {
        /// <summary>
        /// Get Vehicle Info.
        /// </summary>
        /// <returns>Response with vehicle validation data.</returns>
        public async Task<ValidateVehicleResponse> GetVehicleInfo(string data)
        {
            // The data string goes to ValidateVehicleDataPostAsync unchanged, and its result is
            // returned as is.
            ValidateVehicleResponse response = await ApiVehicleInfoService.Instance.ValidateVehicleDataPostAsync(data);
            return response;

        }

        public async Task<GraphqlResponse> GetReceiptHistory(string requestData)
        {
            // The Logging object is disposed when the using block ends, including after the early
            // return from the catch.
            using (new Logging(this, nameof(GetReceiptHistory)))
            {
                try
                {
                    return await ApiVehicleInfoService.Instance.GetReceiptHistory(requestData);
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    // A null here means the service call threw, and callers receive no exception
                    // to inspect.
                    return null;
                }
            }
        }

        public async Task<GraphqlResponse> GetFuelReceipt(string requestData)
        {
            using (new Logging(this, nameof(GetFuelReceipt)))
            {
                try
                {
                    return await ApiVehicleInfoService.Instance.GetFuelReceipt(requestData);
                }
                catch (Exception e)
                {
                    Logging.WriteException(e);
                    return null;
                }
            }
        }

        public async Task<SubmitFuelReceiptResponse> SubmitFuelReceipt(string requestData)
        {
            // A failing post surfaces as an exception from the awaited task, not as a null
            // response.
            SubmitFuelReceiptResponse response = await ApiVehicleInfoService.Instance.SubmitFuelReceiptPostAsync(requestData);
            return response;

        }

        public async Task<SubmitEmailId> ShareFuelReceipt(string requestData)
        {
            // Same pass-through pattern as SubmitFuelReceipt, returning the service's
            // SubmitEmailId result directly.
            SubmitEmailId response = await ApiVehicleInfoService.Instance.ShareFuelReceiptPostAsync(requestData);
            return response;

        }
    }
}
