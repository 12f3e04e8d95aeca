/*
 * Scores one set of a volleyball match on a page that draws the home team on the left. Button
 * handlers turn taps into calls on the shared SetFormInterfaceModel sf or its match model sf.mm.
 * Many go through a chain of modal pages, such as a confirmation, a sanction picker or a bench
 * picker, whose Disappearing handlers carry the choice back. State is recorded with Save_State,
 * and swaps, sanctions and injuries are often saved only through Check_Captain_On_Court once the
 * team has a captain on court. After a change, Sf_action_update_interface_event redraws the
 * players, liberos, bench, timeouts, sanctions and the last five undo steps from sf. The model's
 * events for timeouts, side swaps and the end of the set or match open dialogs here, and Clean
 * must detach them before the page is replaced or closed.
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
using static TelviRa.Model.Enums.enums;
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
	public partial class SetViewHomeTeamLeft : ContentPage
	{
		/// <summary>
		/// The set form model behind the page. It is bound as BindingContext, is the source of the
		/// drawn values and the target of the actions, and is set to null once the final results
		/// page closes.
		/// </summary>
		private SetFormInterfaceModel sf;
		/// <summary>
		/// Time of the last accepted button press. It starts at DateTime.MinValue, so the first
		/// press always passes Button_Press_Delay.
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
		public SetViewHomeTeamLeft()
		{
			// InitializeComponent runs first so that the named buttons exist before the first
			// redraw below.
			InitializeComponent();
			// The model wraps the app-wide current match from Variables.gm. A page built later at
			// the change of ends therefore scores the same match.
			sf = new SetFormInterfaceModel(Variables.gm.current_match);
			BindingContext = sf;
			// Clean removes each subscription made here. A handler added here needs its removal
			// added there too, or a replaced page keeps reacting to the set.
			sf.action_update_interface_event += Sf_action_update_interface_event;
			sf.home_team_timeout += Sf_home_team_timeout;
			sf.away_team_timeout += Sf_away_team_timeout;
			sf.compulsory_timeout += Sf_compulsory_timeout;
			sf.swap_side += Sf_swap_side;
			sf.match_complete_event += Sf_match_complete_event;
			// The two game-finish handlers are attached through methods, but Clean detaches them
			// from the game_finished and game_finished_prompt events directly.
			sf.AddEH_Game_Finish_EventHandler(Sf_game_finished);
			sf.AddEH_Game_Finished_Promp_EventHandler(Sf_game_finished_Prompt);
			// Draws the current state once at construction, with no sender, the same way later
			// updates do.
			Sf_action_update_interface_event(null);
			// A set whose game has not started gets the StartMatchDialog, and closing that dialog
			// calls Action_Start_Game.
			if (!sf.mm.current_set.game_started)
			{
				// Posted to the main thread so the popup opens after the constructor has returned.
				// current_set_id counts from zero, so set 0 shows as "Start Set 1".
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
			// Called before this page leaves: at the change of ends, after a set reset and after
			// the results page closes.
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
			MessagingCenter.Send(this, "preventPortrait");
		}

		private void Cmd_home_team_score_Clicked(object sender, EventArgs e)
		{
			// Button_Press_Delay drops taps that come within Variables.BUTTON_WAIT ms of the last
			// accepted one, so a double tap scores one point.
			if (Button_Press_Delay())
			{
				// The true flag goes to the model as given. The Red card path in Player_Sanction
				// passes false for the same call.
				sf.Action_Team_Scored(enums.Home_Away.Home, true);
			}
		}
		private void Cmd_away_team_score_Clicked(object sender, EventArgs e)
		{
			if (Button_Press_Delay())
			{
				sf.Action_Team_Scored(enums.Home_Away.Away, true);
			}
		}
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
		/// Time delay sanction for the home team. It is confirmed first, then Team_TW_Sanction
		/// picks the card that follows the team's current top sanction.
		/// </summary>
		private void Cmd_home_tw_sanction_Clicked(object sender, EventArgs e)
        {
			if (Button_Press_Delay())
			{
				// DisplayAlert is asynchronous, so the confirmation runs in a posted async lambda
				// and the click handler returns at once.
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (await DisplayAlert("Confirmation", "Apply Time Delay Sanction to " + sf.mm.home_team.name + " ?", "Ok", "Cancel"))
					{
						Team_TW_Sanction(Home_Away.Home);
					}
				});
			}
        }
		/// <summary>
		/// Improper request for the away team, allowed once per set. A second tap only reports that
		/// it is already recorded.
		/// </summary>
		private void Cmd_away_team_improper_request_Clicked(object sender, EventArgs e)
		{
			if (Button_Press_Delay())
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					// The flag is read when the tap is handled. Add_Improper_Reaquest checks it
					// again, so two boxes closing with OK save one request.
					if (sf.mm.current_set.away_team_improper_request == false)
					{
						if (await DisplayAlert("Confirmation", "Apply Improper Request " + sf.mm.away_team.name + " ?", "Ok", "Cancel"))
						{
							// The comment box is prefilled with the request text, the side, the
							// set number and the current scores. The flag is set only when the box
							// closes with DialogResult true.
							var modalPage = new CommentBox();
							// The push is skipped if a CommentBox is already on top of the modal
							// stack, which a second quick tap would cause.
							if (FixDoubleClick(modalPage))
							{
								modalPage.Add_New("Improper request for " + sf.mm.away_team.name, Home_Away.Away, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false);
								await Navigation.PushModalAsync(modalPage);
							}
							// Attached after the awaited push has shown the box, which is before
							// the user can close it, so the handler sees the close.
							modalPage.Disappearing += (object sender2, EventArgs e2) =>
							{
								if (modalPage.DialogResult)
								{
									// The comment is added to the set before Add_Improper_Reaquest
									// sets the flag and saves state.
									sf.mm.current_set.comments.Add(modalPage.comment);
									Add_Improper_Reaquest(Home_Away.Away);
								}
							};
						}
					}
					else
					{
						await DisplayAlert("Confirmation", "Improper Request Already Added", "Ok");
					}
				});
			}
		}
		/// <summary>
		/// Home team counterpart of the away improper request, with the same once-per-set flag and
		/// the same comment box.
		/// </summary>
		private void Cmd_home_team_improper_request_Clicked(object sender, EventArgs e)
		{
			if (Button_Press_Delay())
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (sf.mm.current_set.home_team_improper_request == false)
					{
						if (await DisplayAlert("Confirmation", "Apply Improper Request " + sf.mm.home_team.name + " ?", "Ok", "Cancel"))
						{
							var modalPage = new CommentBox();
							if (FixDoubleClick(modalPage))
							{
								modalPage.Add_New("Improper request for " + sf.mm.home_team.name, Home_Away.Home, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false);
								await Navigation.PushModalAsync(modalPage);
							}
							modalPage.Disappearing += (object sender2, EventArgs e2) =>
							{
								if (modalPage.DialogResult)
								{
									sf.mm.current_set.comments.Add(modalPage.comment);
									Add_Improper_Reaquest(Home_Away.Home);
								}
							};
						}
					}
					else
					{
						await DisplayAlert("Confirmation", "Improper Request Already Added", "Ok");
					}
				});
			}
		}
		/// <summary>
		/// Opens the set's notes list without the press delay. Only a list that reports
		/// comment_updated on close is saved as Notes_Added and redrawn.
		/// </summary>
		private void Cmd_notes_Clicked(object sender, EventArgs e)
		{
			var modalPage = new CommentsList(false, true);
			if (FixDoubleClick(modalPage))
			{
				modalPage.Disappearing += (object sender2, EventArgs e2) =>
				{
					if (modalPage.comment_updated)
					{
						sf.mm.current_set.Save_State(enums.action.Notes_Added);
						Sf_action_update_interface_event(null);
					}
				};
				Navigation.PushModalAsync(modalPage);
			}
		}
		/// <summary>
		/// Steps back one action after a confirmation. Action_Undo is called without an id, unlike
		/// the history buttons below.
		/// </summary>
		private void Cmd_undo_Clicked(object sender, EventArgs e)
		{
			if (Button_Press_Delay())
			{
				Device.BeginInvokeOnMainThread(async () =>
				{

					if (await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel"))
					{
						sf.Action_Undo();
					}
				});
			}
		}
		/// <summary>
		/// Moves the set's setup one stage back and returns true when the roll-back should stop;
		/// Cmd_reset_set_Clicked calls it in a loop. From Confirm, the first set runs Confirm,
		/// player_select, signoff, side_server and stops there. Later sets stop at player_select,
		/// except set id 4 and, in mini and reserves formats, set id 2, which also go back to
		/// side_server. Starting at player_select with a confirmed line-up stops after one step.
		/// </summary>
		private bool rollBackSetup()
		{

			bool stop = false;
			MatchModel m = sf.mm;
			switch (sf.mm.current_set.setup_state)
			{
				// Reaching side_server ends the loop. It returns before Save_Setup_State because
				// the step that set side_server has already saved it.
				case set_setup_state.side_server:
					return true;
				case set_setup_state.signoff:
					// Going back past sign-off clears the match sign-off and both teams' side and
					// serve/receive choices.
					m.Clear_Match_Signoff();
					m.current_set.home_team_server_receive = Server_Receive.None;
					m.current_set.home_team_side = Team_Side.None;
					m.current_set.away_team_server_receive = Server_Receive.None;
					m.current_set.away_team_side = Team_Side.None;
					m.current_set.setup_state = set_setup_state.side_server;
					stop = false;
					break;
				case set_setup_state.player_select:
					// Confirmed line-ups are only unconfirmed here, and the roll-back stops with
					// the teams on player selection.
					if (m.current_set.home_team_players_confirmed || m.current_set.away_team_players_confirmed)
                    {
						m.current_set.home_team_players_confirmed = false;
						m.current_set.away_team_players_confirmed = false;
						stop = true;
					}
					else if (m.current_set_id == 0)
					{
						m.current_set.setup_state = set_setup_state.signoff;
						stop = false;
					}
					else if (m.current_set_id == 4 || (m.match_format == match_format.mini && m.current_set_id == 2) ||
						(m.match_format == match_format.reserves && m.current_set_id == 2))
					{
						m.current_set.setup_state = set_setup_state.side_server;
						stop = false;
					}
					else
					{
						stop = true;
					}
					break;
				case set_setup_state.Confirm:
					// Both line-ups are unconfirmed here, so the player_select step that follows
					// does not stop on them but moves on.
					m.current_set.home_team_players_confirmed = false;
					m.current_set.away_team_players_confirmed = false;
					m.current_set.setup_state = set_setup_state.player_select;
					stop = false;
					break;
				default:
					Console.WriteLine("Default case");

					break;
			}

			// Saved after each step, so every stage the loop passes through is persisted in turn.
			m.current_set.Save_Setup_State();
			return stop;
		}
		/// <summary>
		/// Reset set, without the press delay. After a confirmation it undoes the set's actions,
		/// rolls the setup back, detaches and closes this page.
		/// </summary>
		private void Cmd_reset_set_Clicked(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel"))
				{
					// Action_Undo_Set runs before the setup roll-back, which then reads
					// current_set.setup_state.
					sf.mm.current_set.Action_Undo_Set();
					// The loop body is empty: each call of rollBackSetup does one step, and the
					// loop ends when a call returns true.
					do
					{
					} while (!rollBackSetup());
					// Detached before popping so the closed page no longer handles the set's
					// events.
					Clean();
					await Navigation.PopModalAsync();

				}
			});
		}
		/// <summary>
		/// Undoes back to one of the recent steps. The window is built as in the redraw: the last
		/// five entries of undo_list, oldest first, and step indexes it from zero. With eight
		/// entries, the window holds list indices 3 to 7, and step 2 undoes to the id of the entry
		/// at index 5.
		/// </summary>
		private void history_undo_Clicked(object sender, int step)
		{
			if (Button_Press_Delay())
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel"))
					{
						// An exception from the lookup or the undo is reported through App Center
						// Crashes.TrackError, and the page stays open.
						try
						{
							UndoItem[] last_undos = sf.mm.current_set.undo_list
							   .Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5))
							   .Take(5)
							   .ToArray();
							// With one entry or none, nothing is undone from here.
							if (last_undos != null && last_undos.Count() > 1)
							{
								sf.Action_Undo(last_undos[step].id);
							}
						}
						catch (Exception ex)
						{
							Crashes.TrackError(ex);
						}

					}
				});
			}

		}
		/// <summary>
		/// The four handlers pass steps 1 to 4 into the five-entry window.
		/// </summary>
		private void Cmd_undo_1_Clicked(object sender, EventArgs e)
		{
			history_undo_Clicked(sender, 1);
		}
		private void Cmd_undo_2_Clicked(object sender, EventArgs e)
		{
			history_undo_Clicked(sender, 2);
		}
		private void Cmd_undo_3_Clicked(object sender, EventArgs e)
		{
			history_undo_Clicked(sender, 3);
		}
		private void Cmd_undo_4_Clicked(object sender, EventArgs e)
		{
			history_undo_Clicked(sender, 4);
		}
		/// <summary>
		/// Score text for an undo entry, left team first. Home 12 and away 9 give "12:9" with home
		/// on the left and "9:12" with away on the left.
		/// </summary>
		private string GetScore(UndoItem data)
		{
			if (sf.mm.current_set.left_side_team == Home_Away.Home)
			{
				return data.home_score + ":" + data.away_score;
			}
			else
			{
				return data.away_score + ":" + data.home_score;
			}
		}
		/// <summary>
		/// Entries of the left team align to the start and entries of the right team to the end.
		/// Entries of neither side are centred.
		/// </summary>
		private TextAlignment GetUndoAlign(Home_Away side)
		{
			if (sf.mm.current_set.left_side_team == Home_Away.Home)
			{
				if (side == Home_Away.Home)
				{
					return TextAlignment.Start;
				}
				else if (side == Home_Away.Away)
				{
					return TextAlignment.End;
				}
				else
				{
					return TextAlignment.Center;
				}
			}
			else
			{
				if (side == Home_Away.Home)
				{
					return TextAlignment.End;
				}
				else if (side == Home_Away.Away)
				{
					return TextAlignment.Start;
				}
				else
				{
					return TextAlignment.Center;
				}
			}

		}
		/// <summary>
		/// The colour follows the team, not the side: home is red, away is blue and neither is
		/// black, in both branches.
		/// </summary>
		private Color GetUndoColor(Home_Away side)
		{
			if (sf.mm.current_set.left_side_team == Home_Away.Home)
			{
				if (side == Home_Away.Home)
				{
					return Color.Red;
				}
				else if (side == Home_Away.Away)
				{
					return Color.Blue;
				}
				else
				{
					return Color.Black;
				}
			}
			else
			{
				if (side == Home_Away.Home)
				{
					return Color.Red;
				}
				else if (side == Home_Away.Away)
				{
					return Color.Blue;
				}
				else
				{
					return Color.Black;
				}
			}
		}
		/// <summary>
		/// Throttles taps. It returns true and restarts the wait only when more than
		/// Variables.BUTTON_WAIT ms have passed since the last accepted press. For a wait of 500
		/// ms, presses at 0, 300 and 600 ms pass, fail and pass, because a refused press does not
		/// restart the wait.
		/// </summary>
		private bool Button_Press_Delay()
		{
			if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
			{
				button_delay = DateTime.Now;
				return true;
			}
			else
			{
				return false;
			}
		}
		/// <summary>
		/// Returns false when the top modal page has the same type as modalPage, so a repeated tap
		/// does not stack a second copy. An empty modal stack returns true. Only the type is
		/// compared, so a different instance of the same page type is also refused.
		/// </summary>
		private bool FixDoubleClick(object modalPage)
		{
			if ((Navigation.ModalStack.Count == 0) ||
				 Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType())
			{
				return true;
			}
			return false;
		}


		private void Disable_Buttons()
		{

		}
		/// <summary>
		/// Re-enables only the two scoring buttons. This runs after a timeout refusal, a side swap
		/// message or the results page closes.
		/// </summary>
		private void Enable_Buttons()
		{
			home_team_score.IsEnabled = true;
			away_team_score.IsEnabled = true;
		}
		/// <summary>
		/// Applies a time delay sanction. The card escalates from the team's current top sanction:
		/// none or None gives Yellow, Yellow gives Red, and Red stays Red. The time waste count
		/// goes up first, so the saved state carries the new count as text. A Red card also gives
		/// the opposing team a point before SV_Red_Sanction is saved; a Yellow card saves
		/// SV_Yellow_Sanction. The page is redrawn at the end.
		/// </summary>
		private void Team_TW_Sanction(Home_Away side)
		{
			SanctionModel sm = null;
			if (side == Home_Away.Home)
			{
				sm = sf.Get_Top_Home_Team_Sanction();
			}
			else
			{
				sm = sf.Get_Top_Away_Team_Sanction();
			}
			enum_player_cards pc = enum_player_cards.None;
			if (sm != null)
			{
				pc = sm.card;
			}
			enum_player_cards new_card = enum_player_cards.None;
			// sm is null when the team has no sanction yet, which gives the first Yellow.
			if (sm == null)
			{
				new_card = enum_player_cards.Yellow;
			}
			else if (sm.card == enum_player_cards.None)
			{
				new_card = enum_player_cards.Yellow;
			}
			else if (sm.card == enum_player_cards.Yellow)
			{
				new_card = enum_player_cards.Red;
			}
			else if (sm.card == enum_player_cards.Red)
			{
				new_card = enum_player_cards.Red;
			}
			if (side == Home_Away.Home)
			{
				sf.Action_Inc_Home_Team_Time_Waste_Count();
				sf.Action_Add_Team_Sanction(side, new_card, "Time Delay", true);
				if (new_card == enum_player_cards.Red)
				{
					// The point goes to the opposing team, Away for a home sanction, through the
					// set's own Action_Inc_Team_Score with true.
					sf.mm.current_set.Action_Inc_Team_Score(Home_Away.Away, true);
					sf.mm.current_set.Save_State(enums.action.SV_Red_Sanction, side, sf.mm.current_set.home_team_time_waste.ToString());
				}
				else
				{
					sf.mm.current_set.Save_State(enums.action.SV_Yellow_Sanction, side, sf.mm.current_set.home_team_time_waste.ToString());
				}
			}
			else
			{
				sf.Action_Inc_Away_Team_Time_Waste_Count();
				sf.Action_Add_Team_Sanction(side, new_card, "Time Delay", true);
				if (new_card == enum_player_cards.Red)
				{
					// Mirror of the home branch: an away Red card gives the home team the point
					// before saving.
					sf.mm.current_set.Action_Inc_Team_Score(Home_Away.Home, true);
					sf.mm.current_set.Save_State(enums.action.SV_Red_Sanction, side, sf.mm.current_set.away_team_time_waste.ToString());
				}
				else
				{
					sf.mm.current_set.Save_State(enums.action.SV_Yellow_Sanction, side, sf.mm.current_set.away_team_time_waste.ToString());
				}
			}

			Sf_action_update_interface_event(null);
		}
		/// <summary>
		/// Lets the user pick a team sanction card, starting from the team's current top card. The
		/// choice is applied only if the picker closes with a card other than None; it is then
		/// added with message and saved as a Sanction action for the side. show_top_sanctions and
		/// sf.mm.IsLite are passed to SanctionSelect as given.
		/// </summary>
		private void Team_Sanction(Home_Away side, string message, bool show_top_sanctions = true)
		{
			SanctionModel sm = null;
			if (side == Home_Away.Home)
			{
				sm = sf.Get_Top_Home_Team_Sanction();
			}
			else
			{
				sm = sf.Get_Top_Away_Team_Sanction();
			}
			enum_player_cards pc = enum_player_cards.None;
			if (sm != null)
			{
				pc = sm.card;
			}
			SanctionSelect SanctionSelectPage = new SanctionSelect(pc, sf.mm.IsLite, show_top_sanctions);
			if (FixDoubleClick(SanctionSelectPage))
			{
				// Attached before the push, so the result is read when the picker closes. A picker
				// that is not pushed never raises it.
				SanctionSelectPage.Disappearing += (object sender2, EventArgs e2) =>
				{
					if (SanctionSelectPage.dialog_result != enum_player_cards.None)
					{
						sf.Action_Add_Team_Sanction(side, SanctionSelectPage.dialog_result, message, false);
						sf.mm.current_set.Save_State(enums.action.Sanction, side);
					}
				};
				Navigation.PushModalAsync(SanctionSelectPage);
			}
		}

		/// <summary>
		/// Sanctions a team official. The picker starts from the official's current top card,
		/// looked up by the official's id as text. Yellow and Red are added and saved as
		/// Official_Sanction, and Red also scores a point for the other team. Red_Yellow_2 and
		/// Red_Yellow_3 are added and saved directly, unless swap_count_exceeded is set on the
		/// official; in that case a confirmation that the other team wins comes first.
		/// </summary>
		private void Official_Sanction(Home_Away side, OfficialModel selected_official)
		{
			SanctionModel sm = sf.Get_Top_Team_Player_Sanction(side, selected_official.id.ToString(), true); // send true for top sanctions to catch red
			enum_player_cards pc = enum_player_cards.None;
			if (sm != null)
			{
				pc = sm.card;
			}
			SanctionSelect SanctionSelectPage = new SanctionSelect(pc, sf.mm.IsLite, true);
			if (FixDoubleClick(SanctionSelectPage))
			{
				SanctionSelectPage.Disappearing += (object sender2, EventArgs e2) =>
				{
					if (SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_1 ||
						SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_2 ||
						SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_3)
					{
						if (SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_2 ||
							SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_3)
						{
							if (selected_official.swap_count_exceeded)
							{
								// The message names the winning team, the one opposite the
								// sanctioned side.
								string sangtion_team = "";
								if (side == Home_Away.Home)
								{
									sangtion_team = Home_Away.Away.ToString();
								}
								else
								{
									sangtion_team = Home_Away.Home.ToString();
								}
								var modalPage = new DialogMessage("Win", "The " + sangtion_team + " Team Will Win, Are You Sure?", false, "ic_action_cloud_download.png", enums.time_out.None, true);
								if (FixDoubleClick(modalPage))
								{
									modalPage.Disappearing += (object sender3, EventArgs e3) =>
									{
										// Nothing is added or saved if the win confirmation is
										// declined.
										if (modalPage.dialog_result)
										{
											if (side == Home_Away.Home)
											{
												sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
												// For a home sanction, the away team's score goes up
												// through the set's auto-increment, and then the
												// sanction is saved.
												sf.mm.current_set.Action_Auto_Inc_Away_Team_Score();
												sf.mm.current_set.Save_State(enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
											}
											else
											{
												sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
												sf.mm.current_set.Action_Auto_Inc_Home_Team_Score();
												sf.mm.current_set.Save_State(enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
											}
										}
									};
									Navigation.PushModalAsync(modalPage);
								}
							}
							else
							{
								if (side == Home_Away.Home)
								{
									sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
									sf.mm.current_set.Save_State(enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
								}
								else
								{
									sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
									sf.mm.current_set.Save_State(enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
								}
							}
						}

					}
					else if (SanctionSelectPage.dialog_result == enum_player_cards.Yellow)
					{
						if (side == Home_Away.Home)
						{
							sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
						}
						else
						{
							sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
						}
					}
					else if (SanctionSelectPage.dialog_result == enum_player_cards.Red)
					{
						if (side == Home_Away.Home)
						{
							sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
							// The Red card's point goes to the other team through
							// Action_Team_Scored with true, as a score button would.
							sf.Action_Team_Scored(Home_Away.Away, true);
						}
						else
						{
							sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
							sf.Action_Team_Scored(Home_Away.Home, true);
						}
					}
					// Yellow and Red are saved here, after the branches above. The Red_Yellow
					// cases save inside their own branches.
					if (SanctionSelectPage.dialog_result == enum_player_cards.Yellow ||
						SanctionSelectPage.dialog_result == enum_player_cards.Red)
					{
						sf.mm.current_set.Save_State(enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
					}
				};
				Navigation.PushModalAsync(SanctionSelectPage);
			}
		}

		/// <summary>
		/// Sanctions a court, bench or libero player, starting the picker from the player's top
		/// card by id. Any card given to a libero stops the team's libero swaps. Yellow adds the
		/// card. Red adds it and gives the other team a point. Both are then saved as
		/// Player_Sanction and redrawn. Red_Yellow_2 and Red_Yellow_3 remove the player through the
		/// branches below.
		/// </summary>
		private void Player_Sanction(Home_Away side, PlayerModel selected_player, bool isBenchPlayer = false)
		{
			SanctionModel sm = sf.Get_Top_Team_Player_Sanction(side, selected_player.id, true); // send true for top sanctions to catch red
			enum_player_cards pc = enum_player_cards.None;
			if (sm != null)
			{
				pc = sm.card;
			}
			SanctionSelect SanctionSelectPage = new SanctionSelect(pc, sf.mm.IsLite, true);
			if (FixDoubleClick(SanctionSelectPage))
			{
				SanctionSelectPage.Disappearing += (object sender2, EventArgs e2) =>
				{
                                  //Check if set then turns off libero continuation
                    if (selected_player.liberals && SanctionSelectPage.dialog_result != enum_player_cards.None)
                    {
						if (side == Home_Away.Home)
						{
							sf.mm.current_set.home_team_libero_can_swap = false;
                        }
                        else
                        {
							sf.mm.current_set.away_team_libero_can_swap = false;
						}
					}

					if (SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_1 ||
						SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_2 ||
						SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_3)
					{
						if (SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_2 ||
							SanctionSelectPage.dialog_result == enum_player_cards.Red_Yellow_3)
						{
							// True when the team's available player list is empty, so nobody could
							// come in for the sanctioned player.
							bool sv_all_players_banned = false;
							if (side == Home_Away.Home)
							{
								if (sf.Available_home_team_players.Count() == 0)
								{
									sv_all_players_banned = true;
								}
							}
							else
							{
								if (sf.Available_away_team_players.Count() == 0)
								{
									sv_all_players_banned = true;
								}
							}
                                string sv_swap_with_id = selected_player.player_swapped_with_id[sf.mm.current_set_id];
                                
								PlayerModel swap_player = null;
								if (side == Home_Away.Home)
								{
									swap_player = sf.mm.get_team_players_from_id(Home_Away.Home, sv_swap_with_id);
								} else {
									swap_player = sf.mm.get_team_players_from_id(Home_Away.Away, sv_swap_with_id);
								}
							//if the player swap count has been exceeded, the player is banned after this sanction so show win message
							//this also checks if all players have been exceeded (banned)
							if ((selected_player.swap_count_exceeded && selected_player.position > 0) || (sv_all_players_banned && selected_player.liberals == false))
							{
    								Display_Other_Team_Will_Win (
											side,
											selected_player,
											SanctionSelectPage.dialog_result,
											true
											);
								
							}
							else if (selected_player.position == 0 || selected_player.liberals)
							{ // can't swap liberos, just add sanction
								// banned_First_Libero is set when the libero was, or was injured
								// as, the first libero. The libero buttons then offer only
								// sanctions for it.
								selected_player.banned_First_Libero = (selected_player.First_Libero || selected_player.injured_First_Libero);
								selected_player.libero_keep_on_field = true; // keeps the liberors on the field as they are not removed
								sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
								// The card is saved through Check_Captain_On_Court as a Sanction
								// action, with the card as text, once a captain is on court.
								Check_Captain_On_Court(side, enums.action.Sanction, selected_player.id, SanctionSelectPage.dialog_result.ToString());
								Sf_action_update_interface_event(null);
							}
							else
							{ // if player swap count is not exceeded get player to swap
								// Player_Swap adds the card itself once a replacement is found,
								// because add_player_sanction is true, and it saves through the
								// captain check.
								Player_Swap(side, selected_player, SanctionSelectPage.dialog_result, Swap_Type.Sanction, true, true);
								
							}
						}

					}
					else if (SanctionSelectPage.dialog_result == enum_player_cards.Yellow)
					{
						if (side == Home_Away.Home)
						{
							sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
						}
						else
						{
							sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
						}
					}
					else if (SanctionSelectPage.dialog_result == enum_player_cards.Red)
					{
						if (side == Home_Away.Home)
						{
							sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
							// The flag passed here is false, while the score buttons pass true.
							// The model receives it as given.
							sf.Action_Team_Scored(Home_Away.Away, false);
						}
						else
						{
							sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
							sf.Action_Team_Scored(Home_Away.Home, false);
						}
					}

					// Yellow and Red are saved and redrawn here. The Red_Yellow cases save inside
					// their own paths.
					if (SanctionSelectPage.dialog_result == enum_player_cards.Yellow ||
						SanctionSelectPage.dialog_result == enum_player_cards.Red)
                    {
						sf.mm.current_set.Save_State(enums.action.Player_Sanction, side, selected_player.id, SanctionSelectPage.dialog_result.ToString());
						Sf_action_update_interface_event(null);
					}
				};
				Navigation.PushModalAsync(SanctionSelectPage);
			}
		}


        #region<<<<<<<<< Player Code >>>>>>>>>>>

        /// <summary>
        /// Substitutes a player, or removes a sanctioned one. Check_Swap_Exceeded runs first and
        /// can stop it. A non-libero already swapped in this set changes back only with the partner
        /// stored in player_swapped_with_id for the current set, and that partner may not be a
        /// libero or a libero on court. Otherwise the user picks from the available bench, sorted
        /// by shirt number. Player_Swap_checks applies the result.
        /// </summary>
        private void Player_Swap(enums.Home_Away side, PlayerModel selected_player, enums.enum_player_cards sanction,
                                enums.Swap_Type swap_type, bool add_player_sanction = false, bool save_state = true)
        {
            if (Check_Swap_Exceeded(side, selected_player, sanction))
            {
                PlayerModel new_player = null;
                if (selected_player.liberals == false)
                {
                    new_player = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_view).Cast<PlayerModel>().Where(n => n.id == selected_player.player_swapped_with_id[sf.mm.current_set_id]).FirstOrDefault();
                    new_player = sf.mm.get_team_players_from_id(side, selected_player.player_swapped_with_id[sf.mm.current_set_id]);
                    // A partner found here is used without asking, and a libero partner stops the
                    // swap with a message.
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
                if (new_player == null)
                {
                    if (side == enums.Home_Away.Home)
                    {
                        ObservableCollection<PlayerModel> players = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.Available, sf.mm.current_set_id).Cast<PlayerModel>().OrderBy(n => n.shirt_number));
                        // Liberos are offered only for a plain substitution with no card and
                        // Variables.liberos_active set, and only for a player at position 1, 5 or
                        // 6. Each of the two libero slots may be empty.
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
                        // An empty list leaves PlayerSelectPage null, which below leads to
                        // Player_Swap_checks with no new player.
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
                        // With no candidates, Player_Swap_checks refuses a plain swap or, for a
                        // card, asks to confirm that the other team wins.
                        Player_Swap_checks(side, selected_player, null, sanction, swap_type, add_player_sanction, save_state);
                    }
                    else
                    {
                        // The swap waits for the picker to close with a player. Closing it without
                        // a choice leaves the line-up as it is.
                        PlayerSelectPage.Disappearing += (sender3, e3) =>
                        {
                            if (PlayerSelectPage.selected_player != null)
                            {
                                new_player = PlayerSelectPage.selected_player;
                                Player_Swap_checks(side, selected_player, new_player, sanction, swap_type, add_player_sanction, save_state);
                            }
                            PlayerSelectPage = null;
                        };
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
        /// Records an action once the team has a captain on court. If sf reports none, a message
        /// and then a picker ask for a field captain, and the action is saved only if one is
        /// picked. With a captain on court, duplicate captains are cleared and the action is saved
        /// at once. action_message None saves nothing. ext1 and ext2 go to Save_State as given.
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
                        // Candidates are players on court, position above zero, who are not
                        // liberos.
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
                                    sf.mm.current_set.Save_State(action_message, side, ext1, ext2, true);
                                }
                                Sf_action_update_interface_event(null);
                            }
                            PlayerSelectPage = null;
                        };
                        Navigation.PushModalAsync(PlayerSelectPage);
                        // Redraws while the captain picker is still open, and again once a captain
                        // is chosen.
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
                // The captain back on court takes over from the field captain.
                sf.mm.Remove_Duplicate_Captains_On_Court(side);
                if (action_message != enums.action.None)
                {
                    sf.mm.current_set.Save_State(action_message, side, ext1, ext2, true);
                }
                Sf_action_update_interface_event(null);
            }

        }

        /// <summary>
        /// Applies a swap after checking the incoming player. With no incoming player, or one over
        /// the swap count or set-banned, a plain swap is refused and a sanctioned one goes to the
        /// other-team-wins confirmation. An injured incoming player is refused outright. Otherwise
        /// the player goes into the outgoing player's slot, with the card added first if asked, and
        /// the action is saved through the captain check.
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
                if (new_player.injured)
                {
                    Display_Player_Cannot_Be_Swapped();
                    return;
                }
                bool set_ban = false;
                if (new_player.player_sanction != null)
                {
                    // set_ban comes from the incoming player's current sanction. A player without
                    // a sanction is not set-banned.
                    set_ban = new_player.player_sanction.set_ban;
                }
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
                    if (sanction == enums.enum_player_cards.None)
                    {
                        // Court positions count from 1 and slots from 0, so a player at position 3
                        // is swapped into slot 2.
                        sf.Action_Swap_Team_Player(side, (original_player.position - 1), new_player, swap_type, original_player.liberals);
                    }
                    else
                    {
                        // Sanctions applied
                        if (add_player_sanction == true)
                        {
                            sf.Action_Add_Player_Sanction(side, original_player, sanction);
                        }
                        
                        // A sanctioned libero leaves, and the team's libero can no longer swap
                        // until the next rally.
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
                    // With save_state, the action is saved through Check_Captain_On_Court:
                    // Player_Swap with both ids, or Player_Sanction with the card.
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
                        Sf_action_update_interface_event(null);
                    }
                   

                    // The fifth and sixth substitutions show an information message. Player_Swap's
                    // Check_Swap_Exceeded refuses further swaps once six are counted.
                    int sub_count = sf.mm.current_set.Player_Swap_Count(side);
                    DialogMessage modalPage = null;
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
                // The comparison uses the enum's numeric order, so it holds for each card declared
                // after Red.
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
                // Under six substitutions, the caller goes on with the swap.
                return true;
            }
                      
        }

        /// <summary>
        /// Asks to confirm that the other team wins. On confirmation, the card is added to the
        /// player and the set's Action_Other_Team_Wins is called for the sanctioned side. With save
        /// true, a Player_Sanction state carrying the home and away scores after the win is saved.
        /// The Red_Yellow path of Player_Sanction passes true; Player_Swap_checks and
        /// Check_Swap_Exceeded leave it false.
        /// </summary>
        private void Display_Other_Team_Will_Win(enums.Home_Away side, PlayerModel original_player, enums.enum_player_cards sanction, bool save = false)
        {
            string display_name = "";
            // The message names the opposite side: Away for a home sanction.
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
        /// Handles an injury or a libero re-designation. An injured libero without re-designation
        /// stays on the field, marked injured, and a comment and a Player_Injury state are saved
        /// before it returns. Re-designation marks the libero the same way, then offers bench
        /// players selected for libero designation. Any other player is replaced from the exception
        /// bench list. With no candidates, a libero gets the cannot-redesignate message and other
        /// players the other-team-wins confirmation.
        /// </summary>
        private void Player_Swap_injury(enums.Home_Away side, PlayerModel selected_player, bool isLibero, bool save_state = true, bool redesignate = false)
        {
            // Offset from the libero slot numbering, handed on with the replacement.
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
                    // Set to First_Libero: true when the first libero is injured, false when the
                    // second one is.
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
                    Sf_action_update_interface_event(null);
                }
                // Recounts who is playing after the flags change, once the state is saved.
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
                    Sf_action_update_interface_event(null);
                }
                sf.mm.Calc_Players_Playing(false, false);
                // Candidates for the re-designation come from this bench selection for the side.
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Normal_With_Libero_select);
                
            }
            else
            {
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception, sf.mm.current_set_id);
                players = sf.mm.Get_BenchPlayers(side, enums.Bench_Select.bench_Exception);
            }

            // An empty list ends here, because a replacement needs at least one candidate.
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
                
                // A libero reaching an empty list gets Display_Player_Cannot_Redesignate instead
                // of the win confirmation.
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
                                // The other team wins for the injured side, the page is redrawn,
                                // and Player_Injury is then saved through the captain check.
                                sf.mm.current_set.Action_Other_Team_Wins(side);
                                Sf_action_update_interface_event(null);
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

                            // The current_action_ fields are cleared before they are filled, so
                            // values from an earlier injury do not carry over into this one.
                            sf.mm.current_set.current_action_injured_Id = null;
                            sf.mm.current_set.current_action_injured_Id2 = null;
                            sf.mm.current_set.current_action_injured_At_Position = 0;
                            sf.mm.current_set.current_action_new_player_id = null;
                            sf.mm.current_set.current_action_new_player_id2 = null;
                            sf.mm.current_set.current_action_new_player_At_Position = 0;
                            sf.mm.current_set.current_action_new_libero_id = null;
                            sf.mm.current_set.current_action_injured_From = enums.Injured_From.None;

                            // The exception replacement counts as a substitution for the team.
                            if (side == enums.Home_Away.Home)
                            {
                                sf.mm.current_set.home_team_swap_count += 1;
                            }
                            else
                            {
                                sf.mm.current_set.away_team_swap_count += 1;
                            }

                            // current_position below 7 is a court slot. Lf11 and Lf12, the libero
                            // slots, are handled after it.
                            if (selected_player.current_position < 7)
                            {
                                sf.mm.current_set.current_action_injured_At_Position = selected_player.current_position;
                                sf.mm.current_set.current_action_injured_From = enums.Injured_From.Court;
                                sf.mm.current_set.current_action_injured_Id = selected_player.id;

                                sf.mm.current_set.current_action_new_player_id = p.id;
                                sf.mm.current_set.current_action_new_player_id2 = null;
                                sf.mm.current_set.current_action_new_player_At_Position = selected_player.current_position;

                                // The injured player is marked before
                                // Action_Change_Libero_Redesignation puts p in. save_state false
                                // there leaves the single save to the captain check.
                                selected_player.injured_player_on_field = true;
                                selected_player.injured = true;
                                sf.Action_Change_Libero_Redesignation(side, LibroPos, selected_player, p, save_state: false);

                                sf.mm.current_set.comments.Add(new Comment("Exception swap for team " + selected_player.team.name +
                                "\r\n field player " + selected_player.shirt_number +
                                " by bench player " + p.shirt_number, side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score));


                                if (save_state)
                                {
                                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), p.id.ToString());
                                    Sf_action_update_interface_event(null);
                                }
                            }
                            else if (selected_player.current_position == (int)Lpos.Lf11)
                            {
                                sf.mm.current_set.current_action_injured_At_Position = (int)Lpos.Lf11;
                                sf.mm.current_set.current_action_injured_From = enums.Injured_From.Lf11;
                                // The injured id is read from the libero slot through
                                // get_libro_player, not from selected_player.
                                sf.mm.current_set.current_action_injured_Id = sf.mm.current_set.get_libro_player(side, (int)Lpos.Lf11);

                                // No new player or position is recorded for a libero slot.
                                sf.mm.current_set.current_action_new_player_id = null;
                                sf.mm.current_set.current_action_new_player_id2 = null;
                                sf.mm.current_set.current_action_new_player_At_Position = 0;

                                sf.mm.current_set.comments.Add(new Comment("Exception swap for team " + selected_player.team.name +
                                "\r\n Libero player" + selected_player.shirt_number + " replaced by bench player " + p.shirt_number, side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score));


                                if (save_state)
                                {
                                    Check_Captain_On_Court(side, enums.action.Player_Injury, selected_player.id.ToString(), p.id.ToString());
                                    Sf_action_update_interface_event(null);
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
                                    Sf_action_update_interface_event(null);
                                }
                            }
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
        /// Marks the side's improper request for this set and saves Improper_Req with both scores.
        /// A second call for the same side saves nothing. The page is redrawn either way, and a
        /// side other than Home or Away only triggers the redraw.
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
            Sf_action_update_interface_event(null);
        }
       
        /// <summary>
        /// Shows the timeout popup and waits until its close button completes popup.PageClosedTask
        /// through the TaskCompletionSource, then pops it. tite is the title and time_out the
        /// timeout kind given to TimeOutDialog. The only result set is "OK".
        /// </summary>
        private async Task<string> LaunchTimeOut(string tite, enums.time_out time_out)
        {
            var view = new TimeOutDialog(tite, "Ok", time_out);
            var popup = new PopupDialog<string>(view);
            view.CloseButtonEventHandler += (obj, eventArgs) =>
            {
                popup.PageClosedTaskCompletionSource.SetResult("OK");
                Disable_Buttons();
            };
            // Awaited push, then a wait for the close, then the pop. The pop is reached only after
            // the close button has set the result.
            await PopupNavigation.Instance.PushAsync(popup);
            var result = await popup.PageClosedTask;
            await PopupNavigation.Instance.PopAsync();
            return result;
        }

        /// <summary>
        /// Same popup pattern as LaunchTimeOut. Closing it calls Action_Start_Game inside the close
        /// handler, before the popup is popped.
        /// </summary>
        private async Task<string> ShowStartMatchDialog(string tite)
        {
            var view = new StartMatchDialog(tite, "Ok");
            var popup = new PopupDialog<string>(view);
            view.CloseButtonEventHandler += (obj, eventArgs) =>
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
        /// Shows the point deduction popup, with MaxPoint, the team's current points, given to
        /// PointEditDialog. Cancel and close both finish the popup with "OK", so the returned value
        /// does not tell them apart. A deduction happens only after close and a further
        /// confirmation.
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
                // The confirmation is pushed while the popup is still closing, so the caller's
                // await can end before the user answers it.
                var modalPage = new DialogMessage("Deduct points", "Are you sure you want to deduct " + inputView.Points + " point(s)?"); 
                if (FixDoubleClick(modalPage))
                {
                    modalPage.Disappearing += (sender3, e3) =>
                    {
                        if (modalPage.dialog_result == true)
                        {
                            if (side == enums.Home_Away.Home)
                            {
                                // The typed points are converted with Tools.ToInt. The comment
                                // names the team, the points and the user's text on a second line.
                                sf.Action_Team_Subtract_Score(side, Tools.ToInt(inputView.Points), sf.mm.home_team.name + ": Points Subtracted (" + inputView.Points + ")\r\n" + inputView.Comment);
                            }
                            else
                            {
                                sf.Action_Team_Subtract_Score(side, Tools.ToInt(inputView.Points), sf.mm.away_team.name + ": Points Subtracted (" + inputView.Points + ")\r\n" + inputView.Comment);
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

        #region Events

        #region "SET FORM INTERFACE ACTIONS"

        /// <summary>
        /// Redraws the page from sf. The redraw is queued on the main thread, so callers on other
        /// threads and event handlers can use it alike.
        /// </summary>
        private void Sf_action_update_interface_event(object sender)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Update_Interface refreshes the interface_ properties that are read below.
                sf.Update_Interface();
                #region Fill Players For Left Team
                // Court buttons are found by name, home_team_player_1 up to number_of_players, and
                // filled from the start of interface_home_team_players.
                for (int i = 0; i < sf.mm.number_of_players; i++)
                {
                    var p = this.FindByName<VolleyButton>("home_team_player_" + (i + 1));
                    // The player in position I of the serving team serves; set before Player, which draws it.
                    p.Serving = i == 0 && sf.mm.current_set.team_current_serve == enums.Home_Away.Home;
                    p.Player = sf.interface_home_team_players[i];
                    p.IsVisible = true;
                }

                for (int i = 0; i < sf.mm.number_of_players; i++)
                {
                    var p = this.FindByName<VolleyButton>("away_team_player_" + (i + 1));
                    p.Serving = i == 0 && sf.mm.current_set.team_current_serve == enums.Home_Away.Away;
                    p.Player = sf.interface_away_team_players[i];
                    p.IsVisible = true;
                }
                #endregion

                PlayerModel pm = null;

                #region Fill Liberos For Left Team

                for (int i = 0; i < 2; i++)
                {

                    // Liberos sit at indices 6 and 7 of the interface arrays, after the court
                    // entries. An empty slot leaves its button as it was.
                    pm = sf.interface_home_team_players[i + 6];
                    if (pm != null)
                    {
                        pm.side = enums.Home_Away.Home;
                        var l = this.FindByName<VolleyButton>("home_team_libro_" + (i + 1));
                        l.AutoDisable = true;
                        pm.MakeDirty();
                        l.Player = pm;
                        // A libero marked selected is hidden from its slot button.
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


                // Timeout and time-waste texts come from sf as ready-made strings.
                home_team_to.Text = sf.interface_home_team_time_out;
                away_team_to.Text = sf.interface_away_team_time_out;

                cmdAwayTWSanction.Text = sf.interface_away_team_time_waste;
                cmdHomeTWSanction.Text = sf.interface_home_team_time_waste;

                // Reset to None first, so a team without sanctions clears an earlier card shown on
                // its button.
                cmdHometeam.Sanction = enums.enum_player_cards.None;
                var top_sanction = sf.Get_Top_Home_Team_Sanction();
                if (top_sanction != null)
                {
                    cmdHometeam.Sanction = top_sanction.card;
                }

                cmdAwayTeam.Sanction = enums.enum_player_cards.None;
                top_sanction = sf.Get_Top_Away_Team_Sanction();
                if (top_sanction != null)
                {
                    cmdAwayTeam.Sanction = top_sanction.card;
                }


                #endregion

                #region Fill Bench For Left Team
                // Bench buttons home_team_bench_1 onward are filled in shirt-number order, for as
                // many players as bench_view returns.
                ObservableCollection<PlayerModel> bench_players = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Home, enums.Bench_Select.bench_view).OrderBy(p => p.shirt_number));
                for (int i = 0; i < bench_players.Count; i++)
                {
                    var p = this.FindByName<VolleyButton>("home_team_bench_" + (i + 1));
                    p.Player = bench_players[i];
                    p.IsVisible = true;
                }


                bench_players = new ObservableCollection<PlayerModel>(sf.mm.Get_BenchPlayers(enums.Home_Away.Away, enums.Bench_Select.bench_view).OrderBy(p => p.shirt_number));
                for (int i = 0; i < bench_players.Count; i++)
                {
                    var p = this.FindByName<VolleyButton>("away_team_bench_" + (i + 1));
                    p.Player = bench_players[i];
                    p.IsVisible = true;
                }
                #endregion

                #region Fill 5 Last Steps For Left Team
                // Takes the last five undo entries, oldest first. With seven entries, Skip(2)
                // keeps entries 3 to 7 and total_undo is 5. undo_1 to undo_5 show them, and
                // undo_5, the newest, is highlighted.
                UndoItem[] list = sf.mm.current_set.undo_list.Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5)).ToArray();
                int total_undo = list.Count();
                // The Setup Set button is shown only when the window holds exactly one entry.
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
                        // The newest entry is light blue and the others white. Unused buttons are
                        // hidden and reset to a neutral look.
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
                // An improper request shows red for home and blue for away, matching the undo
                // colours. Black means none this set.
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
                // The page compares its own type name with both set page names, and this page
                // matches the first. If the set's left team does not match the page layout,
                // Action_Swap_Side is called.
                String page_type = this.GetType().ToString();
                if (page_type == "TelviRa.Views.SetViewHomeTeamLeft")
                {
                    if (sf.mm.current_set.left_side_team == enums.Home_Away.Away)
                    {
                        sf.Action_Swap_Side();
                    }

                }
                else if (page_type == "TelviRa.Views.SetViewHomeTeamRight")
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
        /// A refused timeout shows a message, and the scoring buttons are re-enabled when it
        /// closes. Otherwise the TO_30 timeout popup opens with the away team's name.
        /// </summary>
        private void Sf_away_team_timeout(object sender, Boolean not_allowed)
        {
            if (not_allowed == true)
            {
                Disable_Buttons();

                DialogMessage DialogBool = new DialogMessage("Timeout", "Away Team Timeout Not Allowed", true, "ic_action_cloud_download.png", enums.time_out.None, true);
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
        /// The compulsory timeout opens the TTO_60 popup titled Technical Timeout.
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
        /// Asks the user to confirm the set's winning team. Only a confirmation calls
        /// Action_EndGame, and a winner other than Home is shown with the away team's name.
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
        /// Announces the set's winner and then shows FullResults. When the results page closes, the
        /// page re-enables the scoring buttons, detaches from sf, drops it and pops itself.
        /// Calc_Players_Playing runs first, with refresh_data true.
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
                DialogBool.Disappearing += (sender2, e2) =>
                            {
                                FullResults FullResultsPage = new FullResults();
                                FullResultsPage.Disappearing += (sender3, e3) =>
                                {
                                    Enable_Buttons();
                                    Clean();
                                    // sf is null from here on, so nothing on this page may use it
                                    // after the results close.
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
        /// Acts only when EndMatchConfirm is true. Answering No sets match_completed back to false
        /// and saves the match.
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
        /// At the change of ends, once the message closes, the page detaches, pops itself and
        /// pushes a fresh set page for the new layout. That is SetViewHomeTeamLeft when Home is now
        /// on the left, SetViewHomeTeamRight otherwise.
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
            is_set5 = true;
            // The replaced page stops answering the set's events (it would prompt twice), and the
            // next page goes on the app's modal stack: this page, once popped, navigates no more.
            Clean();
                    Navigation.PopModalAsync();
            // The new page's constructor builds its own model from Variables.gm.current_match, so
            // it continues the same set.
            if (sf.mm.current_set.left_side_team == enums.Home_Away.Home)
            {
                    	SetViewHomeTeamLeft SetViewPage = new SetViewHomeTeamLeft();
                Application.Current.MainPage.Navigation.PushModalAsync(SetViewPage);
            }
            else
            {
                    	SetViewHomeTeamRight SetViewPage = new SetViewHomeTeamRight();
                Application.Current.MainPage.Navigation.PushModalAsync(SetViewPage);
            }
        };
        Navigation.PushModalAsync(DialogBool); //Open Modal page
    }
}
        #endregion

        #region "BUTTON CMD"

        /// <summary>
        /// The button stays disabled while the popup is open. It comes back when the popup is
        /// popped, even if the deduction confirmation is still showing.
        /// </summary>
        async void cmdHomeSubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            cmdHomeSubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Home, sf.interface_home_team_points);
            cmdHomeSubstractPoints.IsEnabled = true;
        }
        async void cmdAwaySubstractPoints_ClickedAsync(object sender, EventArgs e)
        {
            cmdAwaySubstractPoints.IsEnabled = false;
            await ShowEditScore(enums.Home_Away.Away, sf.interface_away_team_points);
            cmdAwaySubstractPoints.IsEnabled = true;
        }

        /// <summary>
        /// Opens the action choices for a libero, with the PlayerAction flags taken from injured,
        /// set_ban and liberal_played. Played sets liberal_played, adds a comment with the slot
        /// number id and the license, and saves Libero_Played. Injury and re-designation go to
        /// Player_Swap_injury, the second with redesignate true. Swap and sanction reuse the court
        /// player paths.
        /// </summary>
        void Libero_click(object sender, TelviRa.Model.Enums.enums.Home_Away side, int id)
        {
            var click_libero = sender as CustomRenderer.VolleyButton;
            TelviRa.Model.PlayerModel current_player = click_libero.Player;
            if (current_player != null)
            {
                string information = "Unable to play";
                PlayerAction PlayerActionPage = new PlayerAction(true, false, current_player.injured || current_player.set_ban, current_player.injured || current_player.liberal_played || current_player.set_ban, !current_player.injured && !current_player.set_ban, information);
                if (FixDoubleClick(PlayerActionPage))
                {
                    PlayerActionPage.Disappearing += (sender2, e1) => {
                        if (PlayerActionPage.dialog_result == enums.player_action.played)
                        {
                            // liberal_played is set before the comment and the save, so the redraw
                            // and the next PlayerAction see it.
                            current_player.liberal_played = true;
                            sf.mm.current_set.comments.Add(new Comment("Libero nr " + id + " with license " + current_player.license + " took actively part at the game", side, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false, false));
                            sf.Save_State(enums.action.Libero_Played, side, "", "", true);
                            Sf_action_update_interface_event(null);
                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.injury)
                        {
                            Player_Swap_injury(side, current_player, true, true);

                        }
                        else if (PlayerActionPage.dialog_result == enums.player_action.re_designate)
                        {
                            current_player = click_libero.Player;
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
        /// A court player: the player's actions (substitution, sanction, injury) as for a libero; a
        /// bench player takes sanctions only.
        /// </summary>
        void Player_click(object sender, Home_Away side, bool bench)
        {
            TelviRa.Model.PlayerModel current_player = ((VolleyButton)sender).Player;
            if (current_player == null) { return; }
            if (bench)
            {
                // Bench players go straight to the sanction picker, with isBenchPlayer true.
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
        async void Team_click(Home_Away side)
        {
            // The sheet offers "Team" plus each available official's official_info, and the choice
            // is matched back by that text. Two officials with the same text resolve to the first
            // one. Cancelling or dismissing the sheet matches neither and does nothing.
            var officials = sf.mm.Side(side).officials.Where(o => o.available).ToList();
            string choice = await DisplayActionSheet("Sanction", "Cancel", null, new[] { "Team" }.Concat(officials.Select(o => o.official_info)).ToArray());
            if (choice == "Team")
                Team_Sanction(side, "Team Sanction");
            else if (officials.Any(o => o.official_info == choice))
                Official_Sanction(side, officials.First(o => o.official_info == choice));
        }

        private void Home_player_Clicked(object sender, EventArgs e) { Player_click(sender, Home_Away.Home, false); }
        private void Away_player_Clicked(object sender, EventArgs e) { Player_click(sender, Home_Away.Away, false); }
        private void Home_bench_Clicked(object sender, EventArgs e) { Player_click(sender, Home_Away.Home, true); }
        private void Away_bench_Clicked(object sender, EventArgs e) { Player_click(sender, Home_Away.Away, true); }
        private void Home_team_Clicked(object sender, EventArgs e) { Team_click(Home_Away.Home); }
        private void Away_team_Clicked(object sender, EventArgs e) { Team_click(Home_Away.Away); }

        /// <summary>
        /// Away team counterpart of the home time delay sanction, with the same press delay and
        /// confirmation.
        /// </summary>
        private void Cmd_away_tw_sanction_Clicked(object sender, EventArgs e)
        {
            if (Button_Press_Delay())
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (await DisplayAlert("Confirmation", "Apply Time Delay Sanction to " + sf.mm.away_team.name + " ?", "Ok", "Cancel"))
                    {
                        Team_TW_Sanction(Home_Away.Away);
                    }
                });
            }
        }

        #region Home Team Liberos



        /// <summary>
        /// Libero slot buttons work the same way. With the team's libero_can_swap off, only the
        /// "until the next rally" message is shown. A libero injured or banned as first libero can
        /// only be sanctioned. Any other libero goes to Libero_click with its slot number.
        /// </summary>
        private void Home_team_libro_1_Clicked(object sender, EventArgs e)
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
