/*
 * Tests the match setup pages and the rules behind them. Tap presses a named button and Back sends
 * the activity's back press, and both pump the loop. Leaving a setup page runs its checks and, on
 * errors, opens MatchSetupAlert: cmdCorrect returns to the page and cmdLeave goes back to the menu
 * with the part incomplete. The first test walks every part of MatchSetupMenu and then saves the
 * match. The later tests call Validate_Players, ValidateOfficials and Validate directly, with Team
 * building teams of a given size.
 */
using System.IO;
using System.Linq;
using TelviRa;
using TelviRa.Model;
using TelviRa.Validation;
using TelviRa.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    [Collection("App")]
    public class MatchSetupTests
    {
        readonly AppFixture fx;
        public MatchSetupTests(AppFixture fx) { this.fx = fx; fx.Home(); }

        void Tap(Page page, string name) { page.FindByName<Button>(name).SendClicked(); fx.Pump(); }
        void Back() { fx.Activity.OnBackPressed(); fx.Pump(); }

        [Fact]
        public void Setup_menu_pages_complete_each_part_and_save_the_match()
        {
            // Each team gets seven players with the first as captain, and none is available until
            // select all.
            var mm = Variables.gm.current_match = new MatchModel();
            mm.match_no = "12/34";
            foreach (var team in new[] { mm.home_team, mm.away_team })
                for (int i = 1; i <= 7; i++)
                    team.players.Add(new PlayerModel { first_name = "F", last_name = "L" + i, shirt_number = i, captain = i == 1 });
            // The home officials cover the three roles but none is available, which produces the
            // "Missing" errors checked later.
            foreach (var role in new[] { "Coach", "Score Keeper 1", "Field Deputy" })
                mm.home_team.officials.Add(new OfficialModel("", role, "F", role));
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new MatchSetupMenu()));
            var menu = (MatchSetupMenu)fx.Page;

            // home players: two captains are refused (Correct keeps the page, with the errors), one passes
            Tap(menu, "cmdHomePlayers");
            var players = (MatchSetupTeamPlayer)fx.Page;
            // Menu1 marks every listed player as selected.
            players.Menu1_Command.Execute(null); // select all
            // A second captain is set after select all, so the back press meets two captains.
            mm.home_team.players[1].captain = true;
            Back();
            Assert.Contains("Too many captains selected", ((MatchSetupAlert)fx.Page).FindByName<ListView>("ViewErrors").ItemsSource.Cast<ValidationItem>().Select(n => n.message));
            Tap(fx.Page, "cmdCorrect");
            // Correct returns to the same page instance, and the alert's error text is copied to
            // lblTeam_error.
            Assert.Same(players, fx.Page);
            Assert.Equal("Too many captains selected", players.FindByName<Label>("lblTeam_error").Text);
            Assert.False(mm.match_home_team_setup_complete);
            mm.home_team.players[1].captain = false;
            Back();
            Assert.Same(menu, fx.Page);
            Assert.True(mm.match_home_team_setup_complete);
            // White text on the menu button is expected to mark a completed part.
            Assert.Equal(Color.White, menu.FindByName<Button>("cmdHomePlayers").TextColor);

            // away players: none selected, Leave: the part stays incomplete
            Tap(menu, "cmdAwayPlayers");
            Back();
            // Leave goes back to the menu without marking the part complete.
            Tap(fx.Page, "cmdLeave");
            Assert.Same(menu, fx.Page);
            Assert.False(mm.match_away_team_setup_complete);
            Tap(menu, "cmdAwayPlayers");
            ((MatchSetupTeamPlayer)fx.Page).Menu1_Command.Execute(null);
            Back();
            Assert.True(mm.match_away_team_setup_complete);

            // home staff: the officials' errors reach the page's label
            Tap(menu, "cmdHomeOfficials");
            var staff = fx.Page;
            Back();
            Tap(fx.Page, "cmdCorrect");
            // Several errors are joined with "\r\n" in the order the rules produce them.
            Assert.Equal("Missing Field Deputy\r\nMissing Score Keeper", staff.FindByName<Label>("lblTeam_error").Text);
            ((MatchSetupOfficialsV2)staff).Menu1_Command.Execute(null);
            Back();
            Assert.True(mm.match_home_team_officials_setup_complete);
            Tap(menu, "cmdAwayOfficials");
            // The away team has no officials and passes, since the away team's rules need none.
            Back();

            // match officials: an official without a name is refused by AddOfficial, then added
            Tap(menu, "cmdOfficials");
            var officials = (MatchSetupOfficialsV2)fx.Page;
            // Menu3 opens AddOfficial on top of the officials page.
            officials.Menu3_Command.Execute(null);
            var add = (AddOfficial)fx.Page;
            add.offical.role = "Referee 1";
            add.OK_Command.Execute(null);
            // Without a name, OK leaves AddOfficial open.
            Assert.Same(add, fx.Page);
            add.offical.first_name = add.offical.last_name = "Ref";
            // Waits Variables.BUTTON_WAIT, which this class does not zero, before pressing OK a
            // second time.
            System.Threading.Thread.Sleep(Variables.BUTTON_WAIT);
            add.OK_Command.Execute(null);
            fx.Pump();
            Assert.Same(officials, fx.Page);
            // With this referee available, the match officials' check passes on the back press.
            mm.officials.Single().available = true;
            Back();
            Assert.True(mm.match_officials_setup_complete);

            // Done: match_setup_complete worked out and saved in the match's one folder
            menu.Done_Command.Execute(null);
            fx.Pump();
            // "12/34" is expected to map to the folder "12-34". The next check shows the slash is
            // not treated as a folder separator.
            string folder = Variables.gm.GetBasePath("12-34");
            Assert.True(GameManager.QuickLoad(Path.Combine(folder, "12-34.xml")).match_setup_complete);
            Assert.False(Directory.Exists(Variables.gm.GetBasePath("12")));
        }

        [Fact]
        public void Deleting_an_official_changes_the_bound_list_on_the_main_thread()
        {
            var mm = Variables.gm.current_match = new MatchModel();
            mm.officials.Add(new OfficialModel("", "Referee 1", "F", "L"));
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new MatchSetupOfficialsV2(Home_Away.None)));
            // TemplatedItems[0] is the cell built for the first official in the list.
            var row = (ViewCell)((ITemplatedItemsView<Cell>)fx.Page.FindByName<ListView>("ViewOfficials")).TemplatedItems[0];
            bool? onMainThread = null;
            // Device.IsInvokeRequired is false on the main thread, so this records which thread
            // changed the list.
            mm.officials.CollectionChanged += (s, e) => onMainThread = !Device.IsInvokeRequired;
            ((IMenuItemController)row.ContextActions[1]).Activate(); // Delete
            AndroidHost.PendingDialogs.Single().Alert.SetResult(true);
            // Deletion finishes later, so the loop runs until the handler has fired or ten seconds
            // pass.
            Assert.True(AppFixture.Loop.RunUntil(() => onMainThread != null, System.TimeSpan.FromSeconds(10)));
            Assert.True(onMainThread);
            Assert.Empty(mm.officials);
        }

        static string[] Messages(ValidationResults res) => res.errors.Select(n => n.message).ToArray();

        // A team of n available players with shirts 1..n, the first one captain.
        static TeamModel Team(int n, Home_Away side = Home_Away.Home)
        {
            var team = new TeamModel { side = side };
            for (int i = 1; i <= n; i++)
                team.players.Add(new PlayerModel { first_name = "F" + i, last_name = "L" + i, shirt_number = i, available = true, captain = i == 1 });
            return team;
        }

        [Fact]
        public void Player_rules_count_players_liberos_captains_and_shirts()
        {
            Variables.gm.current_match = new MatchModel();
            // Six players pass, five are too few and thirteen too many for a full match.
            Assert.False(Team(6).Validate_Players().has_errors);
            Assert.Contains("Not enough players selected", Messages(Team(5).Validate_Players()));
            Assert.Contains("Too Many Players", Messages(Team(13).Validate_Players()));

            var t = Team(12);
            t.players[11].liberals = true;
            // The test expects twelve players with a single libero to be refused.
            Assert.Contains("to many players / not enough libero", Messages(t.Validate_Players()));
            t.players[10].liberals = t.players[9].liberals = true;
            // Three liberos among twelve players is expected to give the "Too many libero" error.
            Assert.Contains("Too many libero players selected", Messages(t.Validate_Players()));

            t = Team(6);
            t.players[1].captain = true;
            // Shirt 1 is now used twice, and shirt 0 counts as having no shirt number.
            t.players[2].shirt_number = 1;
            t.players[3].shirt_number = 0;
            var msgs = Messages(t.Validate_Players());
            Assert.Contains("Too many captains selected", msgs);
            Assert.Contains("You have duplicate shirt numbers", msgs);
            Assert.Contains("You have 1 players with no shirt number", msgs);
            t.players[0].captain = t.players[1].captain = false;
            // With both captains cleared, the team has none.
            Assert.Contains("No Captain Selected", Messages(t.Validate_Players()));

            Variables.gm.current_match.IsLite = true;
            // In a lite match five players pass.
            Assert.False(Team(5).Validate_Players().has_errors);

            // AddPlayer's rule: shirt number, first and last name
            var p = new PlayerModel { first_name = " " };
            Assert.False(p.Validate());
            Assert.Equal(new[] { "Missing Shirt Number", "Missing First Name", "Missing Last Name" },
                new[] { "shirt_number", "first_name", "last_name" }.Select(k => ((Error)p.errors[k]).message));
            p.first_name = "A"; p.last_name = "B"; p.shirt_number = 7;
            Assert.True(p.Validate());
            // The error entry stays in errors after a valid check, with has_error cleared.
            Assert.False(((Error)p.errors["shirt_number"]).has_error);
        }

        [Fact]
        public void Official_rules_count_roles_for_teams_and_match()
        {
            var mm = Variables.gm.current_match = new MatchModel();
            var home = mm.home_team;
            // A new match's home team needs a field deputy and a score keeper, while the away team
            // needs neither.
            Assert.Equal(new[] { "Missing Field Deputy", "Missing Score Keeper" }, Messages(home.ValidateOfficials()));
            Assert.False(mm.away_team.ValidateOfficials().has_errors);
            foreach (var role in new[] { "Field Deputy", "Score Keeper 1", "Assistant Coach", "Doctor", "Doctor", "Coach", "Coach" })
                home.officials.Add(new OfficialModel("", role, "F", "L") { available = true });
            // Two coaches and two doctors give exactly these two errors, coaches first.
            Assert.Equal(new[] { "Too many coaches selected", "Too many doctors selected" }, Messages(home.ValidateOfficials()));
            foreach (var o in home.officials.Where(n => n.role == "Coach"))
                o.available = false;
            // An available assistant coach with no available coach is refused.
            Assert.Contains("No Assistant Coaches allowed without a coach", Messages(home.ValidateOfficials()));

            Assert.Equal(new[] { "Not enough referees selected" }, Messages(mm.ValidateOfficials()));
            // "Referee" counts as a referee along with Referee 1 to 3. With two observers, the
            // official with no role and five linesmen, the counts are 4, 5, 2 and 4+5+2+1=12.
            foreach (var role in new[] { "Referee 1", "Referee 2", "Referee 3", "Referee", "Observer", "Observer", "" })
                mm.officials.Add(new OfficialModel("", role, "F", "L") { available = true });
            for (int i = 1; i <= 5; i++)
                mm.officials.Add(new OfficialModel("", "Linesman " + i, "F", "L") { available = true });
            Assert.Equal(new[] { 4, 5, 2, 12 }, new[] { mm.AvailableRefereeCount, mm.AvailableLinesmanCount, mm.AvailableObserverCount, mm.AvailableOfficialCount });
            var msgs = Messages(mm.ValidateOfficials());
            Assert.Equal(new[] { "Too many referees selected", "Too many linesmen selected", "Too many observers selected" }, msgs.Take(3));
            // The fourth message, for the official with no role, only starts with this text.
            Assert.StartsWith("Missing Role for Official", msgs[3]);
            mm.IsLite = true;
            // A lite match skips all of the match officials' rules.
            Assert.False(mm.ValidateOfficials().has_errors);

            // AddOfficial's rule: an official without a name or role is refused
            var off = new OfficialModel();
            Assert.False(off.Validate());
            Assert.Equal("Missing First Name", ((Error)off.errors["first_name"]).message);
        }
    }
}
