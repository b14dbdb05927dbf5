namespace ZenleFen.ViewModels
{
    /// <summary>
    /// Indicates which scenarios the inspection can be used for
    /// </summary>
    public enum InspectionMode
    {
        /// <summary>
        /// Kiosk is zero, so an unset mode defaults to Kiosk.
        /// </summary>
        Kiosk = 0,
        PreTrip = 1,
        PostTrip = 2,
        Pretrip = PreTrip,
        Posttrip = PostTrip
    }
}
