namespace ZenleFen.Utils.Interfaces
{
    /// <summary>
    /// Serves as an interface for getting version number of current Alrarel App
    /// </summary>
    public interface IAppVersionProvider
    {
        /// <summary>
        /// Returns the android/ios apps' current version number
        /// </summary>
        string AppVersion { get; }

        /// <summary>
        /// whenever APP calls service, the service header should contain mac address of the mobile
        /// will be used for analytics purpose.
        /// </summary>
        string MacAddress { get; }
    }
}
