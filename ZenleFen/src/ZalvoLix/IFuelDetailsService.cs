/*
 * Declares fuel receipt calls that each pass a prebuilt request string: submit a receipt, look up
 * vehicle information, read receipt history or a single receipt, and share a receipt.
 */
using System.Threading.Tasks;

using ZenleFen.Models;

using ZalvoLix;

namespace ZenleFen.ZalvoLix
{
    public interface IFuelDetailsService
    {
        Task<SubmitFuelReceiptResponse> SubmitFuelReceipt(string data);

        Task<ValidateVehicleResponse> GetVehicleInfo(string data);

        Task<GraphqlResponse> GetReceiptHistory(string requestData);

        Task<GraphqlResponse> GetFuelReceipt(string requestData);

        Task<SubmitEmailId> ShareFuelReceipt(string requestData);
    }
}
