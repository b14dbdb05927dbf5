namespace ZenleFen.Interfaces
{
    /// <summary>
    /// Reports connectivity only, not whether a particular server can be reached.
    /// </summary>
    public interface INetworkInterface
    {
        /// <summary>
        /// Check if internet is available
        /// </summary>
        bool isNetworkAvailable();
    }
}
