/*
 * Runs the scoring screen for the current set and keeps the home team off the left side of the
 * court. Button handlers turn taps into calls on a per-page SetFormInterfaceModel (sf) built over
 * Variables.gm.current_match. sf's events (interface update, timeouts, side swap, set end, match
 * end) come back into handlers that open dialogs and redraw. Sf_action_update_interface_event is
 * the single redraw path: on the main thread it copies sf's interface lists into the named
 * VolleyButtons, and it is called after most changes. Substitutions, sanctions and injuries pass
 * through chains of modal pages, each page's Disappearing handler starting the next step; most
 * chains end in Save_State on the current set, often through Check_Captain_On_Court. Clean must
 * detach the constructor's subscriptions before the page is left.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AppCenter.Crashes;
using Rg.Plugins.Popup.Services;
using TelviRa.Helper;
using TelviRa.Model;
using TelviRa.Model.Enums;
using static TelviRa.Config;
using TelviRa.Model.Interface;
using TelviRa.Views.Alerts;
using TelviRa.Views.Dialog;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomRenderer;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SetViewHomeTeamRight : ContentPage
    {
        /// <summary>
        /// The page's own model over the current match; handlers reach the set through
        /// sf.mm.current_set. It is set to null only in the set-end path, after Clean has detached
        /// every event.
        /// </summary>
        private SetFormInterfaceModel sf;
        /// <summary>
        /// Time of the last press accepted by Button_Press_Delay. It starts at DateTime's default
        /// value, so the first press on the page always passes.
        /// </summary>
        private DateTime button_delay;
        /// <summary>
        /// Set when the change of ends replaces this page by the other one.
        /// </summary>
        private bool is_set5;

        /// <summary>
        /// Scores the current set of the current match; a set not started yet is started from the
        /// StartMatchDialog popup.
        /// </summary>
        public SetViewHomeTeamRight()
        {
            // InitializeComponent has to run first, because the redraw and the handlers look up
            // named controls that exist only after the XAML is loaded.
            InitializeComponent();
            sf = new SetFormInterfaceModel(Variables.gm.current_match);
            BindingContext = sf;
            // Each subscription here has a matching removal in Clean. A new event added here needs
            // its removal there too, or the page keeps answering sf after it has been left.
            sf.action_update_interface_event += Sf_action_update_interface_event;
            sf.home_team_timeout += Sf_home_team_timeout;
            sf.away_team_timeout += Sf_away_team_timeout;
            sf.compulsory_timeout += Sf_compulsory_timeout;
            sf.swap_side += Sf_swap_side;
            sf.match_complete_event += Sf_match_complete_event;
            // The two game-end handlers are attached through sf's AddEH methods, while Clean
            // removes them from the game_finished and game_finished_prompt events directly.
            sf.AddEH_Game_Finish_EventHandler(Sf_game_finished);
            sf.AddEH_Game_Finished_Promp_EventHandler(Sf_game_finished_Prompt);
            // Draws the current state once at construction with a null sender, because no sf event
            // has fired yet. Like every redraw, the work is queued on the main thread.
            Sf_action_update_interface_event(null);
            // The start popup appears only for a set that has not started. A page built on a set
            // already in play, as at the change of ends, goes straight to scoring.
            if (!sf.mm.current_set.game_started)
            {
                // A constructor cannot await, so the popup is queued on the main thread.
                // current_set_id is zero based, so set index 0 is titled "Start Set 1". The set
                // itself is started by Action_Start_Game when the popup's button is pressed.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await ShowStartMatchDialog("Start Set " + (sf.mm.current_set_id + 1));
                });
            }
        }

        /// <summary>
        /// Detaches the page from sf before it is left.
        /// </summary>
        private void Clean()
        {
            // Every removal pairs with a subscription made in the constructor. Clean runs before
            // the page pops itself on a set reset or a change of ends, and before sf is dropped at
            // the end of the set.
            sf.action_update_interface_event -= Sf_action_update_interface_event;
            sf.home_team_timeout -= Sf_home_team_timeout;
            sf.away_team_timeout -= Sf_away_team_timeout;
            sf.compulsory_timeout -= Sf_compulsory_timeout;
            sf.swap_side -= Sf_swap_side;
            sf.match_complete_event -= Sf_match_complete_event;
            sf.game_finished -= Sf_game_finished;
            sf.game_finished_prompt -= Sf_game_finished_Prompt;
        }

        /// <summary>
        /// The set is scored in landscape: asked again whenever the page is in front (after a dialog
        /// that freed rotation, or as the page opened at the change of ends).
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // MessagingCenter delivers the message, with this page as sender, to every subscriber
            // registered for this sender type and message name.
            MessagingCenter.Send(this, "preventPortrait");
        }

        private void Cmd_home_team_score_Clicked(object sender, EventArgs e)
        {
            // Taps that arrive within Variables.BUTTON_WAIT ms of the last accepted press are
            // dropped, so a double tap scores one point. The side passed is home or away, not left
            // or right.
            if (Button_Press_Delay())
            {
                sf.Action_Team_Scored(enums.Home_Away.Home, true);
            }
        }
        /// <summary>
        /// Mirror of the home score button, with the same debounce.
        /// </summary>
        private void Cmd_away_team_score_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                sf.Action_Team_Scored(enums.Home_Away.Away, true);
            }
        }
        /// <summary>
        /// Whether a timeout is allowed is decided by sf; this handler only debounces the tap and
        /// names the team.
        /// </summary>
        private void Cmd_home_team_to_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                sf.Action_Team_Timeout(enums.Home_Away.Home);
            }
        }
        private void Cmd_away_team_to_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                sf.Action_Team_Timeout(enums.Home_Away.Away);
            }
        }

        /// <summary>
        /// The debounce is checked before the confirmation, so a tap inside the wait window opens
        /// no alert. Cancel leaves the set untouched.
        /// </summary>
        private void Cmd_home_tw_sanction_Clicked(object sender, EventArgs e)
        {
            if(Button_Press_Delay())
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool answer = await DisplayAlert("Confirmation", "Apply Time Delay Sanction to " + sf.mm.home_team.name + " ?", "Ok", "Cancel");
                    // Only an explicit Ok applies the time delay sanction; Team_TW_Sanction then
                    // chooses the card and redraws.
                    if (answer)
                    {
                        Team_TW_Sanction(Model.Enums.enums.Home_Away.Home);
                    }
                });
        }
        /// <summary>
        /// At most one improper request per team per set. When the current set's away flag is
        /// already true, the handler only reports it. Otherwise the path is: confirmation, then a
        /// comment box, then, when the box is accepted, the comment and the flag.
        /// </summary>
        private void Cmd_away_team_improper_request_Clicked(object sender, EventArgs e)
        {
            if(Button_Press_Delay())
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (!sf.mm.current_set.away_team_improper_request)
                    {
                        bool answer = await DisplayAlert("Confirmation", "Apply Improper Request " + sf.mm.away_team.name + " ?", "Ok", "Cancel");
                        if (answer)
                        {
                            // The comment box is pre-filled with the text, the team, the set index
                            // and both scores (home first) as they stand at the tap.
                            var modalPage = new TelviRa.Views.Alerts.CommentBox();
                            if (FixDoubleClick(modalPage))
                            {
                                modalPage.Add_New("Improper request for " + sf.mm.away_team.name, Model.Enums.enums.Home_Away.Away, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true);
                                await Navigation.PushModalAsync(modalPage);
                            }

                            // The handler is attached after the push has finished. The comment is
                            // stored and the flag set only when the box closes with DialogResult
                            // true, so a cancelled box leaves no request.
                            modalPage.Disappearing += (sender2, e2) =>
                            {
                                if (modalPage.DialogResult)
                                {
                                    // The comment is added before Add_Improper_Reaquest, which
                                    // sets the flag, saves the state and redraws.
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

        /// <summary>
        /// Same flow as the away handler, reading and setting the home team's improper request
        /// flag.
        /// </summary>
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
        /// <summary>
        /// Notes have no debounce. FixDoubleClick alone keeps a second CommentsList from being
        /// pushed while one is already on top.
        /// </summary>
        private void Cmd_notes_Clicked(object sender, EventArgs e)
        {
            var modalPage = new CommentsList(false, true);
            if (FixDoubleClick(modalPage))
                Navigation.PushModalAsync(modalPage);

            // The notes are saved only if the list reports a change: a Notes_Added action with no
            // side and empty extras, followed by a redraw.
            modalPage.Disappearing += (sender2, e2) =>
            {
                if (modalPage.comment_updated)
                {
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Notes_Added, Model.Enums.enums.Home_Away.None, "", "", true);
                    Sf_action_update_interface_event(null);
                }
            };
        }
        /// <summary>
        /// After confirmation Action_Undo is called without an id. The history buttons further down
        /// pass the id of a chosen item instead.
        /// </summary>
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
        /// Steps the current set's setup stage back by one per call and returns true when the loop
        /// in Cmd_reset_set should stop. Trace for set index 0 starting at Confirm: Confirm goes to
        /// player_select (false); player_select with confirmations cleared goes to signoff (false);
        /// signoff clears the sign-off, serve and sides and goes to side_server (false);
        /// side_server returns true.
        /// </summary>
        private bool rollBackSetup() // returns stop
        {
            bool returnValue = false;
            var mm = sf.mm;

            switch (sf.mm.current_set.setup_state)
            {
                // side_server is the first setup stage, so nothing is left to step back. It
                // returns at once, before Save_Setup_State.
                case TelviRa.Model.Enums.enums.set_setup_state.side_server:
                    return true;
                case TelviRa.Model.Enums.enums.set_setup_state.signoff:
                    // Stepping back from sign-off clears the match sign-off and resets both teams'
                    // serve/receive choice and court side to None, so side and server have to be
                    // picked again.
                    mm.Clear_Match_Signoff();
                    mm.current_set.home_team_server_receive = TelviRa.Model.Enums.enums.Server_Receive.None;
                    mm.current_set.home_team_side = TelviRa.Model.Enums.enums.Team_Side.None;
                    mm.current_set.away_team_server_receive = TelviRa.Model.Enums.enums.Server_Receive.None;
                    mm.current_set.away_team_side = TelviRa.Model.Enums.enums.Team_Side.None;
                    mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.side_server;
                    returnValue = false;
                    break;
                case TelviRa.Model.Enums.enums.set_setup_state.player_select:
                    // If either team has confirmed its players, this call only clears both
                    // confirmations and stops, staying at player_select.
                    if (mm.current_set.home_team_players_confirmed || mm.current_set.away_team_players_confirmed)
                    {
                        mm.current_set.home_team_players_confirmed = false;
                        mm.current_set.away_team_players_confirmed = false;
                        returnValue = true;
                    }
                    else if (mm.current_set_id == 0)
                    {
                        // Set index 0 has a sign-off stage before player selection, so it steps
                        // back to signoff and the loop continues.
                        mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.signoff;
                        returnValue = false;
                    }
                    else if (mm.current_set_id == 4 ||
                             (mm.match_format == TelviRa.Model.Enums.enums.match_format.mini && mm.current_set_id == 2) ||
                             (mm.match_format == TelviRa.Model.Enums.enums.match_format.reserves && mm.current_set_id == 2))
                    {
                        // Set index 4, and set index 2 in the mini and reserves formats, step back
                        // straight to side_server and skip signoff.
                        mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.side_server;
                        returnValue = false;
                    }
                    else
                    {
                        // Any other set stops at player_select with nothing changed. For example,
                        // set index 1 in a format other than mini or reserves ends the rollback
                        // here.
                        returnValue = true;
                    }
                    break;
                case TelviRa.Model.Enums.enums.set_setup_state.Confirm:
                    // From Confirm both confirmations are cleared, so player selection starts
                    // again for both teams.
                    mm.current_set.home_team_players_confirmed = false;
                    mm.current_set.away_team_players_confirmed = false;
                    mm.current_set.setup_state = TelviRa.Model.Enums.enums.set_setup_state.player_select;
                    returnValue = false;
                    break;
                default:
                    // An unlisted state is logged to the console and saved unchanged, and returns
                    // false.
                    System.Console.WriteLine("Default case");
                    break;
            }
            // Every case except side_server saves the setup state before returning.
            mm.current_set.Save_Setup_State();
            return returnValue;
        }
        /// <summary>
        /// No debounce here. The redraw shows this "Setup Set" button only when the undo window
        /// holds exactly one item.
        /// </summary>
        private void Cmd_reset_set_Clicked(object sender, EventArgs e)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                bool answer = await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel");
                if (answer)
                {
                    // The set's actions are undone first. After that the setup stages are rolled
                    // back until rollBackSetup reports a stop.
                    sf.mm.current_set.Action_Undo_Set();
                    // done is nullable only to satisfy the loop test; it always receives a plain
                    // bool from rollBackSetup.
                    bool? done = false;
                    while (!done.HasValue || !done.Value)
                    {
                        done = rollBackSetup();
                    }

                    // Events are detached before the pop, so the popped page no longer reacts to
                    // sf.
                    Clean();
                    await Navigation.PopModalAsync();
                }
            });
        }
        /// <summary>
        /// step is an index into the same window of at most five most recent undo items that the
        /// redraw uses to fill the undo buttons. The window must hold more than one item. Any
        /// exception raised while looking up the item or undoing is sent to App Center through
        /// Crashes.TrackError and then dropped, so nothing is undone.
        /// </summary>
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
                            // Example: with 8 items in undo_list, Skip(3) keeps the items at
                            // indices 3 to 7. With 3 items, Math.Max turns the negative skip into
                            // 0 and keeps all three.
                            var pts_data = sf.mm.current_set.undo_list.Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5)).ToArray();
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
        /// <summary>
        /// These four handlers pass steps 1 to 4; none of them passes 0.
        /// </summary>
        private void Cmd_undo_1_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 1); }
        private void Cmd_undo_2_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 2); }
        private void Cmd_undo_3_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 3); }
        private void Cmd_undo_4_Clicked(object sender, EventArgs e) { history_undo_Clicked(sender, 4); }
        /// <summary>
        /// The team on the left comes first. Example: home 12, away 10 gives "12:10" when Home is
        /// on the left and "10:12" when Away is.
        /// </summary>
        private string GetScore(Model.UndoItem data)
        {
            if(sf.mm.current_set.left_side_team == enums.Home_Away.Home)
                return data.home_score + ":" + data.away_score;
            else
                return data.away_score + ":" + data.home_score;
        }
        /// <summary>
        /// Entries of the team playing on the left are aligned to the start and entries of the team
        /// on the right to the end. An entry with neither side is centred.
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
        /// Both branches give the same result, so the colour follows the team and not the court
        /// side: Home red, Away blue, anything else black.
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
        /// A rejected press does not move button_delay, so the wait is counted from the last
        /// accepted press, not from the last tap. Example: a press accepted at time t; a tap at t +
        /// BUTTON_WAIT/2 is rejected; a tap after t + BUTTON_WAIT is accepted and restarts the
        /// window.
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
        private bool FixDoubleClick(object modalPage)
        {
            // Only types are compared. A page of the same type on top of the modal stack blocks
            // the push: a second PlayerAction while one is showing gives false, while an empty
            // stack or a different type on top gives true.
            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType())
                return true;
            else
                return false;
        }
        private void Disable_Buttons()
        {
        }
        /// <summary>
        /// Re-enables the two score buttons. It runs when a timeout-refused message, the side swap
        /// message or the full results page closes.
        /// </summary>
        private void Enable_Buttons()
        {
            home_team_score.IsEnabled = away_team_score.IsEnabled =  true;
        }
        /// <summary>
        /// Time delay escalation from the team's top sanction: no sanction or None gives Yellow,
        /// Yellow gives Red, Red stays Red. A Red also gives the opponent a point. Example: the
        /// first delay gives a Yellow, the second a Red plus one point for the other team.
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

            // Any other top card leaves new_card at None, and None is what gets passed on.
            TelviRa.Model.Enums.enums.enum_player_cards new_card = TelviRa.Model.Enums.enums.enum_player_cards.None;

            if(sanction == null) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Yellow; }
            else if(sanction.card == TelviRa.Model.Enums.enums.enum_player_cards.None) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Yellow; }
            else if(sanction.card == TelviRa.Model.Enums.enums.enum_player_cards.Yellow) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Red; }
            else if(sanction.card == TelviRa.Model.Enums.enums.enum_player_cards.Red) { new_card = TelviRa.Model.Enums.enums.enum_player_cards.Red; }

            if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
            {
                // The time waste count is increased before the state is saved, so the saved text
                // holds the new count; going from 1 to 2 saves "2".
                sf.Action_Inc_Home_Team_Time_Waste_Count();
                sf.Action_Add_Team_Sanction(side, new_card, "Time Delay", true);
                if (new_card == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                {
                    // The opponent's point is added before Save_State, so the saved state already
                    // includes that point.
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

            // One redraw after either branch, so the time waste text and the sanction badges
            // update.
            Sf_action_update_interface_event(null);
        }
        /// <summary>
        /// The picker opens on the team's current top card. A result of None, meaning the picker
        /// closed without a card, records nothing. No redraw follows here.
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

            // PushModalAsync is not awaited; the handler is attached right after the push starts.
            // The fourth argument is false here, while the time delay path passes true.
            SanctionSelectPage.Disappearing += (sender2, e2) =>
            {
                if (SanctionSelectPage.dialog_result != TelviRa.Model.Enums.enums.enum_player_cards.None)
                {
                    sf.Action_Add_Team_Sanction(side, SanctionSelectPage.dialog_result, message, false);
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Sanction, side, "", "", true);
                }
            };
        }
        /// <summary>
        /// The official's id is turned into a string to look up the top sanction in the same store
        /// as players, and the picker opens on that card.
        /// </summary>
        private void Official_Sanction(enums.Home_Away side, OfficialModel selected_official)
        {
            SanctionModel sanction = sf.Get_Top_Team_Player_Sanction(side, selected_official.id.ToString());
            TelviRa.Model.Enums.enums.enum_player_cards card = TelviRa.Model.Enums.enums.enum_player_cards.None;
            if (sanction != null)
                card = sanction.card;
            SanctionSelect SanctionSelectPage = new SanctionSelect(card, sf.mm.IsLite);
            if (FixDoubleClick(SanctionSelectPage))
                Navigation.PushModalAsync(SanctionSelectPage);

            SanctionSelectPage.Disappearing += (sender2, e2) =>
            {
                // Red_Yellow_1 passes this outer test but not the inner one, so for it nothing is
                // recorded in this handler.
                if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_1 ||
                    SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_2 ||
                    SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_3)
                {
                    if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_2 ||
                        SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red_Yellow_3)
                    {
                        // For an official whose swap count is exceeded, a card of Red_Yellow_2 or
                        // Red_Yellow_3 ends the match for the other team. It asks for confirmation
                        // first, and only Ok records the card, gives the opponent a point through
                        // Action_Auto_Inc and saves with the card name.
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
                                        sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString(), true);
                                    }
                                    else
                                    {
                                        sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
                                        sf.mm.current_set.Action_Auto_Inc_Home_Team_Score();
                                        sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString(), true);
                                    }
                                }
                            };
                        }
                        else
                        {
                            // Both sides make the same two calls: the card is recorded and saved,
                            // with no score change.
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
                    // For Yellow or Red the card is recorded first. A Red then scores a point for
                    // the other team through Action_Team_Scored with true, and one Save_State
                    // follows both branches.
                    if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                    {
                        sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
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
            // The top sanction is looked up by player id, and the picker opens on that card.
            // isBenchPlayer is accepted but not read.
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
                if (selected_player.liberals && SanctionSelectPage.dialog_result != TelviRa.Model.Enums.enums.enum_player_cards.None)
                {
                    // A card of any kind on a libero turns off libero swaps for that team.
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
                        // no_substitutes is true when sf lists no available players for the
                        // sanctioned team.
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

                        // player_swapped_with_id holds one entry per set and is read at
                        // current_set_id.
                        string player_swapped_id = selected_player.player_swapped_with_id[sf.mm.current_set_id];
                        PlayerModel reverse_swapped = null;
                        if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                            reverse_swapped = sf.mm.get_team_players_from_id(TelviRa.Model.Enums.enums.Home_Away.Home, player_swapped_id);
                        else
                            reverse_swapped = sf.mm.get_team_players_from_id(TelviRa.Model.Enums.enums.Home_Away.Away, player_swapped_id);

                        // Three outcomes for Red_Yellow_2 or Red_Yellow_3. A court player whose
                        // swap count is exceeded, or a non-libero with no substitutes, leads to
                        // the other team winning, with the state saved. A player at position 0 or
                        // a libero is sanctioned in place. Any other player is taken off through
                        // Player_Swap, which adds the sanction.
                        if ((selected_player.swap_count_exceeded && selected_player.position > 0) || (no_substitutes && !selected_player.liberals))
                        {
                            Display_Other_Team_Will_Win(side, selected_player, SanctionSelectPage.dialog_result, true);
                        }
                        else if (selected_player.position == 0 || selected_player.liberals)
                        {
                            // banned_First_Libero is set if the player is, or was injured as, the
                            // first libero. The libero buttons then offer only sanctions for this
                            // player.
                            selected_player.banned_First_Libero = selected_player.First_Libero || selected_player.injured_First_Libero;
                            selected_player.libero_keep_on_field = true;
                            sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
                            // The sanction is saved through the captain check, with the player's
                            // id and the card name, and is saved only once a captain is on court.
                            Check_Captain_On_Court(side, TelviRa.Model.Enums.enums.action.Sanction, selected_player.id, SanctionSelectPage.dialog_result.ToString());
                            Sf_action_update_interface_event(null);
                        }
                        else
                        {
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
                        // A red on a player gives the other team a point through
                        // Action_Team_Scored with false, where the official path passes true.
                        if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                            sf.Action_Team_Scored(TelviRa.Model.Enums.enums.Home_Away.Away, false);
                    }
                    else
                    {
                        sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
                        if (SanctionSelectPage.dialog_result == TelviRa.Model.Enums.enums.enum_player_cards.Red)
                            sf.Action_Team_Scored(TelviRa.Model.Enums.enums.Home_Away.Home, false);
                    }
                    // One save covers both sides, after the card and any point, followed by a
                    // redraw.
                    sf.mm.current_set.Save_State(TelviRa.Model.Enums.enums.action.Player_Sanction, side, selected_player.id, SanctionSelectPage.dialog_result.ToString(), true);
                    Sf_action_update_interface_event(null);
                }
            };
        }


        private void Player_Swap(enums.Home_Away side, PlayerModel selected_player, enums.enum_player_cards sanction, enums.Swap_Type swap_type, bool add_player_sanction = false, bool save_state = true)
        {
            // Check_Swap_Exceeded returns true when the team may still substitute. When it returns
            // false it has already shown the exceeded message or the other-team-wins prompt, so
            // nothing more happens here.
            if (Check_Swap_Exceeded(side, selected_player, sanction))
            {

                PlayerModel original_selected = null;

                //Player swapping back onto playing court
                if (selected_player.liberals == false)
                {
                    //Get currently shown player on interface if side and position
                    original_selected = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_view).Cast<PlayerModel>().Where(n => n.id == selected_player.player_swapped_with_id[sf.mm.current_set_id]).FirstOrDefault();

                    // A non-libero that was swapped in this set is paired with the player it
                    // replaced, read from this set's entry. If that partner is a libero or has a
                    // libero on court, the swap is refused.
                    original_selected = sf.mm.get_team_players_from_id(side, selected_player.player_swapped_with_id[sf.mm.current_set_id]);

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
                // With no partner to return, the incoming player is chosen from the available
                // bench, sorted by shirt number.
                if (original_selected == null)
                {
                    if (side == enums.Home_Away.Home)
                    {
                        ObservableCollection<PlayerModel> home_players = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.Available, sf.mm.current_set_id).Cast<PlayerModel>().OrderBy(n => n.shirt_number));
                        //Libero can only come in to place of back row
                        if (Variables.liberos_active == true & sanction == enums.enum_player_cards.None)
                        {
                            // Only when liberos are active and no sanction is pending are the
                            // team's interface liberos (the two slots, each when not null) added
                            // after the sorted bench.
                            if (selected_player.position == 1 || selected_player.position == 5 || selected_player.position == 6)
                            {
                                if (sf.interface_home_team_player_libro[0] != null)
                                {
                                    home_players.Add(sf.interface_home_team_player_libro[0]);
                                }

                                if (sf.interface_home_team_player_libro[1] != null)
                                {
                                    home_players.Add(sf.interface_home_team_player_libro[1]);
                                }
                            }
                        }

                        // An empty list leaves PlayerSelectPage null, and the check below then
                        // hands Player_Swap_checks a null player.
                        if (home_players.Count > 0)
                        {
                            PlayerSelectPage = new PlayerBenchSelect(enums.Home_Away.Home, home_players, false, "");
                        }
                        
                    }
                    else
                    {
                        ObservableCollection<PlayerModel> away_players = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Away, enums.Bench_Select.Available, sf.mm.current_set_id).Cast<PlayerModel>().OrderBy(n => n.shirt_number));

                        if (Variables.liberos_active == true & sanction == enums.enum_player_cards.None)
                        {
                            if (selected_player.position == 1 || selected_player.position == 5 || selected_player.position == 6)
                            {
                                if (sf.interface_away_team_player_libro[0] != null)
                                {
                                    away_players.Add(sf.interface_away_team_player_libro[0]);
                                }

                                if (sf.interface_away_team_player_libro[1] != null)
                                {
                                    away_players.Add(sf.interface_away_team_player_libro[1]);
                                }
                            }
                        }

                        if (away_players.Count > 0)
                        {
                            PlayerSelectPage = new PlayerBenchSelect(enums.Home_Away.Away, away_players, false, "");
                        }
                        
                    }

                    //No more players to swap in skip player selection screen
                    if (PlayerSelectPage == null) {
                        // With no candidate, Player_Swap_checks shows "Cannot Swap Player" for a
                        // plain swap, or the other-team-wins prompt for a sanction.
                        Player_Swap_checks(side, selected_player, null, sanction, swap_type, add_player_sanction: add_player_sanction, save_state: save_state);
                        return;
                    }
                    
                    // The handler is attached before the push. Closing the picker without a
                    // selection does nothing.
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

                    if (FixDoubleClick(PlayerSelectPage) == true)
                    {
                        Navigation.PushModalAsync(PlayerSelectPage);
                    }
                }
                else
                {

                    // A known partner is swapped back directly, without a selection page.
                    Player_Swap_checks(side, selected_player, original_selected, sanction, swap_type, add_player_sanction: add_player_sanction, save_state: save_state);
                }
            }
        }

        /// <summary>
        /// Saves action_message only once the team has a captain on court. Without one, it shows a
        /// notice and then asks for a field captain from the court players who are not liberos. The
        /// action is saved only after a captain is picked, so closing the picker without a choice
        /// saves nothing. An action of None is never saved; in that case only the captain is
        /// handled.
        /// </summary>
        private void Check_Captain_On_Court(enums.Home_Away side, enums.action action_message, string ext1,string ext2)
        {

            PlayerBenchSelect PlayerSelectPage = null;
            if (sf.Is_Captain_On_Court(side) == false)
            {
                DialogMessage modalPage = new DialogMessage("No Captain on Court", "No Captain on Court", true);

                // The captain picker opens only after the notice has closed.
                modalPage.Disappearing += (sender2, e2) =>
                {
                    ObservableCollection<PlayerModel> players;
                    if (side == enums.Home_Away.Home)
                    {
                        // Candidates are players on court (position above 0) who are not liberos.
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
                            PlayerModel SelectedPlayer = PlayerSelectPage.selected_player;
                            if (SelectedPlayer != null)
                            {
                                PlayerModel FieldCaptain = SelectedPlayer;
                                // The field captain is set before the action is saved, so the
                                // saved state already has a captain.
                                sf.Set_Field_Captain(side, FieldCaptain);

                                if (action_message != enums.action.None)
                                {
                                    sf.mm.current_set.Save_State(action_message, side,ext1,ext2, save_to_server: true);
                                }

                                Sf_action_update_interface_event(null);
                            }
                            PlayerSelectPage = null;
                        };
                        // The picker is pushed and the page redrawn right away; the selection
                        // handler redraws again once a captain is chosen.
                        Navigation.PushModalAsync(PlayerSelectPage);
                        Sf_action_update_interface_event(null);

                    }
                    else
                    {
                        Sf_action_update_interface_event(null);
                    }
                };

                // The notice is pushed without the FixDoubleClick guard.
                Navigation.PushModalAsync(modalPage);

            }
            else
            {

                // A captain is already on court, so the action is saved right away; the captain
                // back on court takes over from the field captain.
                sf.mm.Remove_Duplicate_Captains_On_Court(side);
                if (action_message != enums.action.None)
                {
                    sf.mm.current_set.Save_State(action_message, side, ext1, ext2, save_to_server: true);
                }

                Sf_action_update_interface_event(null);

            }
        }

        /// <summary>
        /// Last checks before a swap, then the swap, its log and the substitution count notice. For
        /// a plain swap, any refusal (no incoming player, injured, banned for the set, or swap
        /// count exceeded) shows "Cannot Swap Player". With a sanction pending, the same refusals
        /// lead to the other-team-wins prompt instead.
        /// </summary>
        private void Player_Swap_checks(enums.Home_Away side, PlayerModel original_player, PlayerModel new_player, enums.enum_player_cards sanction, enums.Swap_Type swap_type, bool add_player_sanction = false, bool save_state = true)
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
                // A player with no sanction record counts as not banned for the set.
                if (new_player.player_sanction != null)
                {
                    set_banned = new_player.player_sanction.set_ban;
                }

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

            // Positions are 1-based and the slot index is zero based; for example, position 4
            // swaps slot 3. The last argument tells sf whether the outgoing player is a libero.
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
                    // The sanction is added to the outgoing player before the swap, and only when
                    // the caller asks for it.
                    sf.Action_Add_Player_Sanction(side, original_player, sanction);
                }

                //Libero left the court, disable libero swap
                if (original_player.liberals == true)
                {

                    if (side == enums.Home_Away.Home)
                    {
                        // Once a sanctioned libero has left, libero swaps stay off for this team
                        // until the next rally.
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
                // A plain swap is logged as Player_Swap with both ids. A sanctioned swap is logged
                // as Player_Sanction with the outgoing id and the card name. Both go through the
                // captain check.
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

            // The count is read after the swap has been made. A count of 5 or 6 shows the
            // information dialog; any other count shows nothing. This happens whether or not
            // save_state was set.
            int team_swap_count = sf.mm.current_set.Player_Swap_Count(side);

            if ((team_swap_count == 5) || (team_swap_count == 6))
            {

                DialogMessage modalPage;

                if (side == enums.Home_Away.Home)
                {
                    modalPage = new DialogMessage("Player Substitution Information", "Substitution Count " + team_swap_count + " for team " + sf.interface_home_team_name, true);
                }
                else
                {
                    modalPage = new DialogMessage("Player Substitution Information", "Substitution Count " + team_swap_count + " for team " + sf.interface_away_team_name, true);
                }

                if (FixDoubleClick(modalPage) == true)
                {
                    Navigation.PushModalAsync(modalPage);
                }

            }
        }


        /// <summary>
        /// Returns true when the swap may go ahead, that is, when the team has fewer than 6
        /// substitutions. At 6 or more, a sanction above Yellow in the enum's order opens the
        /// other-team-wins prompt, and anything else opens the exceeded message; both return false.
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

                    DialogMessage modalPage = new DialogMessage("Player Substitution", "Player Substitution Exceeded", true);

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
        /// Asks to confirm that the other team wins. The handler is attached only when the dialog
        /// is actually pushed. On Ok it records the sanction, lets Action_Other_Team_Wins close the
        /// set for the opponent of side, and, if save is true, saves with the scores home first.
        /// Cancel leaves everything as it was.
        /// </summary>
        private void Display_Other_Team_Will_Win(enums.Home_Away side, PlayerModel original_player, enums.enum_player_cards sanction, bool save = false)
        {

            String side_win = "";

            if (side == enums.Home_Away.Home)
            {
                side_win = "Away";
            }
            else
            {
                side_win = "Home";
            }

            DialogMessage modalPage = new DialogMessage("Win", "The " + side_win + " Team Will Win, Are You Sure?");

            if (FixDoubleClick(modalPage) == true)
            {
                modalPage.Disappearing += (sender3, e3) =>
                {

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
            // Shown only if no other DialogMessage is on top of the modal stack.
            DialogMessage modalPage = new DialogMessage("Swap Player", "Cannot Swap Player", true);

            if (FixDoubleClick(modalPage) == true)
            {
                Navigation.PushModalAsync(modalPage);
            }
        }

        private void Display_Player_Cannot_Redesignate()
        {

            DialogMessage modalPage = new DialogMessage("Redesignate Player", "Cannot Redesignate Libero", true);

            if (FixDoubleClick(modalPage) == true)
            {
                Navigation.PushModalAsync(modalPage);
            }

        }

        //Injury =No player to swap in
        private void Player_Swap_injury(enums.Home_Away side, PlayerModel selected_player, bool isLibero, bool save_state = true, bool redesignate = false)
        {

            // The libero slot number is taken from the player's position. Example: position 7
            // gives 1 and position 8 gives 2.
            int LibroPos = selected_player.position - 6;

            PlayerBenchSelect PlayerSelectPage = null;

            ObservableCollection<PlayerModel> players;

            // An injured libero who is not being redesignated is marked injured and kept on the
            // field so it can be brought back later. Libero swaps for the team stay on only if it
            // was the first libero. A comment records the exception, the state is saved through
            // the captain check, and no replacement is asked for.
            if (selected_player.liberals == true & redesignate == false)
            {

                //libero injury
                selected_player.injured_First_Libero = selected_player.First_Libero;

                // injured is set after injured_First_Libero has copied the First_Libero flag.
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
                    // The comment records the team name, the libero's shirt number and both scores
                    // at this moment.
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

                // Players playing are recalculated after the save. The return ends this path
                // before any bench choice.
                sf.mm.Calc_Players_Playing(false, false);

                return;
            }
            else if (selected_player.liberals == true & redesignate == true)
            {

                //libero injury
                selected_player.injured_First_Libero = selected_player.First_Libero;

                // Redesignation marks the libero the same way but adds no comment, then asks for a
                // replacement from the bench list that allows a libero to be selected.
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

                sf.mm.Calc_Players_Playing(false, false);

                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Normal_With_Libero_select);
            }
            else
            {

                // A court player's injury is replaced from the bench_Exception list.
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception, sf.mm.current_set_id);

                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception);
            }

            // With nobody to bring in, a libero gets "Cannot Redesignate Libero". A court player
            // leads to the other-team-wins prompt, whose Ok calls sf.Display_Player_Sanction.
            if (players.Count == 0)
            {
                string side_win = "";

                if (side == enums.Home_Away.Home)
                {
                    side_win = "Away";
                }
                else
                {
                    side_win = "Home";
                }

                if (selected_player.liberals == true)
                {
                    Display_Player_Cannot_Redesignate();
                }
                else
                {

                    DialogMessage modalPage = new DialogMessage("Win", "The " + side_win + " Team Will Win, Are You Sure?");

                    if (FixDoubleClick(modalPage) == true)
                    {
                        modalPage.Disappearing += (sender3, e3) =>
                        {

                            if (modalPage.dialog_result == true)
                            {
                                sf.Display_Player_Sanction(side, selected_player);
                            }
                        };

                        Navigation.PushModalAsync(modalPage);
                    }
                }

            }
            else
            {

                // Both sides build the same picker.
                if (side == enums.Home_Away.Home)
                {
                    PlayerSelectPage = new PlayerBenchSelect(side, players, true);
                }
                else
                {

                    PlayerSelectPage = new PlayerBenchSelect(side, players, true);

                }

                if (FixDoubleClick(PlayerSelectPage) == true)
                {


                    // The handler is attached only when the picker is pushed. Closing without a
                    // choice leaves the injury marks made above without a replacement.
                    PlayerSelectPage.Disappearing += (sender3, e3) =>
                    {
                        PlayerModel SelectedPlayer = PlayerSelectPage.selected_player;

                        if (SelectedPlayer != null)
                        {
                            // The chosen player comes in through
                            // Action_Change_Libero_Redesignation at LibroPos, with swap_injury
                            // set. save_state is passed on to that call.
                            sf.Action_Change_Libero_Redesignation(side, LibroPos, selected_player, SelectedPlayer, swap_injury: true, save_state: save_state);
                        }

                        PlayerSelectPage = null;
                    };

                    Navigation.PushModalAsync(PlayerSelectPage);
                }

            }


        }

        /// <summary>
        /// The flag and the Improper_Req save (with home and away scores) happen once per team per
        /// set; a repeat call only redraws. A side of None changes nothing and only redraws.
        /// </summary>
        private void Add_Improper_Reaquest(enums.Home_Away side)
        {
            if (side == enums.Home_Away.Home)
            {
                if (sf.mm.current_set.home_team_improper_request == false)
                {
                    sf.mm.current_set.home_team_improper_request = true;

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
        /// Shows the timeout popup and resolves with "OK" once its close button is pressed. The
        /// popup is popped only after that result arrives.
        /// </summary>
        async System.Threading.Tasks.Task<string> LaunchTimeOut(string tite, enums.time_out time_out)
        {
            var inputView = new TimeOutDialog(tite, "Ok", time_out);

            var popup = new PopupDialog<string>(inputView);

            inputView.CloseButtonEventHandler += (sender, obj) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult("OK");
                Disable_Buttons();
            };
            await PopupNavigation.Instance.PushAsync(popup);

            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;
        }

        /// <summary>
        /// Same popup pattern as LaunchTimeOut. Pressing close resolves the task and starts the set
        /// through Action_Start_Game, which is what moves current_set.game_started on.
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
        /// MaxPoint is the team's current points, passed on to the point dialog. Cancel only closes
        /// it. Close closes it and opens a confirmation; only Ok there subtracts the points,
        /// together with a comment that holds the team name, the count and the typed text.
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
                                // inputView.Points is a string; Tools.ToInt turns it into the
                                // number subtracted, while the raw text is used in the comment.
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

        private void Sf_action_update_interface_event(object sender)
        {
            // All control changes are queued on the main thread, so this handler may be raised
            // from any thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                // sf's interface lists are refreshed first; everything below copies from them.
                sf.Update_Interface();

                // Court buttons home_team_player_1 to N are filled from interface slots 0 to N-1,
                // where N is the match's number of players.
                for (int xx = 0; xx < sf.mm.number_of_players; xx++)
                {
                    VolleyButton p = this.FindByName<VolleyButton>("home_team_player_" + (xx + 1));
                    // The player in position I of the serving team serves; set before Player, which draws it.
                    p.Serving = xx == 0 && sf.mm.current_set.team_current_serve == enums.Home_Away.Home;
                    p.Player = sf.interface_home_team_players[xx];
                    p.IsVisible = true;
                }

                for (int xx = 0; xx < sf.mm.number_of_players; xx++)
                {
                    VolleyButton p = this.FindByName<VolleyButton>("away_team_player_" + (xx + 1));
                    p.Serving = xx == 0 && sf.mm.current_set.team_current_serve == enums.Home_Away.Away;
                    p.Player = sf.interface_away_team_players[xx];
                    p.IsVisible = true;
                }

                for (int xx = 0; xx < 2; xx++)
                {
                    // Slots 6 and 7 of the interface list hold the two liberos. A null slot leaves
                    // its button as it was. A libero is hidden while it is selected.
                    PlayerModel p = sf.interface_home_team_players[xx + 6];
                    // check if not null
                    if (p != null)
                    {
                        // duplicated but quick fix
                        p.side = TelviRa.Model.Enums.enums.Home_Away.Home;

                        // The player is marked dirty before being handed to the button, so the
                        // button redraws even when it gets the same model again.
                        VolleyButton btn = this.FindByName<VolleyButton>("home_team_libro_" + (xx + 1));
                        btn.AutoDisable = true;
                        p.MakeDirty();
                        btn.Player = p;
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

                // The timeout and time waste buttons show the texts sf prepared.
                home_team_to.Text = sf.interface_home_team_time_out;
                away_team_to.Text = sf.interface_away_team_time_out;
                cmdAwayTWSanction.Text = sf.interface_away_team_time_waste;
                cmdHomeTWSanction.Text = sf.interface_home_team_time_waste;


                // The badge is reset to None before the lookup, so a team with no sanction shows
                // no card.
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
                    cmdAwayTeam.Sanction = sanction.card;
                }

                // Bench buttons are filled in shirt number order, one per bench player. Buttons
                // past the end of the list are left untouched.
                ObservableCollection<PlayerModel> bench_models_home = new ObservableCollection<PlayerModel>(
                sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.bench_view).OrderBy(p => p.shirt_number));
               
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

                // The same five-item window that history_undo_Clicked indexes into. Example: 12
                // items give the last 5, and 3 items give all 3.
                UndoItem[] item_to_undo = sf.mm.current_set.undo_list.Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5)).ToArray();
                var count_undo = item_to_undo.Count();
                // "Setup Set" is offered only when the window holds a single item, the point at
                // which Cmd_reset_set may roll the set back into setup.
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

                // Five undo buttons, oldest first. Each shows the item's name and the score with
                // the left team first, aligned and coloured by team. The newest item is shaded
                // light blue. Unused buttons are blanked and hidden.
                for (int pp = 0; pp < 5; pp++) {

                    VolleyButton btn = this.FindByName<VolleyButton>("undo_" + (pp + 1));
                    if (pp < count_undo)
                    {

                        btn.Text = item_to_undo[pp].name + " " + GetScore(item_to_undo[pp]);
                        btn.IsVisible = true;
                        btn.HorizontalTextAlignment = GetUndoAlign(item_to_undo[pp].side);
                        btn.BorderColor = GetUndoColor(item_to_undo[pp].side);
                        btn.TextColor = GetUndoColor(item_to_undo[pp].side);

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

                // The improper request icons are red for home and blue for away once used, black
                // otherwise.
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
                    case "TelviRa.Views.SetViewHomeTeamRight":

                        // The switch matches the runtime type name. On this page a home team
                        // recorded on the left calls Action_Swap_Side, so the model's sides match
                        // this layout. The Left case matches only the SetViewHomeTeamLeft type
                        // name.
                        if (sf.mm.current_set.left_side_team == enums.Home_Away.Home)
                        {
                            sf.Action_Swap_Side();
                        }
                        break;
                }

            }); // BeginInvokeOnMainThread
        }

        /// <summary>
        /// A refused timeout shows a message, and the score buttons are re-enabled when it closes.
        /// An allowed one opens the 30 second timeout popup for the away team.
        /// </summary>
        private void Sf_away_team_timeout(object sender, bool not_allowed)
        {
            if (not_allowed)
            {
                Disable_Buttons();
                DialogMessage modalPage = new DialogMessage("Timeout", "Away Team Timeout Not Allowed", true, "ic_action_cloud_download.png", enums.time_out.None, true);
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
                    await LaunchTimeOut(sf.mm.away_team.name + " Timeout", enums.time_out.TO_30);
                });
            }
        }

        /// <summary>
        /// The technical timeout uses the TTO_60 popup and waits for it to close.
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
        /// Asks to confirm the set's winning team. Only Ok calls Action_EndGame; cancelling leaves
        /// the set open.
        /// </summary>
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
                    if (modalPage.dialog_result == true)
                    {
                        sf.mm.current_set.Action_EndGame();
                    }

                };

                Navigation.PushModalAsync(modalPage);
            }
        }

        /// <summary>
        /// Players playing are recalculated, then the winner is shown. When that message closes,
        /// FullResults opens. When FullResults closes, the page re-enables its buttons, detaches
        /// from sf, drops sf and pops itself.
        /// </summary>
        private void Sf_game_finished(object sender)
        {
            Disable_Buttons();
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
                    fr.Disappearing += (sender3, e3) =>
                    {
                        Enable_Buttons();
                        // Clean reads sf, so it has to run before sf is set to null.
                        Clean();
                        sf = null;
                        Navigation.PopModalAsync();
                    };
                    Navigation.PushModalAsync(fr);
                };

                Navigation.PushModalAsync(modalPage);
            }
        }

        /// <summary>
        /// Mirror of the away timeout handler for the home team.
        /// </summary>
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

        /// <summary>
        /// Only an end that needs confirmation asks. Answering No sets match_completed back to
        /// false and saves the match; Yes changes nothing here.
        /// </summary>
        private void Sf_match_complete_event(object sender, bool EndMatchConfirm)
        {
            if (EndMatchConfirm)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    bool result = await DisplayAlert("Confirmation", "End Match ?", "Yes", "No");

                    if (!result)
                    {
                        sf.mm.match_completed = false;
                        sf.mm.Save();
                    }
                });
            }
        }

        /// <summary>
        /// After the side swap notice closes, the page detaches itself, pops itself and pushes a
        /// fresh scoring page onto the application's main navigation.
        /// </summary>
        private void Sf_swap_side(object sender)
        {
            Disable_Buttons();
            DialogMessage modalPage = new DialogMessage("Player Swap Sides", "Players swap sides", true, "ic_action_cloud_download.png", enums.time_out.None, true);

            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender1, e1) =>
                {
                    Enable_Buttons();
                    is_set5 = true;
                    // The replaced page stops answering the set's events (it would prompt twice), and
                    // the next page goes on the app's modal stack: this page, once popped, navigates
                    // no more.
                    Clean();
                    Navigation.PopModalAsync();

                    // The new page follows the set's left side: Home on the left opens
                    // SetViewHomeTeamLeft; any other value opens a new SetViewHomeTeamRight.
                    switch (sf.mm.current_set.left_side_team)
                    {
                        case TelviRa.Model.Enums.enums.Home_Away.Home:

                            SetViewHomeTeamLeft left_page = new SetViewHomeTeamLeft();
                            Application.Current.MainPage.Navigation.PushModalAsync(left_page);
                            break;

                        default:

                            SetViewHomeTeamRight right_page = new SetViewHomeTeamRight();
                            Application.Current.MainPage.Navigation.PushModalAsync(right_page);

                            break;
                    }
                };

                Navigation.PushModalAsync(modalPage);
            }
        }

        /// <summary>
        /// The button stays disabled until the point popup has closed, so a second tap cannot open
        /// another. The team's current points are the upper bound passed to the dialog.
        /// </summary>
        private async void cmdHomeSubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            cmdHomeSubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Home, sf.interface_home_team_points);
            cmdHomeSubstractPoints.IsEnabled = true;
        }

        private async void cmdAwaySubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            cmdAwaySubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Away, sf.interface_away_team_points);
            cmdAwaySubstractPoints.IsEnabled = true;
        }

        /// <summary>
        /// A court player: the player's actions (substitution, sanction, injury) as for a libero; a
        /// bench player takes sanctions only.
        /// </summary>
        void Player_click(object sender, enums.Home_Away side, bool bench)
        {
            // A button with no player does nothing. A bench player goes straight to the sanction
            // picker. A court player first gets the action menu, whose choice leads to a swap, a
            // sanction or an injury.
            TelviRa.Model.PlayerModel current_player = ((VolleyButton)sender).Player;
            if (current_player == null) { return; }
            if (bench)
            {
                Player_Sanction(side, current_player, true);
                return;
            }
            PlayerAction PlayerActionPage = new PlayerAction();
            if (FixDoubleClick(PlayerActionPage))
            {
                PlayerActionPage.Disappearing += (sender2, e1) => {
                    if (PlayerActionPage.dialog_result == enums.player_action.swap)
                        Player_Swap(side, current_player, enums.enum_player_cards.None, enums.Swap_Type.Normal);
                    else if (PlayerActionPage.dialog_result == enums.player_action.sanction)
                        Player_Sanction(side, current_player);
                    else if (PlayerActionPage.dialog_result == enums.player_action.injury)
                        Player_Swap_injury(side, current_player, false, true);
                };
                Navigation.PushModalAsync(PlayerActionPage);
            }
        }

        /// <summary>
        /// A team button: a sanction for the team or for one of its available officials.
        /// </summary>
        async void Team_click(enums.Home_Away side)
        {
            // Only available officials are listed, each under its official_info text, after a
            // "Team" entry. Cancel, or a text matching no official, does nothing. If two officials
            // share the same text, the first is used.
            var officials = sf.mm.Side(side).officials.Where(o => o.available).ToList();
            string choice = await DisplayActionSheet("Sanction", "Cancel", null, new[] { "Team" }.Concat(officials.Select(o => o.official_info)).ToArray());
            if (choice == "Team")
                Team_Sanction(side, "Team Sanction");
            else if (officials.Any(o => o.official_info == choice))
                Official_Sanction(side, officials.First(o => o.official_info == choice));
        }

        private void Home_player_Clicked(object sender, EventArgs e) { Player_click(sender, enums.Home_Away.Home, false); }
        private void Away_player_Clicked(object sender, EventArgs e) { Player_click(sender, enums.Home_Away.Away, false); }
        private void Home_bench_Clicked(object sender, EventArgs e) { Player_click(sender, enums.Home_Away.Home, true); }
        private void Away_bench_Clicked(object sender, EventArgs e) { Player_click(sender, enums.Home_Away.Away, true); }
        private void Home_team_Clicked(object sender, EventArgs e) { Team_click(enums.Home_Away.Home); }
        private void Away_team_Clicked(object sender, EventArgs e) { Team_click(enums.Home_Away.Away); }

        /// <summary>
        /// Mirror of the home time delay handler: debounce, then confirmation, then
        /// Team_TW_Sanction for the away team.
        /// </summary>
        private void Cmd_away_tw_sanction_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await DisplayAlert("Confirmation", "Apply Time Delay Sanction to " + sf.mm.away_team.name + " ?", "Ok", "Cancel"))
                    {
                        Team_TW_Sanction(enums.Home_Away.Away);
                    }
                });
            }
        }

        private void Libero_click(object sender, enums.Home_Away side, int id)
        {

            // id is the libero's button number, 1 or 2, and is used in the comment when the libero
            // is marked as having played.
            VolleyButton player_button = (VolleyButton)sender;

            PlayerModel current_player = player_button.Player;


            // Check if player already at page
            if (current_player != null)
            {
                string information = "Unable to play";
                // The options offered are computed from the player's injured, set_ban and
                // liberal_played flags, and the "Unable to play" text is passed with them.
                PlayerAction PlayerActionPage = new PlayerAction(true, false, (current_player.injured || current_player.set_ban), (current_player.injured || current_player.liberal_played || current_player.set_ban), (!current_player.injured && !current_player.set_ban), information);

                if (FixDoubleClick(PlayerActionPage))
                {
                    // Detecting when returning to this page
                    PlayerActionPage.Disappearing += (sender2, e1) =>
                    {
                        if (PlayerActionPage.dialog_result == enums.player_action.played)
                        {

                            // The libero is marked as having played. A comment records the button
                            // number, the licence and both scores, then the action is saved and
                            // the page redrawn.
                            current_player.liberal_played = true;
                            sf.mm.current_set.comments.Add(new Comment("Libero nr " + id + " with license " + current_player.license + " took actively part at the game", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false, false));

                            sf.Save_State(enums.action.Libero_Played, side);

                            Sf_action_update_interface_event(null);
                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.injury)
                        {
                            Player_Swap_injury(side, current_player, true, true);

                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.re_designate)
                        {
                            // The player is read from the button again, because redraws while the
                            // menu was open may have placed a different player on it.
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

        /// <summary>
        /// While the team's libero swaps are off, every libero tap only shows the
        /// wait-for-next-rally message. A libero marked as injured or banned first libero gets the
        /// sanction picker only; any other gets the libero menu as libero 1.
        /// </summary>
        private void Home_team_libro_1_Clicked(object sender, EventArgs e)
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

        /// <summary>
        /// Same rules as the first home libero button, for home libero 2.
        /// </summary>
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

        /// <summary>
        /// Same rules as the home libero buttons, reading the away team's libero swap flag, for
        /// away libero 1.
        /// </summary>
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

        /// <summary>
        /// Same rules as the other libero buttons, for away libero 2.
        /// </summary>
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
