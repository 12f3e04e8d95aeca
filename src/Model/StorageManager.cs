using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace TelviRa.Model
{
    /// <summary>
    /// File operations of the local match store (GameManager.sm), one per Run_Type.
    /// </summary>
    public class StorageManager
    {
        /// <summary>
        /// Save writes o as XML to path; Copy keeps the file at path. With backup the file is then
        /// copied to the same place under the external backup folder, when there is one.
        /// </summary>
        public void Run(Run_Type type, string path, object o, bool backup)
        {
            if (type == Run_Type.Save && o != null)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (StreamWriter sw = new StreamWriter(path))
                {
                    new XmlSerializer(o.GetType()).Serialize(sw, o);
                }
            }
            string backup_root = Variables.GetExternalPath();
            if (backup && !string.IsNullOrEmpty(backup_root) && File.Exists(path))
            {
                string relative = Path.GetRelativePath(Variables.gm.GetBasePath(""), path);
                string target = Path.Combine(backup_root, relative);
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(path, target, true);
            }
        }

        /// <summary>
        /// Lists the matches saved in the local store (a folder each, holding the match file) and
        /// hands the list to callback, on a worker task when in_background.
        /// </summary>
        public void LoadFileList(Action<ObservableCollection<MatchModelFileInfo>> callback, bool ex_snap = true, bool in_background = true)
        {
            if (in_background)
                Task.Run(() => callback(Local_Files()));
            else
                callback(Local_Files());
        }

        public ObservableCollection<MatchModelFileInfo> Local_Files()
        {
            var list = new ObservableCollection<MatchModelFileInfo>();
            foreach (string dir in Directory.GetDirectories(Variables.gm.GetBasePath("", true)))
            {
                string name = Path.GetFileName(dir);
                string file = Path.Combine(dir, name + ".xml");
                if (!File.Exists(file))
                    continue;
                var info = new MatchModelFileInfo { file = file, path = dir, match_no = name };
                MatchModel m = GameManager.QuickLoad(file);
                if (m == null)
                {
                    info.has_error = true;
                }
                else
                {
                    info.match_no = m.match_no ?? name;
                    info.match_date = m.match_date;
                    info.match_started = m.match_stared;
                    info.match_complete = m.match_completed;
                    info.match_signoff = m.match_signoff_complete;
                    info.match_uploaded = m.match_uploaded;
                }
                list.Add(info);
            }
            return list;
        }
    }
}
