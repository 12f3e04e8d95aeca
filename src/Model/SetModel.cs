using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Validation;
using Xamarin.Forms;

namespace TelviRa.Model
{
    public class SetModel
    {
        /// <summary>
        /// Index of the set in the match, 0 for the first set.
        /// </summary>
        public int set_id { get; set; }

        /// <summary>
        /// A set not played yet: no actions, no winner.
        /// </summary>
        public SetModel()
        {
            undo_list = new ObservableCollection<UndoItem>();
            winning_team = Home_Away.None;
        }

        /// <summary>
        /// The away team is given the points it lacks to win the set (the home team cannot go on),
        /// and the won set is raised for the winner to be confirmed.
        /// </summary>
        public void Action_Auto_Inc_Away_Team_Score()
        {
            while (away_team_score <= home_team_score || !Check_IF_End_Game())
                Action_Inc_Team_Score(Home_Away.Away, false);
            Set_Won();
        }
        public void Action_Auto_Inc_Home_Team_Score()
        {
            while (home_team_score <= away_team_score || !Check_IF_End_Game())
                Action_Inc_Team_Score(Home_Away.Home, false);
            Set_Won();
        }
        /// <summary>
        /// Raises set_won with the winner to be confirmed in winning_team; the set is won only when
        /// the winner is confirmed (Action_EndGame), so a declined winner is taken back.
        /// </summary>
        private void Set_Won()
        {
            winning_team = home_team_score > away_team_score ? Home_Away.Home : Home_Away.Away;
            set_won?.Invoke(this);
            if (!set_complete)
                winning_team = Home_Away.None;
        }
        public int action_counter { get; set; }
        /// <summary>
        /// Closes the set once its winner is confirmed: winner and end time. The match is completed
        /// when a team has won 3 sets (2 in a 3-set match), or a lite match of fixed sets has had them all.
        /// set_ended is raised while this set is still the current one; then, unless the match is
        /// completed, the next set becomes current, and the match is saved.
        /// </summary>
        public void Action_EndGame()
        {
            MatchModel m = Variables.gm.current_match;
            set_complete = true;
            winning_team = home_team_score > away_team_score ? Home_Away.Home : Home_Away.Away;
            game_end_time = DateTime.Now;
            int sets_to_win = m.match_3_set_match ? 2 : 3;
            // A lite match of fixed sets (lite_no_matches 4 or 5) ends after that many sets, whatever the score.
            m.match_completed = m.lite_no_matches > 0 ? m.set_model.Count(n => n.set_complete) >= m.lite_no_matches
                : m.set_model.Count(n => n.winning_team == Home_Away.Home) >= sets_to_win || m.set_model.Count(n => n.winning_team == Home_Away.Away) >= sets_to_win;
            set_ended?.Invoke(this);
            if (!m.match_completed && m.current_set_id < m.set_model.Length - 1)
            {
                m.current_set_id++;
                // The teams change ends, and the team that received first in this set serves first
                // in the next (the deciding set's toss clears both again: Reset_Setup_for_5th_Set).
                if (home_team_side == Team_Side.A) m.current_set.Set_Home_Team_SideB(); else m.current_set.Set_Home_Team_SideA();
                if (team_start_serve == Home_Away.Home) { m.current_set.Set_Away_Team_Serve(); m.current_set.Set_Away_Team_Start_Server(); }
                else { m.current_set.Set_Home_Team_Serve(); m.current_set.Set_Home_Team_Start_Server(); }
            }
            m.Save();
        }
        public delegate void Set_EventHandler(object sender);
        /// <summary>
        /// Raised when the score wins the set (winning_team names the winner while it is raised):
        /// the winner is to be confirmed.
        /// </summary>
        public event Set_EventHandler set_won;
        /// <summary>
        /// Raised by Action_EndGame when the set is closed.
        /// </summary>
        public event Set_EventHandler set_ended;
        /// <summary>
        /// A point for side. When the other team was serving (side-out) side wins the serve back
        /// and its players rotate one place clockwise. With check_end a point that wins the set
        /// raises set_won.
        /// </summary>
        public void Action_Inc_Team_Score(Home_Away side, bool check_end)
        {
            if (side == Home_Away.Home)
                home_team_score++;
            else
                away_team_score++;
            if (team_current_serve != side)
            {
                team_current_serve = side;
                Variables.gm.current_match.Rotate_Players_Clockwise(side);
            }
            if (check_end && Check_IF_End_Game())
                Set_Won();
        }
        /// <summary>
        /// The side that can no longer field a legal team loses the set: the other team is given the
        /// points it lacks to win, and the won set is raised for the winner to be confirmed.
        /// </summary>
        public void Action_Other_Team_Wins(Home_Away side)
        {
            if (side == Home_Away.Home)
            {
                Action_Auto_Inc_Away_Team_Score();
            }
            else
            {
                Action_Auto_Inc_Home_Team_Score();
            }
        }
        /// <summary>
        /// The set-up is over (line-ups written): the set is ready to be scored.
        /// </summary>
        public void Action_Set_Confirmed()
        {
            set_confirmed = true;
            setup_state = set_setup_state.Done;
            Save_Setup_State();
        }
        /// <summary>
        /// Takes the set back to before its start so that its set-up can be stepped back (the set
        /// pages walk setup_state back from Confirm): score, serve, time-outs, delays, improper
        /// requests, notes and undo history are cleared and the players go back to the set's start
        /// positions.
        /// </summary>
        public void Action_Undo_Set()
        {
            MatchModel m = Variables.gm.current_match;
            foreach (PlayerModel p in m.home_team.players.Concat(m.away_team.players))
            {
                if (!p.liberals)
                    p.position = p.start_position[set_id];
            }
            home_team_score = 0;
            away_team_score = 0;
            team_current_serve = team_start_serve;
            home_team_timeouts = 0;
            away_team_timeouts = 0;
            home_team_time_waste = 0;
            away_team_time_waste = 0;
            home_team_improper_request = false;
            away_team_improper_request = false;
            comments.Clear();
            undo_list.Clear();
            action_counter = 0;
            game_started = false;
            set_complete = false;
            winning_team = Home_Away.None;
            setup_state = set_setup_state.Confirm;
            m.Save();
        }
        public void Add_Away_Team_Player_Sanction(int set, string player_id, string note, enum_player_cards card, int home_score, int away_score)
        {
            away_team_sanctions.Add(new SanctionModel(set, player_id, note, card, home_score, away_score, Home_Away.Away));
        }
        public void Add_Away_Team_Sanction(int set, string note, enum_player_cards card, int home_score, int away_score)
        {
            away_team_sanctions.Add(new SanctionModel(set, note, card, home_score, away_score, Home_Away.Away));
        }
        public void Add_Home_Team_Player_Sanction(int set, string player_id, string note, enum_player_cards card, int home_score, int away_score)
        {
            home_team_sanctions.Add(new SanctionModel(set, player_id, note, card, home_score, away_score, Home_Away.Home));
        }
        public void Add_Home_Team_Sanction(int set, string note, enum_player_cards card, int home_score, int away_score)
        {
            home_team_sanctions.Add(new SanctionModel(set, note, card, home_score, away_score, Home_Away.Home));
        }
        /// <summary>
        /// Sanctions given in this set: to the team (no id), its players and its officials (by id).
        /// </summary>
        public List<SanctionModel> home_team_sanctions { get; set; } = new List<SanctionModel>();
        public List<SanctionModel> away_team_sanctions { get; set; } = new List<SanctionModel>();
        public void Assign_Player_to_Away_Team(int pos, PlayerModel p)
        {
            away_team_players[pos - 1] = p;
        }
        /// <summary>
        /// Puts p in the first free court slot of the away line-up.
        /// </summary>
        public void Assign_Player_to_Away_Team(PlayerModel p)
        {
            int i = Array.IndexOf(away_team_players, null);
            if (i >= 0 && i < COURT_SLOTS)
                away_team_players[i] = p;
        }
        public void Assign_Player_to_Home_Team(int pos, PlayerModel p)
        {
            home_team_players[pos - 1] = p;
        }
        public void Assign_Player_to_Home_Team(PlayerModel p)
        {
            int i = Array.IndexOf(home_team_players, null);
            if (i >= 0 && i < COURT_SLOTS)
                home_team_players[i] = p;
        }
        /// <summary>
        /// A line-up holds the six court slots, then the two libero slots.
        /// </summary>
        const int COURT_SLOTS = 6;
        const int LINEUP_SLOTS = 8;
        public bool away_team_improper_request { get; set; }
        public bool away_team_libero_can_swap { get; set; } = true;
        public int away_team_libero_count { get; set; }
        public PlayerModel[] away_team_players { get; set; } = new PlayerModel[LINEUP_SLOTS];
        public bool away_team_players_confirmed { get; set; }
        public int away_team_score { get; set; }
        public Server_Receive away_team_server_receive { get; set; } = Server_Receive.None;
        public Team_Side away_team_side { get; set; } = Team_Side.None;
        public int away_team_swap_count { get; set; }
        public int away_team_time_waste { get; set; }
        public int away_team_timeouts { get; set; }
        /// <summary>
        /// Every court slot of the home line-up (team A of the set-up) holds a player.
        /// </summary>
        public bool Check_All_Players_Team_A_Assigned()
        {
            return home_team_players.Take(COURT_SLOTS).All(n => n != null);
        }
        public bool Check_All_Players_Team_B_Assigned()
        {
            return away_team_players.Take(COURT_SLOTS).All(n => n != null);
        }
        /// <summary>
        /// True when the score ends the set: a team has MAX_POINTS (MAX_POINTS_5_SET in the
        /// deciding set: the 5th, or the 3rd of a 3-set match; MAX_POINTS_GOLDEN_SET in a golden
        /// match's golden_set) with a lead of MIN_POINT_DIFF (MIN_POINT_DIFF_GOLDEN).
        /// The set ends the moment that is reached, so the winner has exactly the target, or
        /// leads by exactly the minimum lead past it (31-20 can't end a set; 25-23 and 26-24 can).
        /// </summary>
        public bool Check_IF_End_Game()
        {
            int max_points = golden_set ? Variables.MAX_POINTS_GOLDEN_SET : set_id == (Variables.gm.current_match.match_3_set_match ? 2 : 4) ? Variables.MAX_POINTS_5_SET : Variables.MAX_POINTS;
            int min_diff = golden_set ? Variables.MIN_POINT_DIFF_GOLDEN : Variables.MIN_POINT_DIFF;
            return Math.Max(home_team_score, away_team_score) >= max_points && Math.Abs(home_team_score - away_team_score) >= min_diff
                && (Math.Max(home_team_score, away_team_score) == max_points || Math.Abs(home_team_score - away_team_score) == min_diff);
        }
        /// <summary>
        /// The deciding (5th) set of a golden match, played by the golden set's rules (Variables'
        /// MAX_POINTS_GOLDEN_SET, MIN_POINT_DIFF_GOLDEN, SWAP_POINTS_GOLDEN_5_SET).
        /// </summary>
        [System.Xml.Serialization.XmlIgnore, Newtonsoft.Json.JsonIgnore]
        public bool golden_set { get { return set_id == 4 && Variables.gm.current_match.match_format == match_format.golden; } }
        public ObservableCollection<Comment> comments { get; set; } = new ObservableCollection<Comment>();
        public int current_action_injured_At_Position { get; set; }
        public Injured_From current_action_injured_From { get; set; }
        public string current_action_injured_Id { get; set; }
        public string current_action_injured_Id2 { get; set; }
        public string current_action_new_libero_id { get; set; }
        public int current_action_new_player_At_Position { get; set; }
        public string current_action_new_player_id { get; set; }
        public string current_action_new_player_id2 { get; set; }
        public DateTime game_end_time { get; set; }
        public bool game_started { get; set; }
        public DateTime game_started_time { get; set; }
        /// <summary>
        /// Id of the libero in the libero slot pos (Config.Lpos: Lf11 first, Lf12 second), which the
        /// line-up keeps after the court players (slots 6 and 7); null when the slot is empty.
        /// </summary>
        public string get_libro_player(Home_Away side, int pos)
        {
            PlayerModel[] players = side == Home_Away.Home ? home_team_players : away_team_players;
            int slot = pos - (int)Config.Lpos.Lf11 + COURT_SLOTS;
            if (players == null || slot < 0 || slot >= players.Length || players[slot] == null)
            {
                return null;
            }
            return players[slot].id;
        }
        public bool has_5th_set_reset { get; set; }
        public bool home_team_improper_request { get; set; }
        public bool home_team_libero_can_swap { get; set; } = true;
        public int home_team_libero_count { get; set; }
        public PlayerModel[] home_team_players { get; set; } = new PlayerModel[LINEUP_SLOTS];
        public bool home_team_players_confirmed { get; set; }
        public int home_team_score { get; set; }
        public Server_Receive home_team_server_receive { get; set; } = Server_Receive.None;
        public Team_Side home_team_side { get; set; } = Team_Side.None;
        public int home_team_swap_count { get; set; }
        public int home_team_time_waste { get; set; }
        public int home_team_timeouts { get; set; }
        public void init_away_team()
        {
            if (away_team_players == null)
                away_team_players = new PlayerModel[LINEUP_SLOTS];
        }
        public void init_home_team()
        {
            if (home_team_players == null)
                home_team_players = new PlayerModel[LINEUP_SLOTS];
        }
        /// <summary>
        /// The team on side A, the left of the scoresheet; None before the sides are chosen.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore, Newtonsoft.Json.JsonIgnore]
        public Home_Away left_side_team
        {
            get
            {
                if (home_team_side == Team_Side.A) return Home_Away.Home;
                if (away_team_side == Team_Side.A) return Home_Away.Away;
                return Home_Away.None;
            }
        }
        public int Player_Swap_Count(Home_Away side)
        {
            // Substitutions within the limit of six per set; the swap count also holds the injury
            // replacements, so any beyond six are the exceptional ones (Player_Swap_Ex_Count).
            return Math.Min(side == Home_Away.Home ? home_team_swap_count : away_team_swap_count, 6);
        }
        public int Player_Swap_Ex_Count(Home_Away side)
        {
            return Math.Max((side == Home_Away.Home ? home_team_swap_count : away_team_swap_count) - 6, 0);
        }
        /// <summary>
        /// Stores this set as the next set-up step (setup_{set_id}_{setup_counter}.xml in state_path,
        /// by default the folder "state" in the current match's folder) for Load_Setup_Set, and saves
        /// the match, so that a restart goes on from this step.
        /// </summary>
        public void Save_Setup_State()
        {
            if (string.IsNullOrEmpty(state_path))
                state_path = System.IO.Path.Combine(Variables.gm.GetBasePath(Variables.gm.current_match.match_information.File_Match_Number), "state");
            System.IO.Directory.CreateDirectory(state_path);
            setup_counter++;
            using (var sw = new System.IO.StreamWriter(System.IO.Path.Combine(state_path, "setup_" + set_id + "_" + setup_counter + ".xml")))
            {
                new System.Xml.Serialization.XmlSerializer(typeof(SetModel)).Serialize(sw, this);
            }
            Variables.gm.current_match.Save();
        }
        public void Save_State(action action, Home_Away side = Home_Away.None, string ext1 = "", string ext2 = "", bool save_to_server = false)
        {
            // Records an action of the set: an undo_list entry (its id is the action counter) and a
            // snapshot of the whole match after the action (State_File), which the undo goes back
            // to; then the match is saved.
            MatchModel m = Variables.gm.current_match;
            if (string.IsNullOrEmpty(state_path))
                state_path = System.IO.Path.Combine(Variables.gm.GetBasePath(m.match_information.File_Match_Number), "state");
            action_counter++;
            undo_list.Add(new UndoItem { id = action_counter.ToString(), name = action.ToString(), home_score = home_team_score, away_score = away_team_score, side = side });
            m.Save(State_File(action_counter.ToString()), false);
            m.Save();
        }
        /// <summary>
        /// The snapshot of the match saved with the undo_list entry undo_id:
        /// state_&lt;set&gt;_&lt;id&gt;.xml in state_path (the match folder's "state" folder, as for the
        /// set-up steps).
        /// </summary>
        public string State_File(string undo_id)
        {
            return System.IO.Path.Combine(state_path, "state_" + set_id + "_" + undo_id + ".xml");
        }
        public void Set_Away_Team_Receive()
        {
            away_team_server_receive = Server_Receive.Receive;
            home_team_server_receive = Server_Receive.Serve;
        }
        public void Set_Away_Team_Serve()
        {
            away_team_server_receive = Server_Receive.Serve;
            home_team_server_receive = Server_Receive.Receive;
        }
        public void Set_Away_Team_SideA()
        {
            away_team_side = Team_Side.A;
            home_team_side = Team_Side.B;
            team_a = Home_Away.Away;
            team_b = Home_Away.Home;
        }
        public void Set_Away_Team_SideB()
        {
            away_team_side = Team_Side.B;
            home_team_side = Team_Side.A;
            team_a = Home_Away.Home;
            team_b = Home_Away.Away;
        }
        public void Set_Away_Team_Start_Server()
        {
            team_start_serve = Home_Away.Away;
            team_current_serve = Home_Away.Away;
        }
        public bool set_complete { get; set; }
        public bool set_confirmed { get; set; }
        public void Set_Home_Team_Receive()
        {
            home_team_server_receive = Server_Receive.Receive;
            away_team_server_receive = Server_Receive.Serve;
        }
        public void Set_Home_Team_Serve()
        {
            home_team_server_receive = Server_Receive.Serve;
            away_team_server_receive = Server_Receive.Receive;
        }
        public void Set_Home_Team_SideA()
        {
            home_team_side = Team_Side.A;
            away_team_side = Team_Side.B;
            team_a = Home_Away.Home;
            team_b = Home_Away.Away;
        }
        public void Set_Home_Team_SideB()
        {
            home_team_side = Team_Side.B;
            away_team_side = Team_Side.A;
            team_a = Home_Away.Away;
            team_b = Home_Away.Home;
        }
        /// <summary>
        /// The home team serves first in the set, so it is also the serving team now.
        /// </summary>
        public void Set_Home_Team_Start_Server()
        {
            team_start_serve = Home_Away.Home;
            team_current_serve = Home_Away.Home;
        }
        public int setup_counter { get; set; }
        public set_setup_state setup_state { get; set; }
        public string state_path { get; set; }
        public Home_Away team_a { get; set; } = Home_Away.None;
        public Home_Away team_b { get; set; } = Home_Away.None;
        public Home_Away team_choose_serv { get; set; } = Home_Away.None;
        public Home_Away team_choose_side { get; set; } = Home_Away.None;
        public Home_Away team_current_serve { get; set; } = Home_Away.None;
        public Home_Away team_start_serve { get; set; } = Home_Away.None;
        public ObservableCollection<UndoItem> undo_list { get; set; }
        public Home_Away winning_team { get; set; }
        public Home_Away won_toss { get; set; } = Home_Away.None;
    }
}
