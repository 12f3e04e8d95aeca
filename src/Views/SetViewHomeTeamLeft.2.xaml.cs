using System;
using TelviRa.Model;
using static TelviRa.Config;
using TelviRa.Model.Enums;
using System.Linq;
using TelviRa.Model.Interface;
using System.Collections.ObjectModel;
using TelviRa.Views.Alerts;
using TelviRa.Views.Dialog;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Helper;

namespace TelviRa.Views
{
	public partial class SetViewHomeTeamLeft : ContentPage
	{

        #region<<<<<<<<< Player Code >>>>>>>>>>>

        /// <summary>
        /// Entry point for a substitution or a sanction-driven removal. Nothing happens when the
        /// set's substitution limit is reached (Check_Swap_Exceeded shows its own dialog).
        /// </summary>
        private void Player_Swap(enums.Home_Away side, PlayerModel selected_player, enums.enum_player_cards sanction,
                                enums.Swap_Type swap_type, bool add_player_sanction = false, bool save_state = true)
        {
            if (Check_Swap_Exceeded(side, selected_player, sanction))
            {
                PlayerModel new_player = null;
                if (selected_player.liberals == false)
                {
                    // The bench-view lookup result is replaced by the next line; the player used
                    // is the one found by swap id among the team players for the current set.
                    new_player = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_view).Cast<PlayerModel>().Where(n => n.id == selected_player.player_swapped_with_id[sf.mm.current_set_id]).FirstOrDefault();
                    // A player already paired with this one in the current set must be the one to
                    // swap back; a libero partner or a libero on court blocks the swap entirely.
                    new_player = sf.mm.get_team_players_from_id(side, selected_player.player_swapped_with_id[sf.mm.current_set_id]);
                    if (new_player != null)
                    {
                        if (new_player.liberals || new_player.libero_on_court)
                        {
                            Display_Player_Cannot_Be_Swapped();
                            return;
                        }
                    }
                }
                
                PlayerBenchSelect PlayerSelectPage = null;
                // No existing swap partner, so the official picks from available bench players; if
                // none are offered, Player_Swap_checks receives null and reports failure or a
                // forfeit.
                if (new_player == null)
                {
                    if (side == enums.Home_Away.Home)
                    {
                        ObservableCollection<PlayerModel> players = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.Available, sf.mm.current_set_id).Cast<PlayerModel>().OrderBy(n => n.shirt_number));
                        // Liberos are offered only for a plain substitution (no sanction) and only
                        // when the selected player stands in position 1, 5 or 6.
                        if (Variables.liberos_active && sanction == enums.enum_player_cards.None)
                        {
                            if (selected_player.position == 1 || selected_player.position == 5 || selected_player.position == 6)
                            {
                                if (sf.interface_home_team_player_libro[0] != null)
                                {
                                    players.Add(sf.interface_home_team_player_libro[0]);
                                }
                                if (sf.interface_home_team_player_libro[1] != null)
                                {
                                    players.Add(sf.interface_home_team_player_libro[1]);
                                }
                            }
                        }
                        if (players.Count > 0)
                        {
                            PlayerSelectPage = new PlayerBenchSelect(side, players);
                        }
                    }
                    else
                    {
                        ObservableCollection<PlayerModel> players = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Away, enums.Bench_Select.Available, sf.mm.current_set_id).Cast<PlayerModel>().OrderBy(n => n.shirt_number));
                        if (Variables.liberos_active && sanction == enums.enum_player_cards.None)
                        {
                            if (selected_player.position == 1 || selected_player.position == 5 || selected_player.position == 6)
                            {
                                if (sf.interface_away_team_player_libro[0] != null)
                                {
                                    players.Add(sf.interface_away_team_player_libro[0]);
                                }
                                if (sf.interface_away_team_player_libro[1] != null)
                                {
                                    players.Add(sf.interface_away_team_player_libro[1]);
                                }
                            }
                        }
                        if (players.Count > 0)
                        {
                            PlayerSelectPage = new PlayerBenchSelect(side, players);
                        }
                    }

                    if (PlayerSelectPage == null)
                    {
                        Player_Swap_checks(side, selected_player, null, sanction, swap_type, add_player_sanction, save_state);
                    }
                    else
                    {
                        // The handler is attached before the page is pushed so the choice is seen
                        // when the modal closes; closing without a choice does nothing.
                        PlayerSelectPage.Disappearing += (sender3, e3) =>
                        {
                            if (PlayerSelectPage.selected_player != null)
                            {
                                new_player = PlayerSelectPage.selected_player;
                                Player_Swap_checks(side, selected_player, new_player, sanction, swap_type, add_player_sanction, save_state);
                            }
                            PlayerSelectPage = null;
                        };
                        // FixDoubleClick gates the push so a repeated tap does not open the
                        // selector twice.
                        if (FixDoubleClick(PlayerSelectPage))
                        {
                            Navigation.PushModalAsync(PlayerSelectPage);
                        }
                    }
                }
                else
                {
                    Player_Swap_checks(side, selected_player, new_player, sanction, swap_type, add_player_sanction, save_state);

                }
            }
        }

        /// <summary>
        /// Ensures a captain is on court before saving the action; if none, the official must pick
        /// a field captain from non-libero players on court (position &gt; 0) and the state is
        /// saved only after that pick.
        /// </summary>
        private void Check_Captain_On_Court(enums.Home_Away side, enums.action action_message, string ext1, string ext2)
        {
            PlayerBenchSelect PlayerSelectPage = null;
            if (sf.Is_Captain_On_Court(side)==false)
            {
                var modalPage = new DialogMessage("No Captain on Court", "No Captain on Court",true);
                modalPage.Disappearing += (sender2, e2) =>
                {
                    ObservableCollection<PlayerModel> players = null;

                    if (side == enums.Home_Away.Home)
                    {
                        players = new ObservableCollection<PlayerModel>(sf.mm.home_team_players.Cast<PlayerModel>().Where(n => n.position > 0 && n.liberals == false));
                    }
                    else
                    {
                        players = new ObservableCollection<PlayerModel>(sf.mm.away_team_players.Cast<PlayerModel>().Where(n => n.position > 0 && n.liberals == false));
                    }
                    PlayerSelectPage = new PlayerBenchSelect(side, players, false, "Select Field Captain", true, true);
                    if (PlayerSelectPage != null)
                    {
                        PlayerSelectPage.Disappearing += (sender3, e3) =>
                        {
                            if (PlayerSelectPage.selected_player != null)
                            {
                                var p = PlayerSelectPage.selected_player;
                                sf.Set_Field_Captain(side, p);
                                if (action_message != enums.action.None)
                                {
                                    // The action is saved only after a captain is chosen; closing
                                    // the picker without a choice leaves the action unsaved.
                                    sf.mm.current_set.Save_State(action_message, side, ext1, ext2, true);
                                }
                                Sf_action_update_interface_event();
                            }
                            PlayerSelectPage = null;
                        };
                        Navigation.PushModalAsync(PlayerSelectPage);
                        // Runs as soon as the picker is pushed, so the screen refreshes again
                        // after the captain is set.
                        Sf_action_update_interface_event();
                    }
                    else
                    {
                        Sf_action_update_interface_event();

                    }
                };
                Navigation.PushModalAsync(modalPage);
            }
            else
            {
                if (action_message != enums.action.None)
                {
                    sf.mm.current_set.Save_State(action_message, side, ext1, ext2, true);
                }
                Sf_action_update_interface_event();
            }

        }

        /// <summary>
        /// Validates the incoming player and performs the swap. With no valid replacement, a plain
        /// substitution is refused, while a sanction leads to the forfeit dialog.
        /// </summary>
        private void Player_Swap_checks(enums.Home_Away side, PlayerModel original_player, PlayerModel new_player, enums.enum_player_cards sanction,
                                        enums.Swap_Type swap_type, bool add_player_sanction = false, bool save_state =true)
        {
            if (new_player == null)
            {
                if (sanction == enums.enum_player_cards.None)
                {
                    Display_Player_Cannot_Be_Swapped();
                }
                else
                {
                    Display_Other_Team_Will_Win(side, original_player, sanction);
                    
                }
            } 
            else
            {
                // An injured replacement is always refused, even when a sanction is pending.
                if (new_player.injured)
                {
                    Display_Player_Cannot_Be_Swapped();
                    return;
                }
                bool set_ban = false;
                if (new_player.player_sanction != null)
                {
                    set_ban = new_player.player_sanction.set_ban;
                }
                // A replacement who is over the swap limit or banned for the set counts the same
                // as having no replacement.
                if (new_player.swap_count_exceeded || set_ban)
                {
                    if (sanction == enums.enum_player_cards.None)
                    {
                        Display_Player_Cannot_Be_Swapped();
                    }
                    else
                    {
                        Display_Other_Team_Will_Win(side, original_player, sanction);
                    }
                }
                else
                {
                    int player_pos = original_player.position;
                    if (sanction == enums.enum_player_cards.None)
                    {
                        // Court slots are zero-based here, so position 1 maps to index 0.
                        sf.Action_Swap_Team_Player(side, (original_player.position - 1), new_player, swap_type, original_player.liberals);
                    }
                    else
                    {
                        // Sanctions applied
                        if (add_player_sanction == true)
                        {
                            sf.Action_Add_Player_Sanction(side, original_player, sanction);
                        }
                        
                        // A sanctioned libero leaves, and the team's libero can no longer swap for
                        // the rest of the set.
                        if (original_player.liberals == true)
                        {
                            if (side == enums.Home_Away.Home)
                            {
                                sf.mm.current_set.home_team_libero_can_swap = false;
                            }
                            else
                            {
                                sf.mm.current_set.away_team_libero_can_swap = false;
                            }
                        }                        
                        sf.Action_Swap_Team_Player(side, (original_player.position - 1), new_player, swap_type, original_player.liberals);                        
                    }
                    // With save_state false the caller saves the state itself; the
                    // substitution-count notice below still shows.
                    if (save_state)
                    {
                        if (sanction == enums.enum_player_cards.None)
                        {
                            Check_Captain_On_Court(side, enums.action.Player_Swap, original_player.id.ToString(), new_player.id.ToString());
                        }
                        else
                        {
                            Check_Captain_On_Court(side, enums.action.Player_Sanction, original_player.id.ToString(), sanction.ToString());
                        }
                        Sf_action_update_interface_event();
                    }
                   

                    int sub_count = sf.mm.current_set.Player_Swap_Count(side);
                    DialogMessage modalPage = null;
                    // The notice appears only at counts 5 and 6, the last two before
                    // Check_Swap_Exceeded blocks at 6.
                    if (sub_count == 5 || sub_count == 6)
                    {
                        if (side == enums.Home_Away.Home)
                        {
                            modalPage = new DialogMessage("Player Substitution Information", "Substitution Count " + sub_count + " for team " + sf.interface_home_team_name,true);
                        }
                        else
                        {
                            modalPage = new DialogMessage("Player Substitution Information", "Substitution Count " + sub_count + " for team " + sf.interface_away_team_name,true);
                        }
                        if (FixDoubleClick(modalPage))
                        {
                            Navigation.PushModalAsync(modalPage);
                        }
                    }

                }
                
            }
        }

        private bool Check_Swap_Exceeded(enums.Home_Away side, PlayerModel selected_player, enums.enum_player_cards sanction)
        {
            // At 6 or more substitutions, a sanction above a penalty (Red) goes to the forfeit
            // confirmation; anything else is just refused. Both return false, so the caller stops.
            if (sf.mm.current_set.Player_Swap_Count(side) >= 6)
            {
                if (sanction > enums.enum_player_cards.Red)
                {
                    Display_Other_Team_Will_Win(side, selected_player, sanction);
                    return false;
                }
                else
                {
                    var modalPage = new DialogMessage("Player Substitution", "Player Substitution Exceeded",true);
                    if (FixDoubleClick(modalPage))
                    {
                        Navigation.PushModalAsync(modalPage);
                    }                    
                    return false;
                }
               
            }
            else
            {
                return true;
            }
                      
        }

        /// <summary>
        /// Awards the match to the other team only after confirmation; cancelling leaves the
        /// sanction unrecorded. The label names the opposing side, so Home shows "Away".
        /// </summary>
        private void Display_Other_Team_Will_Win(enums.Home_Away side, PlayerModel original_player, enums.enum_player_cards sanction, bool save = false)
        {
            string display_name = "";
            if (side == enums.Home_Away.Home)
            {
                display_name = "Away";
            }
            else
            {
                display_name = "Home";
            }
            var modalPage = new DialogMessage("Win", "The " + display_name + " Team Will Win, Are You Sure?");
            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender3, e3) =>
                {
                    if (modalPage.dialog_result == true)
                    {
                        sf.Action_Add_Player_Sanction(side, original_player, sanction);
                        sf.mm.current_set.Action_Other_Team_Wins(side);
                        if (save == true)
                        {
                            // Saves with the current home and away scores only when save is set;
                            // callers here pass the default false.
                            sf.mm.current_set.Save_State(enums.action.Player_Sanction, side, sf.mm.current_set.home_team_score.ToString(), sf.mm.current_set.away_team_score.ToString(),true);
                        }
                    }
                };
                Navigation.PushModalAsync(modalPage);
            }
        }

        private void Display_Player_Cannot_Be_Swapped()
        {
            var modalPage = new DialogMessage("Swap Player", "Cannot Swap Player",true);
            if (FixDoubleClick(modalPage))
            {
                Navigation.PushModalAsync(modalPage);
            }
            
        }

        private void Display_Player_Cannot_Redesignate()
        {
            var modalPage = new DialogMessage("Redesignate Player", "Cannot Redesignate Libero", true);
            if (FixDoubleClick(modalPage))
            {
                Navigation.PushModalAsync(modalPage);
            }           
        }

        #region ****************** INJURY *************************

        /// <summary>
        /// Handles an injury. A libero without redesignate is marked injured and kept on the field
        /// with no replacement. With redesignate, the same marking is done and then a normal bench
        /// player is picked. Others get an exception swap from the bench.
        /// </summary>
        private void Player_Swap_injury(enums.Home_Away side, PlayerModel selected_player, bool isLibero, bool save_state = true, bool redesignate = false)
        {
            // Offset from the libero slot numbering; the value is computed but not read in this
            // method.
            int LibroPos = selected_player.position - 6;
            PlayerBenchSelect PlayerSelectPage = null;
            ObservableCollection<PlayerModel> players = null;
            if (selected_player.liberals == true && redesignate == false)
            {
                selected_player.injured_First_Libero = selected_player.First_Libero;
                selected_player.injured = true;
                selected_player.libero_keep_on_field = true;
                if (side == enums.Home_Away.Home)
                {
                    // The libero swap permission follows First_Libero, so only an injured first
                    // libero keeps the team's libero able to swap.
                    sf.mm.current_set.home_team_libero_can_swap = selected_player.First_Libero;
                }
                else
                {
                    sf.mm.current_set.away_team_libero_can_swap = selected_player.First_Libero;
                }
                if (side == enums.Home_Away.Home)
                {
                    sf.mm.current_set.comments.Add(new Comment("Exception swap for Home Team " + sf.mm.home_team.name + "\r\n Libero player" + selected_player.shirt_number + " Injured and not replaced", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score,true));
                }
                else
                {
                    sf.mm.current_set.comments.Add(new Comment("Exception swap for Visitor Team " + sf.mm.away_team.name + "\r\n Libero player" + selected_player.shirt_number + " Injured and not replaced ", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true));
                }
                if (save_state)
                {
                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), "");
                    Sf_action_update_interface_event();
                }
                // Recalculated before returning, because no replacement step follows in this
                // branch.
                sf.mm.Calc_Players_Playing(false, false);
                return;
            }
            else if (selected_player.liberals == true && redesignate == true)
            {
                selected_player.injured_First_Libero = selected_player.First_Libero;
                selected_player.injured = true;
                selected_player.libero_keep_on_field = true;
                if (side == enums.Home_Away.Home)
                {
                    sf.mm.current_set.home_team_libero_can_swap = selected_player.First_Libero;
                }
                else
                {
                    sf.mm.current_set.away_team_libero_can_swap = selected_player.First_Libero;
                }
                
                if (save_state)
                {
                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), "");
                    Sf_action_update_interface_event();
                }
                sf.mm.Calc_Players_Playing(false, false);
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Normal_With_Libero_select);
                
            }
            else
            {
                // Only the second call's result is used; it lists exception bench players without
                // filtering by set.
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception, sf.mm.current_set_id);
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception);
            }

            // With no candidate, an injured libero only gets the cannot-redesignate message; a
            // court player's team may forfeit after confirmation.
            if (players.Count == 0)
            {
                string display_name = "";
                if (side == enums.Home_Away.Home)
                {
                    display_name = "Away";
                }
                else
                {
                    display_name = "Home";
                }
                
                if (selected_player.liberals == true)
                {
                    Display_Player_Cannot_Redesignate();
                }
                else
                {
                    var modalPage = new DialogMessage("Win", "The " + display_name + " Team Will Win, Are You Sure?");
                    if (FixDoubleClick(modalPage))
                    {
                        modalPage.Disappearing += (sender3, e3) =>
                        {
                            if (modalPage.dialog_result == true)
                            {
                                sf.mm.current_set.Action_Other_Team_Wins(side);
                                Sf_action_update_interface_event();
                                if (save_state == true)
                                {
                                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), "");
                                }
                            }
                        };
                        Navigation.PushModalAsync(modalPage);
                    }
                }
                
                return;
            }
            else
            {
                if (side == enums.Home_Away.Home)
                {
                    PlayerSelectPage = new PlayerBenchSelect(enums.Home_Away.Home, players,true);
                }
                else
                {
                    PlayerSelectPage = new PlayerBenchSelect(enums.Home_Away.Away, players,true);
                }

                if (FixDoubleClick(PlayerSelectPage))
                {
                    PlayerSelectPage.Disappearing += (sender3, e3) =>
                    {
                        if (PlayerSelectPage.selected_player != null)
                        {
                            var p = PlayerSelectPage.selected_player;

                            // All current_action injury fields are cleared before one branch fills
                            // them in, so values from an earlier injury are not reused.
                            sf.mm.current_set.current_action_injured_Id = null;
                            sf.mm.current_set.current_action_injured_Id2 = null;
                            sf.mm.current_set.current_action_injured_At_Position = 0;
                            sf.mm.current_set.current_action_new_player_id = null;
                            sf.mm.current_set.current_action_new_player_id2 = null;
                            sf.mm.current_set.current_action_new_player_At_Position = 0;
                            sf.mm.current_set.current_action_new_libero_id = null;
                            sf.mm.current_set.current_action_injured_From = enums.Injured_From.None;

                            // Each injury replacement adds one to the team's swap count, whichever
                            // branch follows.
                            if (side == enums.Home_Away.Home)
                            {
                                sf.mm.current_set.home_team_swap_count += 1;
                            }
                            else
                            {
                                sf.mm.current_set.away_team_swap_count += 1;
                            }

                            // Positions below 7 are court slots; the Lf11 and Lf12 branches cover
                            // the two libero slots, and those fill only the injured fields, with
                            // no new-player fields.
                            if (selected_player.current_position < 7)
                            {
                                sf.mm.current_set.current_action_injured_At_Position = selected_player.current_position;
                                sf.mm.current_set.current_action_injured_From = enums.Injured_From.Court;
                                sf.mm.current_set.current_action_injured_Id = selected_player.id;

                                sf.mm.current_set.current_action_new_player_id = p.id;
                                sf.mm.current_set.current_action_new_player_id2 = null;
                                sf.mm.current_set.current_action_new_player_At_Position = selected_player.current_position;

                                selected_player.injured_player_on_field = true;

                                sf.mm.current_set.comments.Add(new Comment("Exception swap for team " + selected_player.team.name +
                                "\r\n field player " + selected_player.old_position +
                                " by bench player " + p.shirt_number, side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score));


                                if (save_state)
                                {
                                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), p.id.ToString());
                                    Sf_action_update_interface_event();
                                }
                            }
                            else if (selected_player.current_position == (int)Lpos.Lf11)
                            {
                                sf.mm.current_set.current_action_injured_At_Position = (int)Lpos.Lf11;
                                sf.mm.current_set.current_action_injured_From = enums.Injured_From.Lf11;
                                // For a libero slot, the injured id comes from whoever the set
                                // records in that slot, not from selected_player.
                                sf.mm.current_set.current_action_injured_Id = sf.mm.current_set.get_libro_player(side, (int)Lpos.Lf11);

                                sf.mm.current_set.current_action_new_player_id = null;
                                sf.mm.current_set.current_action_new_player_id2 = null;
                                sf.mm.current_set.current_action_new_player_At_Position = 0;

                                sf.mm.current_set.comments.Add(new Comment("Exception swap for team " + selected_player.team.name +
                                "\r\n Libero player" + selected_player.shirt_number + " replaced by bench player " + p.shirt_number, side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score));


                                if (save_state)
                                {
                                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), p.id.ToString());
                                    Sf_action_update_interface_event();
                                }
                            }
                            else if (selected_player.current_position == (int)Lpos.Lf12)
                            {
                                sf.mm.current_set.current_action_injured_At_Position = (int)Lpos.Lf12;
                                sf.mm.current_set.current_action_injured_From = enums.Injured_From.Lf12;
                                sf.mm.current_set.current_action_injured_Id = sf.mm.current_set.get_libro_player(side, (int)Lpos.Lf12);

                                sf.mm.current_set.current_action_new_player_id = null;
                                sf.mm.current_set.current_action_new_player_id2 = null;
                                sf.mm.current_set.current_action_new_player_At_Position = 0;

                                sf.mm.current_set.comments.Add(new Comment("Exception swap for team " + selected_player.team.name +
                                "\r\n Libero player" + selected_player.shirt_number + " replaced by bench player " + p.shirt_number, side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score));


                                if (save_state)
                                {
                                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), p.id.ToString());
                                    Sf_action_update_interface_event();
                                }
                            }
                            // Cleared only when a player was chosen; closing the picker without a
                            // choice skips the swap count and the injury record.
                            PlayerSelectPage = null;
                        }
                    };

                    Navigation.PushModalAsync(PlayerSelectPage);
                }
                

            }

        }
        #endregion ************************ END INJURY ***************************


        #endregion <<<<< end Player Code *>>>>

        #region <<<<<<<<<<< TEAM CODE>>>>>>>>>>>>

        /// <summary>
        /// Records at most one improper request per team per set; a repeat is ignored and not saved
        /// again, but the screen still refreshes.
        /// </summary>
        private void Add_Improper_Reaquest(enums.Home_Away side)
        {
            if (side==enums.Home_Away.Home)
            {
                if (sf.mm.current_set.home_team_improper_request == false) {
                    sf.mm.current_set.home_team_improper_request = true;
                    sf.mm.current_set.Save_State(enums.action.Improper_Req, side, sf.mm.current_set.home_team_score.ToString(), sf.mm.current_set.away_team_score.ToString(), true);
                }
            }
            else if (side == enums.Home_Away.Away)
            {
                if (sf.mm.current_set.away_team_improper_request == false)
                {
                    sf.mm.current_set.away_team_improper_request = true;
                    sf.mm.current_set.Save_State(enums.action.Improper_Req, side, sf.mm.current_set.home_team_score.ToString(), sf.mm.current_set.away_team_score.ToString(), true);
                }
            }
            Sf_action_update_interface_event();
        }
       
        /// <summary>
        /// Shows the time-out popup and waits until it closes; buttons are disabled when the
        /// official presses close.
        /// </summary>
        private async Task<string> LaunchTimeOut(string tite, enums.time_out time_out)
        {
            var view = new TimeOutDialog(tite, "Ok", time_out);
            var popup = new PopupDialog<string>(view);
            view.CloseButtonEventHandler += (obj, eventArgs) =>
            {
                // SetResult throws if the task is already completed, so the close handler must
                // fire only once per popup.
                popup.PageClosedTaskCompletionSource.SetResult("OK");
                Disable_Buttons();
            };
            await PopupNavigation.Instance.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;
        }

        private async Task<string> ShowStartMatchDialog(string tite)
        {
            var view = new StartMatchDialog(tite, "Ok");
            var popup = new PopupDialog<string>(view);
            view.CloseButtonEventHandler += (obj, eventArgs) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult("OK");
                // The game starts only from the close button; the match does not start unless that
                // button is pressed.
                sf.Action_Start_Game();
            };
            await PopupNavigation.Instance.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;
        }
        /// <summary>
        /// Asks how many points to deduct, up to MaxPoint, then asks for confirmation; Cancel
        /// finishes the popup without deducting anything.
        /// </summary>
        private async Task<string> ShowEditScore(enums.Home_Away side, int MaxPoint)
        {
            var inputView = new PointEditDialog(MaxPoint);
            var popup = new PopupDialog<string>(inputView);

            inputView.CancelButtonEventHandler += (obj, eventArgs) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult("OK");
            };

            inputView.CloseButtonEventHandler += (obj, eventArgs) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult("OK");
                // The popup's task completes first; the confirmation runs on its own modal, and
                // only a positive answer subtracts the points.
                var modalPage = new DialogMessage("Deduct points", "Are you sure you want to deduct " + inputView.Points + " point(s)?"); 
                if (FixDoubleClick(modalPage))
                {
                    modalPage.Disappearing += (sender3, e3) =>
                    {
                        if (modalPage.dialog_result == true)
                        {
                            if (side == enums.Home_Away.Home)
                            {
                                // The team name, the deducted points and the official's comment
                                // are combined into the recorded score note.
                                sf.Action_Team_Subtract_Score(side, inputView.Points.ToInt(), sf.mm.home_team.name + ": Points Subtracted (" + inputView.Points + ")\r\n" + inputView.Comment);
                            }
                            else
                            {
                                sf.Action_Team_Subtract_Score(side, inputView.Points.ToInt(), sf.mm.away_team.name + ": Points Subtracted (" + inputView.Points + ")\r\n" + inputView.Comment);
                            }
                        }
                    };
                    Navigation.PushModalAsync(modalPage);
                }                
            };
            await PopupNavigation.Instance.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;
        }

       #endregion<<<<<<<<<<<TEAM CODE END >>>>>>>>>
    }
}
