/*
 * A Xamarin.Forms page for scoring one set in a light layout. The constructor wraps the current
 * match in a SetFormInterfaceModel, makes it the binding context, subscribes this page to its
 * game-finished events and builds a top row of team names, score entries and action buttons. Each
 * button opens a modal page, and that page's Disappearing handler applies the user's choice to the
 * view model: a comment, a player or official sanction, or the end of the set. Clean detaches the
 * event handlers and must run before the page closes, whether by the back button, undo, an
 * unfinished set or the results page.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CustomRenderer;
using TelviRa.Model.Enums;
using TelviRa.Views.Alerts;

namespace TelviRa.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class LiteSet : global::Xamarin.Forms.ContentPage {
        /// <summary>
        /// View model for the page. It is the binding source for every bound control, is reached
        /// through sf.mm for the match and its current set, and is set to null once the results
        /// page closes.
        /// </summary>
        private global::TelviRa.Model.Interface.SetFormInterfaceModel sf;
        private const int BUTTON_WAIT = 1;
        /// <summary>
        /// Time of the last accepted button press. It starts at DateTime.MinValue, so the first
        /// press always passes Button_Press_Delay.
        /// </summary>
        private System.DateTime button_delay;
        /// <summary>
        /// Set in Build_Top_Row and read back in vb_PropertyChanged to copy the typed score into
        /// the current set.
        /// </summary>
        private global::Xamarin.Forms.Entry home_score;
        private global::Xamarin.Forms.Entry away_score;
        
        public LiteSet() {
            this.InitializeComponent();
            // Do not move up
            if (sf == null) {
                // The view model is built from Variables.gm.current_match, so that match must be
                // set before this page is created.
                sf = new global::TelviRa.Model.Interface.SetFormInterfaceModel(Variables.gm.current_match);
            }
            // Every text binding path passed to BuildButton, BuildEntry and BuildLabel, such as
            // "interface_home_team_points", resolves against this object, because child controls
            // inherit the page's binding context.
            this.BindingContext = sf;
            // The finish handlers are subscribed before the interface is refreshed and the game is
            // started, so any finish event raised from then on reaches this page.
            BindEvents();
            sf.Update_Interface();
            // The built row goes into the first cell of the grid declared in the page's XAML.
            Main_Grid_Layout.Children.Add(Build_Top_Row(), 0,0);
            sf.Action_Start_Game();
        }
        
        protected override bool OnBackButtonPressed() {
            Clean();
            return base.OnBackButtonPressed();
        }
        
        /// <summary>
        /// Builds a 4-row, 3-column grid with home controls in red and away controls in blue. Row 0
        /// holds the team names with undo in the middle, row 1 the "Score" labels with the comment
        /// button, row 2 the score entries and row 3 the sanction buttons. Columns split the width
        /// 45:10:45, so 400 units of free width give 180, 40 and 180.
        /// </summary>
        private Grid Build_Top_Row() {
            Grid b = new Grid();
            b.RowDefinitions.Add(AddRowDef(new GridLength(1, GridUnitType.Auto)));
            b.RowDefinitions.Add(AddRowDef(new GridLength(1, GridUnitType.Auto)));
            b.RowDefinitions.Add(AddRowDef(new GridLength(1, GridUnitType.Auto)));
            b.RowDefinitions.Add(AddRowDef(new GridLength(1, GridUnitType.Auto)));
            b.ColumnDefinitions.Add(AddColDef(new GridLength(45, GridUnitType.Star)));
            b.ColumnDefinitions.Add(AddColDef(new GridLength(10, GridUnitType.Star)));
            b.ColumnDefinitions.Add(AddColDef(new GridLength(45, GridUnitType.Star)));
            // Home side left and points go on the left hand side.
            if (sf.mm.current_set.left_side_team == Model.Enums.enums.Home_Away.Home) {
                b.Children.Add(BuildButton(Color.Red, "", "", null, "interface_home_team_name", true), 0, 0);
                b.Children.Add(BuildButton(Color.Blue, "", "", null, "interface_away_team_name", true), 2, 0);
                b.Children.Add(BuildLabel(Color.Red, "Score"), 0, 1);
                b.Children.Add(BuildButton(Color.Transparent, "", "Images/ic_event_note.png", new EventHandler(Cmd_Add_Comment_Clicked)), 1, 1);
                b.Children.Add(BuildLabel(Color.Blue, "Score"), 2, 1);
                // Both entries are kept in fields in each branch, so vb_PropertyChanged can read
                // them whichever side is on the left.
                home_score = BuildEntry(Color.Red, "", "interface_home_team_points");
                b.Children.Add(home_score, 0, 2);
                b.Children.Add(BuildButton(Color.Transparent, "", "Images/ic_action_undo_blue.png", new EventHandler(Cmd_RollBack)), 1, 0);
                away_score = BuildEntry(Color.Blue, "", "interface_away_team_points");
                b.Children.Add(away_score, 2, 2);
                b.Children.Add(BuildButton(Color.Red, "Sanctions", "Images/ic_action_cap_red.png", new EventHandler(Cmd_home_sanction_Clicked), "", true), 0, 3);
                b.Children.Add(BuildButton(Color.Blue, "Sanctions", "Images/ic_action_cap_blue.png", new EventHandler(Cmd_away_sanction_Clicked), "", true), 2, 3);
            } else {
                // Mirrored layout: the away team takes column 0 and the home team column 2.
                b.Children.Add(BuildButton(Color.Red, "", "", null, "interface_home_team_name", true), 2, 0);
                b.Children.Add(BuildButton(Color.Blue, "", "", null, "interface_away_team_name", true), 0, 0);
                b.Children.Add(BuildLabel(Color.Red, "Score"), 2, 1);
                b.Children.Add(BuildLabel(Color.Blue, "Score"), 0, 1);
                home_score = BuildEntry(Color.Red, "", "interface_home_team_points");
                b.Children.Add(home_score, 2, 2);
                away_score = BuildEntry(Color.Blue, "", "interface_away_team_points");
                b.Children.Add(away_score, 0, 2);
                b.Children.Add(BuildButton(Color.Transparent, "", "Images/ic_event_note.png", new EventHandler(Cmd_Add_Comment_Clicked)), 1, 1);
                b.Children.Add(BuildButton(Color.Transparent, "", "Images/ic_action_undo_blue.png", new EventHandler(Cmd_RollBack)), 1, 0);
                b.Children.Add(BuildButton(Color.Red, "Sanctions", "Images/ic_action_cap_red.png", new EventHandler(Cmd_home_sanction_Clicked), "", true), 2, 3);
                b.Children.Add(BuildButton(Color.Blue, "Sanctions", "Images/ic_action_cap_blue.png", new EventHandler(Cmd_away_sanction_Clicked), "", true), 0, 3);
            }
            return b;
        }
        
        /// <summary>
        /// Builds a centred 24-point label on white. When a binding path is given, the bound value
        /// replaces the static text.
        /// </summary>
        private FlatLabel BuildLabel(Color c, string text, string text_Binding = "") {
            FlatLabel l = new FlatLabel();
            l.BackgroundColor = Color.White;
            l.FontSize = 24;
            l.HorizontalOptions = LayoutOptions.FillAndExpand;
            l.HorizontalTextAlignment = TextAlignment.Center;
            l.Text = text;
            if (!string.IsNullOrEmpty(text_Binding)) {
                l.SetBinding(Label.TextProperty, text_Binding);
            }
            return l;
        }
        
        /// <summary>
        /// Builds a centred numeric entry with a 5-wide border in the team colour. The score-sync
        /// handler is attached only when a handler argument is passed, and a binding path makes the
        /// entry show the bound points.
        /// </summary>
        private FlatEntry BuildEntry(Color c, string text, string text_Binding = "", PropertyChangingEventHandler property_changed = null) {
            FlatEntry l = new FlatEntry();
            l.BackgroundColor = Color.White;
            l.BorderColor = c;
            l.HorizontalOptions = LayoutOptions.FillAndExpand;
            l.BorderWidth = 5;
            l.HorizontalTextAlignment = TextAlignment.Center;
            l.Keyboard = Keyboard.Numeric;
            l.Text = text;
            if (property_changed != null) {
                // The handler attached is always vb_PropertyChanged; the passed delegate only
                // decides whether it is attached at all.
                l.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(vb_PropertyChanged);
            }
            if (!string.IsNullOrEmpty(text_Binding)) {
                l.SetBinding(Entry.TextProperty, text_Binding);
            }
            return l;
        }
        
        /// <summary>
        /// Runs on every property change of a hooked entry. It writes both entries' text, converted
        /// through Helper.Tools.ToInt, into the current set's home and away scores, and skips an
        /// entry that has not been built yet.
        /// </summary>
        void vb_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e) {
            if (home_score != null) {
                sf.mm.current_set.home_team_score = Helper.Tools.ToInt(home_score.Text);
            }
            if (away_score != null) {
                sf.mm.current_set.away_team_score = Helper.Tools.ToInt(away_score.Text);
            }
        }
        
        /// <summary>
        /// Builds a white button with a 5-wide coloured border, 8-point text and an optional image.
        /// A bound path replaces the static text, and IsTeamButton is passed through to the
        /// VolleyButton control.
        /// </summary>
        private VolleyButton BuildButton(Color c, string text, string img = "", EventHandler callback = null, string text_Binding = "", bool team_button = false) {
            VolleyButton b = new VolleyButton();
            b.BackgroundColor = Color.White;
            b.BorderColor = c;
            b.FontSize = 8;
            b.HorizontalOptions = LayoutOptions.FillAndExpand;
            b.IsTeamButton = team_button;
            b.BorderWidth = 5;
            b.Text = text;
            b.Image = img;
            if (callback != null) {
                // The callback is attached only when given, so the team-name buttons built with
                // null do nothing when tapped.
                b.Clicked +=callback;
            }
            if (!string.IsNullOrEmpty(text_Binding)) {
                b.SetBinding(Button.TextProperty, text_Binding);
            }
            return b;
        }
        
        private ColumnDefinition AddColDef(GridLength gl) {
            ColumnDefinition o = new ColumnDefinition();
            o.Width = gl;
            return o;
        }
        
        private RowDefinition AddRowDef(GridLength gl) {
            RowDefinition o = new RowDefinition();
            o.Height = gl;
            return o;
        }
        
        /// <summary>
        /// Opens the comments list as a modal page. When it closes with a changed comment, a
        /// Notes_Added state is saved on the current set and the interface is refreshed, so the new
        /// note is kept in the set's saved states.
        /// </summary>
        void Cmd_Add_Comment_Clicked(object sender, EventArgs e) {
            Alerts.CommentsList ModalPage = new Alerts.CommentsList(false, true);
            // Nothing opens if a comments list is already on top of the modal stack, so a second
            // quick tap does not push a duplicate.
            if (FixDoubleClick(ModalPage)) {
                ModalPage.Disappearing += (sender2, e2) => {
                    CommentsList local = (CommentsList)sender2;
                    if (local.comment_updated) {
                        sf.mm.current_set.Save_State(Model.Enums.enums.action.Notes_Added, Model.Enums.enums.Home_Away.None, "", "", true);
                        sf.Update_Interface();
                    }
                }
                ; //ran after the modal page is hidden
                Navigation.PushModalAsync(ModalPage);
            }
        }
        
        /// <summary>
        /// Asks for confirmation on the main thread, undoes the last set action, marks the game as
        /// not started and steps the setup state back, then closes the page.
        /// </summary>
        private void Cmd_RollBack(object sender, EventArgs e) {
            Device.BeginInvokeOnMainThread(async () => {
                if (await DisplayAlert("Undo Confirmation", "Are you sure?", "Ok", "Cancel")) {
                    sf.mm.current_set.Action_Undo_Set();
                    sf.mm.current_set.game_started = false;
                    // The loop only ends once rollBackSetup returns true, and each call moves the
                    // setup back one stage and saves it. From Confirm in the first set the steps
                    // are Confirm, player_select, signoff, then side_server, where the loop stops.
                    while (!rollBackSetup()) {
                    }
                    // Clean runs before the page is popped so the view model's finish events no
                    // longer call into this closed page.
                    Clean();
                    await Navigation.PopModalAsync();
                }
            });
        }
        
        /// <summary>
        /// Moves the current set's setup state back by one stage and saves it. It returns true when
        /// the caller should stop stepping back and false when another step is needed.
        /// </summary>
        private bool rollBackSetup() {
            bool ret = false;
            Model.MatchModel mm = sf.mm;
            switch (sf.mm.current_set.setup_state) {
                case Model.Enums.enums.set_setup_state.side_server:
                    // side_server is the earliest stage, so this returns at once and nothing is
                    // saved.
                    return true;
                case Model.Enums.enums.set_setup_state.signoff:
                    // Going back from signoff clears the match sign-off and both teams' side and
                    // serve choices, so they must be picked again; in the first set the match is
                    // no longer started, so the Menu waits for the sign-off again.
                    if (mm.current_set_id == 0) {
                        mm.match_stared = false;
                    }
                    mm.Clear_Match_Signoff();
                    mm.current_set.home_team_server_receive = Model.Enums.enums.Server_Receive.None;
                    mm.current_set.home_team_side = Model.Enums.enums.Team_Side.None;
                    mm.current_set.away_team_server_receive = Model.Enums.enums.Server_Receive.None;
                    mm.current_set.away_team_side = Model.Enums.enums.Team_Side.None;
                    mm.current_set.setup_state = Model.Enums.enums.set_setup_state.side_server;
                    ret = false;
                    break;
                // If either team had confirmed its players, both confirmations are cleared and
                // stepping stops here. Otherwise the first set goes back to signoff; set index 4,
                // or set index 2 in the mini or reserves format, goes back to side_server; and any
                // other set stops at player_select.
                case Model.Enums.enums.set_setup_state.player_select:
                    if ((mm.current_set.home_team_players_confirmed || mm.current_set.away_team_players_confirmed)) {
                        mm.current_set.home_team_players_confirmed = false;
                        mm.current_set.away_team_players_confirmed = false;
                        ret = true;
                    } else {
                        if (mm.current_set_id == 0) {
                            mm.current_set.setup_state = Model.Enums.enums.set_setup_state.signoff;
                            ret = false;
                        } else {
                            if ((mm.current_set_id == 4 || (mm.match_format == Model.Enums.enums.match_format.mini && mm.current_set_id == 2) || (mm.match_format == Model.Enums.enums.match_format.reserves && mm.current_set_id == 2))) {
                                mm.current_set.setup_state = Model.Enums.enums.set_setup_state.side_server;
                                ret = false;
                            } else {
                                ret = true;
                            }
                        }
                    }
                    break;
                // Confirm always goes back to player_select with both confirmations cleared. That
                // leaves player_select no confirmed team, so the next call follows the set-index
                // rules.
                case Model.Enums.enums.set_setup_state.Confirm:
                    mm.current_set.home_team_players_confirmed = false;
                    mm.current_set.away_team_players_confirmed = false;
                    mm.current_set.setup_state = Model.Enums.enums.set_setup_state.player_select;
                    ret = false;
                    break;
                default:
                    Console.WriteLine("Default case");
                    break;
            }
            // Every case except side_server saves the new setup state before returning.
            mm.current_set.Save_Setup_State();
            return ret;
        }
        
        /// <summary>
        /// Lets a press through only when more than Variables.BUTTON_WAIT milliseconds have passed
        /// since the last accepted press. With a 500 ms wait, presses at 0 ms and 300 ms give true
        /// then false, and a third press at 600 ms passes.
        /// </summary>
        private bool Button_Press_Delay() {
            // need to do this because of no double callbacks off 1 event its an overall xam forms issue
            if ((button_delay.AddMilliseconds(Variables.BUTTON_WAIT) < DateTime.Now)) {
                button_delay = DateTime.Now;
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// Opens the full team selection for one side. If the user confirms, the choice goes to the
        /// official or the player sanction flow, depending on whether the selection was an
        /// official.
        /// </summary>
        private void team_sanction_Clicked(object sender, Model.Enums.enums.Home_Away side) {
            FullTeamSelect HomeTeamSelectPage = new FullTeamSelect(side);
            if (FixDoubleClick(HomeTeamSelectPage)) {
                HomeTeamSelectPage.Disappearing += (sender1, e1) => {
                    FullTeamSelect local = (FullTeamSelect)sender1;
                    if (local.dialog_result) {
                        if (!local.is_official) {
                            Player_Sanction(side, local.selected_player);
                        } else {
                            Official_Sanction(side, local.selected_offical);
                        }
                    }
                }
                ; //ran after the modal page is hidden
                Navigation.PushModalAsync(HomeTeamSelectPage);
            }
        }
        
        /// <summary>
        /// The delay guard keeps a doubled click event from opening the team selection twice.
        /// </summary>
        private void Cmd_away_sanction_Clicked(object sender, EventArgs e) {
            if (Button_Press_Delay()) {
                team_sanction_Clicked(sender, Model.Enums.enums.Home_Away.Away);
            }
        }
        
        private void Cmd_home_sanction_Clicked(object sender, EventArgs e) {
            if (Button_Press_Delay()) {
                team_sanction_Clicked(sender, Model.Enums.enums.Home_Away.Home);
            }
        }
        
        /// <summary>
        /// Looks up the official's current top sanction, by id as a string, so the sanction picker
        /// opens on that card, or on None if there is none.
        /// </summary>
        private void Official_Sanction(Model.Enums.enums.Home_Away side, Model.OfficialModel selected_official) {
            Model.SanctionModel s = sf.Get_Top_Team_Player_Sanction(side, selected_official.id.ToString(), true);
            Model.Enums.enums.enum_player_cards c = Model.Enums.enums.enum_player_cards.None;
            if (s != null) {
                c = s.card;
            }
            // The picker is given the existing card and the match's IsLite flag.
            SanctionSelect SanctionSelectPage = new SanctionSelect(c, sf.mm.IsLite, true);
            if (FixDoubleClick(SanctionSelectPage)) {
                SanctionSelectPage.Disappearing += (sender2, e2) => {
                    SanctionSelect local = (SanctionSelect)sender2;
                    // For yellow or red, the card is recorded and the other team is given a point.
                    // Any other result is recorded without a point.
                    if ((local.dialog_result == Model.Enums.enums.enum_player_cards.Yellow || local.dialog_result == Model.Enums.enums.enum_player_cards.Red)) {
                        sf.Action_Add_Team_Official_Sanction(side, selected_official, local.dialog_result);
                        sf.Action_Team_Scored(side == Model.Enums.enums.Home_Away.Home ? Model.Enums.enums.Home_Away.Away : Model.Enums.enums.Home_Away.Home, true);
                    } else {
                        sf.Action_Add_Team_Official_Sanction(side, selected_official, local.dialog_result);
                    }
                }
                ; //ran after the modal page is hidden
                Navigation.PushModalAsync(SanctionSelectPage);
            }
        }
        
        /// <summary>
        /// Opens the sanction picker on the player's current top card. Only a Yellow or Red result
        /// is recorded; any other result records nothing.
        /// </summary>
        private void Player_Sanction(Model.Enums.enums.Home_Away side, Model.PlayerModel selected_player, bool isBenchPlayer = false) {
            Model.SanctionModel s = sf.Get_Top_Team_Player_Sanction(side, selected_player.id, true);
            Model.Enums.enums.enum_player_cards c = Model.Enums.enums.enum_player_cards.None;
            if (s != null) {
                c = s.card;
            }
            SanctionSelect SanctionSelectPage = new SanctionSelect(c, sf.mm.IsLite, true);
            if (FixDoubleClick(SanctionSelectPage)) {
                SanctionSelectPage.Disappearing += (sender2, e2) => {
                    SanctionSelect local = (SanctionSelect)sender2;
                    if ((local.dialog_result == Model.Enums.enums.enum_player_cards.Yellow || local.dialog_result == Model.Enums.enums.enum_player_cards.Red)) {
                        if (side == Model.Enums.enums.Home_Away.Home) {
                            sf.Action_Add_Player_Sanction(side, selected_player, local.dialog_result);
                        } else {
                            sf.Action_Add_Player_Sanction(side, selected_player, local.dialog_result);
                        }
                    }
                }
                ; //ran after the modal page is hidden
                Navigation.PushModalAsync(SanctionSelectPage);
            }
        }
        
        /// <summary>
        /// Returns true when the modal stack is empty or its top page is of a different type than
        /// the page about to open. A second tap while a SanctionSelect is already showing gives
        /// false.
        /// </summary>
        private bool FixDoubleClick(object modalPage) {
            if ((Navigation.ModalStack.Count == 0 || Navigation.ModalStack[(Navigation.ModalStack.Count - 1)].GetType() != modalPage.GetType())) {
                return true;
            }
            return false;
        }
        
        /// <summary>
        /// A set counts as valid only when the current set reports that its end-of-game condition
        /// is met.
        /// </summary>
        private bool Validate() {
            if (sf.mm.current_set.Check_IF_End_Game()) {
                return true;
            } else {
                return false;
            }
        }
        
        async void CmdOK_ClickedAsync(object sender, EventArgs e) {
            // The delay guard keeps a doubled click from ending the set or showing the prompt
            // twice.
            if (Button_Press_Delay()) {
                if (Validate()) {
                    // Only a complete set is ended (its winner, the next set) and the match saved;
                    // Sf_game_finished then shows the winner and the results, and closes the page.
                    sf.mm.current_set.Action_EndGame();
                } else {
                    // Yes keeps the page open for corrections. No closes it without saving, and
                    // detaches it from the view model events as the back button does.
                    if (await DisplayAlert("", "This set is not completed do you wish to fix", "Yes", "No")) {
                    } else {
                        Clean();
                        await Navigation.PopModalAsync();
                    }
                }
            }
        }
        
        /// <summary>
        /// Asks the user to confirm the winner and ends the set only if they accept. Any
        /// winning_team other than Home shows the away team's name.
        /// </summary>
        private void Sf_game_finished_Prompt(object sender) {
            Alerts.DialogMessage ModalPage = null;
            if (sf.mm.current_set.winning_team == Model.Enums.enums.Home_Away.Home) {
                ModalPage = new Alerts.DialogMessage("Winner", ("Confirm the winner to be " + sf.interface_home_team_name), false, "ic_action_cloud_download.png", enums.time_out.None, true);
            } else {
                ModalPage = new Alerts.DialogMessage("Set complete", ("Confirm the winner to be " + sf.interface_away_team_name), false, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            if (FixDoubleClick(ModalPage)) {
                ModalPage.Disappearing += (sender2, e2) => {
                    DialogMessage local = (DialogMessage)sender2;
                    // Closing the dialog without accepting leaves the set running.
                    if (local.dialog_result) {
                        sf.mm.current_set.Action_EndGame();
                    }
                }
                ; //ran after the modal page is hidden
                Navigation.PushModalAsync(ModalPage);
            }
        }
        
        /// <summary>
        /// Shows the set winner, then the full results once that dialog closes. After the results
        /// page closes, this page detaches its handlers, drops the view model and closes itself.
        /// </summary>
        private void Sf_game_finished(object sender) {
            Alerts.DialogMessage ModalPage = null;
            if (sf.mm.current_set.winning_team == Model.Enums.enums.Home_Away.Home) {
                ModalPage = new Alerts.DialogMessage("Set complete", ("WINNER: " + sf.interface_home_team_name), true, "ic_action_cloud_download.png", enums.time_out.None, true);
            } else {
                ModalPage = new Alerts.DialogMessage("Set complete", ("WINNER: " + sf.interface_away_team_name), true, "ic_action_cloud_download.png", enums.time_out.None, true);
            }
            if (FixDoubleClick(ModalPage)) {
                ModalPage.Disappearing += (sender2, e2) => {
                    FullResults FR = new FullResults();
                    FR.Disappearing += (sender3, e3) => {
                        // Clean must run before sf is set to null, because it unsubscribes through
                        // sf.
                        Clean();
                        sf = null;
                        Navigation.PopModalAsync();
                    }
                    ;
                    Navigation.PushModalAsync(FR);
                }
                ; //ran after the modal page is hidden
                Navigation.PushModalAsync(ModalPage);
            }
        }
        
        /// <summary>
        /// Subscribes both finish handlers through the view model's add methods. Clean removes them
        /// through the events directly.
        /// </summary>
        public void BindEvents() {
            sf.AddEH_Game_Finish_EventHandler(new Model.Interface.SetFormInterfaceModel.Game_Finished_EventHandler(Sf_game_finished));
            sf.AddEH_Game_Finished_Promp_EventHandler(new Model.Interface.SetFormInterfaceModel.Game_Finished_Prompt_EventHandler(Sf_game_finished_Prompt));
        }
        
        /// <summary>
        /// Unsubscribes both finish handlers so the view model stops holding and calling this page.
        /// It reads sf, so it must not run after sf is set to null.
        /// </summary>
        public void Clean() {
            sf.game_finished -= Sf_game_finished;
            sf.game_finished_prompt -= Sf_game_finished_Prompt;
        }
    }
}
