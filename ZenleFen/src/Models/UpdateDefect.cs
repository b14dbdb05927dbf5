using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A defect the update query changed (data.updateDefects); the app only counts them.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class UpdateDefect
    {
    }
}
