/*
 * Checks what the app reports once a match is played: the results summary built from a hand-filled
 * match, the end-of-match sign-off rule and the XML signature on the saved match file, and the
 * reserve-match results page saving and reading back its entries. Each test builds a fresh match
 * with NewMatch, which also makes it the app's current match in Variables.gm, so pages opened
 * afterwards work on it. The App collection runs these tests one at a time with the other classes
 * that share the AppFixture and that same current match.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography.Xml;
using System.Xml;
using TelviRa.Model;
using TelviRa.Model.Interface;
using TelviRa.Model.Match.Reserve;
using TelviRa.Views;
using TelviRa.Views.Reports;
using Xamarin.Forms;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    /// <summary>
    /// Results, reports and the end-of-match sign-off.
    /// </summary>
    [Collection("App")]
    public class ResultsTests
    {
        readonly AppFixture fx;
        /// <summary>
        /// Each test starts from the home page; a BUTTON_WAIT of zero lets Tap's clicks through at
        /// once, since the pages ignore a tap that comes within BUTTON_WAIT of the previous one.
        /// </summary>
        public ResultsTests(AppFixture fx) { this.fx = fx; fx.Home(); Variables.BUTTON_WAIT = 0; }

        void Tap(string text)
        {
            // Takes the first visible button with exactly this text anywhere under the current
            // page; First throws if there is none, which fails the test.
            var b = ((Element)fx.Page).Descendants().OfType<Button>().First(n => n.Text == text && n.IsVisible);
            ((IButtonController)b).SendClicked();
            fx.Pump();
        }

        static MatchModel NewMatch(string number)
        {
            var mm = new MatchModel();
            mm.match_information.Match_Number = number;
            mm.home_team.name = "Home VC";
            mm.away_team.name = "Away VC";
            Variables.gm.current_match = mm;
            return mm;
        }

        [Fact]
        public void Results_of_a_known_match()
        {
            // A Guid in the number keeps each test's match number distinct from every other test
            // and run.
            MatchModel mm = NewMatch("R-" + Guid.NewGuid().ToString("N"));
            int[,] scores = { { 25, 20 }, { 23, 25 }, { 25, 18 }, { 30, 28 } };
            DateTime start = new DateTime(2026, 1, 10, 19, 0, 0);
            // All five set slots are visited so that the unplayed fifth is marked with no winner
            // before continue skips its scores; its home score is later expected as 0.
            for (int i = 0; i < 5; i++)
            {
                SetModel s = mm.set_model[i];
                s.winning_team = Home_Away.None;
                if (i > 3) continue;
                s.home_team_score = scores[i, 0];
                s.away_team_score = scores[i, 1];
                s.winning_team = scores[i, 0] > scores[i, 1] ? Home_Away.Home : Home_Away.Away;
                s.game_started = s.set_complete = true;
                // Sets start 80 minutes apart, at 19:00, 20:20, 21:40 and 23:00.
                s.game_started_time = start.AddMinutes(80 * i);
                s.game_end_time = s.game_started_time.AddMinutes(i == 3 ? 65 : 25);  // the 4th set lasts over an hour
            }
            // Only set 1 has time-outs, so the expected home time-out total is 2.
            mm.set_model[0].home_team_timeouts = 2;
            // Set id 3 is the fourth set, the last one played.
            mm.current_set_id = 3;
            mm.match_completed = true;

            var rim = new ResultsInterfaceModel(mm);
            rim.Action_Show_Results();

            // The range takes the first five entries of home_score, one per set, with the unplayed
            // fifth at 0.
            Assert.Equal(new[] { 25, 23, 25, 30, 0 }, rim.home_score[..5]);
            // Home scored 25+23+25+30 = 103 and away 20+25+18+28 = 91.
            Assert.Equal(103, rim.home_score_total);
            Assert.Equal(91, rim.away_score_total);
            Assert.Equal(2, rim.home_time_out_total);
            Assert.Equal(65, rim.duration[3]);
            // total_duration sums the set lengths, 25+25+25+65 = 140 minutes, while the expected
            // "(05:05)" is the span from the first start at 19:00 to the fourth set's end at
            // 00:05.
            Assert.Equal(140, rim.total_duration);
            Assert.Equal("(05:05)", rim.total_match_duration);
            Assert.Equal("Home VC", rim.winning_team);
            // Home won sets 1, 3 and 4 and away won set 2, hence "3 - 1" and the 3 and 1 wins on
            // the match.
            Assert.Equal("3 - 1", rim.winner_won_by);
            Assert.Equal(3, mm.home_team_wins);
            Assert.Equal(1, mm.away_team_wins);
        }

        [Fact]
        public void Sign_off_refused_until_everyone_signed_then_the_match_is_signed()
        {
            MatchModel mm = NewMatch("S-" + Guid.NewGuid().ToString("N"));
            // Four people in different roles, a home captain, an away field captain, a match
            // referee and a home team coach, show whose end sign-off Can_Sign_Off needs.
            var home_captain = new PlayerModel { id = "H1", captain = true, side = Home_Away.Home };
            var away_field_captain = new PlayerModel { id = "A2", field_captain = true, side = Home_Away.Away };
            var referee = new OfficialModel("R1", "L1", "Referee 1", "Ref", "One") { available = true };
            var coach = new OfficialModel("C1", "L2", "Coach", "Co", "Ach") { available = true };
            mm.home_team.players.Add(home_captain);
            mm.away_team.players.Add(away_field_captain);
            mm.home_team.officials.Add(coach);
            mm.officials.Add(referee);

            // A captain counts as signed once end_signoff holds a file name.
            home_captain.end_signoff = away_field_captain.end_signoff = "sig.dta";
            Assert.False(mm.Can_Sign_Off());      // the referee has not signed
            // The referee signs through the SignOffPad page: one stroke on the pad and OK, after
            // which the referee's end_signoff names a file in the match folder.
            var pad = new SignOffPad(referee);
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(pad));
            pad.FindByName<SignaturePad.Forms.SignaturePadView>("signature").AddStroke(new[] { new Point(1, 1), new Point(40, 20) });
            Tap("OK");
            Assert.True(File.Exists(Path.Combine(mm.base_path, referee.end_signoff)));
            away_field_captain.end_signoff = "";
            Assert.False(mm.Can_Sign_Off());      // nor the away (field) captain
            away_field_captain.end_signoff = "sig.dta";
            Assert.True(mm.Can_Sign_Off());       // the coach is not one who signs

            // The match is saved as signed off before Sign adds the signature to the saved XML
            // file at path.
            mm.match_signoff_complete = true;
            mm.Save();
            string path = Path.Combine(mm.base_path, mm.match_information.File_Match_Number + ".xml");
            bool listed = false;
            // The third argument is a callback; listed records that Sign called it.
            Variables.gm.Sign(path, false, list => listed = true, false);

            // PreserveWhitespace keeps the text exactly as it was signed; the signature digest
            // covers that whitespace, so reformatting it on load would make the check fail.
            var doc = new XmlDocument { PreserveWhitespace = true };
            doc.Load(path);
            var signed = new SignedXml(doc);
            // The first Signature element in the XML-DSig namespace; if there is none the cast
            // gives null and LoadXml throws.
            signed.LoadXml((XmlElement)doc.GetElementsByTagName("Signature", SignedXml.XmlDsigNamespaceUrl)[0]);
            // With no key given, CheckSignature verifies against the key carried in the
            // signature's KeyInfo.
            Assert.True(signed.CheckSignature());
            Assert.True(listed);
            // Reading the signed file back still shows the sign-off flag.
            Assert.True(GameManager.QuickLoad(path).match_signoff_complete);
        }

        [Fact]
        public void Reserve_results_saved_and_read_back()
        {
            // The page takes the match made current here.
            NewMatch("12/" + Guid.NewGuid().ToString("N"));
            var page = new ReserveMatchResults();
            fx.Run(() => fx.App.MainPage.Navigation.PushModalAsync(page));
            // Only the set 1 scores and the comment are filled in.
            page.FindByName<Entry>("TeamAScore1").Text = "25";
            page.FindByName<Entry>("TeamBScore1").Text = "18";
            page.FindByName<Editor>("txtComment").Text = "Played first";
            Tap("OK");

            // A second, new page's binding context is read, so the values must come back from
            // storage and not from the first page.
            var rm = (ReserveModel)new ReserveMatchResults().BindingContext;
            Assert.Equal(new[] { 25, 18 }, new[] { rm.home_set1_score, rm.away_set1_score });
            Assert.Equal("Played first", rm.comments);
        }
    }
}
