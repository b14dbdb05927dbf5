namespace ZenleFen.Interfaces
{
    /// <summary>
    /// Values come from the platform and are returned as strings.
    /// </summary>
    public interface IPlatformInfo
    {
        /// <summary>
        /// Get device model
        /// </summary>
        /// <returns>Model</returns>
        string Model();

        /// <summary>
        /// Get Device Version
        /// </summary>
        /// <returns>Version</returns>
        string Version();

        /// <summary>
        /// Get device ID
        /// </summary>
        /// <returns>Device ID</returns>
        string DeviceID();
    }
}
