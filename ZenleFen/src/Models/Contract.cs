using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The user's contract: whether its rates apply and the locations it covers.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Contract
    {
        public bool isMatchingRates { get; set; }
        public List<Locations> locations { get; set; }
    }
}
