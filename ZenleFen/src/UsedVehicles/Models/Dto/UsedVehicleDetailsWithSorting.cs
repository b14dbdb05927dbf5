using System.Collections.ObjectModel;
using ZenleFen.Utils;
using ZenleFen.UsedVehicles.Models.Dto;

namespace ZalvoLix.UsedVehicles.Models.Dto
{
    /// <summary>
    /// One page of the used vehicles of a type at a location.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UsedVehicleDetailsWithSorting
    {
        public ObservableCollection<UsedVehicleSalesTypeDetails> UsedVehicleSalesTypeDetails { get; set; }
    }
}
