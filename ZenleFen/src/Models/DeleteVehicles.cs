using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A vehicle removed from a group (variables.deleteVehicles).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DeleteVehicles
    {
        public string accountNumber { get; set; }
        public string number { get; set; }
    }
}
