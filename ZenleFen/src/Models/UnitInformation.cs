using System.Collections.ObjectModel;
using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// One page of the user's vehicles as the lists show them, with the links to the pages around
    /// it.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UnitInformation
    {
        public bool? authenticated { get; set; }
        public int count { get; set; }
        public string nextpage { get; set; }
        public string previouspage { get; set; }
        public ObservableCollection<VehicleInformation> vehicleinfo { get; set; }
    }
}
