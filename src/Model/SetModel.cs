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
        public void Action_Set_Confirmed()
        {
            throw new NotImplementedException();
        }
        public void Action_Undo_Set()
        {
            throw new NotImplementedException();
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
            throw new NotImplementedException();
        }
        public void Assign_Player_to_Away_Team(PlayerModel p)
        {
            throw new NotImplementedException();
        }
        public void Assign_Player_to_Home_Team(int pos, PlayerModel p)
        {
            throw new NotImplementedException();
        }
        public void Assign_Player_to_Home_Team(PlayerModel p)
        {
            throw new NotImplementedException();
        }
        public bool away_team_improper_request { get; set; }
        public bool away_team_libero_can_swap { get; set; }
        public int away_team_libero_count { get; set; }
        public PlayerModel[] away_team_players { get; set; }
        public bool away_team_players_confirmed { get; set; }
        public int away_team_score { get; set; }
        public Server_Receive away_team_server_receive { get; set; }
        public Team_Side away_team_side { get; set; }
        public int away_team_swap_count { get; set; }
        public int away_team_time_waste { get; set; }
        public int away_team_timeouts { get; set; }
        public bool Check_All_Players_Team_A_Assigned()
        {
            throw new NotImplementedException();
        }
        public bool Check_All_Players_Team_B_Assigned()
        {
            throw new NotImplementedException();
        }
        public bool Check_IF_End_Game()
        {
            throw new NotImplementedException();
        }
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
            int slot = pos - (int)Config.Lpos.Lf11 + 6;
            if (players == null || slot < 0 || slot >= players.Length || players[slot] == null)
            {
                return null;
            }
            return players[slot].id;
        }
        public bool has_5th_set_reset { get; set; }
        public bool home_team_improper_request { get; set; }
        public bool home_team_libero_can_swap { get; set; }
        public int home_team_libero_count { get; set; }
        public PlayerModel[] home_team_players { get; set; }
        public bool home_team_players_confirmed { get; set; }
        public int home_team_score { get; set; }
        public Server_Receive home_team_server_receive { get; set; }
        public Team_Side home_team_side { get; set; }
        public int home_team_swap_count { get; set; }
        public int home_team_time_waste { get; set; }
        public int home_team_timeouts { get; set; }
        public void init_away_team()
        {
            throw new NotImplementedException();
        }
        public void init_home_team()
        {
            throw new NotImplementedException();
        }
        public Home_Away left_side_team { get; set; }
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
        public void Save_Setup_State()
        {
            throw new NotImplementedException();
        }
        public void Save_State(action action, Home_Away side = Home_Away.None, string ext1 = "", string ext2 = "", bool save_to_server = false)
        {
            throw new NotImplementedException();
        }
        public void Set_Away_Team_Receive()
        {
            throw new NotImplementedException();
        }
        public void Set_Away_Team_Serve()
        {
            throw new NotImplementedException();
        }
        public void Set_Away_Team_SideA()
        {
            throw new NotImplementedException();
        }
        public void Set_Away_Team_SideB()
        {
            throw new NotImplementedException();
        }
        public void Set_Away_Team_Start_Server()
        {
            throw new NotImplementedException();
        }
        public bool set_complete { get; set; }
        public bool set_confirmed { get; set; }
        public void Set_Home_Team_Receive()
        {
            throw new NotImplementedException();
        }
        public void Set_Home_Team_Serve()
        {
            throw new NotImplementedException();
        }
        public void Set_Home_Team_SideA()
        {
            throw new NotImplementedException();
        }
        public void Set_Home_Team_SideB()
        {
            throw new NotImplementedException();
        }
        public void Set_Home_Team_Start_Server()
        {
            throw new NotImplementedException();
        }
        public int setup_counter { get; set; }
        public set_setup_state setup_state { get; set; }
        public string state_path { get; set; }
        public Home_Away team_a { get; set; }
        public Home_Away team_b { get; set; }
        public Home_Away team_choose_serv { get; set; }
        public Home_Away team_choose_side { get; set; }
        public Home_Away team_current_serve { get; set; }
        public Home_Away team_start_serve { get; set; }
        public ObservableCollection<UndoItem> undo_list { get; set; }
        public Home_Away winning_team { get; set; }
        public Home_Away won_toss { get; set; }
    }
}
