using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model.Interface
{
    /// <summary>
    /// The scoring of a set as the set pages (SetViewHomeTeamLeft/Right) and LiteSet show it: the
    /// actions on the current set of mm, the interface_* values they show and the events they
    /// answer (set won / finished, time-outs, change of ends, match complete, refresh).
    /// </summary>
    public class SetFormInterfaceModel : INotifyPropertyChanged
    {
        public delegate void Game_Finished_EventHandler(object sender);
        public delegate void Game_Finished_Prompt_EventHandler(object sender);
        public delegate void Set_Form_EventHandler(object sender);
        public delegate void Set_Form_Bool_EventHandler(object sender, bool b);

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// The screen is to be refreshed from the interface_* values.
        /// </summary>
        public event Set_Form_EventHandler action_update_interface_event;
        /// <summary>
        /// A team asked a time-out; true when it is not allowed (the team had its two).
        /// </summary>
        public event Set_Form_Bool_EventHandler home_team_timeout;
        public event Set_Form_Bool_EventHandler away_team_timeout;
        /// <summary>
        /// A technical time-out is due (Variables.Compulsorary_TO).
        /// </summary>
        public event Set_Form_EventHandler compulsory_timeout;
        /// <summary>
        /// The teams change ends (deciding set, or an undo over the change): left_side_team has changed.
        /// </summary>
        public event Set_Form_EventHandler swap_side;
        /// <summary>
        /// The set just finished completed the match; true asks to confirm the end of the match.
        /// </summary>
        public event Set_Form_Bool_EventHandler match_complete_event;

        public SetFormInterfaceModel(MatchModel mm)
        {
            this.mm = mm;
            Bind_Set();
            Update_Interface();
        }
        /// <summary>
        /// Listens to the current set for its won and finished events (again after an undo, which
        /// loads another copy of the match).
        /// </summary>
        private void Bind_Set()
        {
            mm.current_set.set_won -= Set_Won;
            mm.current_set.set_won += Set_Won;
            mm.current_set.set_ended -= Set_Ended;
            mm.current_set.set_ended += Set_Ended;
        }
        private void Set_Won(object sender)
        {
            Update_Interface();
            game_finished_prompt?.Invoke(this);
        }
        private void Set_Ended(object sender)
        {
            Update_Interface();
            game_finished?.Invoke(this);
            if (mm.match_completed)
                match_complete_event?.Invoke(this, true);
        }
        private void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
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
            Update_Interface();
            action_update_interface_event?.Invoke(this);
        }
        public void Action_Inc_Away_Team_Time_Waste_Count()
        {
            mm.current_set.away_team_time_waste += 1;
        }
        public void Action_Inc_Home_Team_Time_Waste_Count()
        {
            mm.current_set.home_team_time_waste += 1;
        }
        /// <summary>
        /// Starts the current set once: its start time and the first undo_list entry (the state the
        /// set starts from).
        /// </summary>
        public void Action_Start_Game()
        {
            SetModel s = mm.current_set;
            if (!s.game_started)
            {
                s.game_started = true;
                s.game_started_time = DateTime.Now;
                s.Save_State(action.Game_Start, s.team_current_serve);
            }
            Update_Interface();
            action_update_interface_event?.Invoke(this);
        }
        /// <summary>
        /// The teams change ends: each takes the other's side (A is the left, left_side_team).
        /// </summary>
        public void Action_Swap_Side()
        {
            Team_Side home_side = mm.current_set.home_team_side;
            mm.current_set.home_team_side = mm.current_set.away_team_side;
            mm.current_set.away_team_side = home_side;
            Update_Interface();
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
        /// <summary>
        /// A point for side (SetModel.Action_Inc_Team_Score: serve, rotation, set won), saved as a
        /// Score action when save_state. In the deciding set the ends change when the first team
        /// reaches SWAP_POINTS_5_SET (SWAP_POINTS_GOLDEN_5_SET in a golden set; swap_side instead of
        /// the refresh, as the page is replaced);
        /// with Compulsorary_TO a technical time-out falls in the other sets when the first team
        /// reaches 8 and 16.
        /// </summary>
        public void Action_Team_Scored(Home_Away side, bool save_state)
        {
            SetModel s = mm.current_set;
            s.Action_Inc_Team_Score(side, true);
            // A rally played (a Score saved) frees the liberos blocked by a libero's injury or sanction.
            if (save_state)
                s.home_team_libero_can_swap = s.away_team_libero_can_swap = true;
            int scored = side == Home_Away.Home ? s.home_team_score : s.away_team_score;
            int other = side == Home_Away.Home ? s.away_team_score : s.home_team_score;
            bool deciding_set = mm.current_set_id == (mm.match_3_set_match ? 2 : 4);
            bool swap = deciding_set && scored == (s.golden_set ? Variables.SWAP_POINTS_GOLDEN_5_SET : Variables.SWAP_POINTS_5_SET) && other < scored;
            if (swap)
                Action_Swap_Side();
            if (save_state)
                s.Save_State(action.Score, side);
            if (Variables.Compulsorary_TO && !deciding_set && (scored == 8 || scored == 16) && other < scored)
            {
                s.Save_State(action.Technical_Timeout);
                compulsory_timeout?.Invoke(this);
            }
            Update_Interface();
            if (swap)
                swap_side?.Invoke(this);
            else
                action_update_interface_event?.Invoke(this);
        }
        /// <summary>
        /// A time-out asked by side. A team has two in a set: a third is refused (the time-out
        /// event with not allowed); an allowed one is counted and saved.
        /// </summary>
        public void Action_Team_Timeout(Home_Away side)
        {
            SetModel s = mm.current_set;
            bool not_allowed = (side == Home_Away.Home ? s.home_team_timeouts : s.away_team_timeouts) >= 2;
            if (!not_allowed)
            {
                if (side == Home_Away.Home)
                    s.home_team_timeouts++;
                else
                    s.away_team_timeouts++;
                s.Save_State(action.Timeout, side);
                Update_Interface();
                action_update_interface_event?.Invoke(this);
            }
            if (side == Home_Away.Home)
                home_team_timeout?.Invoke(this, not_allowed);
            else
                away_team_timeout?.Invoke(this, not_allowed);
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
            Update_Interface();
            action_update_interface_event?.Invoke(this);
        }
        /// <summary>
        /// Undoes the last action of the set.
        /// </summary>
        public void Action_Undo()
        {
            ObservableCollection<UndoItem> list = mm.current_set.undo_list;
            if (list.Count > 0)
                Action_Undo(list[list.Count - 1].id);
        }
        /// <summary>
        /// Undoes the action undo_id and those after it: the match goes back to the snapshot saved
        /// with the entry before it, and the teams to its ends (swap_side when they differ, as at
        /// the change of ends). The set's first entry (its start) is not undone here; the reset
        /// of the set does that.
        /// </summary>
        public void Action_Undo(string undo_id)
        {
            ObservableCollection<UndoItem> list = mm.current_set.undo_list;
            int i = list.IndexOf(list.FirstOrDefault(n => n.id == undo_id));
            if (i < 1)
                return;
            MatchModel m = GameManager.QuickLoad(mm.current_set.State_File(list[i - 1].id));
            if (m == null)
                return;
            Home_Away left = mm.current_set.left_side_team;
            Variables.gm.current_match = m;
            mm = m;
            mm.Save();
            Bind_Set();
            Update_Interface();
            if (mm.current_set.left_side_team != left)
                swap_side?.Invoke(this);
            else
                action_update_interface_event?.Invoke(this);
        }
        public void AddEH_Game_Finish_EventHandler(Game_Finished_EventHandler h)
        {
            game_finished += h;
        }
        public void AddEH_Game_Finished_Promp_EventHandler(Game_Finished_Prompt_EventHandler h)
        {
            game_finished_prompt += h;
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
        /// <summary>
        /// The players at positions 1 to 8 (7 and 8: the liberos), by index 0 to 7.
        /// </summary>
        public PlayerModel[] interface_away_team_players { get; set; } = new PlayerModel[8];
        /// <summary>
        /// The score; LiteSet types it.
        /// </summary>
        public int interface_away_team_points { get { return mm.current_set.away_team_score; } set { mm.current_set.away_team_score = value; } }
        public string interface_away_team_time_out { get; set; }
        public string interface_away_team_time_waste { get; set; }
        public string interface_home_team_name { get; set; }
        public ObservableCollection<PlayerModel> interface_home_team_player_libro { get; set; }
        public PlayerModel[] interface_home_team_players { get; set; } = new PlayerModel[8];
        public int interface_home_team_points { get { return mm.current_set.home_team_score; } set { mm.current_set.home_team_score = value; } }
        public string interface_home_team_time_out { get; set; }
        public string interface_home_team_time_waste { get; set; }
        public string interface_match_no { get; set; }
        public string interface_current_set { get; set; }
        public string interface_win_summary { get; set; }
        public string interface_serve { get; set; }
        /// <summary>
        /// The team captain or a field captain is on court.
        /// </summary>
        public bool Is_Captain_On_Court(Home_Away side)
        {
            return mm.Is_Captain_On_Court(side) || mm.Is_Field_Captain_On_Court(side);
        }
        public MatchModel mm { get; set; }
        public void Save_State(action action, Home_Away side, string ext1 = "", string ext2 = "", bool save_to_server = false)
        {
            mm.current_set.Save_State(action, side, ext1, ext2, save_to_server);
        }
        public void Set_Field_Captain(Home_Away side, PlayerModel p)
        {
            mm.Set_Field_Captain(side, p);
        }
        /// <summary>
        /// Fills the interface_* values from the current set and tells the bindings.
        /// </summary>
        public void Update_Interface()
        {
            SetModel s = mm.current_set;
            interface_match_no = mm.match_no;
            interface_current_set = "Set " + (mm.current_set_id + 1);
            interface_win_summary = mm.home_team_wins + " - " + mm.away_team_wins;
            interface_home_team_name = mm.home_team.name;
            interface_away_team_name = mm.away_team.name;
            interface_serve = "Serve: " + (s.team_current_serve == Home_Away.Home ? mm.home_team.name : mm.away_team.name);
            interface_home_team_time_out = mm.home_team.name + " T/O " + s.home_team_timeouts;
            interface_away_team_time_out = mm.away_team.name + " T/O " + s.away_team_timeouts;
            interface_home_team_time_waste = mm.home_team.name + " Delay " + s.home_team_time_waste;
            interface_away_team_time_waste = mm.away_team.name + " Delay " + s.away_team_time_waste;
            for (int i = 0; i < interface_home_team_players.Length; i++)
            {
                interface_home_team_players[i] = mm.Get_Team_Players_From_Pos(Home_Away.Home, i + 1);
                interface_away_team_players[i] = mm.Get_Team_Players_From_Pos(Home_Away.Away, i + 1);
                // Marked changed, so a VolleyButton given the same player again redraws it (its card, captain mark).
                interface_home_team_players[i]?.MakeDirty(); interface_away_team_players[i]?.MakeDirty();
            }
            interface_home_team_player_libro = new ObservableCollection<PlayerModel> { interface_home_team_players[6], interface_home_team_players[7] };
            interface_away_team_player_libro = new ObservableCollection<PlayerModel> { interface_away_team_players[6], interface_away_team_players[7] };
            OnPropertyChanged(null);
        }
    }
}
