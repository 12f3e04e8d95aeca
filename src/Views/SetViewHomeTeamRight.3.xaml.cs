using CustomRenderer;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TelviRa.Model;
using TelviRa.Model.Enums;
using TelviRa.Model.Interface;
using TelviRa.Views.Alerts;
using Xamarin.Forms;

namespace TelviRa.Views
{
    public partial class SetViewHomeTeamRight : ContentPage
    {
        private void Sf_action_update_interface_event(object sender)
        {
            // Everything below touches UI elements, so it is marshalled to the main thread. The
            // event that calls this may be raised from any thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // The sf.interface_* values read below are refreshed first, so the buttons show
                // current values.
                sf.Update_Interface();

                // This assumes a home_team_player_N button exists in the XAML for every N up to
                // number_of_players. FindByName returns null for a missing name, and then the
                // Player assignment throws.
                for (int xx = 0; xx < sf.mm.number_of_players; xx++)
                {
                    VolleyButton p = this.FindByName<VolleyButton>("home_team_player_" + (xx + 1));
                    p.Player = sf.interface_home_team_players[xx];
                    p.IsVisible = true;
                }

                for (int xx = 0; xx < sf.mm.number_of_players; xx++)
                {
                    VolleyButton p = this.FindByName<VolleyButton>("away_team_player_" + (xx + 1));
                    p.Player = sf.interface_away_team_players[xx];
                    p.IsVisible = true;
                }

                // Slots 6 and 7 of the interface player arrays hold the two liberos. Each array
                // must therefore have at least 8 entries even when a team has fewer liberos. An
                // empty slot is null and skipped, which leaves that libero button as it was.
                for (int xx = 0; xx < 2; xx++)
                {
                    PlayerModel p = sf.interface_home_team_players[xx + 6];
                    // check if not null
                    if (p != null)
                    {
                        // duplicated but quick fix
                        p.side = TelviRa.Model.Enums.enums.Home_Away.Home;

                        VolleyButton btn = this.FindByName<VolleyButton>("home_team_libro_" + (xx + 1));
                        btn.AutoDisable = true;
                        // The libero is marked dirty before it is assigned to the button, so the
                        // button redraws from the side value just set.
                        p.MakeDirty();
                        btn.Player = p;
                        // A libero marked selected is hidden from the libero area.
                        btn.IsVisible = !p.selected;
                    }
                }

                for (int xx = 0; xx < 2; xx++)
                {
                    PlayerModel p = sf.interface_away_team_players[xx + 6];
                    // check if not null
                    if (p != null)
                    {
                        // duplicated but quick fix
                        p.side = TelviRa.Model.Enums.enums.Home_Away.Away;
                        p.MakeDirty();

                        VolleyButton btn = this.FindByName<VolleyButton>("away_team_libro_" + (xx + 1));
                        btn.AutoDisable = true;
                        btn.Player = p;
                        btn.IsVisible = !p.selected;
                    }
                }

                home_team_to.Text = sf.interface_home_team_time_out;
                away_team_to.Text = sf.interface_away_team_time_out;
                cmdAwayTWSanction.Text = sf.interface_away_team_time_waste;
                cmdHomeTWSanction.Text = sf.interface_home_team_time_waste;


                // The sanction is reset to None first. A team with no sanction left then clears a
                // card shown by an earlier refresh.
                cmdHometeam.Sanction = enums.enum_player_cards.None;
                SanctionModel sanction = sf.Get_Top_Home_Team_Sanction();

                if (sanction != null)
                {
                    cmdHometeam.Sanction = sanction.card;
                }

                cmdAwayTeam.Sanction = enums.enum_player_cards.None;

                sanction = sf.Get_Top_Away_Team_Sanction();

                if (sanction != null)
                {
                    cmdAwayTeam.Sanction = (enums.enum_player_cards)sanction.card;
                }

                // Bench buttons are filled in shirt-number order. Buttons beyond the bench count
                // are not hidden here, so buttons made visible by an earlier, longer bench stay as
                // they were.
                ObservableCollection<PlayerModel> bench_models_home = new ObservableCollection<PlayerModel>(
                sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.bench_view).OrderBy(p => p.shirt_number));
               
                // This needs a home_team_bench_N button for every bench player, or FindByName
                // returns null.
                for (int xx = 0; xx < bench_models_home.Count; xx++)
                {
                    VolleyButton p = this.FindByName<VolleyButton>("home_team_bench_" + (xx + 1));
                    p.Player = bench_models_home[xx];
                    p.IsVisible = true;
                }

                ObservableCollection<PlayerModel> bench_models_away = new ObservableCollection<PlayerModel>(
                sf.mm.Get_BenchPlayers(enums.Home_Away.Away, enums.Bench_Select.bench_view).OrderBy(p => p.shirt_number));

                for (int xx = 0; xx < bench_models_away.Count; xx++)
                {
                    VolleyButton p = this.FindByName<VolleyButton>("away_team_bench_" + (xx + 1));
                    p.Player = bench_models_away[xx];
                    p.IsVisible = true;
                }

                // Keeps at most the last five undo entries, oldest first, so they map onto the
                // undo_1..undo_5 buttons. Example: 8 entries skip 3 and show entries 3 to 7; 3
                // entries skip Math.Max(0, -2) = 0 and show all three.
                UndoItem[] item_to_undo = sf.mm.current_set.undo_list.Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5)).ToArray();
                var count_undo = item_to_undo.Count();
                // A single undo entry shows the "Setup Set" button. Any other count, including
                // zero, hides it.
                if (count_undo.Equals(1))
                {
                    reset_Set.Text = "Setup Set";
                    reset_Set.IsVisible = true;
                }
                else
                {
                    reset_Set.Text = "";
                    reset_Set.IsVisible = false;
                }

                // Always walks all five undo buttons, so slots past count_undo are blanked and
                // hidden and no stale text stays from an earlier, longer list.
                for (int pp = 0; pp < 5; pp++) {

                    VolleyButton btn = this.FindByName<VolleyButton>("undo_" + (pp + 1));
                    if (pp < count_undo)
                    {

                        btn.Text = item_to_undo[pp].name + " " + GetScore(item_to_undo[pp]);
                        btn.IsVisible = true;
                        btn.HorizontalTextAlignment = GetUndoAlign(item_to_undo[pp].side);
                        btn.BorderColor = GetUndoColor(item_to_undo[pp].side);
                        btn.TextColor = GetUndoColor(item_to_undo[pp].side);

                        // Only the newest visible entry, the last element of item_to_undo, gets
                        // the light blue background. All the others are reset to white.
                        if (count_undo.Equals(pp+1))
                        {
                            btn.BackgroundColor = Color.LightBlue;
                        }
                        else
                        {
                            btn.BackgroundColor = Color.White;
                        }
                    } else {
                        btn.Text = "";
                        btn.IsVisible = false;
                        btn.HorizontalTextAlignment = TextAlignment.Center;
                        btn.BorderColor = Color.Black;
                        btn.TextColor = Color.Black;
                    }
                }

                if (sf.mm. current_set.home_team_improper_request) {
                    home_team_improper_request.Image = "imp_req_red.png";
                } else {
                    home_team_improper_request.Image = "imp_req_black.png";
                }

                if (sf.mm.current_set.away_team_improper_request) {
                    away_team_improper_request.Image = "imp_req_blue.png";
                } else {
                    away_team_improper_request.Image = "imp_req_black.png";
                }

                // Swap Court
                switch (GetType().ToString())
                {
                    case "TelviRa.Views.SetViewHomeTeamLeft":
                        if (sf.mm.current_set.left_side_team == enums.Home_Away.Away)
                        {
                            sf.Action_Swap_Side();
                        }
                        break;
                    // On this page the home team belongs on the right. If the model says home is
                    // on the left, the sides are swapped to bring model and page back in line.
                    case "TelviRa.Views.SetViewHomeTeamRight":

                        if (sf.mm.current_set.left_side_team == enums.Home_Away.Home)
                        {
                            sf.Action_Swap_Side();
                        }
                        break;
                }

            }); // BeginInvokeOnMainThread
        }

        private void Sf_away_team_timeout(object sender, bool not_allowed)
        {
            if (not_allowed)
            {
                Disable_Buttons();
                DialogMessage modalPage = new DialogMessage("Timeout", "Away Team Timeout Not Allowed", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                // FixDoubleClick guards the push. When it returns false, no dialog is shown and
                // Enable_Buttons is never called, so the buttons stay disabled from the line
                // above.
                if (FixDoubleClick(modalPage))
                {
                    modalPage.Disappearing += (sender2, e2) =>
                    {
                        Enable_Buttons();
                    };
                    Navigation.PushModalAsync(modalPage);
                }
            }
            else
            {
                Disable_Buttons();
                // The timeout dialog is awaited on the main thread. Re-enabling the buttons after
                // Disable_Buttons is left to LaunchTimeOut.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LaunchTimeOut(sf.mm.away_team.name + " Timeout", enums.time_out.TO_30);
                });
            }
        }

        private void Sf_compulsory_timeout(object sender)
        {
            Disable_Buttons();
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LaunchTimeOut("Technical Timeout", enums.time_out.TTO_60);
            });
        }

        private void Sf_game_finished_Prompt(object sender)
        {
            Disable_Buttons();

            DialogMessage modalPage = null;
            if (sf.mm.current_set.winning_team == enums.Home_Away.Home)
            {
                modalPage = new DialogMessage("Winner", "Confirm the winner to be " + sf.interface_home_team_name, false, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            else
            {
                modalPage = new DialogMessage("Set complete", "Confirm the winner to be " + sf.interface_away_team_name, false, "ic_action_cloud_download.png", enums.time_out.None, true);
            }

            // Detecting when returning to this page

            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender2, e2) =>
                {
                    // The set is ended only when the dialog confirms. If the user declines, the
                    // buttons stay disabled after Disable_Buttons.
                    if (modalPage.dialog_result == true)
                    {
                        sf.mm.current_set.Action_EndGame();
                    }

                };

                Navigation.PushModalAsync(modalPage);
            }
        }

        private void Sf_game_finished(object sender)
        {
            Disable_Buttons();
            // Player participation is recalculated before the winner dialog and full results are
            // shown.
            sf.mm.Calc_Players_Playing(true);
            DialogMessage modalPage = null;
            if (sf.mm.current_set.winning_team == enums.Home_Away.Home)
            {
                modalPage = new DialogMessage("Set complete", "WINNER: " + sf.interface_home_team_name, true, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            else
            {
                modalPage = new DialogMessage("Set complete", "WINNER: " + sf.interface_away_team_name, true, "ic_action_cloud_download.png", enums.time_out.None, true);
            }

            // Detecting when returning to this page

            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender2, e2) =>
                {
                    FullResults fr = new FullResults();
                    // This order matters: the full results page closes first, then the page is
                    // cleaned, then sf is dropped, and last this set page is popped. Any handler
                    // that runs after sf is set to null would dereference null.
                    fr.Disappearing += (sender3, e3) =>
                    {
                        Enable_Buttons();
                        Clean();
                        sf = null;
                        Navigation.PopModalAsync();
                    };
                    Navigation.PushModalAsync(fr);
                };

                Navigation.PushModalAsync(modalPage);
            }
        }

        private void Sf_home_team_timeout(object sender, bool not_allowed)
        {
            if (not_allowed)
            {
                Disable_Buttons();
                DialogMessage modalPage = new DialogMessage("Timeout", "Home Team Timeout Not Allowed", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(modalPage))
                {
                    modalPage.Disappearing += (sender2, e2) =>
                    {
                        Enable_Buttons();
                    };
                    Navigation.PushModalAsync(modalPage);
                }
            }
            else
            {
                Disable_Buttons();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LaunchTimeOut(sf.mm.home_team.name + " Timeout", enums.time_out.TO_30);
                });
            }
        }

        private void Sf_match_complete_event(object sender, bool EndMatchConfirm)
        {
            if (EndMatchConfirm)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool result = await DisplayAlert("Confirmation", "End Match ?", "Yes", "No");

                    if (!result)
                    {
                        // Declining the prompt reopens the match and saves that state at once.
                        // Confirming leaves match_completed as the event source set it.
                        sf.mm.match_completed = false;
                        sf.mm.Save();
                    }
                });
            }
        }

        private void Sf_swap_side(object sender)
        {
            Disable_Buttons();
            DialogMessage modalPage = new DialogMessage("Player Swap Sides", "Players swap sides", true, "ic_action_cloud_download.png", enums.time_out.None, true);

            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender1, e1) =>
                {
                    Enable_Buttons();
                    // After the side-change dialog, this page is popped and replaced. The page
                    // pushed next is chosen by which team is now on the left, so home ends up on
                    // the side matching the page class.
                    is_set5 = true;
                    Navigation.PopModalAsync();

                    switch (sf.mm.current_set.left_side_team)
                    {
                        case TelviRa.Model.Enums.enums.Home_Away.Home:

                            SetViewHomeTeamLeft set1 = new SetViewHomeTeamLeft();
                            Navigation.PushModalAsync(set1);
                            break;

                        default:

                            SetViewHomeTeamRight set2 = new SetViewHomeTeamRight();
                            Navigation.PushModalAsync(set2);

                            break;
                    }
                };

                Navigation.PushModalAsync(modalPage);
            }
        }

        private async Task cmdHomeSubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            // The button is disabled for the whole edit, so a second tap cannot open a second
            // score editor.
            cmdHomeSubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Home, sf.interface_home_team_points);
            cmdHomeSubstractPoints.IsEnabled = true;
        }

        private async void cmdAwaySubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            // The away handler disables and re-enables the home button, not the away one.
            cmdHomeSubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Away, sf.interface_away_team_points);
            cmdHomeSubstractPoints.IsEnabled = true;
        }

        private void Libero_click(object sender, enums.Home_Away side, int id)
        {

            VolleyButton player_button = (VolleyButton)sender;

            PlayerModel current_player = player_button.Player;


            // Check if player already at page
            if (current_player != null)
            {
                string information = "Unable to play";
                // The PlayerAction flags depend on the libero's state. Injury or a set ban affects
                // the third, fourth and fifth flags, and having played already also sets the
                // fourth.
                PlayerAction PlayerActionPage = new PlayerAction(true, false, (current_player.injured || current_player.set_ban), (current_player.injured || current_player.liberal_played || current_player.set_ban), (!current_player.injured && !current_player.set_ban), information);

                if (FixDoubleClick(PlayerActionPage))
                {
                    // Detecting when returning to this page
                    PlayerActionPage.Disappearing += (sender2, e1) =>
                    {
                        // The handler runs when the action page closes. Which branch runs depends
                        // on the choice stored in dialog_result, and closing without a match does
                        // nothing.
                        if (PlayerActionPage.dialog_result == enums.player_action.played)
                        {

                            current_player.liberal_played = true;
                            // The comment stores the score at the moment the libero was recorded
                            // as playing, before the state is saved.
                            sf.mm.current_set.comments.Add(new Comment("Libero nr " + id + " with license " + current_player.license + " took actively part at the game", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false, false));

                            sf.Save_State(enums.action.Libero_Played, side);

                            // The handler is called directly to refresh the screen. It marshals
                            // itself to the main thread.
                            Sf_action_update_interface_event(null);
                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.injury)
                        {
                            Player_Swap_injury(side, current_player, true, true);

                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.re_designate)
                        {
                            // The player is re-read from the button before re-designation, since
                            // the button may hold a different player by now.
                            current_player = player_button.Player;
                            Player_Swap_injury(side, current_player, true, true, true);
                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.swap)
                        {
                            Player_Swap(side, current_player, enums.enum_player_cards.None, enums.Swap_Type.Normal);
                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.sanction)
                        {
                            Player_Sanction(side, current_player);
                        }
                    };

                    Navigation.PushModalAsync(PlayerActionPage);
                }
            }
        }

        private void Home_team_libro_1_Clicked(object sender, EventArgs e)
        {
            // Libero actions are allowed only while the team's libero_can_swap flag is set.
            // Otherwise an information dialog is shown and nothing changes.
            if (sf.mm.current_set.home_team_libero_can_swap)
            {
                PlayerModel player = ((VolleyButton)sender).Player;
                if (player == null)
                {
                    return;
                }
                else
                {
                    // A libero flagged as an injured or banned first libero goes straight to the
                    // sanction flow and skips the action page.
                    if (player.injured_First_Libero || player.banned_First_Libero)
                    {
                        Player_Sanction(enums.Home_Away.Home, player);
                        return;
                    }
                    Libero_click(sender, enums.Home_Away.Home, 1);
                }
            }
            else
            {
                DialogMessage modalPage = null;
                modalPage = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(modalPage))
                {
                    Navigation.PushModalAsync(modalPage);

                }
            }
        }

        private void Home_team_libro_2_Clicked(object sender, EventArgs e)
        {
            if (sf.mm.current_set.home_team_libero_can_swap)
            {
                PlayerModel player = ((VolleyButton)sender).Player;
                if (player == null)
                {
                    return;
                }
                else
                {
                    if (player.injured_First_Libero || player.banned_First_Libero)
                    {
                        Player_Sanction(enums.Home_Away.Home, player);
                        return;
                    }
                    Libero_click(sender, enums.Home_Away.Home, 2);
                }
            }
            else
            {
                DialogMessage modalPage = null;
                modalPage = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(modalPage))
                {
                    Navigation.PushModalAsync(modalPage);

                }
            }
        }

        private void Away_team_libro_1_Clicked(object sender, EventArgs e)
        {
            if (sf.mm.current_set.away_team_libero_can_swap)
            {
                PlayerModel player = ((VolleyButton)sender).Player;
                if (player == null)
                {
                    return;
                }
                else
                {
                    if (player.injured_First_Libero || player.banned_First_Libero)
                    {
                        Player_Sanction(enums.Home_Away.Away, player);
                        return;
                    }
                    Libero_click(sender, enums.Home_Away.Away, 1);
                }
            }
            else
            {
                DialogMessage modalPage = null;
                modalPage = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(modalPage))
                {
                    Navigation.PushModalAsync(modalPage);

                }
            }
        }

        private void Away_team_libro_2_Clicked(object sender, EventArgs e)
        {
            if (sf.mm.current_set.away_team_libero_can_swap)
            {
                PlayerModel player = ((VolleyButton)sender).Player;
                if (player == null)
                {
                    return;
                }
                else
                {
                    if (player.injured_First_Libero || player.banned_First_Libero)
                    {
                        Player_Sanction(enums.Home_Away.Away, player);
                        return;
                    }
                    Libero_click(sender, enums.Home_Away.Away, 2);
                }
            }
            else
            {
                DialogMessage modalPage = null;
                modalPage = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(modalPage))
                {
                    Navigation.PushModalAsync(modalPage);

                }
            }
        }
    }
}
