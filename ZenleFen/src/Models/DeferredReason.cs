using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A reason a defect may be deferred for.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DeferredReason
    {
        public string code { get; set; }
    }
}
