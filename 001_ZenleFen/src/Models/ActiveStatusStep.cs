using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// The workflow step a unit is in now.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ActiveStatusStep
    {
        public string dateTimeFormatted { get; set; }
    }
}
