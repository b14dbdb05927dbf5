using System;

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

        /// <summary>
        /// The log file's weekly clearing (LogHelper): true until the first save of a week, which
        /// stamps FileDateCreation and arms DeleteJustOnce.
        /// </summary>
        public static bool IsSavedForFirstTime { get; set; } = true;

        public static DateTime FileDateCreation { get; set; }

        public static bool DeleteJustOnce { get; set; }
    }
}
