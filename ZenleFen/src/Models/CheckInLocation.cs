using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Where the driver can check in: the location found near the device, its code and whether the
    /// check-in flow applies.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class CheckInLocation
    {
        public Locations AvailableCheckInLocation { get; set; }
        public string LocationCode { get; set; }
        public bool ShouldCheckin { get; set; }
    }
}
