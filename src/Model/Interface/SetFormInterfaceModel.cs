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
        /// <summary>
        /// Records the card against the player in the current set, with the score; the player then
        /// shows his heaviest card of the match. The point of a penalty and the removal after an
        /// expulsion or disqualification are left to the caller.
        /// </summary>
        public void Action_Add_Player_Sanction(Home_Away side, PlayerModel p, enum_player_cards card)
        {
            SetModel set = mm.current_set;
            if (side == Home_Away.Home)
            {
                set.Add_Home_Team_Player_Sanction(mm.current_set_id, p.id, "", card, set.home_team_score, set.away_team_score);
            }
            else
            {
                set.Add_Away_Team_Player_Sanction(mm.current_set_id, p.id, "", card, set.home_team_score, set.away_team_score);
            }
            p.player_sanction = mm.Get_Top_Team_Player_Sanction(side, p.id, true);
            p.match_ban = p.player_sanction.match_ban;
        }
        public void Action_Add_Team_Official_Sanction(Home_Away side, OfficialModel o, enum_player_cards card)
        {
            SetModel set = mm.current_set;
            SanctionModel sanction = new SanctionModel(mm.current_set_id, true, o.id, "", card, set.home_team_score, set.away_team_score, side);
            (side == Home_Away.Home ? set.home_team_sanctions : set.away_team_sanctions).Add(sanction);
            o.official_sanction = mm.Get_Top_Team_Player_Sanction(side, o.id, true);
        }
        /// <summary>
        /// Records a sanction for the whole team. A penalty (Red) gives the other team a point,
        /// except with point_given, where the caller (the delay sanction) gives it itself.
        /// </summary>
        public void Action_Add_Team_Sanction(Home_Away side, enum_player_cards card, string message, bool point_given)
        {
            SetModel set = mm.current_set;
            if (side == Home_Away.Home)
            {
                set.Add_Home_Team_Sanction(mm.current_set_id, message, card, set.home_team_score, set.away_team_score);
            }
            else
            {
                set.Add_Away_Team_Sanction(mm.current_set_id, message, card, set.home_team_score, set.away_team_score);
            }
            if (card == enum_player_cards.Red && !point_given)
            {
                Action_Team_Scored(side == Home_Away.Home ? Home_Away.Away : Home_Away.Home, false);
            }
        }
        /// <summary>
        /// Replaces an injured player with new_player. For a libero this is the re-designation: the
        /// new player becomes a libero in the injured libero's place (libero slot libero_pos, or on
        /// court). For a court player (swap_injury) it is the injury substitution into his
        /// position, counted as a substitution. The injured player leaves the line-up.
        /// </summary>
        public void Action_Change_Libero_Redesignation(Home_Away side, int libero_pos, PlayerModel libero, PlayerModel new_player, bool swap_injury = false, bool save_state = true)
        {
            SetModel set = mm.current_set;
            new_player.position = libero.position;
            new_player.selected = libero.selected;
            Replace_In_Lineup(side, libero, new_player, false);
            if (libero.liberals)
            {
                new_player.liberals = true;
                new_player.First_Libero = libero.First_Libero;
            }
            else if (swap_injury)
            {
                libero.injured = true;
                if (side == Home_Away.Home)
                {
                    set.home_team_swap_count += 1;
                }
                else
                {
                    set.away_team_swap_count += 1;
                }
                set.comments.Add(new Comment("Exception swap for team " + mm.Side(side).name + "\r\n field player " + libero.shirt_number +
                    " by bench player " + new_player.shirt_number, side, mm.current_set_id, set.home_team_score, set.away_team_score, true));
            }
            libero.position = 0;
            if (save_state)
            {
                set.Save_State(action.Player_Injury, side, libero.id, new_player.id, true);
            }
        }
        public void Action_Inc_Away_Team_Time_Waste_Count()
        {
            mm.current_set.away_team_time_waste += 1;
        }
        public void Action_Inc_Home_Team_Time_Waste_Count()
        {
            mm.current_set.home_team_time_waste += 1;
        }
        public void Action_Start_Game()
        {
            throw new NotImplementedException();
        }
        public void Action_Swap_Side()
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Puts new_player on court slot pos (court position pos + 1) in place of the player there.
        /// A libero coming in or going out is a libero replacement: not counted, and the player the
        /// libero stands in for keeps libero_on_court. Otherwise it is a substitution, counted in the
        /// set: the two become partners for the set, and when the partner comes back (the return
        /// substitution) neither may be substituted again in the set.
        /// </summary>
        public void Action_Swap_Team_Player(Home_Away side, int pos, PlayerModel new_player, Swap_Type swap_type, bool is_libero)
        {
            SetModel set = mm.current_set;
            int set_id = mm.current_set_id;
            ObservableCollection<PlayerModel> team = mm.Side(side).players;
            PlayerModel old_player = team.FirstOrDefault(n => pos < mm.number_of_players && n.position == pos + 1 && n != new_player && n.liberals == is_libero);
            if (old_player == null)
            {
                return;
            }
            Replace_In_Lineup(side, old_player, new_player, true);
            if (is_libero)
            {
                // The libero goes back to his libero slot and whoever he stood in for is free again.
                old_player.position = old_player.old_position;
                foreach (PlayerModel p in team.Where(n => n.libero_on_court))
                {
                    p.libero_on_court = false;
                }
            }
            else
            {
                old_player.position = 0;
                old_player.libero_on_court = new_player.liberals;
            }
            if (new_player.liberals)
            {
                new_player.old_position = new_player.position;
            }
            new_player.position = pos + 1;
            new_player.libero_on_court = false;
            if (is_libero || new_player.liberals)
            {
                return;
            }
            if (old_player.player_swapped_with_id[set_id] == new_player.id)
            {
                old_player.swap_count_exceeded = true;
                new_player.swap_count_exceeded = true;
            }
            else
            {
                old_player.player_swapped_with_id[set_id] = new_player.id;
                old_player.player_swapped_with_shirt_no[set_id] = new_player.shirt_number;
                new_player.player_swapped_with_id[set_id] = old_player.id;
                new_player.player_swapped_with_shirt_no[set_id] = old_player.shirt_number;
            }
            if (side == Home_Away.Home)
            {
                set.home_team_swap_count += 1;
            }
            else
            {
                set.away_team_swap_count += 1;
            }
        }
        /// <summary>
        /// Puts new_player in old_player's place in the set's line-up (the court slots only, or
        /// also the libero slots).
        /// </summary>
        private void Replace_In_Lineup(Home_Away side, PlayerModel old_player, PlayerModel new_player, bool court_only)
        {
            PlayerModel[] lineup = side == Home_Away.Home ? mm.current_set.home_team_players : mm.current_set.away_team_players;
            for (int i = 0; lineup != null && i < lineup.Length && (!court_only || i < mm.number_of_players); i++)
            {
                if (lineup[i] != null && lineup[i].id == old_player.id)
                {
                    lineup[i] = new_player;
                }
            }
        }
        public void Action_Team_Scored(Home_Away side, bool b)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Takes points off the team's score in the current set and keeps the note as a comment
        /// of the set, with the score after the deduction.
        /// </summary>
        public void Action_Team_Subtract_Score(Home_Away side, int points, string note, bool save_to_server = false)
        {
            SetModel set = mm.current_set;
            if (side == Home_Away.Home)
            {
                set.home_team_score -= points;
            }
            else
            {
                set.away_team_score -= points;
            }
            set.comments.Add(new Comment(note, side, mm.current_set_id, set.home_team_score, set.away_team_score, true));
            set.Save_State(action.SubScore, side, points.ToString(), "", save_to_server);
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
        /// <summary>
        /// The bench players who may still come in for a substitution in the current set.
        /// </summary>
        public IEnumerable<PlayerModel> Available_away_team_players { get { return mm.Get_BenchPlayers(Home_Away.Away, Bench_Select.Available); } }
        public IEnumerable<PlayerModel> Available_home_team_players { get { return mm.Get_BenchPlayers(Home_Away.Home, Bench_Select.Available); } }
        /// <summary>
        /// An injured player with no one to replace him: he shows his heaviest card and, as the
        /// team cannot go on, the other team wins the set.
        /// </summary>
        public void Display_Player_Sanction(Home_Away side, PlayerModel p)
        {
            p.player_sanction = mm.Get_Top_Team_Player_Sanction(side, p.id, true);
            mm.current_set.Action_Other_Team_Wins(side);
        }
        public event Game_Finished_EventHandler game_finished;
        public event Game_Finished_Prompt_EventHandler game_finished_prompt;
        public SanctionModel Get_Top_Away_Team_Sanction()
        {
            return mm.Get_Top_Away_Team_Sanction();
        }
        public SanctionModel Get_Top_Home_Team_Sanction()
        {
            return mm.Get_Top_Home_Team_Sanction();
        }
        public SanctionModel Get_Top_Team_Player_Sanction(Home_Away side, string id, bool top = false)
        {
            return mm.Get_Top_Team_Player_Sanction(side, id, top);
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
