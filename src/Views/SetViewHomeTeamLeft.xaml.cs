using System;
using System.Linq;
using Microsoft.AppCenter.Analytics;
using Microsoft.AppCenter.Crashes;
using TelviRa.Model;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Model.Interface;
using TelviRa.Views.Alerts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomRenderer;


namespace TelviRa.Views
{
	public partial class SetViewHomeTeamLeft : ContentPage
	{
		private void Cmd_home_tw_sanction_Clicked(object sender, EventArgs e)
        {
			if (Button_Press_Delay())
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (await DisplayAlert("Confirmation", "Apply Time Delay Sanction to " + sf.mm.home_team.name + " ?", "Ok", "Cancel"))
					{
						Team_TW_Sanction(Home_Away.Home);
					}
				});
			}
        }
		private void Cmd_away_team_improper_request_Clicked(object sender, EventArgs e)
		{
			if (Button_Press_Delay())
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					// Only one improper request per team per set; a second attempt shows a message
					// instead.
					if (sf.mm.current_set.away_team_improper_request == false)
					{
						if (await DisplayAlert("Confirmation", "Apply Improper Request " + sf.mm.away_team.name + " ?", "Ok", "Cancel"))
						{
							var modalPage = new CommentBox();
							if (FixDoubleClick(modalPage))
							{
								modalPage.Add_New("Improper request for " + sf.mm.away_team.name, Home_Away.Away, sf.mm.current_set_id, sf.mm.current_set.home_team_score, sf.mm.current_set.away_team_score, true, false);
								await Navigation.PushModalAsync(modalPage);
							}
							// Handler is attached even when the page was not pushed; in that case
							// it never fires for this page, so nothing is recorded.
							modalPage.Disappearing += (object sender2, EventArgs e2) =>
							{
								if (modalPage.DialogResult)
								{
									// The comment is stored before the improper request flag is
									// set, and only if the comment box was confirmed.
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
		private void Cmd_notes_Clicked(object sender, EventArgs e)
		{
			var modalPage = new CommentsList(false, true);
			if (FixDoubleClick(modalPage))
			{
				// Saves a notes state and refreshes only when the list reports that a comment
				// changed.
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
		/// Moves the current set's setup one stage back and saves it. Returns true only when the
		/// rollback should stop: at side_server, or in player_select when confirmations were
		/// cleared or the set is not one that goes back through side and server choice.
		/// </summary>
		private bool rollBackSetup()
		{

			bool sv_match = false;
			MatchModel m = sf.mm;
			switch (sf.mm.current_set.setup_state)
			{
				case set_setup_state.side_server:
					return true;
				// Clears the sign-off and resets both teams' side and server/receive choices
				// before returning to side_server, so the loop stops on the next call.
				case set_setup_state.signoff:
					m.Clear_Match_Signoff();
					m.current_set.home_team_server_receive = Server_Receive.None;
					m.current_set.home_team_side = Team_Side.None;
					m.current_set.away_team_server_receive = Server_Receive.None;
					m.current_set.away_team_side = Team_Side.None;
					m.current_set.setup_state = set_setup_state.side_server;
					sv_match = false;
					break;
				case set_setup_state.player_select:
					// If either team had confirmed players, only the confirmations are cleared and
					// the state stays in player_select; the next call then decides which stage
					// comes before it.
					if (m.current_set.home_team_players_confirmed || m.current_set.away_team_players_confirmed)
                    {
						m.current_set.home_team_players_confirmed = false;
						m.current_set.away_team_players_confirmed = false;
						sv_match = true;
					}
					else if (m.current_set_id == 0)
					{
						m.current_set.setup_state = set_setup_state.signoff;
						sv_match = false;
					}
					else if (m.current_set_id == 4 || (m.match_format == match_format.mini && m.current_set_id == 2) ||
						(m.match_format == match_format.reserves && m.current_set_id == 2))
					{
						m.current_set.setup_state = set_setup_state.side_server;
						sv_match = false;
					}
					else
					{
						sv_match = true;
					}
					break;
				// Confirm drops both player confirmations and returns to player_select; the loop
				// keeps going.
				case set_setup_state.Confirm:
					m.current_set.home_team_players_confirmed = false;
					m.current_set.away_team_players_confirmed = false;
					m.current_set.setup_state = set_setup_state.player_select;
					sv_match = false;
					break;
				default:
					Console.WriteLine("Default case");

					break;
			}

			// Runs for every state, including side_server and unknown states, so the state is
			// saved even when nothing changed.
			m.current_set.Save_Setup_State();
			return sv_match;
		}
		private void Cmd_reset_set_Clicked(object sender, EventArgs e)
		{
			Device.BeginInvokeOnMainThread(async () =>
			{
				if (await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel"))
				{
					sf.mm.current_set.Action_Undo_Set();
					// Each rollBackSetup call steps the setup state back one stage and persists
					// it; the loop runs until a call reports it has reached a stopping stage.
					// Side_server always stops at once.
					do
					{
					} while (!rollBackSetup());
					Clean();
					await Navigation.PopModalAsync();

				}
			});
		}
		private void history_undo_Clicked(object sender, int step)
		{
			if (Button_Press_Delay())
			{
				Device.BeginInvokeOnMainThread(async () =>
				{
					if (await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel"))
					{
						try
						{
							// Takes the last five undo entries, oldest first; with fewer than five
							// entries the array is shorter, so a large step index can fall outside
							// it and the exception is caught below.
							UndoItem[] k = sf.mm.current_set.undo_list
							   .Skip(Math.Max(0, sf.mm.current_set.undo_list.Count() - 5))
							   .Take(5)
							   .ToArray();
							// Needs at least two entries; the history buttons pass steps 1 to 4,
							// so index 0 is never chosen here.
							if (k != null && k.Count() > 1)
							{
								sf.Action_Undo(k[step].id);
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
		/// The score is shown left team first, to match the court layout.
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
		/// The colours follow the team, not the court side, so both branches return the same
		/// values.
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
		/// Lets a tap through only when more than Variables.BUTTON_WAIT milliseconds have passed
		/// since the last accepted tap, and then restarts the window. Rejected taps do not move it.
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
		/// Returns false when the top modal page already has the same type, so a second tap cannot
		/// push a duplicate dialog. An empty modal stack always allows the push.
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
		private void Enable_Buttons()
		{
			home_team_score.IsEnabled = true;
			away_team_score.IsEnabled = true;
		}
		/// <summary>
		/// Each time-delay sanction escalates from the team's current top sanction: none or no
		/// sanction gives Yellow, Yellow gives Red, and Red stays Red. For example, a second delay
		/// after a yellow gives a red, which awards a point to the other side.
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
			enum_player_cards d = enum_player_cards.None;
			if (sm == null)
			{
				d = enum_player_cards.Yellow;
			}
			else if (sm.card == enum_player_cards.None)
			{
				d = enum_player_cards.Yellow;
			}
			else if (sm.card == enum_player_cards.Yellow)
			{
				d = enum_player_cards.Red;
			}
			else if (sm.card == enum_player_cards.Red)
			{
				d = enum_player_cards.Red;
			}
			if (side == Home_Away.Home)
			{
				// The time-waste count is increased before the state is saved, so the saved state
				// records the updated count.
				sf.Action_Inc_Home_Team_Time_Waste_Count();
				sf.Action_Add_Team_Sanction(side, d, "Time Delay", true);
				if (d == enum_player_cards.Red)
				{
					// A red sanction gives the point to the opponent before the state is saved.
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
				sf.Action_Add_Team_Sanction(side, d, "Time Delay", true);
				if (d == enum_player_cards.Red)
				{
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
		/// Offers sanctions above the team's current top card; nothing is recorded if the selection
		/// returns None.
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

		private void Official_Sanction(Home_Away side, OfficialModel selected_official)
		{
			// Red_Yellow_1 falls through without adding a sanction or saving state; only the 2 and
			// 3 variants act.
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
							// When the official's swap count is exceeded, the sanction is applied
							// only after the win warning is confirmed, and the opponent gets an
							// automatic point.
							if (selected_official.swap_count_exceeded)
							{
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
										if (modalPage.dialog_result)
										{
											if (side == Home_Away.Home)
											{
												sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
												sf.mm.current_set.Action_Auto_Inc_Away_Team_Score();
												sf.mm.current_set.Save_State(enums.action.Player_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
											}
											else
											{
												sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
												sf.mm.current_set.Action_Auto_Inc_Home_Team_Score();
												sf.mm.current_set.Save_State(enums.action.Player_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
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
							// A red card on an official gives the opponent a point.
							sf.Action_Team_Scored(Home_Away.Away, true);
						}
						else
						{
							sf.Action_Add_Team_Official_Sanction(side, selected_official, SanctionSelectPage.dialog_result);
							sf.Action_Team_Scored(Home_Away.Home, true);
						}
					}
					// Yellow and Red are saved here once for both sides; Red_Yellow results save
					// their own states in the branches above.
					if (SanctionSelectPage.dialog_result == enum_player_cards.Yellow ||
						SanctionSelectPage.dialog_result == enum_player_cards.Red)
					{
						sf.mm.current_set.Save_State(enums.action.Official_Sanction, side, selected_official.id, SanctionSelectPage.dialog_result.ToString());
					}
				};
				Navigation.PushModalAsync(SanctionSelectPage);
			}
		}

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
                    if (selected_player.liberals)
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
                                // Looks up the swap partner for the current set. The result is not
                                // used later in this method.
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
								// Remembers whether the banned libero was the first libero,
								// including an injured first libero.
								selected_player.banned_First_Libero = (selected_player.First_Libero || selected_player.injured_First_Libero);
								selected_player.libero_keep_on_field = true; // keeps the liberors on the field as they are not removed
								sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
								Check_Captain_On_Court(side, enums.action.Sanction, selected_player.id, SanctionSelectPage.dialog_result.ToString());
								Sf_action_update_interface_event(null);
							}
							else
							{ // if player swap count is not exceeded get player to swap
								// Otherwise a replacement is chosen through the swap flow, which
								// applies the sanction.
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
							// A red card on a player gives the opponent a point, with the flag
							// false, unlike the official red above, which passes true.
							sf.Action_Team_Scored(Home_Away.Away, false);
						}
						else
						{
							sf.Action_Add_Player_Sanction(side, selected_player, SanctionSelectPage.dialog_result);
							sf.Action_Team_Scored(Home_Away.Home, false);
						}
					}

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
	}
}
