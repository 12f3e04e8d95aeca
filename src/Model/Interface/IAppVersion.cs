/*
 * Contract for reporting an app's version string and integer build number.
 */
namespace TelviRa.Model.Interface
{
    public interface IAppVersion
    {
        string GetVersion();
        int GetBuild();
    }
}
