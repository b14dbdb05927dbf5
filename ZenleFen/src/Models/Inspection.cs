using System.Collections.Generic;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// An eDVIR inspection: sent as variables.inspection when submitted, read back in the history
    /// and the inspection details.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Inspection
    {
        public int id { get; set; }
        public string type { get; set; }
        public string date { get; set; }
        public string vehicleNumber { get; set; }
        public string trailerNumber { get; set; }
        public int mileage { get; set; }
        public string comments { get; set; }
        public string locationCode { get; set; }
        public bool checkin { get; set; }
        public bool driverWillWait { get; set; }
        public bool needAccessToVehicle { get; set; }
        public string pickupDate { get; set; }
        public bool vehicleSafeToOperate { get; set; }
        public string language { get; set; }
        public int appointmentId { get; set; }
        public List<Defect> defects { get; set; }
        public List<EldDefect> eldDefects { get; set; }
        public int[] pMTaskIds { get; set; }
        public InspectedUnit vehicle { get; set; }
        public InspectedUnit trailer { get; set; }
        public InspectionLocation location { get; set; }
        public InspectionSubmitter submittedBy { get; set; }
    }

    /// <summary>
    /// The vehicle or trailer of an inspection read back from the server.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectedUnit
    {
        public string number { get; set; }
        public string type { get; set; }
    }

    /// <summary>
    /// The Alrarel location where an inspection was made.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionLocation
    {
        public string name { get; set; }
        public string street { get; set; }
    }

    /// <summary>
    /// The driver who submitted an inspection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class InspectionSubmitter
    {
        public string company { get; set; }
        public string email { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
    }
}
