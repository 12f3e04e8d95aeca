/*
 * Drives a modal page where the user assigns players from one team of the current match to court
 * positions before a set. A SetSetupInterfaceModel built from Variables.gm.current_match is held
 * in ms, picks and rotations go through ms.mm, and after a change the buttons named Pos1, Pos2 and
 * so on are redrawn from it. Picks come either one button at a time through pos_clicked or as a
 * chain through autopick. Each of these opens a PlayerSelect modal and acts in its Disappearing
 * handler. Confirm checks that each court position is filled and that a captain is on court, asks
 * for a yes, marks the team confirmed and pops the page.
 */
using CustomRenderer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using TelviRa.Helper;
using TelviRa.Model;
using TelviRa.Model.Enums;
using TelviRa.Model.Interface;
using TelviRa.Views.Alerts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TelviRa.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlayerLineupv2 : ContentPage
    {
        /// <summary>
        /// Position the quick-pick chain is filling; 0 means none yet, and autopick advances it
        /// before each pick.
        /// </summary>
        private int pos;
        /// <summary>
        /// Players found in slots 7 and 8 by Draw_Team; both must be set for Swap to show and to
        /// act.
        /// </summary>
        private PlayerModel Libero1;
        private PlayerModel Libero2;
        /// <summary>
        /// Time of the last press accepted by Button_Press_Delay; it starts at DateTime.MinValue,
        /// so the first press always passes.
        /// </summary>
        private DateTime button_delay;
        private const int BUTTON_WAIT = 1;
        public TelviRa.Model.Enums.enums.Home_Away team { get; set; }

        /// <summary>
        /// Accepts a press only when more than Variables.BUTTON_WAIT milliseconds have passed since
        /// the last accepted one. For a wait of 500 ms and a last press at t, a press at t+300 is
        /// rejected and one at t+600 is accepted and becomes the new reference.
        /// </summary>
        private bool Button_Press_Delay()
        {
            if (button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)
            {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the modal stack is empty or its top page is of a different type than
        /// modalPage, so a second dialog of the same type is not pushed over one already showing.
        /// </summary>
        private bool FixDoubleClick(object modalPage) 
        {
            //stops more than one loading at once bug on iOS
            if (Navigation.ModalStack.Count == 0 || Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() != modalPage.GetType())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Built once per page from the match that is current at construction; the lineup reads and
        /// writes below go through its mm member.
        /// </summary>
        private SetSetupInterfaceModel ms = new SetSetupInterfaceModel(Variables.gm.current_match);
        /// <summary>
        /// While true, autopick keeps opening the next position; it is set false once the last
        /// court position is filled and set back to true by ClearSelections.
        /// </summary>
        private bool QuickPickState = true;

        public PlayerLineupv2(TelviRa.Model.Enums.enums.Home_Away team)
        {
            InitializeComponent();

            this.team = team;
            // Add_Libero runs before Draw_Team, which then resets both libero fields from whatever
            // players sit in slots 7 and 8.
            Add_Libero(team);
            if (this.team == TelviRa.Model.Enums.enums.Home_Away.Home)
            {
                lblTeam.Text = Variables.gm.current_match.match_information.home_team.ToString();
                lblTitle.Text = "Select Home Team Lineup";

                // Duplicate captains and players banned in the current set are removed before the
                // first draw, so the buttons show the lineup as it stands after those removals.
                ms.mm.Remove_Duplicate_Captains_On_Court(this.team);
                ms.mm.Remove_Banned_Players_Current_Set(this.team);

                Draw_Team(this.team);                
            }
            else
            {
                lblTeam.Text = Variables.gm.current_match.match_information.away_team.ToString();
                lblTitle.Text= "Select Away Team Lineup";

                ms.mm.Remove_Duplicate_Captains_On_Court(this.team);
                ms.mm.Remove_Banned_Players_Current_Set(this.team);

                Draw_Team(this.team);
            }
        }
        
        /// <summary>
        /// When the set's libero count for the side is below the number of listed libero players,
        /// each non-null libero at index i gets position i + 7, so index 0 goes to 7 and index 1 to
        /// 8. The last non-null one is kept in Libero1 for home or Libero2 for away.
        /// </summary>
        private void Add_Libero(TelviRa.Model.Enums.enums.Home_Away side)
        {
            if (side== TelviRa.Model.Enums.enums.Home_Away.Home)
            {
                if (ms.mm.current_set.home_team_libero_count < ms.mm.home_team_libero_players.Count)
                {
                    for (int i = 0; i < ms.mm.home_team_libero_players.Count; i++)
                    {
                        PlayerModel player = ms.mm.home_team_libero_players[i];
                        if (player != null)
                        {
                            player.position = i + 7;
                            Libero1 = player;
                        }
                    }
                }
            }
            else
            {
                if (ms.mm.current_set.away_team_libero_count < ms.mm.away_team_libero_players.Count)
                {
                    for (int i = 0; i < ms.mm.away_team_libero_players.Count; i++)
                    {
                        PlayerModel player = ms.mm.away_team_libero_players[i];
                        if (player != null)
                        {
                            player.position = i + 7;
                            Libero2 = player;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Redraws every position button for one side from the model, and recomputes the libero
        /// fields and the visibility of the confirm and rotate buttons.
        /// </summary>
        private void Draw_Team(TelviRa.Model.Enums.enums.Home_Away side)
        {
            PlayerModel player = null;
            Libero1 = null;
            Libero2 = null;
            // Swap starts hidden on every redraw and is shown again once both libero slots are
            // filled.
            Swap.IsVisible = false;
            // Runs i from 1 to number_of_players + 2; with 6 players that covers Pos1 to Pos8,
            // where 7 and 8 are the libero slots.
            for (int i = 1; i < ms.mm.number_of_players + 3; i++)
            {
                player = ms.mm.Get_Team_Players_From_Pos(side, i);
                if (player != null)
                {
                    VolleyButton b = this.FindByName<VolleyButton>("Pos" + i);
                    b.Text = player.shirt_number.ToString();
                    b.IsVisible = true;
                    // A field captain always shows the captain mark; any other player shows it
                    // only if its captain flag is set.
                    if (player.field_captain)
                    {
                        b.IsCaptain = true;
                    }
                    else
                    {
                        b.IsCaptain = player.captain;
                    }
                    if (i == 7) { Libero1 = player; }
                    if (i == 8) { Libero2 = player; }
                }
                else
                {
                    // Empty positions stay visible with blank text, so they can still be tapped
                    // and filled.
                    VolleyButton b = this.FindByName<VolleyButton>("Pos" + i);
                    b.Text = "";
                    b.IsCaptain = false;
                    b.IsVisible = true;
                }                
            }
            Swap.IsVisible = Libero1 != null && Libero2 != null;

            // Confirm and both rotations are offered only while Players_on_Court_Full reports the
            // court filled for this side.
            if (ms.mm.Players_on_Court_Full(side))
            {
                cmdConfirm.IsVisible = true;
                CmdRotateAntiClock.IsVisible = true;
                CmdRotateClock.IsVisible = true;
            }
            else
            {
                cmdConfirm.IsVisible = false;
                CmdRotateAntiClock.IsVisible = false;
                CmdRotateClock.IsVisible = false;
            }
        }

        /// <summary>
        /// Clears the model positions for this team, blanks court buttons Pos1 to Pos6 and resets
        /// the quick-pick chain to start again at position 1. The libero buttons keep their text
        /// until the next Draw_Team.
        /// </summary>
        private void ClearSelections()
        {
            ms.mm.Clear_All_Team_Player_Pos(this.team);
            Pos1.Text = "";
            Pos1.IsCaptain = false;
            Pos2.Text = "";
            Pos2.IsCaptain = false;
            Pos3.Text = "";
            Pos3.IsCaptain = false;
            Pos4.Text = "";
            Pos4.IsCaptain = false;
            Pos5.Text = "";
            Pos5.IsCaptain = false;
            Pos6.Text = "";
            Pos6.IsCaptain = false;
            QuickPickState = true;
            pos = 0;
            Add_Libero(this.team);
        }

        /// <summary>
        /// Each call advances pos and opens a PlayerSelect for it; the Disappearing handler stores
        /// the pick and calls autopick again, so positions are filled one at a time. Cancelling the
        /// dialog ends the chain and leaves pos where it was.
        /// </summary>
        private void autopick()
        {
            if (QuickPickState)
            {
                pos = pos + 1;
                string position = "";
                // Positions 1 to 6 get a Roman numeral label for the dialog; any other value of
                // pos leaves the label empty.
                switch (pos)
                {
                    case 1:
                        position = " Position I";
                        break;
                    case 2:
                        position = " Position II";
                        break;
                    case 3:
                        position = " Position III";
                        break;
                    case 4:
                        position = " Position IV";
                        break;
                    case 5:
                        position = " Position V";
                        break;
                    case 6:
                        position = " Position VI";
                        break;
                }
                PlayerSelect modalPage = new PlayerSelect(team, position);
                if (FixDoubleClick(modalPage))
                {
                    // The handler reads the field pos rather than a copy, which works because pos
                    // only changes at the start of the next autopick call.
                    modalPage.Disappearing += (sender2, e2) =>
                    {
                        if (modalPage.dialog_result && modalPage.selected_player != null)
                        {
                            PlayerModel selected = null;
                            ms.mm.Set_Team_Player_Pos(team, modalPage.selected_player, pos);
                            selected = ms.mm.Get_Team_Players_From_Pos(team, pos);
                            // Both branches also call Draw_Team, which sets the same visibility
                            // again from Players_on_Court_Full and refreshes the libero slots.
                            if (ms.mm.Players_on_Court_Full(team))
                            {
                                cmdConfirm.IsVisible = true;
                                CmdRotateAntiClock.IsVisible = true;
                                CmdRotateClock.IsVisible = true;
                                Draw_Team(team);
                            }
                            else
                            {
                                cmdConfirm.IsVisible = false;
                                CmdRotateAntiClock.IsVisible = false;
                                CmdRotateClock.IsVisible = false;
                                Draw_Team(team);
                            }
                            VolleyButton b = this.FindByName<VolleyButton>("Pos" + pos);
                            b.Text = selected.shirt_number.ToString();
                            b.IsCaptain = selected.captain;
                            
                            // Once pos reaches number_of_players, for example 6, the chain is
                            // switched off and pos reset before the recursive call below, so that
                            // call returns without opening another dialog.
                            if (pos == ms.mm.number_of_players)
                            {
                                QuickPickState = false;
                                pos = 0;
                                // SavePath gives the file that the team count line is appended to.
                                string sPath = Variables.gm.SavePath(Variables.gm.current_match.match_information.File_Match_Number, true, true);
                                MatchModel m = Variables.gm.current_match;
                                if (team == TelviRa.Model.Enums.enums.Home_Away.Home)
                                {
                                    // Counts players with a court position who are not liberos.
                                    // The total is written as a line of the match's debug log
                                    // together with the current set id.
                                    int team_count = m.home_team.players.Where(n => n.position > 0 && !n.liberals).Count();
                                    System.IO.File.AppendAllText(sPath, "Home Team Count" + team_count + " " + m.current_set_id + Environment.NewLine, System.Text.Encoding.Default);
                                }
                                else
                                {
                                    int team_count = m.away_team.players.Where(n => n.position > 0 && !n.liberals).Count();
                                    System.IO.File.AppendAllText(sPath, "Away Team Count" + team_count + " " + m.current_set_id + Environment.NewLine, System.Text.Encoding.Default);
                                }
                            }
                            autopick();
                        }
                    };

                    // The push is not awaited; the rest of the chain runs from the Disappearing
                    // handler.
                    Navigation.PushModalAsync(modalPage);
                }
            }
        }

        /// <summary>
        /// Opens a PlayerSelect with no position label for one court button. The parameter pos
        /// hides the quick-pick field, so a single pick does not move the chain.
        /// </summary>
        private void pos_clicked(int pos)
        {
            PlayerSelect modalPage = new PlayerSelect(team, "");
            if (FixDoubleClick(modalPage))
            {
                modalPage.Disappearing += (sender2, e2) =>
                {
                    if (modalPage.dialog_result && modalPage.selected_player != null)
                    {
                        PlayerModel selected = null;
                        ms.mm.Set_Team_Player_Pos(team, modalPage.selected_player, pos);
                        selected = ms.mm.Get_Team_Players_From_Pos(team, pos);
                        if (ms.mm.Players_on_Court_Full(team))
                        {
                            cmdConfirm.IsVisible = true;
                            CmdRotateAntiClock.IsVisible = true;
                            CmdRotateClock.IsVisible = true;
                        }
                        else
                        {
                            cmdConfirm.IsVisible = false;
                            CmdRotateAntiClock.IsVisible = false;
                            CmdRotateClock.IsVisible = false;
                        }
                        // Only the tapped button is updated here, without a full Draw_Team, so the
                        // libero fields and the Swap visibility keep their previous values.
                        VolleyButton b = this.FindByName<VolleyButton>("Pos" + pos);
                        b.Text = selected.shirt_number.ToString();
                        b.IsCaptain = selected.captain;

                        // If a captain and a field captain are both on court, the duplicate is
                        // removed. Court buttons 1 to number_of_players are then redrawn, because
                        // the change can affect a button other than the one just filled; a
                        // position still empty is drawn blank.
                        if (ms.mm.Is_Captain_On_Court(team) && ms.mm.Is_Field_Captain_On_Court(team))
                        {
                            ms.mm.Remove_Duplicate_Captains_On_Court(team);
                            for (int i = 1; i < ms.mm.number_of_players + 1; i++)
                            {
                                selected = ms.mm.Get_Team_Players_From_Pos(team, i);
                                b = this.FindByName<VolleyButton>("Pos" + i);
                                b.Text = selected?.shirt_number.ToString() ?? "";
                                b.IsCaptain = selected?.captain ?? false;
                            }
                        }
                    }
                };               
                Navigation.PushModalAsync(modalPage);
            }
        }

        /// <summary>
        /// Hides Banner1 in landscape, when width exceeds height, and shows it otherwise; for
        /// example 800 by 400 hides it and 400 by 800 shows it.
        /// </summary>
        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (width > height)
            {
                Banner1.IsVisible = false;
            }
            else
            {
                Banner1.IsVisible = true;
            }
        }

        /// <summary>
        /// Starts quick pick from scratch: ClearSelections sets pos to 0 and QuickPickState to
        /// true, so autopick opens position 1 first.
        /// </summary>
        private void QuickPick_Clicked(object sender, EventArgs e)
        {
            ClearSelections();
            autopick();
        }

        /// <summary>
        /// Each PosN handler passes its own court number to pos_clicked.
        /// </summary>
        private void Pos1_Clicked(object sender, EventArgs e)
        {
            pos_clicked(1);
        }

        private void Pos2_Clicked(object sender, EventArgs e)
        {
            pos_clicked(2);
        }

        private void Pos3_Clicked(object sender, EventArgs e)
        {
            pos_clicked(3);
        }

        private void Pos4_Clicked(object sender, EventArgs e)
        {
            pos_clicked(4);
        }

        private void Pos5_Clicked(object sender, EventArgs e)
        {
            pos_clicked(5);
        }

        private void Pos6_Clicked(object sender, EventArgs e)
        {
            pos_clicked(6);
        }

        /// <summary>
        /// Confirms the lineup only after three gates: every court position 1 to number_of_players
        /// holds a player, Check_Captain_On_Court passes, and the user answers yes.
        /// </summary>
        private void cmdConfirm_Clicked(object sender, EventArgs e)
        {
            Tools.WiteTeamsToLog(team);
            PlayerModel selected = null;
            for (int i = 1; i < ms.mm.number_of_players + 1; i++)
            {
                selected = ms.mm.Get_Team_Players_From_Pos(team, i);
                if (selected == null)
                {
                    // Redrawing before the alert shows the user which buttons are still blank.
                    Draw_Team(team);
                    DisplayAlert("Error!", "Please Populate all Positions", "OK");
                    return;
                }
            }
            Tools.WiteTeamsToLog(team);
            // When no captain is on court, this starts the field-captain selection and returns
            // false, so confirm stops here and has to be pressed again after a captain is chosen.
            if (!Check_Captain_On_Court(this.team, Model.Enums.enums.action.Game_Start))
            {
                return;
            }
            Task<bool> answer = DisplayAlert("Alert!", "Are you sure?", "Yes", "No");
            // The continuation can run off the UI thread, which is why the pop is sent through
            // BeginInvokeOnMainThread.
            answer.ContinueWith((task) =>
            {
                if (task.Result == true)
                {                    
                    if (this.team == Model.Enums.enums.Home_Away.Home)
                    {
                        ms.Set_Home_Team_Players_Confirmed();
                    }
                    else
                    {
                        ms.Set_Away_Team_Players_Confirmed();
                    }
                    
                    // The page is popped only if it is still the top modal, so a page pushed over
                    // it in the meantime is not closed instead.
                    if (Navigation.ModalStack.Count != 0 && Navigation.ModalStack[Navigation.ModalStack.Count - 1].GetType() == this.GetType())
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            Navigation.PopModalAsync();
                        });
                    }
                }
            });
        }

        /// <summary>
        /// Returns true when a captain or field captain is on court, and removes the duplicate
        /// first if both are. Otherwise it shows a message and returns false at once. When that
        /// message closes, the side's court players who are not liberos are offered as field
        /// captain, and a choice is saved with Set_Field_Captain and drawn.
        /// </summary>
        private bool Check_Captain_On_Court(TelviRa.Model.Enums.enums.Home_Away side, TelviRa.Model.Enums.enums.action action_message, string ext1="", string ext2="")
        {
            PlayerBenchSelect PlayerSelectPage = null;
            if (!ms.mm.Is_Captain_On_Court(side) && !ms.mm.Is_Field_Captain_On_Court(side))
            {
                var page = new DialogMessage("No Captain on Court", "No Captain on Court", true, "ic_action_cloud_download.png", Model.Enums.enums.time_out.None);
                page.Disappearing += (sender2, e2) =>
                {
                    ObservableCollection<PlayerModel> source = new ObservableCollection<PlayerModel>();
                    if (side == TelviRa.Model.Enums.enums.Home_Away.Home)
                    {                        
                        source = new ObservableCollection<PlayerModel>(ms.mm.home_team_players.Cast<PlayerModel>().Where(n => n.position > 0 && !n.liberals));
                    }
                    else
                    {                        
                        source = new ObservableCollection<PlayerModel>(ms.mm.away_team_players.Cast<PlayerModel>().Where(n => n.position > 0 && !n.liberals));
                    }
                    PlayerSelectPage = new PlayerBenchSelect(side, source, false, "Select Field Captain");
                    if (PlayerSelectPage != null)
                    {
                        PlayerSelectPage.Disappearing += (sender3, e3) =>
                        {
                            if (PlayerSelectPage.selected_player != null)
                            {
                                PlayerModel captain = PlayerSelectPage.selected_player;
                                ms.mm.Set_Field_Captain(side, captain);
                                Draw_Team(side);
                            }
                            PlayerSelectPage = null;
                        };
                        Navigation.PushModalAsync(PlayerSelectPage);
                    }
                };
                Navigation.PushModalAsync(page);
                return false;
            }
            if (ms.mm.Is_Captain_On_Court(side) && ms.mm.Is_Field_Captain_On_Court(side))
            {
                ms.mm.Remove_Duplicate_Captains_On_Court(side);
            }
            return true;
        }

        /// <summary>
        /// Closes the page without marking the team confirmed; positions already set in the model
        /// are not cleared here.
        /// </summary>
        private void cmdCancel_Clicked(object sender, EventArgs e)
        {
            Navigation.PopModalAsync();
        }

        /// <summary>
        /// Button_Press_Delay drops taps that come too soon after the last accepted one, so a fast
        /// double tap opens only one prompt.
        /// </summary>
        private async void ClearSelection_ClickedAsync(object sender, EventArgs e)
        {
            
            if (Button_Press_Delay())
            {
                if (await DisplayAlert("Clear List", "Are you sure you want to clear the list?", "Ok", "Cancel"))
                {
                    ClearSelections();
                }
            }
        }

        /// <summary>
        /// The rotation changes positions in the model and is then redrawn. The button is reachable
        /// only while the court is full, because only then is it made visible.
        /// </summary>
        private void CmdRotateAntiClock_Clicked(object sender, EventArgs e)
        {
            ms.mm.Rotate_Players_AntiClockwise(team);
            Draw_Team(team);
        }

        private void CmdRotateClock_Clicked(object sender, EventArgs e)
        {
            ms.mm.Rotate_Players_Clockwise(team);
            Draw_Team(team);
        }

        /// <summary>
        /// Exchanges the two libero positions, so 7 and 8 become 8 and 7. Draw_Team then finds each
        /// player in the other slot and reassigns Libero1 and Libero2 to match.
        /// </summary>
        private void Swap_Clicked(object sender, EventArgs e)
        {
            if (Libero1!=null && Libero2 != null)
            {
                int old_rot = Libero1.position;
                Libero1.position = Libero2.position;
                Libero2.position = old_rot;
                Draw_Team(team);
            }
        }
    }
}
