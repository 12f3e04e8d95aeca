using System;
using System.Linq;
using TelviRa.Model.Interface;
using TelviRa.Model.Enums;
using TelviRa.Views.Alerts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using TelviRa.Model;

namespace TelviRa.Views
{
    public partial class SetViewHomeTeamRight : ContentPage
	{
        private void Cmd_home_tw_sanction_Clicked(object sender, EventArgs e)
        {
            if(Button_Press_Delay())
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool answer = await DisplayAlert("Confirmation", "Apply Time Delay Sanction to " + sf.mm.home_team.name + " ?", "Ok", "Cancel");
                    if (answer)
                    {
                        Team_TW_Sanction(Model.Enums.enums.Home_Away.Home);
                    }
                });
        }
        private void Cmd_away_team_improper_request_Clicked(object sender, EventArgs e)
        {
            if(Button_Press_Delay())
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Only one improper request per team per set is allowed. The flag is
                    // presumably set by Add_Improper_Reaquest.
                    if (!sf.mm.current_set.away_team_improper_request)
                    {
                        bool answer = await DisplayAlert("Confirmation", "Apply Improper Request " + sf.mm.away_team.name + " ?", "Ok", "Cancel");
                        if (answer)
                        {
                            var modalPage = new TelviRa.Views.Alerts.CommentBox();
                            if (FixDoubleClick(modalPage))
                            {
                                modalPage.Add_New("Improper request for " + sf.mm.away_team.name, Model.Enums.enums.Home_Away.Away, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true);
                                await Navigation.PushModalAsync(modalPage);
                            }

                            // The handler is attached even when the page was not pushed. In that
                            // case it fires only if this instance is ever shown, which it never
                            // is.
                            modalPage.Disappearing += (sender2, e2) =>
                            {
                                if (modalPage.DialogResult)
                                {
                                    // The comment is stored before the improper request is
                                    // recorded, so the saved state includes it.
                                    sf.mm.current_set.comments.Add(modalPage.comment);
                                    Add_Improper_Reaquest(Model.Enums.enums.Home_Away.Away);
                                }
                            };
                        }
                    }
                    else
                        await DisplayAlert("Confirmation", "Improper Request Already Added", "Ok");
                });
        }

        private void Cmd_home_team_improper_request_Clicked(object sender, EventArgs e)
        {
            if(Button_Press_Delay())
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!sf.mm.current_set.home_team_improper_request)
                    {
                        bool answer = await DisplayAlert("Confirmation", "Apply Improper Request " + sf.mm.home_team.name + " ?", "Ok", "Cancel");
                        if (answer)
                        {
                            var modalPage = new TelviRa.Views.Alerts.CommentBox();
                            if (FixDoubleClick(modalPage))
                            {
                                modalPage.Add_New("Improper request for " + sf.mm.home_team.name, Model.Enums.enums.Home_Away.Home, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true);
                                await Navigation.PushModalAsync(modalPage);
                            }
                            modalPage.Disappearing += (sender2, e2) =>
                            {
                                if (modalPage.DialogResult)
                                {
                                    sf.mm.current_set.comments.Add(modalPage.comment);
                                    Add_Improper_Reaquest(Model.Enums.enums.Home_Away.Home);
                                }
                            };
                        }
                    }
                    else
                        await DisplayAlert("Confirmation", "Improper Request Already Added", "Ok");
                });
        }
        private void Cmd_notes_Clicked(object sender, EventArgs e)
        {
            var modalPage = new CommentsList(false, true);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);

            // Saves a Notes_Added state only when the list reports a change, so closing without
            // edits adds no undo entry.
            modalPage.Disappearing += (sender2, e2) =>
            {
                if (modalPage.comment_updated)
                {
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Notes_Added, Model.Enums.enums.Home_Away.None, "", "", true);
                    Sf_action_update_interface_event(null);
                }
            };
        }
        private void Cmd_undo_Clicked(object sender, EventArgs e)
        {
            if(Button_Press_Delay())
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool answer = await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel");
                    if (answer)
                    {
                        sf.Action_Undo();
                    }
                });
        }
        /// <summary>
        /// Moves the current set's setup state back one stage and persists it. Returns true when
        /// the caller should stop rolling back, false when another step back is wanted.
        /// </summary>
        private bool rollBackSetup() // returns stop
        {
            bool returnValue = false;
            var mm = sf.mm;

            switch (sf.mm.current_set.setup_state)
            {
                case TelviRa.Model.Enums.enums.set_setup_state.side_server:
                    return true;
                case TelviRa.Model.Enums.enums.set_setup_state.signoff:
                    mm.Clear_Match_Signoff();
                    mm.current_set.home_team_server_receive = TelviRa.Model.Enums.enums.Server_Receive.None;
                    mm.current_set.home_team_side = TelviRa.Model.Enums.enums.Team_Side.None;
                    mm.current_set.away_team_server_receive = TelviRa.Model.Enums.enums.Server_Receive.None;
                    mm.current_set.away_team_side = TelviRa.Model.Enums.enums.Team_Side.None;
                    mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.side_server;
                    returnValue = false;
                    break;
                case TelviRa.Model.Enums.enums.set_setup_state.player_select:
                    // Clearing confirmations counts as this step, so a later call finds them
                    // cleared and steps the state back instead.
                    if (mm.current_set.home_team_players_confirmed || mm.current_set.away_team_players_confirmed)
                    {
                        mm.current_set.home_team_players_confirmed = false;
                        mm.current_set.away_team_players_confirmed = false;
                        returnValue = true;
                    }
                    else if (mm.current_set_id == 0)
                    {
                        mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.signoff;
                        returnValue = false;
                    }
                    else if (mm.current_set_id == 4 ||
                             (mm.match_format == TelviRa.Model.Enums.enums.match_format.mini && mm.current_set_id == 2) ||
                             (mm.match_format == TelviRa.Model.Enums.enums.match_format.reserves && mm.current_set_id == 2))
                    {
                        mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.side_server;
                        returnValue = false;
                    }
                    else
                    {
                        returnValue = true;
                    }
                    break;
                case TelviRa.Model.Enums.enums.set_setup_state.Confirm:
                    mm.current_set.home_team_players_confirmed = false;
                    mm.current_set.away_team_players_confirmed = false;
                    mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.player_select;
                    returnValue = false;
                    break;
                default:
                    System.Console.WriteLine("Default case");
                    break;
            }
            // Runs for every case except side_server, which returns early without saving.
            mm.current_set.Save_Setup_State();
            return returnValue;
        }
        private void Cmd_reset_set_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool answer = await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel");
                if (answer)
                {
                    sf.mm.current_set.Action_Undo_Set();
                    // Declared nullable although rollBackSetup never returns null; the HasValue
                    // check only keeps the loop going if it ever did.
                    bool? done = false;
                    // Loops until rollBackSetup reports stop. It returns true at side_server, on
                    // the first pass from a player_select state with confirmed players, or on a
                    // player_select set that is not one of the listed first or deciding sets. Each
                    // false result steps the setup state back one stage, so the loop walks the
                    // state back toward side_server. A state hitting the default case returns
                    // false without changing, so it would spin forever.
                    while (!done.HasValue || !done.Value)
                    {
                        done = rollBackSetup();
                    }

                    Clean();
                    await Navigation.PopModalAsync();
                }
            });
        }
        private void history_undo_Clicked(object sender, int step)
        {
            if(Button_Press_Delay())
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool answer = await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel");
                    if (answer)
                    {
                        try
                        {
                            // Takes at most the last five undo entries. With 8 entries this skips
                            // 3 and keeps entries 3 to 7, so step 1 to 4 index into that window.
                            // Fewer entries than step+1 throw IndexOutOfRange, and the catch
                            // reports that instead of crashing.
                            var pts_data = sf.mm.current_set.undo_list.Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5)).ToArray();
                            // A single entry is ignored, so there must be at least two to undo by
                            // history.
                            if(pts_data != null && pts_data.Count() > 1)
                                sf.Action_Undo(pts_data[step].id);
                        }
                        catch(Exception ex)
                        {
                            Microsoft.AppCenter.Crashes.Crashes.TrackError(ex);
                        }

                    }
                });
        }
        private void Cmd_undo_1_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 1); }
        private void Cmd_undo_2_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 2); }
        private void Cmd_undo_3_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 3); }
        private void Cmd_undo_4_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 4); }
        /// <summary>
        /// Orders the score so the team on the left side is printed first.
        /// </summary>
        private string GetScore(Model.UndoItem data)
        {
            if(sf.mm.current_set.left_side_team == enums.Home_Away.Home)
                return data.home_score + ":" + data.away_score;
            else
                return data.away_score + ":" + data.home_score;
        }
        /// <summary>
        /// Home is aligned on the side it is displayed on: Start when team A is on the left, End
        /// otherwise. A Home_Away of None is centred.
        /// </summary>
        private TextAlignment GetUndoAlign(enums.Home_Away side)
        {
            if (sf.mm.current_set.left_side_team == enums.Home_Away.Home)
            {
                if (side == enums.Home_Away.Home)
                    return TextAlignment.Start;
                else if (side == enums.Home_Away.Away)
                    return TextAlignment.End;
                else
                    return TextAlignment.Center;
            }
            else
            {
                if (side == enums.Home_Away.Home)
                    return TextAlignment.End;
                else if (side == enums.Home_Away.Away)
                    return TextAlignment.Start;
                else
                    return TextAlignment.Center;
            }
        }
        /// <summary>
        /// Both branches give the same colours, so home is always red, away blue and None black,
        /// whatever side each team is on.
        /// </summary>
        private Color GetUndoColor (enums.Home_Away side)
        {
            if (sf.mm.current_set.left_side_team == enums.Home_Away.Home)
            {
                if (side == enums.Home_Away.Home)
                    return Color.Red;
                else if (side == enums.Home_Away.Away)
                    return Color.Blue;
                else
                    return Color.Black;
            }
            else
            {
                if (side == enums.Home_Away.Home)
                    return Color.Red;
                else if (side == enums.Home_Away.Away)
                    return Color.Blue;
                else
                    return Color.Black;
            }
        }

        /// <summary>
        /// Accepts a press only if BUTTON_WAIT milliseconds have passed since the last accepted
        /// one. A rejected press does not reset the timer. This uses the local clock, so a clock
        /// change can block or allow presses early.
        /// </summary>
        private bool Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            else
                return false;
        }
        /// <summary>
        /// Returns false when the top modal page is already of the same type, so a second tap does
        /// not stack a duplicate page. Only the type is compared, not the instance.
        /// </summary>
        private bool FixDoubleClick(object modalPage)
        {
            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType())
                return true;
            else
                return false;
        }
        private void Disable_Buttons()
        {
        }
        private void Enable_Buttons()
        {
            home_team_score.IsEnabled = away_team_score.IsEnabled =  true;
        }
        /// <summary>
        /// Escalates the team's time delay card. With none or no card it gives Yellow, Yellow goes
        /// to Red, and Red stays Red. A Red gives the other team a point before the state is saved,
        /// so the saved scores include it.
        /// </summary>
        private void Team_TW_Sanction(enums.Home_Away side)
        {
            SanctionModel sanction = null;
            if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                sanction = sf.Get_Top_Home_Team_Sanction();
            else
                sanction = sf.Get_Top_Away_Team_Sanction();

            TelviRa.Model.Enums.enums.enum_player_cards card = TelviRa.Model.Enums.enums.enum_player_cards.None;
            if (sanction != null)
                card = sanction.card;

            // Any other current card leaves new_card as None, which is then recorded as a Yellow
            // sanction state.
            TelviRa.Model.Enums.enums.enum_player_cards new_card = TelviRa.Model.Enums.enums.enum_player_cards.None;

            if(sanction == null) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Yellow; }
            else if(sanction.card == TelviRa.Model.Enums.enums.enum_player_cards.None) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Yellow; }
            else if(sanction.card == TelviRa.Model.Enums.enums.enum_player_cards.Yellow) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Red; }
            else if(sanction.card == TelviRa.Model.Enums.enums.enum_player_cards.Red) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Red; }

            if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
            {
                // The count is raised before the state is saved, because Save_State records the
                // new time-waste count.
                sf.Action_Inc_Home_Team_Time_Waste_Count();
                sf.Action_Add_Team_Sanction(side, new_card, "Time Delay", true);
                if (new_card == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                {
                    sf.mm.current_set.Action_Inc_Team_Score(TelviRa.Model.Enums.enums.Home_Away.Away, true);
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.SV_Red_Sanction, side, sf.mm.current_set.home_team_time_waste.ToString(), "", true);
                }
                else
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.SV_Yellow_Sanction, side, sf.mm.current_set.home_team_time_waste.ToString(), "", true);
            }
            else
            {
                sf.Action_Inc_Away_Team_Time_Waste_Count();
                sf.Action_Add_Team_Sanction(side, new_card, "Time Delay", true);
                if (new_card == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                {
                    sf.mm.current_set.Action_Inc_Team_Score(TelviRa.Model.Enums.enums.Home_Away.Home, true);
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.SV_Red_Sanction, side, sf.mm.current_set.away_team_time_waste.ToString(), "", true);
                }
                else
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.SV_Yellow_Sanction, side, sf.mm.current_set.away_team_time_waste.ToString(), "", true);

            }

            Sf_action_update_interface_event(null);
        }
        /// <summary>
        /// The selection page is seeded with the team's top card. A None result means cancel and
        /// records nothing.
        /// </summary>
        private void Team_Sanction(enums.Home_Away side, String message, bool show_top_sanctions = true)
        {
            SanctionModel sanction = null;
            if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                sanction = sf.Get_Top_Home_Team_Sanction();
            else
                sanction = sf.Get_Top_Away_Team_Sanction();

            TelviRa.Model.Enums.enums.enum_player_cards card = TelviRa.Model.Enums.enums.enum_player_cards.None;
            if (sanction != null)
                card = sanction.card;
            SanctionSelect SanctionSelectPage = new SanctionSelect(card, sf.mm.IsLite, show_top_sanctions);
            if (FixDoubleClick(SanctionSelectPage))
                Navigation.PushModalAsync(SanctionSelectPage);

            SanctionSelectPage.Disappearing += (sender2, e2) =>
            {
                if (SanctionSelectPage.dialog_result != TelviRa.Model.Enums.enums.enum_player_cards.None)
                {
                    sf.Action_Add_Team_Sanction(side, SanctionSelectPage.dialog_result, message, false);
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Sanction, side, "", "", true);
                }
            };
        }
        private void Official_Sanction(enums.Home_Away side, OfficialModel selected_official)
        {
            // Officials are looked up through the player sanction lookup by the string form of
            // their id.
            SanctionModel sanction = sf.Get_Top_Team_Player_Sanction(side, selected_official.id.ToString());
            TelviRa.Model.Enums.enums.enum_player_cards card = TelviRa.Model.Enums.enums.enum_player_cards.None;
            if (sanction != null)
                card = sanction.card;
            SanctionSelect SanctionSelectPage = new SanctionSelect(card, sf.mm.IsLite);
            if (FixDoubleClick(SanctionSelectPage))
                Navigation.PushModalAsync(SanctionSelectPage);

            SanctionSelectPage.Disappearing += (sender2, e2) =>
            {
                // Red_Yellow_1 matches the outer test, but no inner branch handles it, so it
                // records nothing for officials.
                if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_1 ||
                    SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_2 ||
                    SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_3)
                {
                    if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_2 ||
                        SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_3)
                    {
                        // When the official can no longer be swapped, a disqualifying card ends
                        // the match for the other team. This needs a further confirmation, and the
                        // point is awarded before the state is saved.
                        if (selected_official.swap_count_exceeded)
                        {
                            string side_win = "";
                            if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                                side_win = "Away";
                            else
                                side_win = "Home";

                            var modalPage = new TelviRa.Views.Alerts.DialogMessage("Win", "The " + side_win + " Team Will Win, Are You Sure?", false, "ic_action_cloud_download.png", TelviRa.Model.Enums.enums.time_out.None, true);
                            if (FixDoubleClick(modalPage))
                                Navigation.PushModalAsync(modalPage);

                            modalPage.Disappearing += (sender3, e3) =>
                            {
                                if (modalPage.dialog_result)
                                {
                                    if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                                    {
                                        sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
                                        sf.mm.current_set.Action_Auto_Inc_Away_Team_Score();
                                        sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Player_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString(), true);
                                    }
                                    else
                                    {
                                        sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
                                        sf.mm.current_set.Action_Auto_Inc_Home_Team_Score();
                                        sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Player_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString(), true);
                                    }
                                }
                            };
                        }
                        else
                        {
                            if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                            {
                                sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
                                sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString(), true);
                            }
                            else
                            {
                                sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
                                sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString(), true);
                            }
                        }
                    }
                }
                else if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Yellow ||
                         SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                {
                    if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                    {
                        sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
                        // A Red gives the opposing team a point. This is called with true here but
                        // with false for players.
                        if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                            sf.Action_Team_Scored(TelviRa.Model.Enums.enums.Home_Away.Away, true);
                    }
                    else
                    {
                        sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
                        if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                            sf.Action_Team_Scored(TelviRa.Model.Enums.enums.Home_Away.Home, true);
                    }

                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString(), true);
                }
            };
        }
        private void Player_Sanction(enums.Home_Away side, PlayerModel selected_player, bool isBenchPlayer = false)
        {
            SanctionModel sanction = sf.Get_Top_Team_Player_Sanction(side, selected_player.id);
            TelviRa.Model.Enums.enums.enum_player_cards card = TelviRa.Model.Enums.enums.enum_player_cards.None;
            if (sanction != null)
                card = sanction.card;
            SanctionSelect SanctionSelectPage = new SanctionSelect(card, sf.mm.IsLite);
            if (FixDoubleClick(SanctionSelectPage))
                Navigation.PushModalAsync(SanctionSelectPage);

            SanctionSelectPage.Disappearing += (sender2, e2) =>
            {
                // Rule states that a warning on a red for a libero
                // Is considered a injury giving his replacement back
                // As frist libero where as the current libero becomes
                // Banned as first libero because it was counter as an injury
                if (selected_player.liberals)
                {
                    if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                        sf.mm.current_set.home_team_libero_can_swap = false;
                    else
                        sf.mm.current_set.away_team_libero_can_swap = false;
                }

                if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_1 ||
                    SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_2 ||
                    SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_3)
                {
                    if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_2 ||
                        SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_3)
                    {
                        // With no available players to bring in, a non-libero cannot be replaced,
                        // so the other team wins.
                        bool no_substitutes = false;
                        if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                        {
                            if (sf.Available_home_team_players.Count() == 0)
                                no_substitutes = true;
                        }
                        else
                        {
                            if (sf.Available_away_team_players.Count() == 0)
                                no_substitutes = true;
                        }

                        // Indexed by the current set id, so the array must have an entry for every
                        // set. reverse_swapped is not used below.
                        string player_swapped_id = selected_player.player_swapped_with_id[sf.mm.current_set_id];
                        PlayerModel reverse_swapped = null;
                        if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                            reverse_swapped = sf.mm.get_team_players_from_id(TelviRa.Model.Enums.enums.Home_Away.Home, player_swapped_id);
                        else
                            reverse_swapped = sf.mm.get_team_players_from_id(TelviRa.Model.Enums.enums.Home_Away.Away, player_swapped_id);

                        // A court player over the swap limit, or with no substitutes, forfeits the
                        // match. Position 0 is the bench, so it is excluded from the swap-limit
                        // test.
                        if ((selected_player.swap_count_exceeded && selected_player.position > 0) || (no_substitutes && !selected_player.liberals))
                        {
                            Display_Other_Team_Will_Win(side, selected_player, SanctionSelectPage.dialog_result, true);
                        }
                        else if (selected_player.position == 0 || selected_player.liberals)
                        {
                            // A libero or bench player is sanctioned in place. A libero who was
                            // first libero, or injured first libero, becomes banned as first
                            // libero.
                            selected_player.banned_First_Libero = selected_player.First_Libero || selected_player.injured_First_Libero;
                            selected_player.libero_keep_on_field = true;
                            sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
                            Check_Captain_On_Court(side, TelviRa.Model.Enums.enums.action.Sanction, selected_player.id, SanctionSelectPage.dialog_result.ToString());
                            Sf_action_update_interface_event(null);
                        }
                        else
                        {
                            // A court player is sent off through a sanction swap rather than being
                            // recorded here.
                            Player_Swap(side, selected_player, SanctionSelectPage.dialog_result, TelviRa.Model.Enums.enums.Swap_Type.Sanction, true, true);
                        }
                    }
                }
                else if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Yellow ||
                         SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                {
                    if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                    {
                        sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
                        // A Red concedes a point to the other team before the state is saved.
                        if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                            sf.Action_Team_Scored(TelviRa.Model.Enums.enums.Home_Away.Away, false);
                    }
                    else
                    {
                        sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
                        if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                            sf.Action_Team_Scored(TelviRa.Model.Enums.enums.Home_Away.Home, false);
                    }
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Player_Sanction, side, selected_player.id, SanctionSelectPage.dialog_result.ToString(), true);
                    Sf_action_update_interface_event(null);
                }
            };
        }
	}
}
