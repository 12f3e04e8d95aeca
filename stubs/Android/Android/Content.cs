// Stand-in for Mono.Android's Android.Content.PM (ConfigChanges, ScreenOrientation, Permission,
// PackageManager/PackageInfo) and Android.Content.Res.Resources (display metrics and resource ids,
// which are looked up by name in the app's generated Resource class).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Util;
using Xamarin.Forms.Platform.Android;

namespace Android.Content.PM
{
    [Flags]
    public enum ConfigChanges
    {
        Mcc = 1, Mnc = 2, Locale = 4, Touchscreen = 8, Keyboard = 16, KeyboardHidden = 32, Navigation = 64,
        Orientation = 128, ScreenLayout = 256, UiMode = 512, ScreenSize = 1024, SmallestScreenSize = 2048,
        Density = 4096, LayoutDirection = 8192,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5,
        SensorLandscape = 6, SensorPortrait = 7, ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10,
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0,
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0,
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
        public int VersionCode { get; set; }
    }

    public class PackageManager
    {
        /// <summary>Values come from AndroidHost.VersionName / VersionCode.</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            return new PackageInfo { PackageName = packageName, VersionName = AndroidHost.VersionName, VersionCode = AndroidHost.VersionCode };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>The one Resources object every context shares here.</summary>
        public static Resources System { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        /// <summary>
        /// Resolves through the app's generated class: a type named "Resource" with a nested class named
        /// after defType ("drawable" → Resource.Drawable), field by name. Returns 0 when not found.
        /// </summary>
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            var field = FindResourceClass(defType)?.GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
                return 0;
            return Convert.ToInt32(field.GetValue(null));
        }

        /// <summary>The field name that holds id in any Resource.* class, or null.</summary>
        public string GetResourceEntryName(int id)
        {
            foreach (var nested in ResourceClasses())
                foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                    if (f.FieldType == typeof(int) && (int)f.GetValue(null) == id)
                        return f.Name;
            return null;
        }

        static Type FindResourceClass(string defType)
        {
            return ResourceClasses().FirstOrDefault(t => string.Equals(t.Name, defType, StringComparison.OrdinalIgnoreCase));
        }

        static IEnumerable<Type> ResourceClasses()
        {
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic || asm == typeof(Resources).Assembly)
                    continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var t in types)
                    if (t.Name == "Resource" && !t.IsNested)
                        foreach (var nested in t.GetNestedTypes(BindingFlags.Public))
                            yield return nested;
            }
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }
}
