namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Describes the types of statuses a workjob/workitem can take 
    /// </summary>
    internal enum StatusFilter
    {
        /// <summary>
        /// Values start at 1, so a default of zero matches no status.
        /// </summary>
        Open = 1,
        Scheduled = 2,
        InProgress = 3,
        Repaired = 4,
        Verified = 5,
        Deferred = 6
    }
}
