using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Reply of the share-receipt query: data.shareFuelReceipt is non-empty when the mail was sent.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SubmitEmailId
    {
        public SubmitEmailIdData data { get; set; }
    }

    /// <summary>
    /// The data object of the share reply.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SubmitEmailIdData
    {
        public string shareFuelReceipt { get; set; }
    }
}
