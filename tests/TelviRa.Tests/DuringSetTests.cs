using System.Linq;
using TelviRa.Model;
using TelviRa.Model.Interface;
using TelviRa.Views;
using TelviRa.Views.Alerts;
using TelviRa.Views.Dialog;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    /// <summary>
    /// During the set: substitutions, injuries, sanctions, improper requests, point deduction, notes.
    /// </summary>
    [Collection("App")]
    public class DuringSetTests
    {
        readonly AppFixture fx;
        public DuringSetTests(AppFixture fx) { this.fx = fx; fx.Home(); }

        static void Click(Element view, string name) => ((IButtonController)view.FindByName<Button>(name)).SendClicked();

        /// <summary>
        /// A match in its first set: each team has players 1..12 (id H1.. / A1..), 1 to 6 on court.
        /// </summary>
        static SetFormInterfaceModel NewSet()
        {
            var mm = new MatchModel();
            mm.match_information.Match_Number = "during-" + System.Guid.NewGuid().ToString("N");
            foreach (var side in new[] { Home_Away.Home, Home_Away.Away })
                for (int i = 1; i <= 12; i++)
                    mm.Side(side).players.Add(new PlayerModel { id = side.ToString()[0] + i.ToString(), shirt_number = i, available = true, side = side, position = i <= 6 ? i : 0 });
            Variables.gm.current_match = mm;
            return new SetFormInterfaceModel(mm);
        }

        static PlayerModel Player(SetFormInterfaceModel sf, string id) => sf.mm.get_team_players_from_id(id[0] == 'H' ? Home_Away.Home : Home_Away.Away, id);

        [Fact]
        public void Substitution_swaps_the_players_and_counts()
        {
            var sf = NewSet();
            PlayerModel out3 = Player(sf, "H3"), in7 = Player(sf, "H7");
            out3.captain = true;
            Assert.True(sf.Is_Captain_On_Court(Home_Away.Home));
            sf.Action_Swap_Team_Player(Home_Away.Home, out3.position - 1, in7, Swap_Type.Normal, false);
            // The captain left: the page asks for a field captain, who then counts as on court.
            Assert.False(sf.Is_Captain_On_Court(Home_Away.Home));
            sf.Set_Field_Captain(Home_Away.Home, Player(sf, "H4"));
            Assert.True(sf.Is_Captain_On_Court(Home_Away.Home));

            Assert.Equal(3, in7.position);
            Assert.Equal(0, out3.position);
            Assert.Equal(1, sf.mm.current_set.Player_Swap_Count(Home_Away.Home));
            Assert.Equal(7, out3.player_swapped_with_shirt_no[0]);
        }

        [Fact]
        public void Substitution_limit_and_return_substitution()
        {
            var sf = NewSet();
            SetModel set = sf.mm.current_set;
            // H1 -> H7 and back: the starter may only come back for his substitute, then neither again.
            sf.Action_Swap_Team_Player(Home_Away.Home, 0, Player(sf, "H7"), Swap_Type.Normal, false);
            Assert.DoesNotContain(Player(sf, "H1"), sf.Available_home_team_players);
            Assert.True(sf.mm.Get_BenchPlayers(Home_Away.Home, Bench_Select.bench_view).Single(n => n.id == "H1").can_be_swapped);
            sf.Action_Swap_Team_Player(Home_Away.Home, 0, Player(sf, "H1"), Swap_Type.Normal, false);
            Assert.Equal(1, Player(sf, "H1").position);
            Assert.True(Player(sf, "H1").swap_count_exceeded && Player(sf, "H7").swap_count_exceeded);
            Assert.DoesNotContain(Player(sf, "H7"), sf.Available_home_team_players);

            // Four more make six: the count stops there (the page refuses a seventh); an injury
            // replacement beyond it is an exceptional one.
            for (int i = 2; i <= 5; i++)
                sf.Action_Swap_Team_Player(Home_Away.Home, i - 1, Player(sf, "H" + (i + 6)), Swap_Type.Normal, false);
            Assert.Equal(6, set.Player_Swap_Count(Home_Away.Home));
            sf.Action_Change_Libero_Redesignation(Home_Away.Home, 0, Player(sf, "H6"), Player(sf, "H12"), swap_injury: true, save_state: false);
            Assert.True(Player(sf, "H6").injured);
            Assert.Equal(6, Player(sf, "H12").position);
            Assert.Equal(6, set.Player_Swap_Count(Home_Away.Home));
            Assert.Equal(1, set.Player_Swap_Ex_Count(Home_Away.Home));
            Assert.Equal(0, set.Player_Swap_Count(Home_Away.Away));
        }

        [Fact]
        public void Injury_replacement_on_the_left_page_puts_the_bench_player_in()
        {
            var sf = NewSet();
            sf.mm.current_set.game_started = true;
            sf.mm.match_information.home_team = "Home";
            var page = new SetViewHomeTeamLeft();
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            Click(page, "home_team_player_3");
            fx.Pump();
            Click(fx.Page, "cmdPlayer_Injury");
            fx.Pump();
            PlayerModel sub = fx.Page.FindByName<CustomRenderer.VolleyButton>("bench_1").Player;
            Click(fx.Page, "bench_1");
            fx.Pump();
            Assert.Equal(3, sub.position);
            Assert.True(Player(sf, "H3").injured);
            Assert.Equal(0, Player(sf, "H3").position);
            Assert.Contains("field player 3 by bench player " + sub.shirt_number, sf.mm.current_set.comments.Single().comment_ecaspe);
        }

        [Fact]
        public void Liberos_blocked_by_a_libero_injury_act_again_after_the_next_rally()
        {
            var sf = NewSet();
            sf.mm.current_set.game_started = true;
            Player(sf, "H1").captain = true;
            Player(sf, "H12").liberals = true;
            Player(sf, "H12").position = 7;
            var page = new SetViewHomeTeamLeft();
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            Click(page, "home_team_libro_1");
            fx.Pump();
            Click(fx.Page, "cmdPlayer_Injury");
            fx.Pump();
            Assert.False(sf.mm.current_set.home_team_libero_can_swap);
            Click(page, "away_team_score");
            fx.Pump();
            Assert.True(sf.mm.current_set.home_team_libero_can_swap);
        }

        [Fact]
        public void A_cancelled_libero_sanction_leaves_the_liberos_free_on_both_set_pages()
        {
            foreach (bool right in new[] { false, true })
            {
                fx.Home();
                var sf = NewSet();
                sf.mm.current_set.game_started = true;
                Player(sf, "H12").liberals = true;
                Player(sf, "H12").position = 7;
                Page page = right ? new SetViewHomeTeamRight() : new SetViewHomeTeamLeft();
                fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
                Click(page, "home_team_libro_1");
                fx.Pump();
                Click(fx.Page, "cmdPlayer_Sanction");
                fx.Pump();
                Click(fx.Page, "cmdCancel");
                fx.Pump();
                Assert.Same(page, fx.Page);
                Assert.True(sf.mm.current_set.home_team_libero_can_swap);
            }
        }

        [Fact]
        public void The_captain_back_on_court_takes_the_mark_from_the_field_captain()
        {
            var sf = NewSet();
            sf.mm.current_set.game_started = true;
            Player(sf, "H1").captain = true;
            sf.Action_Swap_Team_Player(Home_Away.Home, 0, Player(sf, "H7"), Swap_Type.Normal, false);
            sf.Set_Field_Captain(Home_Away.Home, Player(sf, "H4"));
            var page = new SetViewHomeTeamLeft();
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            Click(page, "home_team_player_1");
            fx.Pump();
            Click(fx.Page, "cmdSwap_Player");   // H7 goes back out for his partner, the captain
            fx.Pump();
            Assert.Equal(1, Player(sf, "H1").position);
            Assert.False(Player(sf, "H4").field_captain);
        }

        [Fact]
        public void Custom_match_people_added_by_hand_are_substituted_and_sanctioned_on_their_side()
        {
            Variables.BUTTON_WAIT = 0;
            var mm = Variables.gm.current_match = new MatchModel();
            mm.match_information.Match_Number = "hand-" + System.Guid.NewGuid().ToString("N");
            var page = new MatchSetupTeamPlayer(Home_Away.Away);
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            for (int i = 1; i <= 7; i++)
            {
                page.Menu3_Command.Execute(null);
                fx.Pump();
                var add = (AddPlayer)fx.Page;
                add.player.shirt_number = i;
                add.player.first_name = add.player.last_name = "A" + i;
                add.OK_Command.Execute(null);
                fx.Pump();
            }
            // The row shows a shirt number typed in it.
            var row = (ViewCell)((ITemplatedItemsView<Cell>)page.FindByName<ListView>("ViewPlayers")).TemplatedItems[6];
            mm.away_team.players[6].shirt_number = 17;
            Assert.Equal("17 A7 A7", ((Label)((StackLayout)row.View).Children[0]).Text);
            var officials = new MatchSetupOfficialsV2(Home_Away.None);
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(officials));
            for (int i = 1; i <= 2; i++)
            {
                officials.Menu3_Command.Execute(null);
                var add = (AddOfficial)fx.Page;
                add.offical.role = "Referee " + i;
                add.offical.first_name = add.offical.last_name = "Ref";
                add.OK_Command.Execute(null);
                fx.Pump();
            }
            Assert.Equal(new[] { Home_Away.None, Home_Away.None }, mm.officials.Select(o => o.side));
            Assert.Equal(9, mm.away_team.players.Select(p => p.id).Concat(mm.officials.Select(o => o.id)).Distinct().Count(id => id != null));
            Assert.All(mm.away_team.players, p => Assert.Equal(Home_Away.Away, p.side));

            // A3 out for A7 and back, then a warning for A4: each lands on its own player.
            foreach (var p in mm.away_team.players) { p.available = true; p.position = p.shirt_number <= 6 ? p.shirt_number : 0; }
            var sf = new SetFormInterfaceModel(mm);
            PlayerModel a3 = mm.away_team.players[2], a4 = mm.away_team.players[3], a7 = mm.away_team.players[6];
            sf.Action_Swap_Team_Player(Home_Away.Away, 2, a7, Swap_Type.Normal, false);
            sf.Action_Swap_Team_Player(Home_Away.Away, 2, a3, Swap_Type.Normal, false);
            Assert.Equal(new[] { 3, 0 }, new[] { a3.position, a7.position });
            Assert.True(a3.swap_count_exceeded && a7.swap_count_exceeded);
            sf.Action_Add_Player_Sanction(Home_Away.Away, a4, enum_player_cards.Yellow);
            Assert.Equal(enum_player_cards.Yellow, sf.Get_Top_Team_Player_Sanction(Home_Away.Away, a4.id).card);
            Assert.Null(sf.Get_Top_Team_Player_Sanction(Home_Away.Away, a3.id));
        }

        [Fact]
        public void Penalty_gives_the_other_team_a_point()
        {
            var sf = NewSet();
            sf.Action_Add_Team_Sanction(Home_Away.Home, enum_player_cards.Red, "Misconduct", false);
            Assert.Equal(1, sf.mm.current_set.away_team_score);
            Assert.Equal(enum_player_cards.Red, sf.Get_Top_Home_Team_Sanction().card);
            Assert.Null(sf.Get_Top_Away_Team_Sanction());
        }

        [Fact]
        public void Sanction_escalation()
        {
            var sf = NewSet();
            PlayerModel p = Player(sf, "A2");
            var court = new CustomRenderer.VolleyButton { Player = p };   // A2's button on the set page
            sf.Action_Add_Player_Sanction(Home_Away.Away, p, enum_player_cards.Yellow);
            sf.Action_Add_Player_Sanction(Home_Away.Away, p, enum_player_cards.Red);
            Assert.Equal(enum_player_cards.Red, p.player_sanction.card);
            sf.Update_Interface();
            court.Player = sf.interface_away_team_players[1];             // the page's refresh draws the card
            Assert.Equal(enum_player_cards.Red, court.Sanction);

            // The sanction dialog model offers only heavier cards, and reads the away team's history.
            var sim = new SanctionInterfaceModel(sf.mm, p.id, Home_Away.Away);
            sim.Update_Interface();
            Assert.False(sim.interface_enable_yellow_card || sim.interface_enable_red_card);
            Assert.True(sim.interface_enable_red_yellow_1_card);
            Assert.Equal(2, sim.Get_Sanction_History().Count);
            sf.Action_Add_Player_Sanction(Home_Away.Away, p, enum_player_cards.Red_Yellow_3);
            sim.Update_Interface();
            Assert.False(sim.interface_enable_yellow_card || sim.interface_enable_red_yellow_1_card || sim.interface_enable_red_yellow_2_card);
            sf.Action_Add_Team_Sanction(Home_Away.Away, enum_player_cards.Yellow, "Time Delay", true);
            Assert.Equal("Time Delay", new SanctionInterfaceModel(sf.mm, Home_Away.Away).Get_Sanction_History().Single().notes);

            // Team sanctions, delays included, hold for the whole match; a player's over the match
            // only when asked for the top one.
            sf.mm.current_set_id = 1;
            Assert.Equal(enum_player_cards.Yellow, sf.Get_Top_Away_Team_Sanction().card);
            Assert.Equal(enum_player_cards.Red_Yellow_3, sf.Get_Top_Team_Player_Sanction(Home_Away.Away, p.id, true).card);
            Assert.Null(sf.Get_Top_Team_Player_Sanction(Home_Away.Away, p.id));
            Assert.Equal(4, sf.mm.Count_Away_Team_Sanctions_For_Set(0));
        }

        [Fact]
        public void Expulsion_forces_a_substitution_and_disqualification_bans_the_match()
        {
            var sf = NewSet();
            PlayerModel p = Player(sf, "H4"), sub = sf.Available_home_team_players.First();
            sf.Action_Add_Player_Sanction(Home_Away.Home, p, enum_player_cards.Red_Yellow_2);
            sf.Action_Swap_Team_Player(Home_Away.Home, p.position - 1, sub, Swap_Type.Sanction, false);
            Assert.Equal(4, sub.position);
            Assert.True(p.player_sanction.set_ban);
            Assert.DoesNotContain(p, sf.mm.Get_BenchPlayers(Home_Away.Home, Bench_Select.bench_Exception));
            Assert.False(p.match_ban);

            sf.Action_Add_Player_Sanction(Home_Away.Home, Player(sf, "H5"), enum_player_cards.Red_Yellow_3);
            Assert.True(Player(sf, "H5").match_ban);
        }

        [Fact]
        public void Improper_request_once_per_team_per_set()
        {
            var sf = NewSet();
            sf.mm.current_set.game_started = true;
            var page = new SetViewHomeTeamLeft();
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            Click(page, "away_team_improper_request");
            fx.Pump();
            AndroidHost.PendingDialogs.Single().Alert.SetResult(true);
            fx.Pump();
            Click(fx.Page, "cmdOK");
            fx.Pump();
            Assert.True(sf.mm.current_set.away_team_improper_request);
            Assert.Equal(Home_Away.Away, sf.mm.current_set.comments.Single().side);

            System.Threading.Thread.Sleep(Variables.BUTTON_WAIT);
            Click(page, "away_team_improper_request");
            fx.Pump();
            Assert.Equal("Improper Request Already Added", AndroidHost.PendingDialogs.Single().Alert.Message);
            Assert.False(sf.mm.set_model[1].away_team_improper_request);
        }

        [Fact]
        public void Point_deduction_lowers_the_score_and_the_dialog_refuses_more_than_the_score()
        {
            var sf = NewSet();
            SetModel set = sf.mm.current_set;
            set.away_team_score = 5;
            var dialog = new PointEditDialog(sf.interface_away_team_points);
            bool closed = false;
            dialog.CloseButtonEventHandler += (s, e) => closed = true;
            dialog.FindByName<Entry>("txtPoints").Text = "6";
            Click(dialog, "CloseButton");
            Assert.False(closed);
            Assert.True(dialog.FindByName<Label>("lblErrors").IsVisible);

            int shown = 0;
            sf.action_update_interface_event += sender => shown++;
            sf.Action_Team_Subtract_Score(Home_Away.Away, 2, "Away: Points Subtracted (2)");
            Assert.Equal(3, set.away_team_score);
            Assert.Equal(1, shown);
            Assert.Equal("Away: Points Subtracted (2)", set.comments.Single().comment_ecaspe);
            Assert.Equal("0:3", set.comments.Single().score);
        }

        [Fact]
        public void Notes_list_the_set_comments_and_add_one()
        {
            var sf = NewSet();
            sf.mm.current_set.comments.Add(new Comment("Away: Points Subtracted (2)", Home_Away.Away, 0, 0, 3, true));
            var notes = new CommentsList(false, true);
            Assert.Contains(notes.FindByName<StackLayout>("CommentView").Children, v => ((Label)v).Text == "Away: Points Subtracted (2)");

            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(notes));
            Click(notes, "cmdAdd");
            fx.Pump();
            var box = (CommentBox)fx.Page;
            box.comment.comment_ecaspe = "Ball changed";
            Click(box, "cmdOK");
            fx.Pump();
            Assert.Same(notes, fx.Page);
            Assert.True(notes.comment_updated);
            Assert.Equal("Ball changed", sf.mm.current_set.comments.Last().comment_ecaspe);
            Assert.Equal(4, notes.FindByName<StackLayout>("CommentView").Children.Count);
        }
    }
}
