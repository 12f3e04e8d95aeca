using Plugin.Settings;
using System;
using System.Runtime.CompilerServices;
using TelviRa.Helper;
using TelviRa.Droid;
using TelviRa.Model;
using TelviRa.Model.Enums;

namespace TelviRa
{
    /// <summary>
    /// App-wide static settings and state. Every field is mutable and shared by the whole process.
    /// </summary>
    class Variables
    {
        public static string api_url
        {
            get
            {
                // Only Volley_Vlaanderen uses the first host. Every other value, including the
                // default None, falls through to the second host.
                if (MAIN_APP_VERSION == enums.enum_app_version.Volley_Vlaanderen) { return CrossSettings.Current.GetValueOrDefault("api_url", "https://www.app-host-a.example/admin/"); }
                return CrossSettings.Current.GetValueOrDefault("api_url", "http://www.app-host-b.example/admin/");
            }
        }

        public static string api_v2_url
        {
            get
            {
                // Same host choice as api_url, applied to the v2 web API.
                if (MAIN_APP_VERSION == enums.enum_app_version.Volley_Vlaanderen) { return CrossSettings.Current.GetValueOrDefault("api_v2_url", "https://app-host-a.example/telvira_web_api/api/"); }
                return CrossSettings.Current.GetValueOrDefault("api_v2_url", "https://www.app-host-b.example/telvira_web_api/api/");
            }
        }

        public static GameManager gm = new GameManager();
        public static ActionLogger log = new ActionLogger();

        /// <summary>
        /// Data-format version and classic flag of the loaded match (GameManager.SetAppVersionMode).
        /// </summary>
        public static string versionOfApp = "v1";
        public static bool classicMode = true;

        public static void Log(string message)
        {
            log.Log_Action(message);
        }
        public static bool signed_in = false;
        public static string email = "";
        public static string password = "";
        public static int user_id = -1;

        /// <summary>
        /// Checks if the app is live (Access to live data) or still test mode (only 1 team has any teams
        /// </summary>
        public static string Live_Test = "Live"; //Live | Test - Too see demo screen

        /// <summary>
        /// Can the team win if the team - That won the first set - can still win with a set less then 25, 25, 15 instead of 2-1
        /// </summary>
        public static bool can_win_on_2nd_set = false;
        public static bool Compulsorary_TO = false;
        public static string zip_password = "test";

        public static bool CHECK_FOR_BETA = false;
        public static bool use_new_download_interface = true;

        public static int NUMBER_OF_PLAYERS = 6;

        public static int MAX_POINTS = 25;
        public static int MAX_POINTS_5_SET = 15; //To win a 5th set, need to have this amount of points +2 diff
        public static int MAX_POINTS_GOLDEN_SET = 25;
        public static int SWAP_POINTS_5_SET = 8; //The points to swap ends
        public static int SWAP_POINTS_GOLDEN_5_SET = 13; //The points in the golden set to swap ends
        public static int MIN_POINT_DIFF = 2; //The score difference between the highest and lowest points
        public static int MIN_POINT_DIFF_GOLDEN = 2; //The score difference between the highest and lowest points in golden set

        public static int MIN_PLAYERS = 6;
        public static int MIN_LITE_PLAYERS = 5;
        public static int MAX_PLAYERS = 13;
        public static int MAX_CAPTAIN = 1;
        public static int MAX_LIBEROS = 2;

        public static string ENC_IMG_EXTENSION = "dta";
        public static int MIN_COACH = 0;
        public static int MAX_COACH = 1;

        public static string ENC = "ENC_KEY_PLACEHOLDER"; //For export edit CSV files

        /// <summary>
        /// Setting if the app AUTOMATICALLY uploads matches to score page
        /// </summary>
        public static bool LIVE_SCORE_ACTIVE = true;

        public static string LIVE_SCORE_URL = "http://192.168.10.10:3000";
        public static string LIVE_SCORE_USER = "";
        public static string LIVE_SCORE_PASSWORD = "";

        public static string BackupPath
        {
            // Persisted through Plugin.Settings under the "BackupPath" key. The default is
            // returned until a value has been stored.
            get { return CrossSettings.Current.GetValueOrDefault("BackupPath", "storage/extSdCard"); }
            set { CrossSettings.Current.AddOrUpdateValue("BackupPath", value); }
        }

        public static bool DEBUG_AUTO_ADD_PEOPLE = false;

        public static bool USE_FIRST_LIBERY_SWAP = true;
        public static string Push_Title = "";
        public static string Push_Message = "";
        /// <summary>
        /// Milliseconds that must pass between accepted button presses. Read by
        /// NewPopupDialog.Button_Press_Delay.
        /// </summary>
        public static int BUTTON_WAIT = 900;

        /// <summary>
        /// Starts as None, so both API URLs resolve to the second host until this is set.
        /// </summary>
        public static Model.Enums.enums.enum_app_version MAIN_APP_VERSION = Model.Enums.enums.enum_app_version.None;
        public static bool DEBUG_POINT_DEDUCT = false;

        public static bool liberos_active = false;


        /// <summary>
        /// Returns MainActivity.external_backup_path as it currently stands.
        /// </summary>
        public static string GetExternalPath()
        {
            return MainActivity.external_backup_path;
        }

        public static string GetInternalSDPath()
        {
            // Path of Android's primary shared external storage.
            return global::Android.OS.Environment.ExternalStorageDirectory.Path.ToString();
        }



        /// <summary>
        /// Returns a folder identifier, not a path. Callers must resolve it, for example with
        /// Environment.GetFolderPath.
        /// </summary>
        public static Environment.SpecialFolder Get_Data_Path()
        {
            return Environment.SpecialFolder.Personal;
        }

        /// <summary>
        /// Path of the app's local storage folder as reported by PCLStorage.
        /// </summary>
        public static string Get_SpecialFolder()
        {
            var folder = PCLStorage.FileSystem.Current.LocalStorage;

            return folder.Path;
        }
    }
}
