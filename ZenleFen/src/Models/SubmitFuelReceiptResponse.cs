using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Reply of the fuel-receipt submission: data.submitFuelReceipt is the stored receipt.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SubmitFuelReceiptResponse
    {
        public SubmitFuelReceiptData data { get; set; }
    }

    /// <summary>
    /// The data object of the submission reply.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SubmitFuelReceiptData
    {
        public FuelReceipt submitFuelReceipt { get; set; }
    }
}
