using Plugin.Connectivity;

namespace Jalvifen.Utils
{
    /// <summary>
    /// Whether the device has a network connection, as Plugin.Connectivity reports it.
    /// </summary>
    public static class Connections
    {
        public static bool InternetAvailable => CrossConnectivity.Current.IsConnected;
    }
}
