namespace TelviRa.Views
{
    using CustomRenderer;
    using Microsoft.AppCenter.Crashes;
    using Rg.Plugins.Popup.Pages;
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using TelviRa.Model;
    using TelviRa.Model.Enums;
    using TelviRa.Model.Interface;
    using TelviRa.Views.Alerts;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    public partial class SetViewHomeTeamLeft : ContentPage
    {
        #region Events

        #region "SET FORM INTERFACE ACTIONS"

        private void Sf_action_update_interface_event(object sender)
        {
            // Model events can arrive off the UI thread, so all control updates run on the main
            // thread. Update_Interface runs first because every field read below comes from it.
            Device.BeginInvokeOnMainThread(() =>
            {
                sf.Update_Interface();
                #region Fill Players For Left Team
                // Assumes one named button exists per player up to number_of_players; a missing
                // name makes FindByName return null and the assignment throws.
                for (int i = 0; i < sf.mm.number_of_players; i++)
                {
                    var p = this.FindByName<VolleyButton>("home_team_player_" + (i + 1));
                    p.Player = sf.interface_home_team_players[i];
                    p.IsVisible = true;
                }

                for (int i = 0; i < sf.mm.number_of_players; i++)
                {
                    var p = this.FindByName<VolleyButton>("away_team_player_" + (i + 1));
                    p.Player = sf.interface_away_team_players[i];
                    p.IsVisible = true;
                }
                #endregion

                PlayerModel pm = null;

                #region Fill Liberos For Left Team

                // Slots 6 and 7 of the interface player array hold the two liberos; a null slot
                // leaves its button untouched, so a team with fewer liberos keeps whatever the
                // button showed before.
                for (int i = 0; i < 2; i++)
                {

                    pm = sf.interface_home_team_players[i + 6];
                    if (pm != null)
                    {
                        // Side is set before MakeDirty and before handing the player to the
                        // button, so the button renders with the correct team.
                        pm.side = enums.Home_Away.Home;
                        var l = this.FindByName<VolleyButton>("home_team_libro_" + (i + 1));
                        l.AutoDisable = true;
                        pm.MakeDirty();
                        l.Player = pm;
                        // A libero already selected onto the court is hidden from the libero
                        // strip.
                        l.IsVisible = !pm.selected;

                        l = null;
                    }
                }

                for (int i = 0; i < 2; i++)
                {
                    pm = sf.interface_away_team_players[i + 6];
                    if (pm != null)
                    {
                        pm.side = enums.Home_Away.Away;
                        pm.MakeDirty();
                        var p = this.FindByName<VolleyButton>("away_team_libro_" + (i + 1));
                        p.AutoDisable = true;
                        p.Player = pm;
                        p.IsVisible = !pm.selected;

                        p = null;

                    }
                    pm = null;
                }
                #endregion

                #region Sanctions, Timeout and status of left team


                home_team_to.Text = sf.interface_home_team_time_out;
                away_team_to.Text = sf.interface_away_team_time_out;

                cmdAwayTWSanction.Text = sf.interface_away_team_time_waste;
                cmdHomeTWSanction.Text = sf.interface_home_team_time_waste;

                // The sanction is reset to None first so a cleared sanction does not leave the
                // previous card on the team button.
                cmdHometeam.Sanction = enums.enum_player_cards.None;
                var home_top_sanction = sf.Get_Top_Home_Team_Sanction();
                if (home_top_sanction != null)
                {
                    cmdHometeam.Sanction = home_top_sanction.card;
                }

                cmdAwayTeam.Sanction = enums.enum_player_cards.None;
                // The variable named for home is reused for the away team's top sanction.
                home_top_sanction = sf.Get_Top_Away_Team_Sanction();
                if (home_top_sanction != null)
                {
                    cmdAwayTeam.Sanction = home_top_sanction.card;
                }


                #endregion

                #region Fill Bench For Left Team
                // Bench players are ordered by shirt number so bench buttons keep a stable order
                // between refreshes. Only as many buttons as there are bench players are touched;
                // buttons past that count keep their earlier state.
                ObservableCollection<PlayerModel> p2 = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.bench_view).OrderBy(p => p.shirt_number));
                for (int i = 0; i < p2.Count; i++)
                {
                    var p = this.FindByName<VolleyButton>("home_team_bench_" + (i + 1));
                    p.Player = p2[i];
                    p.IsVisible = true;
                }


                p2 = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Away, enums.Bench_Select.bench_view).OrderBy(p => p.shirt_number));
                for (int i = 0; i < p2.Count; i++)
                {
                    var p = this.FindByName<VolleyButton>("away_team_bench_" + (i + 1));
                    p.Player = p2[i];
                    p.IsVisible = true;
                }
                #endregion

                #region Fill 5 Last Steps For Left Team
                // Keeps only the last five undo entries: with 8 entries, Skip(3) leaves entries 4
                // to 8; with 3 entries, Skip(0) keeps all 3. Index 0 is always the oldest shown
                // and the last slot is the newest.
                UndoItem[] list = sf.mm.current_set.undo_list.Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5)).ToArray();
                int total_undo = list.Count();
                // Exactly one shown entry means only the set's starting state exists, so the reset
                // button is offered only then.
                if (total_undo.Equals(1))
                {
                    reset_Set.Text = "Setup Set";
                    reset_Set.IsVisible = true;
                }
                else
                {
                    reset_Set.Text = "";
                    reset_Set.IsVisible = false;
                }
                for (int i = 0; i < 5; i++)
                {
                    var b = this.FindByName<VolleyButton>("undo_" + (i + 1));
                    if (i < list.Count())
                    {
                        b.Text = list[i].name + " " + GetScore(list[i]);
                        b.IsVisible = true;
                        b.HorizontalTextAlignment = GetUndoAlign(list[i].side);
                        b.BorderColor = GetUndoColor(list[i].side);
                        b.TextColor = GetUndoColor(list[i].side);
                        // The newest entry, at index total_undo - 1, is highlighted so the current
                        // state stands out from older ones.
                        if (total_undo.Equals(i + 1))
                        {
                            b.BackgroundColor = Color.LightBlue;
                        }
                        else
                        {
                            b.BackgroundColor = Color.White;
                        }
                    }
                    else
                    {
                        b.Text = "";
                        b.IsVisible = false;
                        b.HorizontalTextAlignment = TextAlignment.Center;
                        b.BorderColor = Color.Black;
                        b.TextColor = Color.Black;
                    }
                }
                #endregion

                #region Fill improper request button for left team
                if (sf.mm.current_set.home_team_improper_request == true)
                {
                    home_team_improper_request.Image = "imp_req_red.png";
                }
                else
                {
                    home_team_improper_request.Image = "imp_req_black.png";
                }

                if (sf.mm.current_set.away_team_improper_request == true)
                {
                    away_team_improper_request.Image = "imp_req_blue.png";

                }
                else
                {
                    away_team_improper_request.Image = "imp_req_black.png";
                }
                // The same handler is shared by the right-hand page, so the runtime type decides
                // which side layout this page expects; if the model's left side disagrees, the
                // sides are swapped to match this page.
                String s = this.GetType().ToString();
                if (s == "TelviRa.Views.SetViewHomeTeamLeft")
                {
                    if (sf.mm.current_set.left_side_team == enums.Home_Away.Away)
                    {
                        sf.Action_Swap_Side();
                    }

                }
                else if (s == "TelviRa.Views.SetViewHomeTeamRight")
                {
                    if (sf.mm.current_set.left_side_team == enums.Home_Away.Home)
                    {
                        sf.Action_Swap_Side();
                    }
                }
                #endregion
            });
        }
        /// <summary>
        /// When not allowed, a blocking message is shown and buttons come back only when it closes;
        /// otherwise a 30-second timeout runs and LaunchTimeOut is responsible for re-enabling
        /// input.
        /// </summary>
        private void Sf_away_team_timeout(object sender, Boolean not_allowed)
        {
            if (not_allowed == true)
            {
                Disable_Buttons();

                DialogMessage DialogBool = new DialogMessage("Timeout", "Away Team Timeout Not Allowed", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                // The dialog is pushed only when FixDoubleClick accepts it, so a rapid second tap
                // does not stack two copies.
                if (FixDoubleClick(DialogBool))
                {
                    DialogBool.Disappearing += (sender2, e2) =>
                    {
                        Enable_Buttons();
                    };
                    Navigation.PushModalAsync(DialogBool); //Open Modal page
                }
            }
            else
            {
                Disable_Buttons();
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await LaunchTimeOut(sf.mm.away_team.name + " Timeout", enums.time_out.TO_30);
                });
            }
        }
        /// <summary>
        /// Triggered by the model rather than a user tap, so it always launches the 60-second
        /// technical timeout.
        /// </summary>
        private void Sf_compulsory_timeout(object sender)
        {
            Disable_Buttons();
            Device.BeginInvokeOnMainThread(async () =>
            {
                await LaunchTimeOut("Technical Timeout", enums.time_out.TTO_60);
            });
        }
        /// <summary>
        /// Asks for confirmation of the set winner; the set is ended only on a positive result.
        /// Buttons are not re-enabled here.
        /// </summary>
        private void Sf_game_finished_Prompt(object sender)
        {
            Disable_Buttons();

            DialogMessage DialogBool = null;
            if (sf.mm.current_set.winning_team == enums.Home_Away.Home)
            {
                DialogBool = new DialogMessage("Winner", "Confirm the winner to be " + sf.interface_home_team_name, false, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            else
            {
                DialogBool = new DialogMessage("Set complete", "Confirm the winner to be " + sf.interface_away_team_name, false, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            if (FixDoubleClick(DialogBool))
            {
                DialogBool.Disappearing += (sender2, e2) =>
                            {
                      if (DialogBool.dialog_result == true)
                                sf.mm.current_set.Action_EndGame();
                };
                Navigation.PushModalAsync(DialogBool); //Open Modal page
            }
        }
        /// <summary>
        /// Player counts are refreshed before the winner dialog so the results page shows final
        /// figures.
        /// </summary>
        private void Sf_game_finished(object sender)
        {
            Disable_Buttons();
            sf.mm.Calc_Players_Playing(refresh_data: true, active_side: false);

            DialogMessage DialogBool = null;
            if (sf.mm.current_set.winning_team == enums.Home_Away.Home)
            {
                DialogBool = new DialogMessage("Set complete", "WINNER: " + sf.interface_home_team_name, true, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            else
            {
                DialogBool = new DialogMessage("Set complete", "WINNER: " + sf.interface_away_team_name, true, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            if (FixDoubleClick(DialogBool))
            {
                // Closing the winner dialog opens the full results page; closing that cleans up,
                // drops the set form and pops this page, so sf must not be used afterwards.
                DialogBool.Disappearing += (sender2, e2) =>
                            {
                                FullResults FullResultsPage = new FullResults();
                                FullResultsPage.Disappearing += (sender3, e3) =>
                                {
                                    Enable_Buttons();
                                    Clean();
                                    sf = null;
                                    Navigation.PopModalAsync();
                                };
                                Navigation.PushModalAsync(FullResultsPage);
                            };
                Navigation.PushModalAsync(DialogBool); //Open Modal page
            }
        }
        private void Sf_home_team_timeout(object sender, Boolean not_allowed)
        {
            if (not_allowed == true)
            {
                Disable_Buttons();
                DialogMessage DialogBool = new DialogMessage("Timeout", "Home Team Timeout Not Allowed", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(DialogBool))
                {
                    DialogBool.Disappearing += (sender2, e2) =>
                    {
                        Enable_Buttons();
                    };
                    Navigation.PushModalAsync(DialogBool); //Open Modal page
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
        /// <summary>
        /// Only a declined confirmation acts: the match is marked not completed again and saved so
        /// the set can continue.
        /// </summary>
        private void Sf_match_complete_event(object sender, Boolean EndMatchConfirm)
        {
            if (EndMatchConfirm == true)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool result;
                    result = await DisplayAlert("Confirmation", "End Match ?", "Yes", "No");
                    if (result == false)
                    {
                        sf.mm.match_completed = false;
                        sf.mm.Save("", true);
                    }
                });
            }
        }
        /// <summary>
        /// After the swap message closes, this page is popped and replaced by the page whose layout
        /// matches the new left-side team.
        /// </summary>
        private void Sf_swap_side(object sender)
        {
            Disable_Buttons();
            DialogMessage DialogBool = new DialogMessage("Player Swap Sides", "Players swap sides", true, "ic_action_cloud_download.png", enums.time_out.None, true);
            if (FixDoubleClick(DialogBool))
            {
                DialogBool.Disappearing += (sender1, e1) =>
        {
            Enable_Buttons();
            // Marks that the side swap has been carried out, so the prompt is not repeated.
            is_set5 = true;
                    Navigation.PopModalAsync();
            if (sf.mm.current_set.left_side_team == enums.Home_Away.Home)
            {
                    	SetViewHomeTeamLeft SetViewPage = new SetViewHomeTeamLeft();
                Navigation.PushModalAsync(SetViewPage);
            }
            else
            {
                    	SetViewHomeTeamRight SetViewPage = new SetViewHomeTeamRight();
                Navigation.PushModalAsync(SetViewPage);
            }
        };
        Navigation.PushModalAsync(DialogBool); //Open Modal page
    }
}
        #endregion

        #region "BUTTON CMD"

        /// <summary>
        /// The button is disabled while the score editor is open so the editor cannot be opened
        /// twice.
        /// </summary>
        async Task cmdHomeSubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            cmdHomeSubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Home, sf.interface_home_team_points);
            cmdHomeSubstractPoints.IsEnabled = true;
        }
        async void cmdAwaySubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            // The away handler toggles the home button, not the away one.
            cmdHomeSubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Away, sf.interface_away_team_points);
            cmdHomeSubstractPoints.IsEnabled = true;
        }

        /// <summary>
        /// Shared libero action flow; side and id are used only in the comment text and saved
        /// state.
        /// </summary>
        void Libero_click(object sender, TelviRa.Model.Enums.enums.Home_Away side, int id)
        {
            var click_libero = sender as CustomRenderer.VolleyButton;
            TelviRa.Model.PlayerModel current_player = click_libero.Player;
            if (current_player != null)
            {
                string s = "Unable to play";
                s = "Unable to play";
                // Injured or set-banned liberos get the disabled options; once a libero has
                // played, the played option is off too.
                PlayerAction PlayerActionPage = new PlayerAction(true, false, current_player.injured || current_player.set_ban, current_player.injured || current_player.liberal_played || current_player.set_ban, !current_player.injured && !current_player.set_ban, s);
                if (FixDoubleClick(PlayerActionPage))
                {
                    PlayerActionPage.Disappearing += (sender2, e1) => {
                        if (PlayerActionPage.dialog_result == enums.player_action.played)
                        {
                            // Recording play adds a match comment with the current score and saves
                            // state before the screen refresh.
                            current_player.liberal_played = true;
                            sf.mm.current_set.comments.Add(new Comment("Libero nr " + id + " with license " + current_player.license + " took actively part at the game", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false, false));
                            sf.Save_State(enums.action.Libero_Played, side, "", "", true);
                            Sf_action_update_interface_event(null);
                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.injury)
                        {
                            Player_Swap_injury(side, current_player,
                                                true,
                                                show_sanction_timewasting: true);

                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.re_designate)
                        {
                            // The player is read again from the button because it may have changed
                            // while the dialog was open.
                            current_player = click_libero.Player;
                            Player_Swap_injury(side, current_player,
                                              true,
                                              show_sanction_timewasting: true,
                                              re_designate: true);

                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.swap)
                        {
                            Player_Swap(side, current_player, enums.enum_player_cards.None,
                                                           Swap_Type: enums.Swap_Type.Normal,
                                                           simple_swap: false,
                                                           show_Sanction_Q: true);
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

        #region Home Team Liberos



        private void Home_team_libro_1_Clicked(object sender, EventArgs e)
        {
            // Libero actions are blocked until the next rally once the team has used its swap; the
            // message explains why.
            if (sf.mm.current_set.home_team_libero_can_swap)
            {
                VolleyButton b = (VolleyButton)sender;
                TelviRa.Model.PlayerModel p = b.Player;
                if (p == null) { return; }
                // A first libero marked injured or banned goes straight to sanctions instead of
                // the action menu.
                if (p.injured_First_Libero || p.banned_First_Libero)
                {
                    Player_Sanction(enums.Home_Away.Home, p);
                }
                else
                {
                    Libero_click(sender, enums.Home_Away.Home, 1);
                }
            }
            else
            {
                DialogMessage DialogBool = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(DialogBool))
                {
                    Navigation.PushModalAsync(DialogBool);
                }
            }
        }
        private void Home_team_libro_2_Clicked(object sender, EventArgs e)
        {
            if (sf.mm.current_set.home_team_libero_can_swap)
            {
                VolleyButton b = (VolleyButton)sender;
                TelviRa.Model.PlayerModel p = b.Player;
                if (p == null) { return; }
                if (p.injured_First_Libero || p.banned_First_Libero)
                {
                    Player_Sanction(enums.Home_Away.Home, p);
                }
                else
                {
                    Libero_click(sender, enums.Home_Away.Home, 2);
                }
            }
            else
            {
                DialogMessage DialogBool = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(DialogBool))
                {
                    Navigation.PushModalAsync(DialogBool);
                }
            }
        }


        #endregion
        #region Away Team Liberos

        private void Away_team_libro_1_Clicked(object sender, EventArgs e)
        {
            if (sf.mm.current_set.away_team_libero_can_swap)
            {
                VolleyButton b = (VolleyButton)sender;
                TelviRa.Model.PlayerModel p = b.Player;
                if (p == null) { return; }
                if (p.injured_First_Libero || p.banned_First_Libero)
                {
                    Player_Sanction(enums.Home_Away.Away, p);
                }
                else
                {
                    Libero_click(sender, enums.Home_Away.Away, 1);
                }
            }
            else
            {
                DialogMessage DialogBool = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(DialogBool))
                {
                    Navigation.PushModalAsync(DialogBool);
                }
            }
        }
        private void Away_team_libro_2_Clicked(object sender, EventArgs e)
        {
            if (sf.mm.current_set.away_team_libero_can_swap)
            {
                VolleyButton b = (VolleyButton)sender;
                TelviRa.Model.PlayerModel p = b.Player;
                if (p == null) { return; }
                if (p.injured_First_Libero || p.banned_First_Libero)
                {
                    Player_Sanction(enums.Home_Away.Away, p);
                }
                else
                {
                    Libero_click(sender, enums.Home_Away.Away, 2);
                }
            }
            else
            {
                DialogMessage DialogBool = new DialogMessage("liberos", "Cannot perform action until the next rally", true, "ic_action_cloud_download.png", enums.time_out.None, true);
                if (FixDoubleClick(DialogBool))
                {
                    Navigation.PushModalAsync(DialogBool);
                }
            }
        }

        #endregion
        #endregion
        #endregion
    }
}
