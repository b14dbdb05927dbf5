/*
 * Numbers operation outcomes from zero, including duplicate entries and already-scheduled cases.
 */
namespace ZenleFen.Models
{
    public enum ResultStatus
    {
        Success = 0,
        Failed = 1,
        DuplicateEntry = 2,
        AlreadyScheduled = 3
    }
}
