// Stand-in for the Android system around the app: the activity manager (StartActivity, the back
// stack, finish), the permission dialog, the package's identity and storage folders, and Forms'
// alert/action-sheet/prompt dialogs. The device (a console program) and tests drive and watch it here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Android
{
    /// <summary>A Forms alert, action sheet or prompt waiting for an answer (set its Result through the arguments' SetResult).</summary>
    public sealed class PlatformDialog
    {
        internal PlatformDialog(Page page, AlertArguments alert, ActionSheetArguments sheet, PromptArguments prompt)
        {
            Page = page; Alert = alert; ActionSheet = sheet; Prompt = prompt;
        }

        public Page Page { get; }
        public AlertArguments Alert { get; }
        public ActionSheetArguments ActionSheet { get; }
        public PromptArguments Prompt { get; }

        public string Title => Alert?.Title ?? ActionSheet?.Title ?? Prompt?.Title;
        public bool IsAnswered =>
            (Alert?.Result.Task ?? (System.Threading.Tasks.Task)ActionSheet?.Result.Task ?? Prompt.Result.Task).IsCompleted;

        public override string ToString()
        {
            if (Alert != null) return $"alert '{Alert.Title}': {Alert.Message} [{Alert.Accept}] [{Alert.Cancel}]";
            if (ActionSheet != null) return $"action sheet '{ActionSheet.Title}': {string.Join(" | ", ActionSheet.Buttons)} [{ActionSheet.Destruction}] [{ActionSheet.Cancel}]";
            return $"prompt '{Prompt.Title}': {Prompt.Message} [{Prompt.Accept}] [{Prompt.Cancel}]";
        }
    }

    public static class AndroidHost
    {
        static string s_dataFolder;
        static Context s_applicationContext;
        static readonly List<Activity> s_activities = new List<Activity>();
        static readonly List<PlatformDialog> s_dialogs = new List<PlatformDialog>();
        static readonly HashSet<string> s_granted = new HashSet<string>();

        // ---- identity and storage ----

        /// <summary>
        /// The app's one data folder: settings, local storage and the emulated external storage live
        /// under it. Default: $TELVIRA_DATA, else LocalApplicationData/TelviRa.
        /// </summary>
        public static string DataFolder
        {
            get
            {
                if (s_dataFolder != null) return s_dataFolder;
                string env = System.Environment.GetEnvironmentVariable("TELVIRA_DATA");
                if (!string.IsNullOrEmpty(env)) return env;
                string local = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(local)) local = Path.GetTempPath();
                return Path.Combine(local, "TelviRa");
            }
            set => s_dataFolder = value;
        }

        /// <summary>Android.OS.Environment.ExternalStorageDirectory; default DataFolder/sdcard.</summary>
        public static string ExternalStorageDirectory
        {
            get => s_externalStorage ?? Path.Combine(DataFolder, "sdcard");
            set => s_externalStorage = value;
        }
        static string s_externalStorage;

        /// <summary>
        /// What Context.GetExternalFilesDirs(null) lists; default one entry,
        /// ExternalStorageDirectory/Android/data/PACKAGE/files. Two entries emulate a removable card.
        /// </summary>
        public static string[] ExternalFilesDirs { get; set; }

        internal static IEnumerable<string> GetExternalFilesDirs()
            => ExternalFilesDirs ?? new[] { Path.Combine(ExternalStorageDirectory, "Android", "data", PackageName, "files") };

        public static string PackageName { get; set; } = "com.telvira.app";
        public static string VersionName { get; set; } = "1.0";
        public static int VersionCode { get; set; } = 1;

        /// <summary>Android.App.Application.Context.</summary>
        public static Context ApplicationContext
        {
            get => s_applicationContext ?? (s_applicationContext = new global::Android.App.Application());
            set => s_applicationContext = value;
        }

        // ---- permissions ----

        /// <summary>Whether RequestPermissions grants what it is asked (as a user tapping Allow). Default true.</summary>
        public static bool GrantRequestedPermissions { get; set; } = true;

        /// <summary>Raised with (activity, permissions, requestCode) when the app asks for permissions.</summary>
        public static event Action<Activity, string[], int> PermissionsRequested;

        public static bool IsPermissionGranted(string permission)
        {
            lock (s_granted) return permission != null && s_granted.Contains(permission);
        }

        public static void GrantPermission(string permission) { lock (s_granted) s_granted.Add(permission); }
        public static void RevokePermission(string permission) { lock (s_granted) s_granted.Remove(permission); }

        internal static void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            if (GrantRequestedPermissions)
                foreach (var p in permissions) GrantPermission(p);
            PermissionsRequested?.Invoke(activity, permissions, requestCode);
        }

        // ---- activities ----

        /// <summary>
        /// When set, StartActivity(Intent) hands (caller, intent) here instead of launching; the host then
        /// calls Launch itself (on the main loop). When null, the launch is posted to the main loop (or run
        /// at once while no thread has bound the loop).
        /// </summary>
        public static Action<Context, Intent> StartActivityHandler { get; set; }

        /// <summary>Activities alive, oldest first; the last is in front.</summary>
        public static IReadOnlyList<Activity> Activities { get { lock (s_activities) return s_activities.ToArray(); } }
        public static Activity CurrentActivity { get { lock (s_activities) return s_activities.LastOrDefault(); } }

        public static event Action<Activity> ActivityLaunched;
        public static event Action<Activity> ActivityFinished;
        /// <summary>Raised when the last activity finishes: the app has left the screen.</summary>
        public static event Action AllActivitiesFinished;
        public static event Action<Activity, ScreenOrientation> OrientationRequested;

        /// <summary>The class with [Activity(MainLauncher = true)] in assembly.</summary>
        public static Type FindMainLauncher(Assembly assembly)
        {
            Type[] types;
            try { types = assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
            return types.FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t)
                && (Attribute.GetCustomAttribute(t, typeof(ActivityAttribute), false) as ActivityAttribute)?.MainLauncher == true);
        }

        /// <summary>
        /// Creates the activity and runs OnCreate, OnStart, OnResume; the caller (if any) is paused, and
        /// stopped, or finished when its [Activity] says NoHistory.
        /// </summary>
        public static Activity Launch(Type activityType, Activity caller = null, Bundle savedInstanceState = null)
        {
            // The phone's root is the working folder: the app's relative paths resolve inside the data folder.
            if (caller == null)
                Directory.SetCurrentDirectory(Directory.CreateDirectory(DataFolder).FullName);
            var activity = (Activity)Activator.CreateInstance(activityType, nonPublic: true);
            caller?.PerformPause();
            lock (s_activities) s_activities.Add(activity);
            activity.PerformCreate(savedInstanceState);
            activity.PerformResume();
            if (caller != null && !caller.IsFinishing)
            {
                if (caller.ActivityInfo?.NoHistory == true) caller.Finish();
                else caller.PerformStop();
            }
            ActivityLaunched?.Invoke(activity);
            return activity;
        }

        internal static void StartActivity(Context from, Intent intent)
        {
            var handler = StartActivityHandler;
            if (handler != null) { handler(from, intent); return; }
            // Android starts the new activity later on the main thread, whoever asked; with no loop
            // bound yet (nobody pumps), it is launched at once.
            var loop = MainLoop.Current;
            if (loop.IsBound) loop.Post(() => Launch(intent.ActivityType, from as Activity));
            else Launch(intent.ActivityType, from as Activity);
        }

        internal static void OnActivityFinishing(Activity activity)
        {
            bool wasFront;
            Activity next;
            lock (s_activities)
            {
                wasFront = s_activities.LastOrDefault() == activity;
                s_activities.Remove(activity);
                next = s_activities.LastOrDefault();
            }
            activity.PerformDestroy();
            ActivityFinished?.Invoke(activity);
            if (wasFront && next != null) next.PerformResume();
            if (next == null) AllActivitiesFinished?.Invoke();
        }

        internal static void RaiseOrientationRequested(Activity activity, ScreenOrientation orientation)
            => OrientationRequested?.Invoke(activity, orientation);

        // ---- Forms dialogs (DisplayAlert, DisplayActionSheet, DisplayPromptAsync) ----

        /// <summary>Dialogs shown and not yet answered, oldest first.</summary>
        public static IReadOnlyList<PlatformDialog> PendingDialogs
        {
            get { lock (s_dialogs) { s_dialogs.RemoveAll(d => d.IsAnswered); return s_dialogs.ToArray(); } }
        }

        public static event Action<PlatformDialog> DialogShown;

        /// <summary>Raised for Device.OpenUri.</summary>
        public static event Action<Uri> UriOpened;
        /// <summary>Raised for Application.Quit.</summary>
        public static event Action QuitRequested;

        internal static void OpenUri(Uri uri) => UriOpened?.Invoke(uri);
        internal static void Quit() => QuitRequested?.Invoke();

        static readonly object s_dialogSubscriber = new object();
        static bool s_dialogsHooked;

        internal static void HookDialogs()
        {
            if (s_dialogsHooked) return;
            s_dialogsHooked = true;
            MessagingCenter.Subscribe<Page, AlertArguments>(s_dialogSubscriber, Page.AlertSignalName, (p, a) => ShowDialog(new PlatformDialog(p, a, null, null)));
            MessagingCenter.Subscribe<Page, ActionSheetArguments>(s_dialogSubscriber, Page.ActionSheetSignalName, (p, a) => ShowDialog(new PlatformDialog(p, null, a, null)));
            MessagingCenter.Subscribe<Page, PromptArguments>(s_dialogSubscriber, Page.PromptSignalName, (p, a) => ShowDialog(new PlatformDialog(p, null, null, a)));
        }

        static void ShowDialog(PlatformDialog dialog)
        {
            lock (s_dialogs) s_dialogs.Add(dialog);
            DialogShown?.Invoke(dialog);
        }
    }
}
