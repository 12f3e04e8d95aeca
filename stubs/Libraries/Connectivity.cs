// Working replacement for Plugin.Connectivity (Xam.Plugin.Connectivity): CrossConnectivity.IsSupported
// and Current.IsConnected, which checks this machine's network interfaces (loopback counts, since the
// servers the app talks to here run on this machine). ForceConnected lets a test simulate offline.
using System.Linq;
using System.Net.NetworkInformation;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity.Abstractions
{
    public interface IConnectivity
    {
        bool IsConnected { get; }
    }
}

namespace Plugin.Connectivity
{
    public static class CrossConnectivity
    {
        public static bool IsSupported => true;
        public static IConnectivity Current { get; } = new NetworkConnectivity();

        /// <summary>When set, IsConnected returns it instead of checking the interfaces.</summary>
        public static bool? ForceConnected { get; set; }

        sealed class NetworkConnectivity : IConnectivity
        {
            public bool IsConnected
            {
                get
                {
                    if (ForceConnected.HasValue) return ForceConnected.Value;
                    if (NetworkInterface.GetIsNetworkAvailable()) return true;
                    try
                    {
                        return NetworkInterface.GetAllNetworkInterfaces().Any(n =>
                            n.NetworkInterfaceType == NetworkInterfaceType.Loopback || n.OperationalStatus == OperationalStatus.Up);
                    }
                    catch (NetworkInformationException)
                    {
                        return true;
                    }
                }
            }
        }
    }
}
