using System;
using System.Xml.Serialization;

using System.IO;
using System.Threading.Tasks;

using TelviRa.Helper;
using TelviRa.Model;
using TelviRa.Model.Api.v2;
using TelviRa.Model.Api.v2.Model.Match;
using TelviRa.Model.Enums;

namespace TelviRa.Model
{
    /// <summary>
    /// Captures and reapplies the mode, team, event, possession, serve, golden-set, status, format,
    /// file path and front-end flag of the shared GameManager in Variables.gm, not of any instance
    /// passed in.
    /// </summary>
    public class Originator
    {
        //Memento
        public class GameManagerMemento
        {
            public enums.mode EGameMode { get; set; }
            public enums.Home_Away ECurrentTeam { get; set; }
            public enums.event_code ECurrentEvent { get; set; }
            public int iBallPossession { get; set; }
            public int iFirstServe { get; set; }
            public int GoldenSet { get; set; }
            public int MatchStatus { get; set; }
            public enums.match_format EMatchFormat { get; set; }
            public string matchLocalFilePath { get; set; }
            public bool appInFrontEndMode { get; set; }
        }

        /// <summary>
        /// Copies the current scalar state of Variables.gm; current_match is not included, so
        /// restoring never brings back match data.
        /// </summary>
        private GameManagerMemento SaveMemento()
        {
            return new GameManagerMemento
            {
                EGameMode = Variables.gm.eGameMode,
                ECurrentTeam = Variables.gm.eCurrentTeam,
                ECurrentEvent = Variables.gm.eCurrentEvent,
                iBallPossession = Variables.gm.iBallPossession,
                iFirstServe = Variables.gm.iFirstServe,
                GoldenSet = Variables.gm.GoldenSet,
                MatchStatus = Variables.gm.MatchStatus,
                EMatchFormat = Variables.gm.EMatchFormat,
                matchLocalFilePath = Variables.gm.matchLocalFilePath,
                appInFrontEndMode = Variables.gm.appInFrontEndMode
            };
        }

        /// <summary>
        /// Writes every memento field back onto Variables.gm and hands the same memento back to the
        /// caller.
        /// </summary>
        public GameManagerMemento RestoreMemento(GameManagerMemento objectMemento)
        {
            GameManager g = Variables.gm;

            g.eGameMode = objectMemento.EGameMode;
            g.eCurrentTeam = objectMemento.ECurrentTeam;
            g.eCurrentEvent = objectMemento.ECurrentEvent;
            g.iBallPossession  = objectMemento.iBallPossession;
            g.iFirstServe = objectMemento.iFirstServe;
            g.GoldenSet = objectMemento.GoldenSet;
            g.MatchStatus = objectMemento.MatchStatus;
            g.EMatchFormat = objectMemento.EMatchFormat;
            g.matchLocalFilePath = objectMemento.matchLocalFilePath;
            g.appInFrontEndMode = objectMemento.appInFrontEndMode;

            return objectMemento;
        }

        /// <summary>
        /// Takes the same snapshot as SaveMemento, then sets MatchStatus to -1 on the live
        /// GameManager; the returned memento still holds the status from before.
        /// </summary>
        public GameManagerMemento fromDisk()
        {
            GameManager g = Variables.gm;

            GameManagerMemento m = new GameManagerMemento();
            m.EGameMode = g.eGameMode;
            m.ECurrentTeam = g.eCurrentTeam;
            m.ECurrentEvent = g.eCurrentEvent;
            m.iBallPossession = g.iBallPossession;
            m.iFirstServe = g.iFirstServe;
            m.GoldenSet = g.GoldenSet;
            m.MatchStatus = g.MatchStatus;
            m.EMatchFormat = g.EMatchFormat;
            m.matchLocalFilePath = g.matchLocalFilePath;
            m.appInFrontEndMode = g.appInFrontEndMode;

            // Runs after the copy, so the snapshot keeps the old status while the live object
            // reads -1.
            g.MatchStatus = -1;

            return m;
        }

    }

    [Serializable]
    public partial class GameManager
    {

        public MatchModel current_match;
        public string matchLocalFilePath;

        public GameManager() //Constructor
        {
            current_match = new MatchModel();
        }


        /// <summary>
        /// Replaces current_match with a fresh model, so nothing from the previous match (sets,
        /// points, banner) carries over into the custom match.
        /// </summary>
        public void Build_Customn_Match(
                string match_number,
                string series,
                DateTime match_date,
                string sports_hall,
                string event_code,
                string home_team,
                int home_allowed_players,
                int home_allowed_officials,
                string away_team,
                int away_allowed_players,
                int away_allowed_officials,
                int officials,
                enums.match_format match_format
            )
        {
            current_match = new MatchModel();

            // Runs on a brand-new model, before any header field is assigned.
            current_match.clear_All_Sets();

            current_match.match_no = match_number;
            current_match.series = series;
            current_match.match_date = match_date;
            current_match.sports_hall = sports_hall;
            current_match.event_code = event_code;
            current_match.home_team = new TeamModel { name = home_team, side = enums.Home_Away.Home };
            current_match.match_information.home_team = home_team;
            current_match.home_allowed_players = home_allowed_players;
            current_match.home_allowed_officials = home_allowed_officials;
            current_match.away_team = new TeamModel { name = away_team, side = enums.Home_Away.Away };
            current_match.match_information.away_team = away_team;
            current_match.away_allowed_players = away_allowed_players;
            current_match.away_allowed_officials = away_allowed_officials;
            current_match.allowed_officials = officials;
            current_match.match_format = match_format;            
        }

        /// <summary>
        /// Mutates the passed match (API version, classic flag, Uploaded = false) before
        /// serialising it, so these defaults are part of big_object and stay on the caller's model.
        /// </summary>
        public MatchLite SaveMatchLite(MatchModel match)
        {
            //set up some defaults for uploading classic matches
            match.apiversion = AppModeManager.ApiVersion();
            match.Is_Classic_App = AppModeManager.IsClassicMode();
            match.Uploaded = false;

            var result = new MatchLite();
            // Match number doubles as both the object id and the display name.
            result.object_id = match.match_no;
            result.match_name = match.match_no;
            result.big_object = Newtonsoft.Json.Linq.JObject.Parse(ExtendedSerialiser.Serialise(match));
            result.match_date = match.match_date;
            // TimeOfDay prints as hh:mm:ss, e.g. 14:30 on the match date gives "14:30:00".
            result.match_time = String.Format("{0}", match.match_date.TimeOfDay);
            // Formatting with {0} turns a null team name into an empty string instead of null.
            result.home_team = String.Format("{0}",match.home_team?.name);
            result.away_team = String.Format("{0}",match.away_team?.name);
            result.series = String.Format("{0}",match.series);
            return result;
        }

        /// <summary>
        /// Overwrites MatchLog.xml in the local match directory on every call, serialising only
        /// current_match.
        /// </summary>
        public void WriteTeamsToLog() {
            XmlSerializer xmlSer = new XmlSerializer(typeof(MatchModel));
            using (StreamWriter sw = new StreamWriter(File_Helper.LocalMatchStorageDirectoryPath() + "/" + "MatchLog.xml"))
            {
                xmlSer.Serialize(sw, this.current_match);
            }
        }



        public class MatchInfo {
            public bool found = false;
        }

        /// <summary>
        /// Returns found = true only when the requested number differs from the loaded match and
        /// Read_Match_Data succeeds; asking for the match already loaded gives found = false.
        /// </summary>
        public static async Task<MatchInfo> FindMatchInfo(string matchno)
        {
            var t = new Task<MatchInfo>(() => {
                if (Variables.gm.current_match.match_no != matchno)
                {
                    if (Read_Match_Data(matchno))
                    {
                        return new MatchInfo{found = true};
                    }
                }
                return new MatchInfo{found = false};
            });
            t.Start();
            return await t;
        }

        /// <summary>
        /// Returns Variables.gm.current_match itself, not a copy, so the result is the shared live
        /// match; null when reading fails.
        /// </summary>
        public static async Task<MatchModel> Get_Local_Match(string matchno) {
            var t = new Task<MatchModel>(() => {
                if(Read_Match_Data(matchno)) {
                    return Variables.gm.current_match;
                }
                return null;
            });
            t.Start();
            return await t;
        }

        public async Task<bool> load_match_async(string matchno) {
            return true;
        }

        /// <summary>
        /// Runs the blocking API call on a worker task so the UI thread stays free; the caller
        /// assigns the result, which may be null.
        /// </summary>
        public static async Task<MatchModel> Get_Remote_Match(club_matches club_matches)
        {
            var t = new Task<MatchModel>(() =>
            {
                return Api_Operations.Get_Match(club_matches);
            });
            t.Start();
            return await t;
        }

        /// <summary>
        /// Downloads only when the banner uuid is set and is not the literal text "null"; otherwise
        /// reports success.
        /// </summary>
        public static async Task<bool> Check_Banner_Is_Set(MatchModel match) {
            var t = new Task<bool>(() =>
            {
                if (match.banner_file_name != null
                    && match.banner_file_name.uuid != null
                    && match.banner_file_name.uuid != "null")
                {
                    return Api_Operations.DownloadBanner(match);
                }
                
                return true; //need to return true, there will be no banner set when custom matches are uploaded from the phone
            });
            t.Start();
            return await t;
        }


        /// <summary>
        /// The passed match is used only for the log line; everything uploaded comes from
        /// Variables.gm.current_match.
        /// </summary>
        public static async Task<MatchLite> Upload_Match_To_Cloud(MatchModel dummy)
        {
            Variables.Log("Uploading : " + dummy.match_no);

            // Custom matches skip the format instance rebuild.
            if (Variables.gm.matchLocalFilePath != StaticConfig.Customn_Match)
            {
                final_operation_match();
            }



            Api_Operations.Interface_Fields ui = Api_Operations.Get_Interface_Fields();

            // Name and object id are forced to the match number so the cloud record matches what
            // SaveMatchLite stores locally.
            Variables.gm.current_match.match_name = Variables.gm.current_match.match_no;
            Variables.gm.current_match.object_id = Variables.gm.current_match.match_no;

            Variables.gm.current_match.uploadedby = ui.uploadedby;
            Variables.gm.current_match.app_build_version = ui.app_build_version;
            Variables.gm.current_match.cloud_build_version = ui.cloud_build_version;

            //set up some defaults for uploading classic matches
            Variables.gm.current_match.apiversion = AppModeManager.ApiVersion();
            Variables.gm.current_match.Is_Classic_App = AppModeManager.IsClassicMode();
            // Unlike SaveMatchLite, this marks the match as uploaded before the upload call runs,
            // so a failed upload still leaves Uploaded = true.
            Variables.gm.current_match.Uploaded = true;

            var t = new Task<MatchLite>(() =>
            {
                return Api_Operations.Upload_Match(Variables.gm.current_match);
            });

            t.Start();
            return await t;
        }

        /// <summary>
        /// Defaults to "v1" and classic mode; a loaded match overrides either only where its stored
        /// value is non-null.
        /// </summary>
        public static void SetAppVersionMode() {
            var appversion = "v1";
            Variables.classicMode = true;
            if (Variables.gm.current_match!=null) {
                appversion = Variables.gm.current_match.apiversion==null ? "v1" : Variables.gm.current_match.apiversion;
                Variables.classicMode = Variables.gm.current_match.Is_Classic_App==null ? true : (bool)Variables.gm.current_match.Is_Classic_App;
            }
            Variables.versionOfApp = AppModeManager.DetermineAPIVersion(appversion);
        }


        /// <summary>
        /// Pre-increments, so the returned value is the new total, e.g. 2 becomes 3 and 3 is
        /// returned; any value other than Home counts for Away.
        /// </summary>
        public int nextMatch_point(enums.Home_Away value)
        {
            int ret;
            if (value ==  enums.Home_Away.Home)
            {
                ret = ++Variables.gm.current_match.home_match_point;
            }
            else
            {
                ret = ++Variables.gm.current_match.away_match_point;
            }
            return ret;
        }

        /// <summary>
        /// Any value other than Home reads the away flag.
        /// </summary>
        public bool team_blocked_lib(enums.Home_Away value)
        {
            bool blocked;
            

            if (value ==  enums.Home_Away.Home)
            {
                blocked=this.current_match.home_blocked_lib;
            }
            else
            {
                blocked=this.current_match.away_blocked_lib;
            }

            return blocked;
        }


        /// <summary>
        /// Picks the match-rules object from the format; a format not listed leaves instance_match
        /// unchanged.
        /// </summary>
        public static void final_operation_match()
        {
            switch (Variables.gm.current_match.match_format) {
                case enums.match_format.normal:
                    Variables.gm.current_match.instance_match= new TelviRa.Model.Match.Normal();
                    break;
                case enums.match_format.reserves:
                    Variables.gm.current_match.instance_match= new TelviRa.Model.Match.Reserves();
                    break;
                case enums.match_format.mini:
                    Variables.gm.current_match.instance_match= new TelviRa.Model.Match.MiniCompetition();
                    break;
                case enums.match_format.golden:
                    Variables.gm.current_match.instance_match= new TelviRa.Model.Match.GoldenMatch();
                    break;
            }
        }

        /// <summary>
        /// Runs the file operations (save, copy, file list, sign, zip) of the local match store.
        /// </summary>
        public StorageManager sm = new StorageManager();

        /// <summary>
        /// The folder of a match under the local match store, or the store itself for "". With create
        /// the folder is made when it is missing.
        /// </summary>
        public string GetBasePath(string match_no, bool create = false)
        {
            string path = Path.Combine(File_Helper.LocalMatchStorageDirectoryPath(), match_no ?? "");
            if (create)
                Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>
        /// The match file of a match (its folder holds it under the match number), or with log the
        /// folder's debug log.
        /// </summary>
        public string SavePath(string match_no, bool create = false, bool log = false)
        {
            return Path.Combine(GetBasePath(match_no, create), log ? "debug.log" : match_no + ".xml");
        }

        /// <summary>
        /// Reads a match file; null when it is missing or not a match.
        /// </summary>
        public static MatchModel QuickLoad(string path)
        {
            try
            {
                XmlSerializer xmlSer = new XmlSerializer(typeof(MatchModel));
                using (StreamReader sr = new StreamReader(path))
                {
                    var match = (MatchModel)xmlSer.Deserialize(sr);
                    match.base_path = Path.GetDirectoryName(path);
                    return match;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Makes the saved match of that number the current match; false when it cannot be read.
        /// </summary>
        public static bool Read_Match_Data(string matchno)
        {
            var match = Variables.gm.Return_Match_Object(matchno);
            if (match == null)
                return false;
            Variables.gm.current_match = match;
            Variables.gm.matchLocalFilePath = match.base_path;
            return true;
        }

        /// <summary>
        /// The saved match of that number (its folder uses the file form of the number), or null.
        /// </summary>
        public MatchModel Return_Match_Object(string match_no)
        {
            string file_no = match_no.Replace("/", "-");
            return QuickLoad(SavePath(file_no));
        }

        /// <summary>
        /// Saves o to path through the storage manager, or with no object copies the file at path;
        /// with backup the file also goes to the backup folder.
        /// </summary>
        public void Save_Using_Manager(string path, object o, bool backup)
        {
            sm.Run(o == null ? Run_Type.Copy : Run_Type.Save, path, o, backup);
        }

        /// <summary>
        /// Deletes the folder of a local match, except while the match is started and complete but
        /// not uploaded.
        /// </summary>
        public void Delete_Local(string match_no)
        {
            MatchModel match = Return_Match_Object(match_no);
            if (match != null && match.match_completed && match.match_stared && !match.match_uploaded)
                return;
            string path = GetBasePath(match_no.Replace("/", "-"));
            if (Directory.Exists(path))
                Directory.Delete(path, true);
        }

        /// <summary>
        /// The logged-on user's uploads on the server; empty when they cannot be read.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<TelviRa.Model.Api.APIDownloadItemModel> Get_Remote_Match_List()
        {
            return Task.Run(() => new TelviRa.Model.Api.APIDataReader().Get_Downloads()).Result;
        }

        /// <summary>
        /// The backup_&lt;match no&gt;.zip files in the backup folder (Variables.BackupPath) and its
        /// subfolders.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<MatchModelFileInfo> Get_Local_Match_List_SDCard()
        {
            var list = new System.Collections.ObjectModel.ObservableCollection<MatchModelFileInfo>();
            if (!SDCardExists())
                return list;
            foreach (string file in Directory.GetFiles(Variables.BackupPath, "backup_*.zip", SearchOption.AllDirectories))
            {
                string name = Path.GetFileName(file);
                list.Add(new MatchModelFileInfo { file = name, path = file, match_no = Path.GetFileNameWithoutExtension(name).Replace("backup_", "") });
            }
            return list;
        }

        /// <summary>
        /// True when the backup folder (the SD card) is there.
        /// </summary>
        public bool SDCardExists()
        {
            return Directory.Exists(Variables.BackupPath);
        }

        /// <summary>
        /// Unpacks a zip into destDir on a worker task; an empty password opens an unlocked zip.
        /// </summary>
        public Task UnzipFileAsync(string zipFile, string destDir, string password)
        {
            return Task.Run(() => new ICSharpCode.SharpZipLib.Zip.FastZip { Password = string.IsNullOrEmpty(password) ? null : password }.ExtractZip(zipFile, destDir, null));
        }

        /// <summary>
        /// Zips the match folder and sends it with the given user, through the v2 API or, with the
        /// new interface off, the v1 admin API; a "match" upload is marked uploaded only once the
        /// server accepts it. Errors of the call reach the caller.
        /// </summary>
        public static async Task<bool> UploadFile(string match_no, string file_type, string email, string password, string live_test)
        {
            string file_no = match_no.Replace("/", "-");
            string zippath = Path.Combine(Variables.gm.GetBasePath("", true), "upload_" + file_no + ".zip");
            Zip(zippath, Variables.gm.GetBasePath(file_no), false, false);

            bool uploaded;
            if (Variables.use_new_download_interface)
            {
                var result = await new APIMatchData(Variables.api_v2_url, email, password).UploadMatch(zippath, file_type, match_no, live_test);
                uploaded = result != null && result.result == "Success";
            }
            else
            {
                var result = await new VolleyDataSoapCall().UploadFile("context=upload", zippath, file_type, match_no, email, password);
                uploaded = result == "OK";
            }

            if (uploaded && file_type == "match")
            {
                MatchModel match = Variables.gm.Return_Match_Object(match_no);
                match.match_uploaded = true;
                match.Save("", true);
            }
            return uploaded;
        }

        /// <summary>
        /// Zips the files of a folder (with recurse its subfolders too); with use_password the zip is
        /// locked with Variables.zip_password, as the backup zips are.
        /// </summary>
        public static void Zip(string zipPath, string directoryPath, bool recurse, bool use_password)
        {
            new ICSharpCode.SharpZipLib.Zip.FastZip { Password = use_password ? Variables.zip_password : null }.CreateZip(zipPath, directoryPath, recurse, null);
        }

        /// <summary>
        /// Signs the match file at path with an enveloped XML signature (RSA-SHA256, the public key in
        /// its KeyInfo; one made before is replaced), made with this device's key (sign_key.xml in the
        /// local match store, made on first use); with backup the signed file goes to the backup
        /// folder. Then the match list is reloaded and handed to callback, when there is one.
        /// </summary>
        public void Sign(string path, bool backup, Action<System.Collections.ObjectModel.ObservableCollection<MatchModelFileInfo>> callback, bool in_background)
        {
            string key_file = Path.Combine(GetBasePath("", true), "sign_key.xml");
            using (var rsa = System.Security.Cryptography.RSA.Create(2048))
            {
                if (File.Exists(key_file))
                    rsa.FromXmlString(File.ReadAllText(key_file));
                else
                    File.WriteAllText(key_file, rsa.ToXmlString(true));

                var doc = new System.Xml.XmlDocument { PreserveWhitespace = true };
                doc.Load(path);
                var old = doc.GetElementsByTagName("Signature", System.Security.Cryptography.Xml.SignedXml.XmlDsigNamespaceUrl);
                while (old.Count > 0)
                    old[0].ParentNode.RemoveChild(old[0]);
                var signed = new System.Security.Cryptography.Xml.SignedXml(doc) { SigningKey = rsa };
                var reference = new System.Security.Cryptography.Xml.Reference("");
                reference.AddTransform(new System.Security.Cryptography.Xml.XmlDsigEnvelopedSignatureTransform());
                signed.AddReference(reference);
                signed.KeyInfo.AddClause(new System.Security.Cryptography.Xml.RSAKeyValue(rsa));
                signed.ComputeSignature();
                doc.DocumentElement.AppendChild(doc.ImportNode(signed.GetXml(), true));
                doc.Save(path);
            }
            Save_Using_Manager(path, null, backup);
            if (callback != null)
                sm.LoadFileList(callback, true, in_background);
        }

        public enums.mode eGameMode { get; set; }
        public enums.Home_Away eCurrentTeam { get; set; }
        public enums.event_code eCurrentEvent { get; set; }
        public int iBallPossession { get; set; }
        public int iFirstServe { get; set; }
        public int GoldenSet { get; set; }
        public int MatchStatus { get; set; }
        public enums.match_format EMatchFormat { get; set; }        
        public bool appInFrontEndMode { get; set; }
    }
}
