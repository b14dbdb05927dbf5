namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Indicates the quality of video for inspection uploads
    /// </summary>
    internal enum VideoQuality
    {
        /// <summary>
        /// Implicit values run in declared order, so inserting a member renumbers later ones.
        /// </summary>
        Low,
        Medium,
        HQ,
        Hd
    }
}
