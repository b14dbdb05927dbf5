using Plugin.Connectivity;

namespace ZenleFen.Utils
{
    /// <summary>
    /// Reports whether the device currently has a network connection.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Connectivity
    {
        public static bool IsConnected => CrossConnectivity.Current.IsConnected;
    }
}
