using ZenleFen.Utils;

namespace ZenleFen.Models
{
    /// <summary>
    /// A step of a unit's service workflow; a unit's activeStatusStep is the one it is in now.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ActiveStatusStep
    {
        public bool active { get; set; }
        public string dateTimeFormatted { get; set; }
        public string description { get; set; }
        public string status { get; set; }
    }
}
