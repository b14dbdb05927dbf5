namespace ZenleFen.Helpers
{
    /// <summary>
    /// App-wide flags kept for the lifetime of the app.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// True right after a login or logout, so the home map reloads instead of opening the
        /// fleet after the driver scan.
        /// </summary>
        public static bool IsFromLoginLogout { get; set; }
    }
}
