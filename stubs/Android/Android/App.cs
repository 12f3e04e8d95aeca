// Stand-in for Mono.Android's Android.App (Activity, ActivityAttribute, Application.Context) and
// Android.Content (Context, Intent): plain classes that keep state; the lifecycle is driven by
// AndroidHost (the device) through the public Perform* entries.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms.Platform.Android;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
        public bool ResizeableActivity { get; set; }
    }

    /// <summary>The application object; <see cref="Context"/> is the application context.</summary>
    public class Application : Android.Content.Context
    {
        public static Android.Content.Context Context => AndroidHost.ApplicationContext;
    }

    public class Activity : Android.Content.Context
    {
        ScreenOrientation _requestedOrientation = ScreenOrientation.Unspecified;

        public bool IsFinishing { get; private set; }
        public bool IsDestroyed { get; private set; }
        /// <summary>Lifecycle state as the host last drove it: Created, Started, Resumed, Paused, Stopped, Destroyed.</summary>
        public string LifecycleState { get; private set; } = "New";
        public Bundle SavedInstanceState { get; private set; }

        public ScreenOrientation RequestedOrientation
        {
            get => _requestedOrientation;
            set
            {
                _requestedOrientation = value;
                AndroidHost.RaiseOrientationRequested(this, value);
            }
        }

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }

        /// <summary>Android's default: the activity finishes.</summary>
        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual void Finish()
        {
            if (IsFinishing)
                return;
            IsFinishing = true;
            AndroidHost.OnActivityFinishing(this);
        }

        // Host entries: Android itself calls the protected lifecycle methods; the device calls these.
        public void PerformCreate(Bundle savedInstanceState = null)
        {
            SavedInstanceState = savedInstanceState;
            OnCreate(savedInstanceState);
            LifecycleState = "Created";
        }

        public void PerformStart()
        {
            OnStart();
            LifecycleState = "Started";
        }

        /// <summary>Calls OnStart first when the activity is not started, as Android does.</summary>
        public void PerformResume()
        {
            if (LifecycleState == "Created" || LifecycleState == "Stopped" || LifecycleState == "New")
                PerformStart();
            OnResume();
            LifecycleState = "Resumed";
        }

        public void PerformPause()
        {
            if (LifecycleState != "Resumed")
                return;
            OnPause();
            LifecycleState = "Paused";
        }

        public void PerformStop()
        {
            PerformPause();
            if (LifecycleState != "Paused" && LifecycleState != "Started")
                return;
            OnStop();
            LifecycleState = "Stopped";
        }

        public void PerformDestroy()
        {
            if (IsDestroyed)
                return;
            PerformStop();
            OnDestroy();
            IsDestroyed = true;
            LifecycleState = "Destroyed";
        }

        /// <summary>The [Activity] attribute on this activity's class, or null.</summary>
        public ActivityAttribute ActivityInfo =>
            (ActivityAttribute)Attribute.GetCustomAttribute(GetType(), typeof(ActivityAttribute), false);
    }
}

namespace Android.Content
{
    public abstract class Context
    {
        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.System;
        public virtual string PackageName => AndroidHost.PackageName;
        public virtual PackageManager PackageManager => new PackageManager();

        /// <summary>App-specific folders on the external storages: AndroidHost.ExternalFilesDirs, created on demand.</summary>
        public virtual Java.IO.File[] GetExternalFilesDirs(string type)
        {
            var result = new List<Java.IO.File>();
            foreach (var dir in AndroidHost.GetExternalFilesDirs())
            {
                string path = type == null ? dir : Path.Combine(dir, type);
                Directory.CreateDirectory(path);
                result.Add(new Java.IO.File(path));
            }
            return result.ToArray();
        }

        public virtual void StartActivity(Intent intent)
        {
            AndroidHost.StartActivity(this, intent);
        }
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type)
        {
            PackageContext = packageContext;
            ActivityType = type;
        }

        public Context PackageContext { get; }
        /// <summary>The activity class the intent names.</summary>
        public Type ActivityType { get; }
    }
}
