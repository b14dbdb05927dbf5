namespace ZenleFen
{
    /// <summary>
    /// Values shared between view models and services.
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// The user id the registration call puts in its URL: the e-mail, or the phone digits when
        /// there is no e-mail. Set by the registration view models just before the call.
        /// </summary>
        public static string apiurlExtendedUserId;

        /// <summary>
        /// Radius in miles of the map around the driver's position on the roadside screens.
        /// </summary>
        public static double EditLocationMapRadius = 0.5;

        /// <summary>
        /// Whether the location permission still has to be asked; the location service clears it
        /// once the permission is granted.
        /// </summary>
        public static bool askLocationPermissions = true;
    }
}
