// Stand-in for the Xam.Plugin.Connectivity library: the device is connected; a test may take it
// offline (IsConnected = false).
namespace Plugin.Connectivity
{
    public class CrossConnectivity
    {
        public static CrossConnectivity Current { get; } = new CrossConnectivity();

        public bool IsConnected { get; set; } = true;
    }
}
