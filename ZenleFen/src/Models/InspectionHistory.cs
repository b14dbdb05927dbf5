using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The inspections of a vehicle, latest first (data.inspectionHistory).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionHistory
    {
        public InspectionResults inspections { get; set; }
    }

    /// <summary>
    /// The list part of the inspection history.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionResults
    {
        public List<Inspection> results { get; set; }
    }
}
