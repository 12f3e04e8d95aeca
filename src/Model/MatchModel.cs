using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Validation;
using Xamarin.Forms;

namespace TelviRa.Model
{
    /// <summary>
    /// Reference to the match's banner image on the cloud store.
    /// </summary>
    public class BannerFile
    {
        public string uuid { get; set; }
    }

    public class MatchModel
    {
        /// <summary>
        /// A new match: two empty teams, no officials, the five sets of a match and the first set
        /// current.
        /// </summary>
        public MatchModel()
        {
            home_team = new TeamModel { side = Home_Away.Home };
            away_team = new TeamModel { side = Home_Away.Away };
            clear_All_Sets();
        }

        public int allowed_officials { get; set; }
        /// <summary>
        /// The match's comments followed by each set's, in set order (the comments report).
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public ObservableCollection<Comment> all_comments
        {
            get
            {
                var all = new ObservableCollection<Comment>(comments ?? new ObservableCollection<Comment>());
                foreach (SetModel set in set_model.Where(n => n != null && n.comments != null))
                    foreach (Comment c in set.comments)
                        all.Add(c);
                return all;
            }
        }
        public string apiversion { get; set; }
        public string app_build_version { get; set; }
        /// <summary>
        /// Selected match officials in all, and per role as the role picker names them
        /// (Linesman 1-4, Referee 1-3, Observer).
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public int AvailableLinesmanCount { get { return officials.Where(n => n.available == true && n.role.Contains("Linesman")).Count(); } }
        [XmlIgnore, JsonIgnore]
        public int AvailableObserverCount { get { return officials.Where(n => n.available == true && n.role.Contains("Observer")).Count(); } }
        [XmlIgnore, JsonIgnore]
        public int AvailableOfficialCount { get { return officials.Where(n => n.available == true).Count(); } }
        [XmlIgnore, JsonIgnore]
        public int AvailableRefereeCount { get { return officials.Where(n => n.available == true && n.role.Contains("Referee")).Count(); } }
        public int away_allowed_officials { get; set; }
        public int away_allowed_players { get; set; }
        public bool away_blocked_lib { get; set; }
        public int away_match_point { get; set; }
        public TeamModel away_team { get; set; }
        public string away_team_captain_sig { get; set; }
        public bool away_team_captain_sig_validated { get; set; }
        public string away_team_coach_sig { get; set; }
        public bool away_team_coach_sig_validated { get; set; }
        [XmlIgnore, JsonIgnore]
        public bool away_team_has_coach { get { return away_team.AvailableCoachCount > 0; } }
        /// <summary>
        /// The team's liberos, in roster order; like Available_team_players, a libero counts
        /// whether or not it is marked available.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public ObservableCollection<PlayerModel> away_team_libero_players { get { return new ObservableCollection<PlayerModel>(away_team.players.Where(n => n.liberals == true)); } }
        [XmlIgnore, JsonIgnore]
        public ObservableCollection<PlayerModel> away_team_players { get { return away_team.players; } }
        [XmlIgnore, JsonIgnore]
        public ObservableCollection<PlayerModel> away_team_players_Available { get { return away_team.Available_team_players; } }
        /// <summary>
        /// Sets won, from the sets' winners.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public int away_team_wins { get { return set_model.Count(n => n != null && n.winning_team == Home_Away.Away); } }
        public BannerFile banner_file_name { get; set; }
        public string base_path { get; set; }
        /// <summary>
        /// Called before the players are shown again (results, after an injury). The lists it would
        /// refresh (available players, libero lines) are worked out when read, so nothing is left to do.
        /// </summary>
        public void Calc_Players_Playing(bool refresh_data = false, bool active_side = false)
        {
        }
        /// <summary>
        /// True when everyone the sign-off form lists has signed (end_signoff set): each team's
        /// captains (its field captains when it has none) and the available team and match officials
        /// allowed to sign.
        /// </summary>
        public bool Can_Sign_Off()
        {
            foreach (TeamModel team in new[] { home_team, away_team })
            {
                var captains = team.players.Where(n => n.captain);
                if (!captains.Any())
                    captains = team.players.Where(n => n.field_captain);
                if (captains.Any(n => string.IsNullOrEmpty(n.end_signoff)))
                    return false;
                if (team.officials.Any(n => n.available && n.Allowed_Signoff && string.IsNullOrEmpty(n.end_signoff)))
                    return false;
            }
            return !officials.Any(n => n.available && n.Allowed_Signoff && string.IsNullOrEmpty(n.end_signoff));
        }
        /// <summary>
        /// Five new sets (the most a match has), numbered 0 to 4, with the first one current.
        /// </summary>
        public void clear_All_Sets()
        {
            set_model = new SetModel[5];
            for (int i = 0; i < set_model.Length; i++)
                set_model[i] = new SetModel { set_id = i };
            current_set_id = 0;
        }
        /// <summary>
        /// Takes every player of the team off the line-up (liberos included).
        /// </summary>
        public void Clear_All_Team_Player_Pos(Home_Away side)
        {
            foreach (PlayerModel p in Side(side).players)
            {
                p.position = 0;
                p.selected = false;
            }
        }
        /// <summary>
        /// Drops the pre-match signatures of both captains and coaches.
        /// </summary>
        public void Clear_Match_Signoff()
        {
            home_team_captain_sig = "";
            home_team_captain_sig_validated = false;
            home_team_coach_sig = "";
            home_team_coach_sig_validated = false;
            away_team_captain_sig = "";
            away_team_captain_sig_validated = false;
            away_team_coach_sig = "";
            away_team_coach_sig_validated = false;
        }
        public string cloud_build_version { get; set; }
        public ObservableCollection<Comment> comments { get; set; } = new ObservableCollection<Comment>();
        public int Count_Away_Team_Sanctions_For_Set(int set)
        {
            return set_model[set].away_team_sanctions.Count;
        }
        public int Count_Home_Team_Sanctions_For_Set(int set)
        {
            return set_model[set].home_team_sanctions.Count;
        }
        [XmlIgnore, JsonIgnore]
        public SetModel current_set { get { return set_model[current_set_id]; } }
        public int current_set_id { get; set; }
        public Home_Away default_win { get; set; }
        public string event_code { get; set; }
        [XmlIgnore, JsonIgnore]
        public SetModel first_set { get { return set_model[0]; } }
        public List<SanctionModel> Get_Away_Team_Player_Sanction_History(string player)
        {
            return Sanctions(Home_Away.Away).Where(n => n.id == player).ToList();
        }
        public List<SanctionModel> Get_Away_Team_Sanction_History()
        {
            return Sanctions(Home_Away.Away).Where(n => string.IsNullOrEmpty(n.id)).ToList();
        }
        /// <summary>
        /// Every sanction of one team over the match's sets, oldest first.
        /// </summary>
        private IEnumerable<SanctionModel> Sanctions(Home_Away side, int set_id = -1)
        {
            return set_model.Where(n => n != null && (set_id < 0 || n.set_id == set_id))
                .SelectMany(n => side == Home_Away.Home ? n.home_team_sanctions : n.away_team_sanctions);
        }
        /// <summary>
        /// Players of one team off the court, by use: bench_view every bench player, with
        /// can_be_swapped marking who may come in; Available those who may come in for a
        /// substitution in the set (no partner yet in the set, not injured, not banned);
        /// bench_Exception (injury) and bench_Normal_With_Libero_select (re-designation, the
        /// liberos off court too) anyone not injured or banned, but the player a libero stands in
        /// for. A player with no partner in the set is cleared of swap_count_exceeded.
        /// </summary>
        public ObservableCollection<PlayerModel> Get_BenchPlayers(Home_Away side, Bench_Select select, int set_id = -1)
        {
            if (set_id < 0)
            {
                set_id = current_set_id;
            }
            List<PlayerModel> team = Side(side).players.Where(n => n.available || n.liberals).ToList();
            foreach (PlayerModel p in team.Where(n => string.IsNullOrEmpty(n.player_swapped_with_id[set_id])))
            {
                p.swap_count_exceeded = false;
            }
            Func<PlayerModel, bool> fit = n => !n.injured && (n.player_sanction == null || !n.player_sanction.set_ban);
            Func<PlayerModel, bool> bench = n => !n.liberals && n.position <= 0;
            IEnumerable<PlayerModel> list;
            switch (select)
            {
                case Bench_Select.bench_view:
                    list = team.Where(bench).ToList();
                    foreach (PlayerModel p in list)
                    {
                        PlayerModel partner = team.FirstOrDefault(n => n.id == p.player_swapped_with_id[set_id]);
                        p.can_be_swapped = fit(p) && !p.swap_count_exceeded && (partner == null || partner.position > 0);
                    }
                    break;
                case Bench_Select.Available:
                    list = team.Where(n => bench(n) && fit(n) && string.IsNullOrEmpty(n.player_swapped_with_id[set_id]));
                    break;
                case Bench_Select.bench_Normal_With_Libero_select:
                    list = team.Where(n => (bench(n) || (n.liberals && (n.position <= 0 || n.position > number_of_players))) && fit(n) && !n.libero_on_court);
                    break;
                default:
                    list = team.Where(n => bench(n) && fit(n) && !n.libero_on_court);
                    break;
            }
            return new ObservableCollection<PlayerModel>(list);
        }
        public SetModel Get_Current_Set()
        {
            return current_set;
        }
        public List<SanctionModel> Get_Home_Team_Player_Sanction_History(string player)
        {
            return Sanctions(Home_Away.Home).Where(n => n.id == player).ToList();
        }
        public List<SanctionModel> Get_Home_Team_Sanction_History()
        {
            return Sanctions(Home_Away.Home).Where(n => string.IsNullOrEmpty(n.id)).ToList();
        }
        public PlayerModel get_team_players_from_id(Home_Away side, string id)
        {
            return Side(side).players.FirstOrDefault(n => n.id == id);
        }
        /// <summary>
        /// The player of the team at pos (court 1..number_of_players, then the libero slots), or null.
        /// </summary>
        public PlayerModel Get_Team_Players_From_Pos(Home_Away side, int pos)
        {
            return Side(side).players.FirstOrDefault(n => n.position == pos);
        }
        /// <summary>
        /// The heaviest team sanction of the match (team sanctions, delay ones included, stay for the
        /// whole match); the latest one of equal weight. Null when there is none.
        /// </summary>
        public SanctionModel Get_Top_Away_Team_Sanction()
        {
            return Top(Get_Away_Team_Sanction_History());
        }
        public SanctionModel Get_Top_Home_Team_Sanction()
        {
            return Top(Get_Home_Team_Sanction_History());
        }
        /// <summary>
        /// The heaviest sanction of a player or official: with whole_match over the whole match (to
        /// catch a card from an earlier set), else in the current set only.
        /// </summary>
        public SanctionModel Get_Top_Team_Player_Sanction(Home_Away side, string player_id, bool whole_match)
        {
            return Top(Sanctions(side, whole_match ? -1 : current_set_id).Where(n => n.id == player_id));
        }
        private static SanctionModel Top(IEnumerable<SanctionModel> sanctions)
        {
            return sanctions.Reverse().OrderByDescending(n => n.card).FirstOrDefault();
        }
        public int home_allowed_officials { get; set; }
        public int home_allowed_players { get; set; }
        public bool home_blocked_lib { get; set; }
        public int home_match_point { get; set; }
        public TeamModel home_team { get; set; }
        public string home_team_captain_sig { get; set; }
        public bool home_team_captain_sig_validated { get; set; }
        public string home_team_coach_sig { get; set; }
        public bool home_team_coach_sig_validated { get; set; }
        [XmlIgnore, JsonIgnore]
        public bool home_team_has_coach { get { return home_team.AvailableCoachCount > 0; } }
        /// <summary>
        /// The team's liberos, in roster order; like Available_team_players, a libero counts
        /// whether or not it is marked available.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public ObservableCollection<PlayerModel> home_team_libero_players { get { return new ObservableCollection<PlayerModel>(home_team.players.Where(n => n.liberals == true)); } }
        [XmlIgnore, JsonIgnore]
        public ObservableCollection<PlayerModel> home_team_players { get { return home_team.players; } }
        [XmlIgnore, JsonIgnore]
        public ObservableCollection<PlayerModel> home_team_players_Available { get { return home_team.Available_team_players; } }
        [XmlIgnore, JsonIgnore]
        public int home_team_wins { get { return set_model.Count(n => n != null && n.winning_team == Home_Away.Home); } }
        public TelviRa.Model.Match.MatchFormat instance_match { get; set; }
        public bool Is_Captain_On_Court(Home_Away side)
        {
            return Side(side).players.Any(n => n.captain && On_Court(n));
        }
        private bool On_Court(PlayerModel p)
        {
            return p.position > 0 && p.position <= number_of_players;
        }
        public bool? Is_Classic_App { get; set; }
        public bool Is_Field_Captain_On_Court(Home_Away side)
        {
            return Side(side).players.Any(n => n.field_captain && On_Court(n));
        }
        public bool IsLite { get; set; }
        public int lite_no_matches { get; set; }
        /// <summary>
        /// The current set as Save_Setup_State stored it at that counter in state_path.
        /// </summary>
        public SetModel Load_Setup_Set(string state_path, int counter)
        {
            string file = Path.Combine(state_path, "setup_" + current_set_id + "_" + counter + ".xml");
            if (!File.Exists(file))
                return current_set;
            using (StreamReader sr = new StreamReader(file))
            {
                return (SetModel)new XmlSerializer(typeof(SetModel)).Deserialize(sr);
            }
        }
        /// <summary>
        /// Mini and reserves matches, and lite matches to 2 winning sets (lite_no_matches -2), are
        /// played over 3 sets, the third deciding (as the 5th of a normal match).
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public bool match_3_set_match { get { return match_format == match_format.mini || match_format == match_format.reserves || lite_no_matches == -2; } }
        public bool match_away_team_officials_setup_complete { get; set; }
        public bool match_away_team_setup_complete { get; set; }
        public bool match_completed { get; set; }
        [XmlIgnore, JsonIgnore]
        public DateTime match_date { get { return match_information.Match_Date_Time; } set { match_information.Match_Date_Time = value; } }
        public match_format match_format { get; set; }
        public bool match_home_team_officials_setup_complete { get; set; }
        public bool match_home_team_setup_complete { get; set; }
        public MatchInformation match_information { get; set; } = new MatchInformation();
        public string match_name { get; set; }
        /// <summary>
        /// The match number, kept in match_information.Match_Number.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public string match_no { get { return match_information.Match_Number; } set { match_information.Match_Number = value; } }
        public bool match_officials_setup_complete { get; set; }
        public bool match_setup_complete { get; set; }
        /// <summary>
        /// The pre-match sign-off is complete: both captains signed, and each team's coach if it has one.
        /// </summary>
        public bool Match_SignedOff()
        {
            return home_team_captain_sig_validated && away_team_captain_sig_validated
                && (!home_team_has_coach || home_team_coach_sig_validated)
                && (!away_team_has_coach || away_team_coach_sig_validated);
        }
        public bool match_signoff_complete { get; set; }
        public bool match_stared { get; set; }
        public bool match_uploaded { get; set; }
        public int number_of_players { get; set; } = 6;
        public string object_id { get; set; }
        public ObservableCollection<OfficialModel> officials { get; set; } = new ObservableCollection<OfficialModel>();
        public bool Players_on_Court_Full(Home_Away side)
        {
            return Side(side).players.Count(n => On_Court(n)) == number_of_players;
        }
        /// <summary>
        /// Takes players banned for the set or the match out of the line-up.
        /// </summary>
        public void Remove_Banned_Players_Current_Set(Home_Away side)
        {
            foreach (PlayerModel p in Side(side).players.Where(n => n.position > 0 && (n.set_ban || n.match_ban)))
            {
                p.position = 0;
                p.selected = false;
            }
        }
        /// <summary>
        /// With the captain on court no field captain is needed: the field captain mark is dropped.
        /// </summary>
        public void Remove_Duplicate_Captains_On_Court(Home_Away side)
        {
            if (Is_Captain_On_Court(side))
                foreach (PlayerModel p in Side(side).players)
                    p.field_captain = false;
        }
        /// <summary>
        /// Court players move one position back (I to II ... the last to I); liberos stay.
        /// </summary>
        public void Rotate_Players_AntiClockwise(Home_Away side)
        {
            foreach (PlayerModel p in Side(side).players.Where(n => On_Court(n)).ToList())
                p.position = p.position == number_of_players ? 1 : p.position + 1;
        }
        /// <summary>
        /// Court players rotate as on a side-out (II to I, I to the last position); liberos stay.
        /// </summary>
        public void Rotate_Players_Clockwise(Home_Away side)
        {
            foreach (PlayerModel p in Side(side).players.Where(n => On_Court(n)).ToList())
                p.position = p.position == 1 ? number_of_players : p.position - 1;
        }
        /// <summary>
        /// Writes the match as XML to path, by default the match file in its folder
        /// (GameManager.SavePath of File_Match_Number), and keeps the folder in base_path. With backup
        /// the file is also copied to the backup folder. A signed-off match is signed again, so it
        /// stays signed after any later save.
        /// </summary>
        public void Save(string path = "", bool backup = true, string note = "", object callback = null, bool saveAll = false)
        {
            if (string.IsNullOrEmpty(path))
                path = Variables.gm.SavePath(match_information.File_Match_Number, true);
            base_path = Path.GetDirectoryName(path);
            Variables.gm.Save_Using_Manager(path, this, backup);
            if (match_signoff_complete)
                Variables.gm.Sign(path, backup, null, false);
        }
        [XmlIgnore, JsonIgnore]
        public string series { get { return match_information.series; } set { match_information.series = value; } }
        public void Set_Field_Captain(Home_Away side, PlayerModel p)
        {
            foreach (PlayerModel n in Side(side).players)
                n.field_captain = false;
            p.field_captain = true;
        }
        public SetModel[] set_model { get; set; }
        /// <summary>
        /// Puts p at pos; whoever held pos goes back to the bench.
        /// </summary>
        public void Set_Team_Player_Pos(Home_Away side, PlayerModel p, int pos)
        {
            foreach (PlayerModel n in Side(side).players.Where(n => n.position == pos))
            {
                n.position = 0;
                n.selected = false;
            }
            p.position = pos;
            p.selected = true;
        }
        public TeamModel Side(Home_Away side)
        {
            return side == Home_Away.Home ? home_team : away_team;
        }
        [XmlIgnore, JsonIgnore]
        public string sports_hall { get { return match_information.Location_Name; } set { match_information.Location_Name = value; } }
        public bool Uploaded { get; set; }
        public string uploadedby { get; set; }
        /// <summary>
        /// The match officials' rules, as TeamModel.ValidateOfficials does for a team's staff: all
        /// skipped for lite matches. A match needs a referee; at most the roles the picker offers
        /// (three referees, four linesmen, one observer), and every selected official a role.
        /// </summary>
        public ValidationResults ValidateOfficials()
        {
            ValidationResults results = new ValidationResults();
            if (IsLite)
                return results;

            if (AvailableRefereeCount < 1)
            {
                results.errors.Add(new ValidationItem("Not enough referees selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "officials"));
                results.has_errors = true;
            }
            if (AvailableRefereeCount > 3)
            {
                results.errors.Add(new ValidationItem("Too many referees selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "officials"));
                results.has_errors = true;
            }
            if (AvailableLinesmanCount > 4)
            {
                results.errors.Add(new ValidationItem("Too many linesmen selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "officials"));
                results.has_errors = true;
            }
            if (AvailableObserverCount > 1)
            {
                results.errors.Add(new ValidationItem("Too many observers selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "officials"));
                results.has_errors = true;
            }
            foreach (OfficialModel o in officials)
            {
                if (o.role == "" && o.available == true)
                {
                    results.errors.Add(new ValidationItem("Missing Role for Official " + o.official_info, "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "officials"));
                    results.has_errors = true;
                }
            }
            return results;
        }
    }
}
