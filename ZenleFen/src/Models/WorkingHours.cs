using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Working hours of a shop; kept with the shop but not read.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WorkingHours
    {
    }
}
