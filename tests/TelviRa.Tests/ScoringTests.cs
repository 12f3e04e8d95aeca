/*
 * Drives the scoring of a set through SetFormInterfaceModel and the set pages, and checks the
 * volleyball rules the app applies to it. Set_Up builds a current match with six players a team on
 * positions 1-6 and the chosen set already set up; Set_Form wraps it in a SetFormInterfaceModel,
 * confirms every winner prompt and starts the game; Score then feeds points to the two teams in
 * turn. The tests count the form's events (game_finished, swap_side, the time-out events) and
 * compare points, serve, rotation and undo state. Some also open the menu or the set pages over
 * the AppFixture's app to check their buttons.
 */
using System;
using System.Linq;
using Rg.Plugins.Popup.Pages;
using TelviRa.Model;
using TelviRa.Model.Interface;
using TelviRa.Views;
using Xamarin.Forms;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    /// <summary>
    /// Scoring a set: SetFormInterfaceModel as the set pages join it, the set's rules, and
    /// the change of ends on the set pages.
    /// </summary>
    [Collection("App")]
    public class ScoringTests
    {
        readonly AppFixture fx;
        /// <summary>
        /// Each test starts from the home page, since several of them push pages over the main
        /// page.
        /// </summary>
        public ScoringTests(AppFixture fx) { this.fx = fx; fx.Home(); }

        /// <summary>
        /// A new match (the current one) whose set set_id is set up: six players a team on
        /// positions 1-6, home on side A (the left) and serving.
        /// </summary>
        static MatchModel Set_Up(int set_id)
        {
            // A Guid in the match number keeps each test's match, and the file saved under its
            // number, apart from the others.
            var m = new MatchModel { match_no = "7/" + Guid.NewGuid().ToString("N") };
            m.home_team.name = "Home";
            m.away_team.name = "Away";
            foreach (TeamModel t in new[] { m.home_team, m.away_team })
                for (int i = 1; i <= 6; i++)
                    t.players.Add(new PlayerModel { id = t.name + i, shirt_number = i, position = i, start_position = new[] { i, i, i, i, i } });
            // Set id 4 is the fifth, deciding set, which the tests for the change of ends at 8 and
            // at 13 use.
            m.current_set_id = set_id;
            SetModel s = m.current_set;
            s.home_team_side = Team_Side.A;
            s.away_team_side = Team_Side.B;
            s.team_start_serve = s.team_current_serve = Home_Away.Home;
            // Marking the set-up as done lets scoring start without going through the set-up
            // steps.
            s.setup_state = set_setup_state.Done;
            Variables.gm.current_match = m;
            return m;
        }

        static SetFormInterfaceModel Set_Form(int set_id = 0)
        {
            var sf = new SetFormInterfaceModel(Set_Up(set_id));
            // As the set pages answer the winner prompt: confirmed.
            sf.game_finished_prompt += sender => sf.mm.current_set.Action_EndGame();
            sf.Action_Start_Game();
            return sf;
        }

        static void Score(SetFormInterfaceModel sf, int home, int away)
        {
            // Runs max(home, away) rounds, each giving home then away a point while each still has
            // points to give; Score(24, 23) plays 23 rounds of home-away and then one last home
            // point, so the order of points, and with it the serve, is fixed.
            for (int i = 0; i < Math.Max(home, away); i++)
            {
                if (i < home) sf.Action_Team_Scored(Home_Away.Home, true);
                if (i < away) sf.Action_Team_Scored(Home_Away.Away, true);
            }
        }

        [Fact]
        public void A_whole_set_through_the_set_form()
        {
            var sf = Set_Form();
            int finished = 0, completed = 0;
            sf.game_finished += sender => finished++;
            sf.match_complete_event += (sender, b) => completed++;
            SetModel set = sf.mm.current_set;

            // At 24:23 there is no two-point lead at 25, so nothing has finished yet.
            Score(sf, 24, 23);
            Assert.Equal(0, finished);
            Assert.Equal(24, sf.interface_home_team_points);
            sf.Action_Team_Scored(Home_Away.Home, true);

            Assert.Equal(1, finished);
            Assert.Equal(0, completed);
            Assert.True(set.set_complete);
            Assert.Equal(Home_Away.Home, set.winning_team);
            // Ending set 1 moves the match on to set id 1.
            Assert.Equal(1, sf.mm.current_set_id);
            // The next set: the teams have changed ends and the away team serves first.
            Assert.Equal(Home_Away.Away, sf.mm.current_set.left_side_team);
            Assert.Equal(Home_Away.Away, sf.mm.current_set.team_start_serve);
            // One more entry than the 48 points scored, 25 + 23.
            Assert.Equal(49, set.undo_list.Count);
            Assert.Equal("25:23", set.undo_list.Last().home_score + ":" + set.undo_list.Last().away_score);
            // Reading the saved match file back shows the set score, so the end of the set has
            // been saved.
            Assert.Equal(25, GameManager.QuickLoad(Variables.gm.SavePath(sf.mm.match_information.File_Match_Number)).set_model[0].home_team_score);
        }

        [Fact]
        public void The_set_ends_with_a_two_point_lead_and_the_fifth_at_15_with_the_change_of_ends_at_8()
        {
            var sf = Set_Form();
            // 24:25 is a one-point lead and leaves the set open; away's point to 24:26 ends it.
            Score(sf, 24, 25);
            Assert.False(sf.mm.current_set.set_complete);
            sf.Action_Team_Scored(Home_Away.Away, true);
            Assert.True(sf.mm.set_model[0].set_complete);
            Assert.Equal(Home_Away.Away, sf.mm.set_model[0].winning_team);

            sf = Set_Form(4);
            int swaps = 0;
            sf.swap_side += sender => swaps++;
            // Score(7, 7) and one away point make 7:8, the first team to 8 in the fifth set, which
            // swaps the ends once and moves home to side B.
            Score(sf, 7, 7);
            sf.Action_Team_Scored(Home_Away.Away, true);
            Assert.Equal(1, swaps);
            Assert.Equal(Team_Side.B, sf.mm.current_set.home_team_side);
            // Going on to 14:14 swaps no more.
            Score(sf, 7, 6);
            Assert.Equal(1, swaps);
            Assert.Equal("14:14", sf.interface_home_team_points + ":" + sf.interface_away_team_points);
            // At 15:14 the lead is one point; the next home point makes 16:14 and ends the fifth
            // set.
            Score(sf, 1, 0);
            Assert.False(sf.mm.current_set.set_complete);
            Score(sf, 1, 0);
            Assert.True(sf.mm.current_set.set_complete);
        }

        [Fact]
        public void A_declined_winner_leaves_the_set_running()
        {
            // No handler answers game_finished_prompt here, which counts as declining the winner,
            // so 25:23 leaves the set open and no set win is recorded.
            var sf = new SetFormInterfaceModel(Set_Up(0));
            sf.Action_Start_Game();
            Score(sf, 25, 23);
            Assert.False(sf.mm.current_set.set_complete);
            Assert.Equal(Home_Away.None, sf.mm.current_set.winning_team);
            Assert.Equal("0 - 0", sf.interface_win_summary);
        }

        [Fact]
        public void A_completed_match_is_not_scored_again()
        {
            var m = Set_Up(4);
            // Each disappear-and-appear cycle makes the menu re-evaluate its buttons against the
            // current match.
            var menu = (TelviRa.Menu)fx.App.MainPage;
            menu.SendDisappearing(); menu.SendAppearing();
            Assert.True(menu.FindByName<Button>("cmdScoreSet").IsEnabled);
            m.match_completed = true;               // as Action_EndGame leaves the last set
            menu.SendDisappearing(); menu.SendAppearing();
            Assert.False(menu.FindByName<Button>("cmdScoreSet").IsEnabled);
            Assert.False(menu.FindByName<Button>("cmdSetSetup").IsEnabled);
            Assert.True(menu.FindByName<Button>("cmdMatchSetup").IsEnabled);   // officials may still be added
            // A lite match that has started and is signed off also shuts the lite scoring buttons
            // and the match set-up.
            m.IsLite = m.match_stared = m.match_signoff_complete = true;
            menu.SendDisappearing(); menu.SendAppearing();
            Assert.False(menu.FindByName<Button>("cmdLiteSet").IsEnabled);
            Assert.False(menu.FindByName<Button>("cmdLiteSets").IsEnabled);
            Assert.False(menu.FindByName<Button>("cmdMatchSetup").IsEnabled);
        }

        [Fact]
        public void Undo_over_the_change_of_ends_brings_the_ends_back()
        {
            var sf = Set_Form(4);
            int swaps = 0;
            sf.swap_side += sender => swaps++;
            // 7:8 swaps the ends; undoing the away point at 7:8 raises swap_side again, making 2,
            // and puts home back on the left; the point scored again swaps a third time.
            Score(sf, 7, 8);
            sf.Action_Undo();
            Assert.Equal(2, swaps);
            Assert.Equal(Home_Away.Home, sf.mm.current_set.left_side_team);
            sf.Action_Team_Scored(Home_Away.Away, true);
            Assert.Equal(3, swaps);
        }

        [Fact]
        public void A_golden_match_plays_its_deciding_set_to_25_and_changes_ends_at_13()
        {
            var sf = Set_Form(4);
            // The golden format changes the rules for the fifth set, which this test then plays.
            sf.mm.match_format = match_format.golden;
            int swaps = 0;
            sf.swap_side += sender => swaps++;
            // At 12:12 no team has 13 yet, so there is no swap; away's three points to 12:15 swap
            // once at 13.
            Score(sf, 12, 12);
            Assert.Equal(0, swaps);
            Score(sf, 0, 3);
            Assert.Equal(1, swaps);
            // 12:15 would end a normal fifth set; the golden one goes on.
            Assert.False(sf.mm.current_set.set_complete);
            // 24:24 next, then 24:25 with one point lead, then 24:26 ends it.
            Score(sf, 12, 9);
            Score(sf, 0, 1);
            Assert.False(sf.mm.current_set.set_complete);    // 24:25
            Score(sf, 0, 1);
            Assert.True(sf.mm.current_set.set_complete);
        }

        void Tap(Element page, string name)
        {
            System.Threading.Thread.Sleep(2);
            ((IButtonController)page.FindByName<Button>(name)).SendClicked();
            fx.Pump();
        }

        [Fact]
        public void The_set_page_starts_the_set_and_gives_way_to_the_other_at_the_change_of_ends()
        {
            // BUTTON_WAIT is saved and restored in finally so that other tests keep their wait
            // even when this one fails.
            int wait = Variables.BUTTON_WAIT;
            Variables.BUTTON_WAIT = 0;
            try
            {
                Set_Up(4);
                // The set page opens with a popup first; closing it starts the set.
                fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(new SetViewHomeTeamLeft()));
                Tap((View)((PopupPage)fx.Page).Content, "CloseButton");
                var left = (SetViewHomeTeamLeft)fx.Page;
                Assert.True(Variables.gm.current_match.current_set.game_started);
                // Seven rounds bring the score to 7:7, and away's next point makes 7:8, the change
                // of ends in the fifth set.
                for (int i = 0; i < 7; i++)
                {
                    Tap(left, "home_team_score");
                    Tap(left, "away_team_score");
                }
                Tap(left, "away_team_score");
                // OK on the change-of-ends page replaces the left-hand page with the right-hand
                // one; a single modal page shows the old one was removed, not stacked.
                Tap(fx.Page, "cmdOK2");
                var right = Assert.IsType<SetViewHomeTeamRight>(fx.Page);
                Assert.Single(fx.App.MainPage.Navigation.ModalStack);
                // The new page carries the score over.
                Assert.Equal("Away: 8", right.FindByName<Button>("away_team_score").Text);
            }
            finally
            {
                Variables.BUTTON_WAIT = wait;
            }
        }

        [Fact]
        public void The_set_page_marks_the_player_serving()
        {
            // Set_Form makes the started match current, so the page shows home serving at the
            // start.
            Set_Form();
            var page = new SetViewHomeTeamLeft();
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            Func<string, bool> serving = name => page.FindByName<CustomRenderer.VolleyButton>(name).Serving;
            Assert.True(serving("home_team_player_1"));
            // Away winning the rally takes the serve, and the marker moves to away player 1 with
            // no other player marked.
            Tap(page, "away_team_score");
            Assert.True(serving("away_team_player_1"));
            Assert.False(serving("home_team_player_1") || serving("away_team_player_2"));
        }

        [Fact]
        public void The_team_winning_the_serve_back_rotates()
        {
            var sf = Set_Form();
            // Home scores while serving, so home does not rotate and shirt 1 stays first.
            sf.Action_Team_Scored(Home_Away.Home, true);
            Assert.Equal(1, sf.interface_home_team_players[0].shirt_number);
            // The first away point wins back the serve and away rotates once to 2 3 4 5 6 1; the
            // second is scored while serving and does not rotate again.
            sf.Action_Team_Scored(Home_Away.Away, true);
            sf.Action_Team_Scored(Home_Away.Away, true);
            Assert.Equal(Home_Away.Away, sf.mm.current_set.team_current_serve);
            Assert.Equal("2 3 4 5 6 1", string.Join(" ", sf.interface_away_team_players.Take(6).Select(p => p.shirt_number)));
            Assert.Equal(1, sf.interface_home_team_players[0].shirt_number);
            Assert.Equal("Serve: Away", sf.interface_serve);
        }

        [Fact]
        public void A_team_has_two_time_outs_a_set()
        {
            var sf = Set_Form();
            string refused = "";
            // Each handler's flag is true when the time-out was refused; refused collects an H or
            // A per refusal.
            sf.home_team_timeout += (sender, not_allowed) => refused += not_allowed ? "H" : "";
            sf.away_team_timeout += (sender, not_allowed) => refused += not_allowed ? "A" : "";
            sf.Action_Team_Timeout(Home_Away.Home);
            sf.Action_Team_Timeout(Home_Away.Home);
            sf.Action_Team_Timeout(Home_Away.Away);
            Assert.Equal("", refused);
            // The third home request is refused and the count stays at 2.
            sf.Action_Team_Timeout(Home_Away.Home);
            Assert.Equal("H", refused);
            Assert.Equal(2, sf.mm.current_set.home_team_timeouts);
            Assert.Equal("Away T/O 1", sf.interface_away_team_time_out);
        }

        [Fact]
        public void Undo_goes_back_to_the_state_before_the_action()
        {
            var sf = Set_Form();
            // Score(1, 2) plays home, away, away, ending at 1:2, and the time-out follows.
            Score(sf, 1, 2);
            sf.Action_Team_Timeout(Home_Away.Home);
            // An undo with no id takes back the last action only, here the time-out; the match
            // object stays the same.
            sf.Action_Undo();
            Assert.Equal(0, sf.mm.current_set.home_team_timeouts);
            Assert.Same(Variables.gm.current_match, sf.mm);

            // Undoing to the entry at index 2 goes back to the state before it, 1:0 with home
            // serving and away not rotated.
            sf.Action_Undo(sf.mm.current_set.undo_list[2].id);
            Assert.Equal("1:0", sf.interface_home_team_points + ":" + sf.interface_away_team_points);
            Assert.Equal(Home_Away.Home, sf.mm.current_set.team_current_serve);
            Assert.Equal(1, sf.interface_away_team_players[0].shirt_number);
            // After that undo one new point brings the list to 3 entries.
            sf.Action_Team_Scored(Home_Away.Away, true);
            Assert.Equal(3, sf.mm.current_set.undo_list.Count);

            // Undoing to the first entry leaves the list at 3 entries.
            sf.Action_Undo(sf.mm.current_set.undo_list[0].id);
            Assert.Equal(3, sf.mm.current_set.undo_list.Count);
            // Action_Undo_Set clears the whole set: the score, the undo list and the players'
            // rotation, so away shirt 1 is on position 1 again.
            sf.mm.current_set.Action_Undo_Set();
            Assert.Equal(0, sf.mm.current_set.away_team_score);
            Assert.Empty(sf.mm.current_set.undo_list);
            Assert.Equal(1, sf.mm.away_team.players.Single(p => p.shirt_number == 1).position);
        }
    }
}
