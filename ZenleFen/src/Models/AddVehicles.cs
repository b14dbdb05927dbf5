using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A vehicle added to a group (variables.addVehicles).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddVehicles
    {
        public string accountNumber { get; set; }
        public string number { get; set; }
    }
}
