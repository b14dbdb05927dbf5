/*
 * Gives each log level a fixed number. Values 5 and 6 are left unused.
 */
namespace LogHelper
{
    public enum LogLevel
    {
        None = 0,
        Exception = 1,
        Error = 2,
        SummaryInfo = 3,
        ExpandedInfo = 4,
        Enter = 7,
        Exit = 8,
        Timing = 9,
        VerboseInfo = 10,
        Unknown = 11
    }
}
