/*
 * Drives the sanction (card) dialog for a whole team or one named player of a side.
 * Update_Interface finds the most severe sanction already recorded, taking the team's into account
 * as well when a player is set, and enables only the cards beyond it. The four card methods choose
 * the pending card and mark it selected. Save records that card and the note in the current set
 * together with the current score. Every change raises update_display so the view can redraw from
 * the public flags.
 */
using System.Collections.Generic;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model.Interface
{
    public class SanctionInterfaceModel
    {
        private MatchModel mm;
        /// <summary>
        /// The handler receives this instance as sender.
        /// </summary>
        public delegate void Update_Display(object sende);
        public event Update_Display update_display;
        private void on_Update_Display() {
            if (update_display != null)
            {
                update_display(this);
            }
        }
        /// <summary>
        /// Side the dialog works on; any value other than Home is routed to the away methods.
        /// </summary>
        private Home_Away team = Home_Away.None;
        /// <summary>
        /// An empty string means a team-level sanction; otherwise it is the player key passed to
        /// the model's player lookups.
        /// </summary>
        private string player = "";

        public SanctionInterfaceModel(MatchModel mm, Home_Away team) {
            this.mm = mm;
            this.team = team;
        }
        /// <summary>
        /// Player-level constructor; the team constructor above leaves player empty.
        /// </summary>
        public SanctionInterfaceModel(MatchModel mm, string player, Home_Away team)
        {
            this.mm = mm;
            this.team = team;
            this.player = player;
        }

        /// <summary>
        /// Returns the model's history for the team, or for the one player when player is set.
        /// </summary>
        public List<SanctionModel> Get_Sanction_History() {
            if (team == Home_Away.Home)
            {
                if (player != "")
                {
                    return mm.Get_Home_Team_Player_Sanction_History(player);
                }
                else {
                    return mm.Get_Home_Team_Sanction_History();
                }
            }
            else 
            {
                if (player != "")
                {
                    return mm.Get_Away_Team_Player_Sanction_History(player);
                }
                else
                {
                    return mm.Get_Away_Team_Sanction_History();
                }
            }
        }

        /// <summary>
        /// Recomputes the enable flags from the highest sanction already recorded for the team or
        /// player, then notifies the view.
        /// </summary>
        public void Update_Interface() {
            SanctionModel _ts_team = null;
            SanctionModel _ts_player = null;

            if (team == Home_Away.Home)
            {
                if (player!= "")
                {
                    _ts_team = mm.Get_Top_Home_Team_Sanction();
                    _ts_player = mm.Get_Top_Team_Player_Sanction(Home_Away.Home, player, true);

                    // For a player, the team's top sanction also counts: the sanction whose card
                    // has the larger enum value is kept, and on equal values the player's own is
                    // kept.
                    if (_ts_team != null && _ts_player != null)
                    {
                        if (_ts_team.card > _ts_player.card)
                        {
                            _ts_player = _ts_team;
                        }
                    }
                    else 
                    {
                        // If the player has none of their own, the team's top sanction applies.
                        if (_ts_team != null && _ts_player == null)
                        {
                            _ts_player = _ts_team;
                        }
                    }
                }
                else
                {
                    _ts_player = mm.Get_Top_Home_Team_Sanction();
                }
            }
            else
            {
                if (player != "")
                {
                    _ts_team = mm.Get_Top_Away_Team_Sanction();
                    _ts_player = mm.Get_Top_Team_Player_Sanction(Home_Away.Away, player, true);

                    if (_ts_team != null && _ts_player != null)
                    {
                        if (_ts_team.card > _ts_player.card)
                        {
                            _ts_player = _ts_team;
                        }
                    }
                    else
                    {
                        if (_ts_team != null && _ts_player == null)
                        {
                            _ts_player = _ts_team;
                        }
                    }
                }
                else
                {
                    // Team-level dialog: only the away team's own top sanction is used.
                    _ts_player = mm.Get_Top_Away_Team_Sanction();
                }
            }

            // using switch-case to do cascading false
            if (_ts_player == null)
            {
                // With no prior sanction, all four cards are offered.
                interface_enable_yellow_card = true;
                interface_enable_red_card = true;
                interface_enable_red_yellow_1_card = true;
                interface_enable_red_yellow_2_card = true;
            }
            else
            {
                // Each case disables the recorded card and every card before it in this order,
                // leaving later ones enabled; after Red, for example, only Red_Yellow_1 and
                // Red_Yellow_2 remain. Red_Yellow_2 and Red_Yellow_3 disable all four, and any
                // other value enables all four.
                switch (_ts_player.card)
                {
                    case enum_player_cards.Yellow:
                        interface_enable_yellow_card = false;
                        interface_enable_red_card = true;
                        interface_enable_red_yellow_1_card = true;
                        interface_enable_red_yellow_2_card = true;
                        break;
                    case enum_player_cards.Red:
                        interface_enable_yellow_card = false;
                        interface_enable_red_card = false;
                        interface_enable_red_yellow_1_card = true;
                        interface_enable_red_yellow_2_card = true;
                        break;
                    case enum_player_cards.Red_Yellow_1:
                        interface_enable_yellow_card = false;
                        interface_enable_red_card = false;
                        interface_enable_red_yellow_1_card = false;
                        interface_enable_red_yellow_2_card = true;
                        break;
                    case enum_player_cards.Red_Yellow_2:
                    case enum_player_cards.Red_Yellow_3:
                        interface_enable_yellow_card = false;
                        interface_enable_red_card = false;
                        interface_enable_red_yellow_1_card = false;
                        interface_enable_red_yellow_2_card = false;
                        break;
                    default:
                        interface_enable_yellow_card = true;
                        interface_enable_red_card = true;
                        interface_enable_red_yellow_1_card = true;
                        interface_enable_red_yellow_2_card = true;
                        break;
                }
            }

            on_Update_Display();
        }

        /// <summary>
        /// The interface_*_card flags show which card is currently selected; the interface_enable_*
        /// flags show which cards may be chosen.
        /// </summary>
        public bool interface_yellow_card { get; set; }
        public bool interface_red_card { get; set; }
        public bool interface_red_yellow_1_card { get; set; }
        public bool interface_red_yellow_2_card { get; set; }
        public bool interface_enable_yellow_card { get; set; }
        public bool interface_enable_red_card { get; set; }
        public bool interface_enable_red_yellow_1_card { get; set; }
        public bool interface_enable_red_yellow_2_card { get; set; }
        /// <summary>
        /// Pending card that Save writes; it holds the enum's default until one of the card methods
        /// runs.
        /// </summary>
        public enum_player_cards card { get; set; }
        public string note { get; set; }

        /// <summary>
        /// Writes the pending card and note to the current set, stamped with the set id and the
        /// score at the moment of saving. It resets neither card nor note and does not call
        /// Update_Interface, so the enable flags stay as they were until that is called again.
        /// </summary>
        public void Save() {
            if (team == Home_Away.Home)
            {
                if (player != "")
                {
                    mm.Get_Current_Set().Add_Home_Team_Player_Sanction(mm.current_set_id, player, note, card, mm.current_set.home_team_score, mm.current_set.away_team_score);
                }
                else
                {
                    mm.Get_Current_Set().Add_Home_Team_Sanction(mm.current_set_id, note, card, mm.current_set.home_team_score, mm.current_set.away_team_score);
                }
            }
            else
            {
                if (player != "")
                {
                    mm.Get_Current_Set().Add_Away_Team_Player_Sanction(mm.current_set_id, player, note, card, mm.current_set.home_team_score, mm.current_set.away_team_score);
                }
                else
                {
                    mm.Get_Current_Set().Add_Away_Team_Sanction(mm.current_set_id, note, card, mm.current_set.home_team_score, mm.current_set.away_team_score);
                }
            }

            on_Update_Display();
        }

        /// <summary>
        /// Clears every selection flag so that only one card ever shows as selected.
        /// </summary>
        private void clear_cards()
        {
            interface_yellow_card = false;
            interface_red_card = false;
            interface_red_yellow_1_card = false;
            interface_red_yellow_2_card = false;
        }

        /// <summary>
        /// Each card method clears the selection, sets the pending card, marks it selected and
        /// notifies the view. None of them checks the enable flags; that is left to the view.
        /// </summary>
        public void Yellow_Sanction() {
            clear_cards();
            card = enum_player_cards.Yellow;
            interface_yellow_card = true;
            
            on_Update_Display();
        }

        public void Red_Sanction() {
            clear_cards();
            card = enum_player_cards.Red;
            interface_red_card = true;

            on_Update_Display();
        }

        public void Red_Yellow_1_Sanction() {
            clear_cards();
            card = enum_player_cards.Red_Yellow_1;
            interface_red_yellow_1_card = true;

            on_Update_Display();
        }

        public void Red_Yellow_2_Sanction() {
            clear_cards();
            card = enum_player_cards.Red_Yellow_2;
            interface_red_yellow_2_card = true;

            on_Update_Display();
        }
    }
}
