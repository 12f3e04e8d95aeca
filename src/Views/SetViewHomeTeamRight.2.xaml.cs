using System;
using System.Collections.ObjectModel;
using System.Linq;

using CustomRenderer;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using TelviRa.Helper;
using TelviRa.Model;
using TelviRa.Model.Enums;
using TelviRa.Model.Interface;
using TelviRa.Views.Alerts;
using TelviRa.Views.Dialog;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    public partial class SetViewHomeTeamRight : ContentPage
    {

        /// <summary>
        /// Entry point for a substitution or a sanctioned removal. It does nothing unless the team
        /// is still under the substitution limit. A player coming back is taken from
        /// player_swapped_with_id for the current set. Otherwise the official picks from the bench,
        /// and when no bench player is left the flow goes straight to the checks, which report the
        /// failure.
        /// </summary>
        private void Player_Swap(enums.Home_Away side, PlayerModel selected_player, enums.enum_player_cards sanction, enums.Swap_Type swap_type, bool add_player_sanction = false, bool save_state = true)
        {
            // Check_Swap_Exceeded returns false once the team has 6 substitutions. In that case it
            // has already shown either the limit dialog or the other-team-wins prompt, so nothing
            // more happens here.
            if (Check_Swap_Exceeded(side, selected_player, sanction))
            {

                // This stays null when the selected player is a libero or has no partner for this
                // set, and a null value sends the flow to the bench picker below.
                PlayerModel original_selected = null;

                //Player swapping back onto playing court
                if (selected_player.liberals == false)
                {
                    //Get currently shown player on interface if side and position
                    original_selected = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_view).Cast<PlayerModel>().Where(n => n.id == selected_player.player_swapped_with_id[sf.mm.current_set_id]).FirstOrDefault();

                    // This lookup overwrites the bench_view result just above, so only the full
                    // team lookup decides the returning partner.
                    original_selected = sf.mm.get_team_players_from_id(side, selected_player.player_swapped_with_id[sf.mm.current_set_id]);

                    // A partner that is a libero, or that currently has a libero standing in,
                    // can't come back through a normal swap.
                    if (original_selected != null)
                    {
                        //Check again just in case
                        if (original_selected.liberals || original_selected.libero_on_court)
                        {
                            Display_Player_Cannot_Be_Swapped();
                            return;
                        }
                        
                    }
                }

                PlayerBenchSelect PlayerSelectPage = null;
                // Reaching this point means there is no fixed partner to return, so the
                // replacement must be chosen from the available bench for the current set, ordered
                // by shirt number.
                if (original_selected == null)
                {
                    if (side == enums.Home_Away.Home)
                    {
                        ObservableCollection<PlayerModel> pml = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.Available, sf.mm.current_set_id).Cast<PlayerModel>().OrderBy(n => n.shirt_number));
                        //Libero can only come in to place of back row
                        if (Variables.liberos_active == true & sanction == enums.enum_player_cards.None)
                        {
                            // Positions 1, 5 and 6 are the back row. Liberos are only offered for
                            // these, and only for a normal swap with no sanction.
                            if (selected_player.position == 1 || selected_player.position == 5 || selected_player.position == 6)
                            {
                                // Each libero slot is filled only when that libero exists, so the
                                // list can have zero, one or two liberos added.
                                if (((Collection<PlayerModel>)sf.interface_home_team_player_libro)[0] != null)
                                {
                                    pml.Add(((Collection<PlayerModel>)sf.interface_home_team_player_libro)[0]);
                                }

                                if (((Collection<PlayerModel>)sf.interface_home_team_player_libro)[1] != null)
                                {
                                    pml.Add(((Collection<PlayerModel>)sf.interface_home_team_player_libro)[1]);
                                }
                            }
                        }

                        // The picker is created only when there is at least one candidate.
                        // Otherwise PlayerSelectPage stays null and the no-player path below is
                        // used.
                        if (((Collection<PlayerModel>)pml).Count > 0)
                        {
                            PlayerSelectPage = new PlayerBenchSelect(enums.Home_Away.Home, pml, false, "", okToCancelAlert: true);
                        }
                        
                    }
                    else
                    {
                        ObservableCollection<PlayerModel> pma = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Away, enums.Bench_Select.Available, sf.mm.current_set_id).Cast<PlayerModel>().OrderBy(n => n.shirt_number));

                        // This is the same back-row libero rule as for the home side, applied to
                        // the away liberos.
                        if (Variables.liberos_active == true & sanction == enums.enum_player_cards.None)
                        {
                            if (selected_player.position == 1 || selected_player.position == 5 || selected_player.position == 6)
                            {
                                if (((Collection<PlayerModel>)sf.interface_away_team_player_libro)[0] != null)
                                {
                                    pma.Add(((Collection<PlayerModel>)sf.interface_away_team_player_libro)[0]);
                                }

                                if (((Collection<PlayerModel>)sf.interface_away_team_player_libro)[1] != null)
                                {
                                    pma.Add(((Collection<PlayerModel>)sf.interface_away_team_player_libro)[1]);
                                }
                            }
                        }

                        if (((Collection<PlayerModel>)pma).Count > 0)
                        {
                            PlayerSelectPage = new PlayerBenchSelect(enums.Home_Away.Away, pma, false, "", okToCancelAlert: true);
                        }
                        
                    }

                    //No more players to swap in skip player selection screen
                    if (PlayerSelectPage == null) {
                        // Passing a null new player makes the checks show either "cannot swap" or,
                        // for a sanction, the other-team-wins prompt.
                        Player_Swap_checks(side, selected_player, null, sanction, swap_type, add_player_sanction: add_player_sanction, save_state: save_state);
                        return;
                    }
                    
                    // The swap only goes ahead once the picker closes with a selection. Closing it
                    // without a choice leaves the lineup as it was.
                    PlayerSelectPage.Disappearing += (sender2, e2) =>
                    {
                        PlayerModel SelectedPlayer = PlayerSelectPage.selected_player;
                        if (SelectedPlayer != null)
                        {
                            original_selected = SelectedPlayer;
                            Player_Swap_checks(side, selected_player, original_selected, sanction, swap_type, add_player_sanction: add_player_sanction, save_state: save_state);
                        }
                        PlayerSelectPage = null;
                    };

                    // FixDoubleClick guards against pushing the same page twice after a repeated
                    // tap.
                    if (FixDoubleClick(PlayerSelectPage) == true)
                    {
                        Navigation.PushModalAsync(PlayerSelectPage);
                    }
                }
                else
                {

                    Player_Swap_checks(side, selected_player, original_selected, sanction, swap_type, add_player_sanction: add_player_sanction, save_state: save_state);
                }
            }
        }

        /// <summary>
        /// The action is saved only after the team has a captain on court. If none is on court, the
        /// official first picks a field captain from the non-libero players in a position, and only
        /// then is the action saved and the interface refreshed. Pass enums.action.None to skip
        /// saving.
        /// </summary>
        private void Check_Captain_On_Court(enums.Home_Away side, enums.action action_message, string ext1,string ext2)
        {

            PlayerBenchSelect PlayerSelectPage = null;
            // The selection list is built only after the "No Captain on Court" dialog closes, so
            // it reflects the lineup as it is after the swap.
            if (sf.Is_Captain_On_Court(side) == false)
            {
                DialogMessage modalPage = new DialogMessage("No Captain on Court", "No Captain on Court", true);

                modalPage.Disappearing += (sender2, e2) =>
                {
                    ObservableCollection<PlayerModel> pma;
                    if (side == enums.Home_Away.Home)
                    {
                        pma = new ObservableCollection<PlayerModel>(sf.mm.home_team_players.Cast<PlayerModel>().Where(n => n.position > 0 && n.liberals == false));
                    }
                    else
                    {
                        pma = new ObservableCollection<PlayerModel>(sf.mm.away_team_players.Cast<PlayerModel>().Where(n => n.position > 0 && n.liberals == false));
                    }

                    PlayerSelectPage = new PlayerBenchSelect(side, pma, false, "Select Field Captain", true, true);

                    // The picker was just created, so this check is always true.
                    if (PlayerSelectPage != null)
                    {
                        PlayerSelectPage.Disappearing += (sender3, e3) =>
                        {
                            PlayerModel SelectedPlayer = PlayerSelectPage.selected_player;
                            if (SelectedPlayer != null)
                            {
                                PlayerModel FieldCaptain = SelectedPlayer;
                                sf.Set_Field_Captain(side, FieldCaptain);

                                if (action_message != enums.action.None)
                                {
                                    // The action is logged only after a captain has been chosen.
                                    // Cancelling the picker means the action is not saved.
                                    sf.mm.current_set.Save_State(action_message, side,ext1,ext2, save_to_server: true);
                                }

                                Sf_action_update_interface_event(null);
                            }
                            PlayerSelectPage = null;
                        };
                        Navigation.PushModalAsync(PlayerSelectPage);
                        Sf_action_update_interface_event(null);

                    }
                    else
                    {
                        Sf_action_update_interface_event(null);
                    }
                };

                Navigation.PushModalAsync(modalPage);

            }
            else
            {

                // A captain is already on court, so the action is saved right away.
                if (action_message != enums.action.None)
                {
                    sf.mm.current_set.Save_State(action_message, side, ext1, ext2, save_to_server: true);
                }

                Sf_action_update_interface_event(null);

            }
        }

        /// <summary>
        /// Checks that the incoming player is allowed, then swaps them into original_player's court
        /// slot (position - 1, counting from zero). When save_state is set it logs the swap through
        /// the captain check, and it warns at 5 or 6 team substitutions.
        /// </summary>
        private void Player_Swap_checks(enums.Home_Away side, PlayerModel original_player, PlayerModel new_player, enums.enum_player_cards sanction, enums.Swap_Type swap_type, bool add_player_sanction = false, bool save_state = true)
        {
            // There is no replacement. A normal swap is refused, while a sanctioned removal with
            // no replacement means the other team would win.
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
                return;
            }
            else
            {
                //Player is injured cannot swap  
                if (new_player.injured == true)
                {
                    Display_Player_Cannot_Be_Swapped();
                    return;
                }

                //Player total sanction check player might be banned for current set
                bool set_banned = false;
                if (new_player.player_sanction != null)
                {
                    set_banned = new_player.player_sanction.set_ban;
                }

                // A player who has exceeded their swap count, or who is banned for this set, can't
                // come in. This gives the same two outcomes as having no replacement.
                if (new_player.swap_count_exceeded | set_banned == true)
                {
                    if (sanction == enums.enum_player_cards.None)
                    {
                        Display_Player_Cannot_Be_Swapped();
                    }
                    else
                    {
                        Display_Other_Team_Will_Win(side, original_player, sanction);
                    }
                    return;
                }
            }

            // This value is captured before the swap changes the lineup, but it is not used
            // afterwards.
            int ori_position = original_player.position;

            if (sanction == enums.enum_player_cards.None)
            {

                //Normal swap
                sf.Action_Swap_Team_Player(side, original_player.position - 1, new_player, swap_type, original_player.liberals);

            }
            else
            {

                //Add player sanction if needed
                if (add_player_sanction == true)
                {
                    // The sanction is recorded before the swap, so it applies to the player who is
                    // leaving.
                    sf.Action_Add_Player_Sanction(side, original_player, sanction);
                }

                //Libero left the court, disable libero swap
                if (original_player.liberals == true)
                {

                    if (side == enums.Home_Away.Home)
                    {
                        // Once a sanctioned libero has left, libero swaps stay off for this team
                        // for the rest of the set.
                        sf.mm.current_set.home_team_libero_can_swap = false;
                    }
                    else
                    {
                        sf.mm.current_set.away_team_libero_can_swap = false;
                    }
                }

                //Swap player
                sf.Action_Swap_Team_Player(side, original_player.position - 1, new_player, swap_type, original_player.liberals);
            }

            //Log Swap
            if (save_state == true)
            {
                // A normal swap logs both player ids. A sanctioned swap logs the outgoing player
                // id and the card.
                if (sanction == enums.enum_player_cards.None)
                {
                    Check_Captain_On_Court(side, enums.action.Player_Swap, original_player.id.ToString(), new_player.id.ToString());
                }
                else
                {
                    Check_Captain_On_Court(side, enums.action.Player_Sanction, original_player.id.ToString(), sanction.ToString());
                }

                Sf_action_update_interface_event(null);
            }

            int team_swap_count = sf.mm.current_set.Player_Swap_Count(side);

            // The 5th and 6th substitutions bring a warning. Beyond 6, Check_Swap_Exceeded stops
            // any further swap.
            if ((team_swap_count == 5) || (team_swap_count == 6))
            {

                DialogMessage modalPage;

                if (side == enums.Home_Away.Home)
                {
                    modalPage = new DialogMessage("Player Substitution Information", "Substitution Count " + team_swap_count + " for team " + sf.interface_home_team_name, okToCancelAlert: true);
                }
                else
                {
                    modalPage = new DialogMessage("Player Substitution Information", "Substitution Count " + team_swap_count + " for team " + sf.interface_away_team_name, okToCancelAlert: true);
                }

                if (FixDoubleClick(modalPage) == true)
                {
                    Navigation.PushModalAsync(modalPage);
                }

            }
        }


        /// <summary>
        /// Returns true while the team has fewer than 6 substitutions in the current set. At 6 or
        /// more it returns false after showing a dialog. For a card above Yellow the
        /// other-team-wins prompt is shown, and for Yellow or lower the plain limit message is
        /// shown.
        /// </summary>
        private bool Check_Swap_Exceeded(enums.Home_Away side, PlayerModel selected_player, enums.enum_player_cards sanction)
        {
            if (sf.mm.current_set.Player_Swap_Count(side) >= 6)
            {
                if (sanction > enums.enum_player_cards.Yellow)
                {
                    Display_Other_Team_Will_Win(side, selected_player, sanction);

                    return false;
                }
                else
                {

                    DialogMessage modalPage = new DialogMessage("Player Substitution", "Player Substitution Exceeded", okToCancelAlert: true);

                    if (FixDoubleClick(modalPage) == true)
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
        /// The win goes to the side opposite `side`. The sanction and the win are applied only if
        /// the official confirms. The state is saved only when save is true, and no caller here
        /// passes true.
        /// </summary>
        private void Display_Other_Team_Will_Win(enums.Home_Away side, PlayerModel original_player, enums.enum_player_cards sanction, bool save = false)
        {

            String teamMoreSwaps = "";

            if (side == enums.Home_Away.Home)
            {
                teamMoreSwaps = "Away";
            }
            else
            {
                teamMoreSwaps = "Home";
            }

            DialogMessage modalPage = new DialogMessage("Win", "The " + teamMoreSwaps + " Team Will Win, Are You Sure?");

            if (FixDoubleClick(modalPage) == true)
            {
                modalPage.Disappearing += (sender3, e3) =>
                {

                    // dialog_result is true only on confirmation, so cancelling changes nothing.
                    if (modalPage.dialog_result == true)
                    {
                        sf.Action_Add_Player_Sanction(side, original_player, sanction);

                        sf.mm.current_set.Action_Other_Team_Wins(side);

                        if (save == true)
                        {
                            sf.mm.current_set.Save_State(enums.action.Player_Sanction, side, sf.mm.current_set.home_team_score.ToString(), sf.mm.current_set.away_team_score.ToString(), save_to_server: true);
                        }
                    }
                };

                Navigation.PushModalAsync(modalPage);
            }


        }

        private void Display_Player_Cannot_Be_Swapped()
        {
            DialogMessage modalPage = new DialogMessage("Swap Player", "Cannot Swap Player", okToCancelAlert: true);

            if (FixDoubleClick(modalPage) == true)
            {
                Navigation.PushModalAsync(modalPage);
            }
        }

        private void Display_Player_Cannot_Redesignate()
        {

            DialogMessage modalPage = new DialogMessage("Redesignate Player", "Cannot Redesignate Libero", okToCancelAlert: true);

            if (FixDoubleClick(modalPage) == true)
            {
                Navigation.PushModalAsync(modalPage);
            }

        }

        //Injury =No player to swap in
        private void Player_Swap_injury(enums.Home_Away side, PlayerModel selected_player, bool isLibero, bool save_state = true, bool redesignate = false)
        {

            // This gives the libero slot from a position number above 6. For example, position 7
            // gives slot 1.
            int LibroPos = selected_player.position - 6;

            PlayerBenchSelect PlayerSelectPage = null;

            ObservableCollection<PlayerModel> players;

            // An injured libero who is not being redesignated stays marked on the field, and the
            // libero exception swap is enabled only if they were the first libero. A comment is
            // added to the scoresheet, and no bench picker is shown.
            if (selected_player.liberals == true & redesignate == false)
            {

                //libero injury
                selected_player.injured_First_Libero = selected_player.First_Libero;

                selected_player.injured = true;

                //Swap out libero player keep him on the field to get him back later
                selected_player.libero_keep_on_field = true;

                //Allow libero exception swap
                if (side == enums.Home_Away.Home)
                {
                    sf.mm.current_set.home_team_libero_can_swap = selected_player.First_Libero;
                }
                else
                {
                    sf.mm.current_set.away_team_libero_can_swap = selected_player.First_Libero;
                }

                if (side == enums.Home_Away.Home)
                {
                    sf.mm.current_set.comments.Add(new Comment("Exception swap for Home Team " + sf.mm.home_team.name + "\r\n Libero player" + selected_player.shirt_number + " Injured and not replaced", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false, false));
                }
                else
                {
                    sf.mm.current_set.comments.Add(new Comment("Exception swap for Visitor Team " + sf.mm.away_team.name + "\r\n Libero player" + selected_player.shirt_number + " Injured and not replaced ", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false, false));
                }

                if (save_state == true)
                {
                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), "");

                    Sf_action_update_interface_event(null);
                }

                // Players are recounted without reloading the liberos or the database, so the
                // injury flags set above are kept.
                sf.mm.Calc_Players_Playing(recalc_liberos: false, refresh_from_db: false);

                return;
            }
            else if (selected_player.liberals == true & redesignate == true)
            {

                //libero injury
                selected_player.injured_First_Libero = selected_player.First_Libero;

                selected_player.injured = true;

                selected_player.libero_keep_on_field = true;

                //Allow libero exception swap
                if (side == enums.Home_Away.Home)
                {
                    sf.mm.current_set.home_team_libero_can_swap = selected_player.First_Libero;
                }
                else
                {
                    sf.mm.current_set.away_team_libero_can_swap = selected_player.First_Libero;
                }

                if (save_state == true)
                {
                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), "");

                    Sf_action_update_interface_event(null);
                }

                sf.mm.Calc_Players_Playing(recalc_liberos: false, refresh_from_db: false);

                // For a redesignation, the bench list includes candidates who can be chosen as the
                // new libero.
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Normal_With_Libero_select);
            }
            else
            {

                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception, sf.mm.current_set_id);

                // This overwrites the set-filtered list just above, so the exception bench used
                // here is not limited to the current set.
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception);
            }

            // An empty list blocks a libero redesignation. For a court player, it means the other
            // team wins unless the official cancels.
            if (players.Count == 0)
            {
                string teamMoreSwaps = "";

                if (side == enums.Home_Away.Home)
                {
                    teamMoreSwaps = "Away";
                }
                else
                {
                    teamMoreSwaps = "Home";
                }

                if (selected_player.liberals == true)
                {
                    Display_Player_Cannot_Redesignate();
                }
                else
                {

                    DialogMessage modalPage = new DialogMessage("Win", "The " + teamMoreSwaps + " Team Will Win, Are You Sure?");

                    if (FixDoubleClick(modalPage) == true)
                    {
                        modalPage.Disappearing += (sender3, e3) =>
                        {

                            if (modalPage.dialog_result == true)
                            {
                                // When confirmed, this goes on to the player sanction flow rather
                                // than ending the set directly.
                                sf.Display_Player_Sanction(side, selected_player);
                            }
                        };

                        Navigation.PushModalAsync(modalPage);
                    }
                }

            }
            else
            {

                // Both branches create the same page.
                if (side == enums.Home_Away.Home)
                {
                    PlayerSelectPage = new PlayerBenchSelect(side, players, redesignate: true, okToCancelAlert: true);
                }
                else
                {

                    PlayerSelectPage = new PlayerBenchSelect(side, players, redesignate: true, okToCancelAlert: true);

                }

                if (FixDoubleClick(PlayerSelectPage) == true)
                {


                    PlayerSelectPage.Disappearing += (sender3, e3) =>
                    {
                        PlayerModel SelectedPlayer = PlayerSelectPage.selected_player;

                        if (SelectedPlayer != null)
                        {
                            // The chosen player takes over the libero slot at LibroPos, replacing
                            // the injured player.
                            sf.Action_Change_Libero_Redesignation(side, LibroPos, selected_player, SelectedPlayer, swap_injury: true, save_state: save_state);
                        }

                        PlayerSelectPage = null;
                    };

                    Navigation.PushModalAsync(PlayerSelectPage);
                }

            }


        }

        /// <summary>
        /// An improper request is recorded at most once per team per set. A repeat only refreshes
        /// the interface and adds no new saved state.
        /// </summary>
        private void Add_Improper_Reaquest(enums.Home_Away side)
        {
            if (side == enums.Home_Away.Home)
            {
                if (sf.mm.current_set.home_team_improper_request == false)
                {
                    sf.mm.current_set.home_team_improper_request = true;

                    // The score at the moment of the request is saved along with it.
                    sf.mm.current_set.Save_State(enums.action.Improper_Req, side, sf.mm.current_set.home_team_score.ToString(), sf.mm.current_set.away_team_score.ToString(), save_to_server: true);
                }
            }
            else if (side == enums.Home_Away.Away)
            {
                if (sf.mm.current_set.away_team_improper_request == false)
                {
                    sf.mm.current_set.away_team_improper_request = true;

                    sf.mm.current_set.Save_State(enums.action.Improper_Req, side, sf.mm.current_set.home_team_score.ToString(), sf.mm.current_set.away_team_score.ToString(), save_to_server: true);
                }
            }

            Sf_action_update_interface_event(null);
        }

        /// <summary>
        /// Shows the time-out popup and waits until its close button sets the result, and only then
        /// removes the popup. Closing it also disables the buttons.
        /// </summary>
        async System.Threading.Tasks.Task<string> LaunchTimeOut(string tite, enums.time_out time_out)
        {
            var inputView = new TimeOutDialog(tite, "Ok", time_out);

            var popup = new PopupDialog<string>(inputView);

            inputView.CloseButtonEventHandler += (sender, obj) =>
            {
                // SetResult throws if it is called a second time, so a second close event on the
                // same popup would fail.
                popup.PageClosedTaskCompletionSource.SetResult("OK");
                Disable_Buttons();
            };
            await PopupNavigation.Instance.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;
        }

        /// <summary>
        /// The match starts only when the popup's close button is pressed, at the same moment the
        /// result is completed.
        /// </summary>
        async System.Threading.Tasks.Task<string> ShowStartMatchDialog(string tite) {
            var inputView = new StartMatchDialog(tite, "Ok");

            var popup = new PopupDialog<string>(inputView);

            inputView.CloseButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult("OK");
                sf.Action_Start_Game();
            };

            await PopupNavigation.Instance.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;

        }

        /// <summary>
        /// Offers a point deduction of up to MaxPoint. Both cancel and close finish the popup with
        /// "OK", so the return value doesn't tell them apart. Points are subtracted only after a
        /// separate confirmation dialog.
        /// </summary>
        async System.Threading.Tasks.Task<string> ShowEditScore(enums.Home_Away side, int MaxPoint)
        {
            var inputView = new PointEditDialog(MaxPoint);

            var popup = new PopupDialog<string>(inputView);
            inputView.CancelButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult("OK");
            };

            inputView.CloseButtonEventHandler += (sender, obj) =>
            {
                // The popup is completed before confirmation, so it is already gone when the
                // confirmation is answered. Declining there does not reopen the editor.
                popup.PageClosedTaskCompletionSource.SetResult("OK");

                DialogMessage modalPage = new DialogMessage("Deduct points", "Are you sure you want to deduct " + inputView.Points + " point(s)?");

                if (FixDoubleClick(modalPage) == true)
                {
                    modalPage.Disappearing += (sender3, e3) =>
                    {

                        if (modalPage.dialog_result == true)
                        {
                            if (side == enums.Home_Away.Home)
                            {
                                // Points is converted with Tools.ToInt. The comment text starts
                                // with the team name and the count, followed by the official's
                                // comment on a new line.
                                sf.Action_Team_Subtract_Score(side, Tools.ToInt(inputView.Points), sf.mm.home_team.name + ": Points Subtracted (" + inputView.Points + ")\r\n" + inputView.Comment, true);
                            }
                            else
                            {
                                sf.Action_Team_Subtract_Score(side, Tools.ToInt(inputView.Points), sf.mm.away_team.name + ": Points Subtracted (" + inputView.Points + ")\r\n" + inputView.Comment, true);
                            }
                        }
                    };

                    Navigation.PushModalAsync(modalPage);
                }
            };
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;
        }
    }
}
