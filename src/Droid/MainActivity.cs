/*
 * Android activity that hosts the Xamarin.Forms app, controls screen orientation on request from
 * shared pages and chooses where backups are stored. OnCreate first subscribes to the orientation
 * messages, then sets the layout resources and runs the base setup. Next it asks for storage write
 * permission if needed and picks the external folder kept in the static external_backup_path. Only
 * after that are the popup plugin and Forms initialised and App loaded.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Runtime;

using Microsoft.AppCenter;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;

using Xamarin.Forms.Platform.Android;
using Xamarin.Forms;
using TelviRa.Views.Reports;
using TelviRa.Views.Alerts;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup;
using TelviRa.Views;
using static Android.Provider.Settings;
using Android.Support.V4.App;
using Android;
using Android.Support.V4.Content;

namespace TelviRa.Droid
{
    /// <summary>
    /// Screen size and orientation are handled changes, so rotating does not recreate the activity
    /// and the subscriptions made in OnCreate stay in place across turns.
    /// </summary>
    [Activity(Label = "TelviRa", Icon = "@drawable/icon", Theme = "@style/MainTheme", MainLauncher = false, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation, ResizeableActivity = true)]
    public class MainActivity : FormsAppCompatActivity
    {
        /// <summary>
        /// Variants the app can run as; OnCreate always sets standard.
        /// </summary>
        public enum enum_app_version { standard, waloon, lite };

        //where to store player pics
        public static string external_backup_path { get; set; }
        /// <summary>
        /// Static and shared by all instances; OnCreate resets it to standard on each creation.
        /// </summary>
        public static enum_app_version app_version { get; set; }



        public override void OnBackPressed()
        {
            // SendBackPressed runs the base back handling only when no popup is open; otherwise
            // it closes the top popup itself instead of leaving the activity.
            Rg.Plugins.Popup.Popup.SendBackPressed(base.OnBackPressed);
        }

        /// <summary>
        /// Request code sent with the storage permission request; it is never assigned, so its
        /// value is 0.
        /// </summary>
        private static readonly int REQUEST_SD;

        protected override void OnCreate(Bundle bundle)
        {

            // Each subscription is keyed by sender type and message name, with this activity as
            // subscriber. For the left set view, both messages lock the screen to landscape.
            MessagingCenter.Subscribe<SetViewHomeTeamLeft>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            MessagingCenter.Subscribe<SetViewHomeTeamLeft>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            // For Menu and the pages below, allowLandScapePortrait sets Unspecified so the system
            // picks the orientation, and preventPortrait locks landscape.
            MessagingCenter.Subscribe<Menu>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            );

            //This prevents crossover between the smaller pages where you can click 'other player'/'Other options'/'go to other reports' and the main set
            //window that relies on landscape being allowed which can then on rotate cause the main match to stop working
            MessagingCenter.Subscribe<Menu>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            // As with the left view, both messages keep the right set view in landscape.
            MessagingCenter.Subscribe<SetViewHomeTeamRight>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            MessagingCenter.Subscribe<SetViewHomeTeamRight>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            MessagingCenter.Subscribe<DialogMessage>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            );

            MessagingCenter.Subscribe<DialogMessage>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            MessagingCenter.Subscribe<FullTeamSelect>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            );

            MessagingCenter.Subscribe<FullTeamSelect>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            MessagingCenter.Subscribe<PlayerAction>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            );

            MessagingCenter.Subscribe<PlayerAction>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            MessagingCenter.Subscribe<FullResults>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            );

            MessagingCenter.Subscribe<FullResults>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );


            MessagingCenter.Subscribe<SetModelResults>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            );

            MessagingCenter.Subscribe<SetModelResults>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            MessagingCenter.Subscribe<SetModel5thResults>(this, "allowLandScapePortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Unspecified;
            }
            );

            MessagingCenter.Subscribe<SetModel5thResults>(this, "preventPortrait", sender =>
            {
                RequestedOrientation = ScreenOrientation.Landscape;
            }
            );

            // Set before base.OnCreate, which reads these resources when it builds the tab bar and
            // toolbar.
            TabLayoutResource = Resource.Layout.Tabbar;
            ToolbarResource = Resource.Layout.Toolbar;

            base.OnCreate(bundle);

            ContextCompat.CheckSelfPermission(this, "");

            // The permission request is asynchronous, so the rest of OnCreate runs before the user
            // answers.
            if (ContextCompat.CheckSelfPermission(this, Manifest.Permission.WriteExternalStorage) != Permission.Granted)
            {
                //Your code to do permisssion granting
                RequestStoragePermission();
            }

            // Fixed here, whatever value it held before.
            app_version = enum_app_version.standard;


            // From API 19, which has GetExternalFilesDirs, the app-specific external folders are
            // used; with two, the second is taken, as the first is the primary storage.
            if (Build.VERSION.SdkInt > BuildVersionCodes.JellyBeanMr2)
            {
                try
                {
                    // GetExternalFilesDirs returns one folder per storage volume, the primary
                    // first. With zero or more than two entries neither branch runs and the path
                    // keeps its earlier value, or null on first creation.
                    var externalFilesDirs = Android.App.Application.Context.GetExternalFilesDirs(null);
                    if (externalFilesDirs.Length == 1)
                    {
                        external_backup_path = externalFilesDirs[0].AbsolutePath;
                        
                    }
                    else if (externalFilesDirs.Length == 2)
                    {
                        // Two volumes: the second one is used.
                        external_backup_path = externalFilesDirs[1].AbsolutePath;
                    }
                }
                catch (Exception ex)
                {
                    // On failure the error is sent to App Center and the path is set to an empty
                    // string.
                    Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                    external_backup_path = "";
                }
            }
            else
            {

                var pathSD = Android.OS.Environment.ExternalStorageDirectory;
                string path = pathSD.AbsolutePath;

                // The root is accepted only if it exists, sits under a usual mount path and is not
                // emulated. For example, "/storage/sdcard0" is kept, but "/storage/emulated/0"
                // contains "emulate" and gives "".
                if (pathSD.Exists() && (path.Contains("/mnt/") || path.Contains("/storage") || path.Contains("/sdcard")) && !(path.Contains("emulate")))
                {
                    external_backup_path = path;
                }
                else
                {
                    external_backup_path = "";
                }
            }


            // The popup plugin is set up before Forms and before App is loaded, so pages created
            // by App can open popups.
            Rg.Plugins.Popup.Popup.Init(this, bundle);
            Forms.Init(this, bundle);
            LoadApplication(new App());
        }

        /// <summary>
        /// You must request permission so you can save into OUR folder and backup photos etc
        /// 
        /// https://developer.android.com/training/permissions/requesting.html
        /// 
        /// </summary>
        private void RequestStoragePermission()
        {
            // Only write access to external storage is requested, tagged with REQUEST_SD so the
            // answer can be matched to this request.
            ActivityCompat.RequestPermissions(this, new string[] { Manifest.Permission.WriteExternalStorage }, REQUEST_SD);
        }
    }
}
