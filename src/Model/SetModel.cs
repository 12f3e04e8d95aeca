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

        public void Action_Auto_Inc_Away_Team_Score()
        {
            throw new NotImplementedException();
        }
        public void Action_Auto_Inc_Home_Team_Score()
        {
            throw new NotImplementedException();
        }
        public int action_counter { get; set; }
        public void Action_EndGame()
        {
            throw new NotImplementedException();
        }
        public void Action_Inc_Team_Score(Home_Away side, bool b)
        {
            throw new NotImplementedException();
        }
        public void Action_Other_Team_Wins(Home_Away side)
        {
            throw new NotImplementedException();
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
        public void Action_Undo_Set()
        {
            throw new NotImplementedException();
        }
        public void Add_Away_Team_Player_Sanction(int set, string player_id, string note, enum_player_cards card, int home_score, int away_score)
        {
            throw new NotImplementedException();
        }
        public void Add_Away_Team_Sanction(int set, string note, enum_player_cards card, int home_score, int away_score)
        {
            throw new NotImplementedException();
        }
        public void Add_Home_Team_Player_Sanction(int set, string player_id, string note, enum_player_cards card, int home_score, int away_score)
        {
            throw new NotImplementedException();
        }
        public void Add_Home_Team_Sanction(int set, string note, enum_player_cards card, int home_score, int away_score)
        {
            throw new NotImplementedException();
        }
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
        public bool away_team_libero_can_swap { get; set; }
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
        public bool Check_IF_End_Game()
        {
            throw new NotImplementedException();
        }
        public ObservableCollection<Comment> comments { get; set; }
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
        public string get_libro_player(Home_Away side, int pos)
        {
            throw new NotImplementedException();
        }
        public bool has_5th_set_reset { get; set; }
        public bool home_team_improper_request { get; set; }
        public bool home_team_libero_can_swap { get; set; }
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
            throw new NotImplementedException();
        }
        public int Player_Swap_Ex_Count(Home_Away side)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Stores this set as the next set-up step (setup_{set_id}_{setup_counter}.xml in state_path,
        /// by default the folder "state" in the current match's folder) for Load_Setup_Set.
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
        }
        public void Save_State(action action, Home_Away side = Home_Away.None, string ext1 = "", string ext2 = "", bool save_to_server = false)
        {
            throw new NotImplementedException();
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
