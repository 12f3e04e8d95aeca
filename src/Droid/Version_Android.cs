/*
 * Reports the Android app's version name and numeric version code by asking the package manager
 * about its own package on every call.
 */
using Android.App;
using Android.Content;
using TelviRa.Model.Interface;

namespace TelviRa.Droid
{
    class Version_Android : IAppVersion
    {
        public string GetVersion()
        {
            var context = Application.Context;
            var pm = context.PackageManager;
            // Flag 0 asks for plain package info, which already carries the version name and code.
            var packageInfo = pm.GetPackageInfo(context.PackageName, 0);
            return packageInfo.VersionName;
        }
        public int GetBuild()
        {
            var context = Application.Context;
            var pm = context.PackageManager;
            var packageInfo = pm.GetPackageInfo(context.PackageName, 0);
            return packageInfo.VersionCode;
        }
    }
}
