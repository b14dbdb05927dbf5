using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The reasons a defect may be deferred for (data.defer).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Defer
    {
        public List<DeferredReason> deferredReasons { get; set; }
    }
}
