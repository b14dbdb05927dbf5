using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// One page of the defect history (data.defects).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Defects
    {
        public int count { get; set; }
        public List<Defect> results { get; set; }
    }
}
