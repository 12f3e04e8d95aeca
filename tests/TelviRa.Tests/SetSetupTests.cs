// Set set-up (toss, serve and sides, pre-match sign-off with signatures, starting line-ups).
using System.IO;
using System.Linq;
using CustomRenderer;
using SignaturePad.Forms;
using TelviRa.Model;
using TelviRa.Model.Interface;
using TelviRa.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    /// <summary>
    /// The App collection shares the AppFixture with the other test classes and runs them one at a
    /// time, since they all use Variables.gm.current_match and the app's pages.
    /// </summary>
    [Collection("App")]
    public class SetSetupTests
    {
        readonly AppFixture fx;
        /// <summary>
        /// Each test starts from the home page.
        /// </summary>
        public SetSetupTests(AppFixture fx) { this.fx = fx; fx.Home(); }

        // Two teams of eight: shirt 1 is the captain, shirt 8 the libero.
        static MatchModel NewMatch()
        {
            var mm = new MatchModel();
            // Six characters of a Guid keep each test's match number distinct while keeping it
            // short.
            mm.match_no = "SS/" + System.Guid.NewGuid().ToString("N").Substring(0, 6);
            mm.home_team.name = mm.match_information.home_team = "Home";
            mm.away_team.name = mm.match_information.away_team = "Away";
            foreach (var t in new[] { mm.home_team, mm.away_team })
                for (int i = 1; i <= 8; i++)
                    t.players.Add(new PlayerModel { id = t.name + i, shirt_number = i, available = true, captain = i == 1, liberals = i == 8 });
            Variables.gm.current_match = mm;
            return mm;
        }

        static void LineUp(MatchModel mm, Home_Away side)
        {
            // Shirts 1-6 go on positions 1-6 through Set_Team_Player_Pos; shirt 8, the libero,
            // gets position 7 directly, the slot the rotation test shows rotation leaving alone.
            var players = mm.Side(side).players;
            for (int pos = 1; pos <= 6; pos++)
                mm.Set_Team_Player_Pos(side, players[pos - 1], pos);
            players[7].position = 7;
        }

        [Fact]
        public void Wizard_toss_signoff_lineups_confirm_and_undo()
        {
            var mm = NewMatch();
            // Update_Interface(true) begins the wizard at choosing the server and the sides.
            var im = new SetSetupInterfaceModelV2(mm);
            im.Update_Interface(true);
            Assert.Equal(set_setup_state.side_server, mm.current_set.setup_state);

            // Home receives and takes side B: the away team serves first and is on the left (side A).
            im.Action_Home_Team_Receive();
            // OK stays off until both the serve choice and a side are picked.
            Assert.False(im.enable_interface_send_recive_ok);
            im.Action_Home_Team_SideB();
            Assert.True(im.enable_interface_send_recive_ok);
            Assert.Equal(Home_Away.Away, mm.current_set.team_start_serve);
            Assert.Equal(Home_Away.Away, mm.current_set.left_side_team);
            // Confirming the toss moves the wizard on to the sign-off.
            im.Server_Recive_OK_Click();
            Assert.Equal(set_setup_state.signoff, mm.current_set.setup_state);

            // Undo goes back to the toss with the choices cleared.
            im.Action_Undo();
            Assert.Equal(set_setup_state.side_server, mm.current_set.setup_state);
            Assert.Equal(Team_Side.None, mm.current_set.home_team_side);
            // The second toss: home serves and takes side A, so home is on the left.
            im.Action_Home_Team_Server();
            im.Action_Home_Team_SideA();
            im.Server_Recive_OK_Click();
            Assert.Equal(Home_Away.Home, mm.current_set.left_side_team);

            // The sign-off needs both captains' signatures validated.
            Assert.False(im.Match_SignedOff());
            mm.home_team_captain_sig_validated = mm.away_team_captain_sig_validated = true;
            Assert.True(im.Match_SignedOff());
            im.Action_Match_Signed_Off();
            Assert.Equal(set_setup_state.player_select, mm.current_set.setup_state);

            LineUp(mm, Home_Away.Home);
            LineUp(mm, Home_Away.Away);
            // Away shirt 7 is marked unavailable to see whether reading the line-up lists changes
            // availability.
            mm.away_team.players[6].available = false;
            // Reading the lists leaves who is available alone.
            Assert.Equal(6, im.selected_home_team_players.Count(n => n.selected));
            _ = im.selected_away_team_players;
            Assert.True(mm.home_team.players[6].available);
            Assert.False(mm.away_team.players[6].available);

            // The older set-up model marks each team's line-up confirmed; the wizard only moves to
            // Confirm once both teams are confirmed.
            var lineup = new SetSetupInterfaceModel(mm);
            lineup.Set_Home_Team_Players_Confirmed();
            im.Action_Team_Players_Confirmed();
            Assert.Equal(set_setup_state.player_select, mm.current_set.setup_state);
            lineup.Set_Away_Team_Players_Confirmed();
            im.Action_Team_Players_Confirmed();
            Assert.Equal(set_setup_state.Confirm, mm.current_set.setup_state);

            // Confirming the set starts the match and copies the line-ups into the set.
            im.Set_Confirmed();
            Assert.True(mm.match_stared);
            Assert.Equal(set_setup_state.Done, mm.current_set.setup_state);
            // The set's lists hold the match's own player objects, and the set list's index 6 is
            // the libero, shirt 8.
            Assert.Same(mm.home_team.players[0], mm.current_set.home_team_players[0]);
            Assert.Same(mm.away_team.players[7], mm.current_set.away_team_players[6]);
            // Slot 0 of start_position records where shirt 6 started set 1.
            Assert.Equal(6, mm.away_team.players[5].start_position[0]);

            // The stored set-up steps take the set back to Confirm.
            lineup.Action_Undo();
            Assert.Equal(set_setup_state.Confirm, mm.current_set.setup_state);
        }

        [Fact]
        public void Start_set_goes_off_when_undo_takes_back_the_confirmed_players()
        {
            var mm = NewMatch();
            var lineup = new SetSetupInterfaceModel(mm);
            // The older model's steps: home wins the toss, serves, away takes side A, and both
            // line-ups are confirmed, which turns Start set on.
            lineup.Set_Home_Team_Won_Toss();
            lineup.Set_Home_Team_Server();
            lineup.Set_Away_Team_SideA();
            lineup.Set_Home_Team_Players_Confirmed();
            lineup.Set_Away_Team_Players_Confirmed();
            Assert.True(lineup.enable_interface_start_set);
            // After one undo the test expects the home confirmation cleared and Start set turned
            // off.
            lineup.Action_Undo();
            Assert.False(mm.current_set.home_team_players_confirmed);
            Assert.False(lineup.enable_interface_start_set);
        }

        [Fact]
        public void Each_set_up_step_is_in_the_saved_match()
        {
            var mm = NewMatch();
            var im = new SetSetupInterfaceModelV2(mm);
            // Only the toss steps are taken, with no explicit save, and the file is read back from
            // the save path.
            im.Action_Home_Team_Server();
            im.Action_Home_Team_SideA();
            im.Server_Recive_OK_Click();
            var saved = GameManager.QuickLoad(Variables.gm.SavePath(mm.match_information.File_Match_Number));
            Assert.Equal(set_setup_state.signoff, saved.current_set.setup_state);
            Assert.Equal(Home_Away.Home, saved.current_set.left_side_team);
        }

        [Fact]
        public void Lineup_positions_rotation_and_captain_on_court()
        {
            var mm = NewMatch();
            var p = mm.home_team.players;
            LineUp(mm, Home_Away.Home);
            // Six positions filled make the home court full; the away team has no positions yet.
            Assert.True(mm.Players_on_Court_Full(Home_Away.Home));
            Assert.False(mm.Players_on_Court_Full(Home_Away.Away));

            // A player put on a taken position sends its holder to the bench.
            mm.Set_Team_Player_Pos(Home_Away.Home, p[6], 3);
            Assert.Equal(0, p[2].position);
            Assert.False(p[2].selected);
            Assert.Same(p[6], mm.Get_Team_Players_From_Pos(Home_Away.Home, 3));

            // Clockwise: II to I, I to VI; the libero keeps its slot. Anticlockwise undoes it.
            mm.Rotate_Players_Clockwise(Home_Away.Home);
            // Each court position n moves to n-1 and position 1 wraps to 6: 1,2,0,4,5,6,3,7
            // becomes 6,1,0,3,4,5,2,7, with the bench (0) and the libero (7) left as they are.
            Assert.Equal(new[] { 6, 1, 0, 3, 4, 5, 2, 7 }, p.Select(n => n.position));
            mm.Rotate_Players_AntiClockwise(Home_Away.Home);
            Assert.Equal(new[] { 1, 2, 0, 4, 5, 6, 3, 7 }, p.Select(n => n.position));

            // Captain off court: a field captain is needed; the captain back on court drops it.
            Assert.True(mm.Is_Captain_On_Court(Home_Away.Home));
            // Shirt 3 on position 1 sends the captain, shirt 1, to the bench, and nobody on court
            // leads the team.
            mm.Set_Team_Player_Pos(Home_Away.Home, p[2], 1);
            Assert.False(mm.Is_Captain_On_Court(Home_Away.Home) || mm.Is_Field_Captain_On_Court(Home_Away.Home));
            mm.Set_Field_Captain(Home_Away.Home, p[1]);
            Assert.True(mm.Is_Field_Captain_On_Court(Home_Away.Home));
            // With the captain back on court at position 4, Remove_Duplicate_Captains_On_Court
            // drops shirt 2's field captain mark.
            mm.Set_Team_Player_Pos(Home_Away.Home, p[0], 4);
            mm.Remove_Duplicate_Captains_On_Court(Home_Away.Home);
            Assert.False(p[1].field_captain);

            // A banned player leaves the line-up; clear empties it.
            p[0].set_ban = true;
            mm.Remove_Banned_Players_Current_Set(Home_Away.Home);
            Assert.Equal(0, p[0].position);
            Assert.False(mm.Players_on_Court_Full(Home_Away.Home));
            mm.Clear_All_Team_Player_Pos(Home_Away.Home);
            Assert.All(p, n => Assert.Equal(0, n.position));
        }

        // SetSetupV2 answers its Yes/No dialogs in a continuation off the main thread.
        static void AnswerYes() => AndroidHost.PendingDialogs.Single().Alert.SetResult(true);

        /// <summary>
        /// Clicks without pumping; the caller pumps or waits for the result itself.
        /// </summary>
        static void Click(Page page, string text)
        {
            ((IButtonController)((Element)page).Descendants().OfType<Button>().First(b => b.Text == text && b.IsVisible)).SendClicked();
        }

        [Fact]
        public void An_undo_answered_yes_redraws_the_set_up_page_on_the_main_thread()
        {
            // The toss is done through the model, so the page opens at the sign-off with home
            // shown on side A.
            var mm = NewMatch();
            var im = new SetSetupInterfaceModelV2(mm);
            im.Action_Home_Team_Server();
            im.Action_Home_Team_SideA();
            im.Server_Recive_OK_Click();             // at the sign-off
            var page = new SetSetupV2();
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            var left = ((Element)page).Descendants().OfType<Button>().Single(b => b.Text == "(A)Home");
            int redrawn = 0;                         // 1: on the main thread, 2: off it
            // The handler records whether the button's text changed on the main thread (1) or off
            // it (2).
            left.PropertyChanged += (s, e) => { if (e.PropertyName == "Text") redrawn = AppFixture.Loop.IsMainThread ? 1 : 2; };
            Click(page, "Undo");
            fx.Pump();
            // The undo waits on a Yes/No dialog, which is answered only after the click has been
            // pumped.
            AnswerYes();
            // RunUntil keeps the loop running until the redraw happens or ten seconds pass.
            Assert.True(AppFixture.Loop.RunUntil(() => redrawn != 0, System.TimeSpan.FromSeconds(10)));
            Assert.Equal(1, redrawn);
        }

        [Fact]
        public void Confirm_before_the_sign_off_confirms_the_set_once_the_roster_is_signed()
        {
            var mm = NewMatch();
            LineUp(mm, Home_Away.Home);
            LineUp(mm, Home_Away.Away);
            mm.current_set.Set_Home_Team_SideA();
            // Line-ups and sides are set directly and the set put at Confirm with no captain
            // signatures, so Confirm opens the roster for signing.
            mm.current_set.setup_state = set_setup_state.Confirm;   // the captains have not signed
            var nav = fx.App.MainPage.Navigation;
            fx.Run(() => nav.PushModalAsync(new SetSetupV2()));
            Click(fx.Page, "Confirm");
            fx.Pump();
            var roster = Assert.IsType<Roster>(fx.Page);
            mm.home_team_captain_sig_validated = mm.away_team_captain_sig_validated = true;   // as the roster's sign pads leave it
            // OK on the roster, once both signatures are valid, asks Yes/No; answering Yes closes
            // every modal page and finishes the set-up.
            Click(roster, "OK");
            fx.Pump();
            AnswerYes();
            Assert.True(AppFixture.Loop.RunUntil(() => nav.ModalStack.Count == 0, System.TimeSpan.FromSeconds(10)));
            Assert.Equal(set_setup_state.Done, mm.current_set.setup_state);
            Assert.True(mm.match_stared);
        }

        [Fact]
        public void The_captain_put_on_court_beside_empty_positions_clears_the_field_captain_mark()
        {
            var mm = NewMatch();
            var p = mm.home_team.players;
            // Shirt 3 on position 1 and shirt 2 on position 4 leave positions 2, 3, 5 and 6 empty,
            // with the captain on the bench.
            mm.Set_Team_Player_Pos(Home_Away.Home, p[2], 1);
            mm.Set_Team_Player_Pos(Home_Away.Home, p[1], 4);
            mm.Set_Field_Captain(Home_Away.Home, p[1]);   // shirt 2 leads while the captain is on the bench
            var page = new PlayerLineupv2(Home_Away.Home);
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            Assert.True(page.FindByName<VolleyButton>("Pos4").IsCaptain);
            // Tapping the empty position 2 opens the player list for that position.
            fx.Run(async () => ((IButtonController)page.FindByName<Button>("Pos2")).SendClicked());
            var select = Assert.IsType<PlayerSelect>(fx.Page);
            select.FindByName<ListView>("ViewHomeTeamPlayersAvailable").SelectedItem = p[0];
            // The wait passes BUTTON_WAIT so the OK tap that follows is not ignored.
            System.Threading.Thread.Sleep(Variables.BUTTON_WAIT + 50);
            Tap(select, "cmdOK");
            Assert.Same(page, fx.Page);
            // Putting the captain on court clears the field captain mark on position 4, and
            // position 3 stays empty.
            Assert.False(page.FindByName<VolleyButton>("Pos4").IsCaptain);
            Assert.Equal("", page.FindByName<Button>("Pos3").Text);
        }

        void Tap(Page page, string name)
        {
            // The click runs on the app's loop; the sleep that follows lets a later tap pass the
            // pages' BUTTON_WAIT.
            fx.Run(async () => ((IButtonController)page.FindByName<FlatButton>(name)).SendClicked());
            System.Threading.Thread.Sleep(Variables.BUTTON_WAIT + 50); // the pages ignore a second tap within BUTTON_WAIT
        }

        [Fact]
        public void Signature_is_saved_next_to_the_match_and_an_empty_pad_clears_it()
        {
            var mm = NewMatch();
            // The match folder, where the signature file is expected.
            string folder = Variables.gm.GetBasePath(mm.match_information.File_Match_Number, true);
            var pad = new SignPadForm(start_sign_off.match_home_captain);
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(pad));
            pad.FindByName<SignaturePadView>("signature").AddStroke(new[] { new Point(2, 2), new Point(30, 9) });
            Tap(pad, "cmdOK");
            string file = Path.Combine(folder, "home_team_captain_sig.dta");
            Assert.True(mm.home_team_captain_sig_validated);
            // 0x89 is the first byte of every PNG file, and 0x89 ^ 5 = 0x8C.
            Assert.Equal(0x89 ^ 5, File.ReadAllBytes(file)[0]); // the PNG, kept XOR-ed
            // OK closes the pad and returns to the main page.
            Assert.Same(fx.App.MainPage, fx.Page);

            // Opened again it shows the stored signature; Re-Sign and OK on the empty pad clear it.
            pad = new SignPadForm(start_sign_off.match_home_captain);
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(pad));
            // The stored signature shows as an image rather than on the pad.
            Assert.True(pad.FindByName<Image>("imgsig").IsVisible);
            // Re-Sign empties the pad; OK with no strokes then clears the validated flag and the
            // stored signature name.
            Tap(pad, "cmdResign");
            Tap(pad, "cmdOK");
            Assert.False(mm.home_team_captain_sig_validated);
            Assert.Equal("", mm.home_team_captain_sig);
        }
    }
}
