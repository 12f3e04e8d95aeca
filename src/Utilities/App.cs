/*
 * Gives Tools.NetworkAvailable's answer as an already completed task, so callers can await it.
 */
using System.Threading.Tasks;
using TelviRa.Helper;

namespace TelviRa.Utilities
{
    public static class App
    {
        public static Task<bool> CheckNetworkConnectivity()
        {
            return Task.FromResult(Tools.NetworkAvailable());
        }
    }
}
