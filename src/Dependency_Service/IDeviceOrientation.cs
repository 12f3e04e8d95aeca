/*
 * Declares a contract to read and set device orientation; Undefined is the enum's zero default.
 */
namespace TelviRa.Dependency_Service
{
    public enum DeviceOrientations
    {
        Undefined,
        Landscape,
        Portrait
    }
    internal interface IDeviceOrientation
    {
        DeviceOrientations GetOrientation();
        void SetOrientation(DeviceOrientations o);
    }
}
