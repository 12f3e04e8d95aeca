using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model.Interface
{
    public class SetFormInterfaceModel
    {
        public delegate void Game_Finished_EventHandler(object sender);
        public delegate void Game_Finished_Prompt_EventHandler(object sender);

        public SetFormInterfaceModel(MatchModel mm)
        {
        }
        public void Action_Add_Player_Sanction(Home_Away side, PlayerModel p, enum_player_cards card)
        {
            throw new NotImplementedException();
        }
        public void Action_Add_Team_Official_Sanction(Home_Away side, OfficialModel o, enum_player_cards card)
        {
            throw new NotImplementedException();
        }
        public void Action_Add_Team_Sanction(Home_Away side, enum_player_cards card, string message, bool b)
        {
            throw new NotImplementedException();
        }
        public void Action_Change_Libero_Redesignation(Home_Away side, int libero_pos, PlayerModel libero, PlayerModel new_player, bool swap_injury = false, bool save_state = true)
        {
            throw new NotImplementedException();
        }
        public void Action_Inc_Away_Team_Time_Waste_Count()
        {
            throw new NotImplementedException();
        }
        public void Action_Inc_Home_Team_Time_Waste_Count()
        {
            throw new NotImplementedException();
        }
        public void Action_Start_Game()
        {
            throw new NotImplementedException();
        }
        public void Action_Swap_Side()
        {
            throw new NotImplementedException();
        }
        public void Action_Swap_Team_Player(Home_Away side, int pos, PlayerModel new_player, Swap_Type swap_type, bool is_libero)
        {
            throw new NotImplementedException();
        }
        public void Action_Team_Scored(Home_Away side, bool b)
        {
            throw new NotImplementedException();
        }
        public void Action_Team_Subtract_Score(Home_Away side, int points, string note, bool b = false)
        {
            throw new NotImplementedException();
        }
        public void Action_Undo()
        {
            throw new NotImplementedException();
        }
        public void Action_Undo(string undo_id)
        {
            throw new NotImplementedException();
        }
        public void AddEH_Game_Finish_EventHandler(Game_Finished_EventHandler h)
        {
            throw new NotImplementedException();
        }
        public void AddEH_Game_Finished_Promp_EventHandler(Game_Finished_Prompt_EventHandler h)
        {
            throw new NotImplementedException();
        }
        public IEnumerable<PlayerModel> Available_away_team_players { get; set; }
        public IEnumerable<PlayerModel> Available_home_team_players { get; set; }
        public void Display_Player_Sanction(Home_Away side, PlayerModel p)
        {
            throw new NotImplementedException();
        }
        public event Game_Finished_EventHandler game_finished;
        public event Game_Finished_Prompt_EventHandler game_finished_prompt;
        public SanctionModel Get_Top_Away_Team_Sanction()
        {
            throw new NotImplementedException();
        }
        public SanctionModel Get_Top_Home_Team_Sanction()
        {
            throw new NotImplementedException();
        }
        public SanctionModel Get_Top_Team_Player_Sanction(Home_Away side, string id, bool top = false)
        {
            throw new NotImplementedException();
        }
        public string interface_away_team_name { get; set; }
        public ObservableCollection<PlayerModel> interface_away_team_player_libro { get; set; }
        public PlayerModel[] interface_away_team_players { get; set; }
        public int interface_away_team_points { get; set; }
        public string interface_away_team_time_out { get; set; }
        public string interface_away_team_time_waste { get; set; }
        public string interface_home_team_name { get; set; }
        public ObservableCollection<PlayerModel> interface_home_team_player_libro { get; set; }
        public PlayerModel[] interface_home_team_players { get; set; }
        public int interface_home_team_points { get; set; }
        public string interface_home_team_time_out { get; set; }
        public string interface_home_team_time_waste { get; set; }
        public bool Is_Captain_On_Court(Home_Away side)
        {
            throw new NotImplementedException();
        }
        public MatchModel mm { get; set; }
        public void Save_State(action action, Home_Away side, string ext1 = "", string ext2 = "", bool b = false)
        {
            throw new NotImplementedException();
        }
        public void Set_Field_Captain(Home_Away side, PlayerModel p)
        {
            throw new NotImplementedException();
        }
        public void Update_Interface()
        {
            throw new NotImplementedException();
        }
    }
}
