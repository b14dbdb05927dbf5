using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A service time slot and whether it is free.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ServiceSlots
    {
        public bool IsAvailable { get; set; }
        public string StartTime { get; set; }
    }
}
