/*
 * Tests the lite scoring flow. Each test builds a lite MatchModel, makes it
 * Variables.gm.current_match, and pushes SetNumberSelect or LiteSet modally through fx.Run. It
 * then drives the page with Tap and Answer and checks the model, the navigation stack or the saved
 * file. Tap presses the first visible button with a given caption and Answer resolves the one open
 * alert, and both pump the loop afterwards so the next assertion sees the result. Some tests skip
 * the page: they type scores through SetFormInterfaceModel and call Action_EndGame on the current
 * set.
 */
using System;
using System.Linq;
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
    /// Lite scoring: the number of sets, sets entered as typed scores, a team's sanctions.
    /// </summary>
    [Collection("App")]
    public class LiteTests
    {
        /// <summary>
        /// The fixture is shared by the "App" collection. xUnit does not run tests of one
        /// collection in parallel, so the shared Variables state is not raced.
        /// </summary>
        readonly AppFixture fx;
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts from the home page with
        /// Variables.BUTTON_WAIT at zero.
        /// </summary>
        public LiteTests(AppFixture fx) { this.fx = fx; fx.Home(); Variables.BUTTON_WAIT = 0; }

        void Tap(string text)
        {
            // First throws if no visible button has this caption. The IsVisible filter skips
            // hidden buttons that share the text.
            var b = ((Element)fx.Page).Descendants().OfType<Button>().First(n => n.Text == text && n.IsVisible);
            ((IButtonController)b).SendClicked();
            // Pumping lets the click's follow-up, such as a pushed page or an alert, happen before
            // the caller reads fx.Page.
            fx.Pump();
        }

        void Answer(bool yes)
        {
            // Single fails unless exactly one alert is pending, so each Answer also checks that no
            // second dialog opened.
            AndroidHost.PendingDialogs.Single().Alert.SetResult(yes);
            fx.Pump();
        }

        [Fact]
        public void Lite_set_from_typed_scores_and_a_player_sanction()
        {
            var mm = new MatchModel { IsLite = true };
            // The "N" format gives 32 hex digits with no hyphens, so every run saves to a fresh
            // match file.
            mm.match_information.Match_Number = "L/" + Guid.NewGuid().ToString("N");
            mm.home_team.name = "Home VC";
            mm.away_team.name = "Away VC";
            mm.home_team.players.Add(new PlayerModel { id = "H7", shirt_number = 7, last_name = "Seven", available = true, side = Home_Away.Home });
            // LiteSet takes no argument and works on this global match.
            Variables.gm.current_match = mm;
            var nav = fx.App.MainPage.Navigation;

            fx.Run(() => nav.PushModalAsync(new SetNumberSelect(mm)));
            Tap("2 Winning Sets");
            // This test expects "2 Winning Sets" to be stored as -2. The last test uses a positive
            // 4 for four fixed sets.
            Assert.Equal(-2, mm.lite_no_matches);

            fx.Run(() => nav.PushModalAsync(new LiteSet()));
            // The entries are collected before Sanctions opens another page. Index 0 is the home
            // score and index 1 the away score, as the FullResults check below shows.
            var scores = ((Element)fx.Page).Descendants().OfType<Entry>().ToList();
            Tap("Sanctions");                        // the home team's: its player, confirmed, a warning
            Tap("7 Seven");
            Tap("OK");
            Tap("Warning");
            // The warning is stored as a yellow card against player H7 of the home team.
            Assert.Equal(enum_player_cards.Yellow, mm.Get_Top_Team_Player_Sanction(Home_Away.Home, "H7", true).card);

            // At 25-24 the lead is one point, so the set cannot end and the "not completed" alert
            // is expected.
            scores[0].Text = "25"; scores[1].Text = "24";
            Tap("Done");
            Answer(true);                            // "not completed, fix?" Yes: the page stays
            Assert.IsType<LiteSet>(fx.Page);
            // At 25-23 the lead is two, so Done now goes on to choosing the winner.
            scores[1].Text = "23";
            Tap("Done");
            Tap("OK");                               // the winner
            Assert.IsType<FullResults>(fx.Page);
            // Index 0 of rim's score arrays holds the first set.
            Assert.Equal(new[] { 25, 23 }, new[] { ((FullResults)fx.Page).rim.home_score[0], ((FullResults)fx.Page).rim.away_score[0] });
            Tap("OK");
            Assert.Empty(nav.ModalStack);
            // current_set_id counts from zero, so 1 means play has moved to the second set.
            Assert.Equal(1, mm.current_set_id);
            // Reading the saved XML back proves the winner of set 0 was written to disk, not only
            // kept in memory.
            Assert.Equal(Home_Away.Home, GameManager.QuickLoad(mm.base_path + "/" + mm.match_information.File_Match_Number + ".xml").set_model[0].winning_team);

            // 2 winning sets: the 3rd set decides, to 15, and ends the match (LiteSet's model, typed scores).
            var sf = new SetFormInterfaceModel(mm);
            // Losing set 2 by 20-25 makes it 1-1, so the third set decides the match.
            sf.interface_home_team_points = 20; sf.interface_away_team_points = 25;
            mm.current_set.Action_EndGame();
            sf.interface_home_team_points = 15; sf.interface_away_team_points = 13;
            // The deciding set ends at 15 with a two-point lead, so 15-13 is final.
            Assert.True(mm.current_set.Check_IF_End_Game());
            mm.current_set.Action_EndGame();
            Assert.True(mm.match_completed);
            // Two set wins end a match to two winning sets.
            Assert.Equal(2, mm.home_team_wins);
        }

        [Fact]
        public void Away_team_on_the_left_keeps_undo_and_its_official_card_gives_home_a_point()
        {
            var mm = new MatchModel { IsLite = true };
            mm.match_information.Match_Number = "L/" + Guid.NewGuid().ToString("N");
            mm.away_team.players.Add(new PlayerModel { id = "A7", shirt_number = 7, last_name = "Seven", available = true, side = Home_Away.Away });
            var coach = new OfficialModel("", "Coach", "F", "Coach") { available = true };
            mm.away_team.officials.Add(coach);
            // Moves the home team to side B, so the away team sits on the left of LiteSet.
            mm.current_set.Set_Home_Team_SideB();    // the away team on the left
            Variables.gm.current_match = mm;
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new LiteSet()));
            var buttons = ((Element)fx.Page).Descendants().OfType<Button>().ToList();
            // The undo button is found by its image file, because it has no caption.
            Assert.Contains(buttons, b => (b.ImageSource as FileImageSource)?.File == "Images/ic_action_undo_blue.png");

            ((IButtonController)buttons.Where(b => b.Text == "Sanctions").ElementAt(1)).SendClicked();   // the away team's
            // The second Sanctions button belongs to the away team, since that team is on the
            // left.
            fx.Pump();
            var player = ((Element)fx.Page).Descendants().OfType<Button>().First(b => b.Text == "7 Seven");
            // Player buttons are expected at the Medium named size on phones and Large on other
            // idioms.
            Assert.Equal(Device.GetNamedSize(Device.Idiom == TargetIdiom.Phone ? NamedSize.Medium : NamedSize.Large, player), player.FontSize);
            Tap("Coach (Coach)");
            Tap("OK");
            Tap("Warning");
            // The coach's warning is stored under the official's id, like a player's card.
            Assert.Equal(enum_player_cards.Yellow, mm.Get_Top_Team_Player_Sanction(Home_Away.Away, coach.id, true).card);
            // The test expects the away official's card to give the home team one point.
            Assert.Equal(1, mm.current_set.home_team_score);
        }

        [Fact]
        public void Lite_sets_are_scored_only_after_the_set_set_up()
        {
            // The match is set up but not started, which must keep the lite set button disabled.
            var mm = new MatchModel { IsLite = true, match_no = "L-menu", match_setup_complete = true };
            Variables.gm.current_match = mm;
            var menu = (TelviRa.Menu)fx.App.MainPage;
            // Sending Disappearing then Appearing makes the menu read the match state again.
            menu.SendDisappearing(); menu.SendAppearing();
            Assert.False(menu.FindByName<Button>("cmdLiteSet").IsEnabled);
            mm.match_stared = true;                  // as the lite set set-up's sign-off leaves it
            menu.SendDisappearing(); menu.SendAppearing();
            // Only once match_stared is set does the menu enable the lite set button.
            Assert.True(menu.FindByName<Button>("cmdLiteSet").IsEnabled);
        }

        [Fact]
        public void The_number_of_sets_is_kept_after_a_restart()
        {
            var mm = new MatchModel { IsLite = true };
            mm.match_information.Match_Number = "L/" + Guid.NewGuid().ToString("N");
            Variables.gm.current_match = mm;
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new SetNumberSelect(mm)));
            Tap("2 Winning Sets");
            // Loading the saved file stands in for a restart. The reloaded model must still carry
            // the two-winning-sets choice.
            mm = Variables.gm.current_match = GameManager.QuickLoad(mm.base_path + "/" + mm.match_information.File_Match_Number + ".xml");
            var sf = new SetFormInterfaceModel(mm);
            for (int set = 0; set < 2; set++)
            {
                // Two 25-20 home wins give 2-0 in sets.
                sf.interface_home_team_points = 25; sf.interface_away_team_points = 20;
                mm.current_set.Action_EndGame();
            }
            Assert.True(mm.match_completed);         // 2-0 ends a match to 2 winning sets
        }

        [Fact]
        public void A_typed_score_no_set_can_end_on_is_refused()
        {
            var mm = new MatchModel { IsLite = true };
            mm.match_information.Match_Number = "L/" + Guid.NewGuid().ToString("N");
            Variables.gm.current_match = mm;
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new LiteSet()));
            var scores = ((Element)fx.Page).Descendants().OfType<Entry>().ToList();
            // A set that was 25-20 had already ended, so 31-20 is not a score a set can finish on.
            scores[0].Text = "31"; scores[1].Text = "20";   // the set had ended at 25-20
            Tap("Done");
            Assert.Equal("This set is not completed do you wish to fix", AndroidHost.PendingDialogs.Single().Alert.Message);
            Answer(true);
            // 26-24 is valid: from 24-24 play goes on until one side leads by two.
            scores[0].Text = "26"; scores[1].Text = "24";
            Tap("Done");
            // A DialogMessage page for choosing the winner means the score was accepted.
            Assert.IsType<Views.Alerts.DialogMessage>(fx.Page);   // the winner
        }

        [Fact]
        public void An_undo_in_the_first_set_waits_for_the_sign_off_again()
        {
            // The match starts out set up and started, as after the lite set set-up.
            var mm = new MatchModel { IsLite = true, match_no = "L/" + Guid.NewGuid().ToString("N"), match_setup_complete = true, match_stared = true };
            Variables.gm.current_match = mm;
            mm.current_set.setup_state = set_setup_state.Done;   // as the set set-up's sign-off leaves it
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new LiteSet()));
            var undo = ((Element)fx.Page).Descendants().OfType<Button>().First(b => (b.ImageSource as FileImageSource)?.File == "Images/ic_action_undo_blue.png");
            ((IButtonController)undo).SendClicked();
            fx.Pump();
            // Yes to the undo alert ends the lite set page.
            Answer(true);                            // "Are you sure?"
            Assert.Empty(fx.App.MainPage.Navigation.ModalStack);
            // After undoing in the first set, the menu must wait for the set-up sign-off again.
            Assert.False(fx.App.MainPage.FindByName<Button>("cmdLiteSet").IsEnabled);
        }

        [Fact]
        public void Fixed_sets_are_all_played_whatever_the_score()
        {
            // A positive lite_no_matches fixes the number of sets played.
            var mm = new MatchModel { IsLite = true, lite_no_matches = 4 };
            mm.match_information.Match_Number = "L/" + Guid.NewGuid().ToString("N");
            Variables.gm.current_match = mm;
            var sf = new SetFormInterfaceModel(mm);
            foreach (var (home, away) in new[] { (25, 20), (25, 20), (25, 20), (20, 25) })
            {
                // This runs before each set, so at 3-0 after three sets the match must still be
                // open.
                Assert.False(mm.match_completed);     // 3-0 after three sets goes on to the 4th
                sf.interface_home_team_points = home; sf.interface_away_team_points = away;
                mm.current_set.Action_EndGame();
            }
            Assert.True(mm.match_completed);
            // After the fourth set current_set_id stays at 3 (zero-based), because the match ended
            // instead of opening a fifth set.
            Assert.Equal(3, mm.current_set_id);
        }
    }
}
