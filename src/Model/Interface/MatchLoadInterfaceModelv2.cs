using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using TelviRa.Exceptions;
using TelviRa.Helper;
using TelviRa.Model.Api.v2;
using TelviRa.Model.Api.v2.Model.Match;

namespace TelviRa.Model.Interface
{
    /// <summary>
    /// Backs DownloadManager3: the matches saved on the phone, the signed-in user's remote matches
    /// (club or referee → series → match) and the custom-match form. Problems reach the page through
    /// error_event; a downloaded match that would replace a saved one through overwrite_file_event.
    /// </summary>
    public class MatchLoadInterfaceModelv2 : INotifyPropertyChanged, IDisposable
    {
        public delegate void Error_EventHandler(object sender, string message);
        public delegate void Overwrite_File_EventHandler(object sender, string match_name);

        GameManager gm;
        /// <summary>
        /// A downloaded match waiting for the answer to overwrite_file_event.
        /// </summary>
        MatchModel remote_match;

        public MatchLoadInterfaceModelv2(GameManager gm)
        {
            this.gm = gm;
            Reset();
        }

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        public event Error_EventHandler error_event;
        public event Overwrite_File_EventHandler overwrite_file_event;

        bool _is_busy;
        public bool is_busy
        {
            get { return _is_busy; }
            set
            {
                _is_busy = value;
                OnPropertyChanged("is_busy");
            }
        }

        ObservableCollection<MatchModelFileInfo> _local_match_list = new ObservableCollection<MatchModelFileInfo>();
        public ObservableCollection<MatchModelFileInfo> local_match_list
        {
            get { return _local_match_list; }
            set
            {
                _local_match_list = value;
                OnPropertyChanged("local_match_list");
            }
        }

        ObservableCollection<club_list_item> _remote_club_list;
        public ObservableCollection<club_list_item> remote_club_list
        {
            get { return _remote_club_list; }
            set
            {
                _remote_club_list = value;
                OnPropertyChanged("remote_club_list");
            }
        }

        ObservableCollection<series_list_item> _remote_series_list;
        public ObservableCollection<series_list_item> remote_series_list
        {
            get { return _remote_series_list; }
            set
            {
                _remote_series_list = value;
                OnPropertyChanged("remote_series_list");
            }
        }

        ObservableCollection<club_matches> _remote_match_list;
        public ObservableCollection<club_matches> remote_match_list
        {
            get { return _remote_match_list; }
            set
            {
                _remote_match_list = value;
                OnPropertyChanged("remote_match_list");
            }
        }

        // The custom-match form (bound two-way to the page's entries).
        public string match_no { get; set; }
        public string series { get; set; }
        public DateTime match_date { get; set; }
        public string sports_hall { get; set; }
        public string home_team { get; set; }
        public string home_team_players { get; set; }
        public string home_team_officials { get; set; }
        public string away_team { get; set; }
        public string away_team_players { get; set; }
        public string away_team_officials { get; set; }
        public string officials { get; set; }
        public string match_format { get; set; }

        /// <summary>
        /// Lists the matches saved on the phone, on a worker task when in_background.
        /// </summary>
        public void Action_Get_Local_Match_List(bool in_background)
        {
            gm.sm.LoadFileList(list => local_match_list = list, true, in_background);
        }

        /// <summary>
        /// Fetches the signed-in user's clubs and referee provinces with their series and matches;
        /// the page picks from remote_club_list down.
        /// </summary>
        public async void Action_Get_Remote_Match_Data()
        {
            is_busy = true;
            try
            {
                APIMatchData api = new APIMatchData(Variables.api_v2_url, Variables.email, Variables.password);
                response data = await api.GetMatchData(Variables.Live_Test);
                if (data == null || data.result != "Success")
                    throw new NoMatchDataException(data == null ? "No match data" : data.message);
                remote_club_list = data.BuildMatchData();
            }
            catch (Exception ex)
            {
                error_event?.Invoke(this, ex.Message);
            }
            finally
            {
                is_busy = false;
            }
        }

        /// <summary>
        /// Makes a saved match the current match; match is a list entry (MatchModelFileInfo) or a
        /// match number. False when nothing is picked or the match cannot be read.
        /// </summary>
        public bool Action_Load_Local_Match(object match)
        {
            string match_no = match is MatchModelFileInfo ? ((MatchModelFileInfo)match).match_no : match as string;
            if (string.IsNullOrEmpty(match_no) || !GameManager.Read_Match_Data(match_no))
                return false;
            GameManager.SetAppVersionMode();
            return true;
        }

        /// <summary>
        /// Makes the downloaded match match_name current and saves it; a saved match of that number
        /// is replaced only with overwrite, otherwise overwrite_file_event asks first.
        /// </summary>
        public void Action_Load_Remote_Match(string match_name, bool overwrite)
        {
            if (remote_match == null || remote_match.match_no != match_name)
                return;
            if (!overwrite && Check_Match_Exists(match_name))
            {
                overwrite_file_event?.Invoke(this, match_name);
                return;
            }
            gm.current_match = remote_match;
            remote_match = null;
            GameManager.SetAppVersionMode();
            Save_Match(gm.current_match);
        }

        /// <summary>
        /// True when a match of that number is saved on the phone.
        /// </summary>
        public bool Check_Match_Exists(string match_no)
        {
            return File.Exists(gm.SavePath(match_no.Replace("/", "-")));
        }

        /// <summary>
        /// Saves the current match on the phone. A downloaded match (it has the server's match id)
        /// does not replace a saved one of the same number: that one stays current and
        /// Action_Load_Remote_Match takes the download on when the user agrees.
        /// </summary>
        public void Save()
        {
            MatchModel mm = gm.current_match;
            if (!string.IsNullOrEmpty(mm.match_information.match_id) && Check_Match_Exists(mm.match_no))
            {
                remote_match = mm;
                GameManager.Read_Match_Data(mm.match_no);
                GameManager.SetAppVersionMode();
                overwrite_file_event?.Invoke(this, mm.match_no);
                return;
            }
            Save_Match(mm);
        }

        void Save_Match(MatchModel mm)
        {
            mm.Save();
            gm.matchLocalFilePath = string.IsNullOrEmpty(mm.match_information.match_id) ? StaticConfig.Customn_Match : mm.base_path;
            Action_Get_Local_Match_List(false);
        }

        /// <summary>
        /// Clears the custom-match form.
        /// </summary>
        public void Reset()
        {
            match_no = series = sports_hall = "";
            home_team = home_team_players = home_team_officials = "";
            away_team = away_team_players = away_team_officials = "";
            officials = "";
            match_format = null;
            match_date = DateTime.Today;
            OnPropertyChanged("");
        }

        /// <summary>
        /// Checks the custom-match form: every text filled in, the counts whole numbers of zero or
        /// more, and a format chosen. The problems go to error_event as one message.
        /// </summary>
        public bool Validate(string match_no, string series, DateTime date, string hall, string home, string home_players, string home_officials, string away, string away_players, string away_officials, string officials, string match_format)
        {
            List<string> errors = new List<string>();
            Required(errors, match_no, "Match Number");
            Required(errors, series, "Series");
            Required(errors, hall, "Sports Hall");
            Required(errors, home, "Home Team");
            Count(errors, home_players, "Home Team Players");
            Count(errors, home_officials, "Home Team Officials");
            Required(errors, away, "Away Team");
            Count(errors, away_players, "Away Team Players");
            Count(errors, away_officials, "Away Team Officials");
            Count(errors, officials, "Match Officials");
            Required(errors, match_format, "Match Format");
            if (errors.Count > 0)
            {
                error_event?.Invoke(this, string.Join("\n", errors));
                return false;
            }
            return true;
        }

        static void Required(List<string> errors, string value, string name)
        {
            if (string.IsNullOrWhiteSpace(value))
                errors.Add(name + " is required");
        }

        static void Count(List<string> errors, string value, string name)
        {
            int n;
            if (!int.TryParse(value, out n) || n < 0)
                errors.Add(name + " must be a number");
        }

        /// <summary>
        /// Drops the lists without telling the page, which is closing.
        /// </summary>
        public void Dispose()
        {
            PropertyChanged = null;
            error_event = null;
            overwrite_file_event = null;
            remote_match = null;
            local_match_list = null;
            remote_club_list = null;
            remote_series_list = null;
            remote_match_list = null;
        }
    }
}
