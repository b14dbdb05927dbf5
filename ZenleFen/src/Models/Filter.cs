using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// Paging and filter of the defect history (variables.filter).
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class Filter
    {
        public string defectsPage { get; set; }
    }
}
