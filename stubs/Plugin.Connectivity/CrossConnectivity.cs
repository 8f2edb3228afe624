// Stand-in for the Plugin.Connectivity plug-in, which no registry serves: the connection is a flag
// that the host (online/offline) and tests set; it starts online.
namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static Connectivity Current { get; } = new Connectivity();
    }

    public class Connectivity
    {
        public bool IsConnected { get; set; } = true;
    }
}
