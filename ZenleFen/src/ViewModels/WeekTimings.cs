using ZenleFen.Utils;

namespace ZenleFen.ViewModels
{
    /// <summary>
    /// A day of a location's opening hours.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class WeekTimings
    {
        public string ListDayAutomationId { get; set; }
        public string ListTimeAutomationId { get; set; }
        public string OpenTimings { get; set; }
        public string WeekDayName { get; set; }
    }
}
