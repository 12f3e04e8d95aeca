/*
 * Tests creating a custom match on DownloadManager3 and loading it again from disk. Open pushes a
 * new DownloadManager3 modally. Create fills the create tab's entries by name, picks the format
 * and runs the create command. Dialog waits for the first pending alert. Json turns a model into
 * comparable JSON, so a saved-and-reloaded match can be compared field by field with the one that
 * was saved.
 */
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model;
using TelviRa.Model.Interface;
using TelviRa.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    /// <summary>Create a custom match and load a saved one on DownloadManager3.</summary>
    [Collection("App")]
    public class LocalMatchTests
    {
        readonly AppFixture app;

        public LocalMatchTests(AppFixture app)
        {
            this.app = app;
            app.Home();
            Variables.BUTTON_WAIT = 0;
        }

        DownloadManager3 Open()
        {
            var page = new DownloadManager3();
            app.Run(() => app.App.MainPage.Navigation.PushModalAsync(page));
            return page;
        }

        /// <summary>Fills the create tab and presses Create.</summary>
        static void Create(DownloadManager3 page, string match_no, string home_players)
        {
            // The two arrays pair by index: each field name gets the value at the same position.
            // The names must match the page's element names exactly as they stand.
            string[] fields = { "txtMatchNumber", "txtSeries", "txtSportsHall", "txtHomeTeam", "txtHomeTeamPlayers", "txtHomeTeamOfficials", "txtAwayTeam", "txtAwayTeamPlayers", "txtAwayTeamOfficals", "txtOfficals" };
            string[] values = { match_no, "Heren 1", "Sporthal", "Home VC", home_players, "2", "Away VC", "12", "2", "3" };
            for (int i = 0; i < fields.Length; i++)
                page.FindByName<Entry>(fields[i]).Text = values[i];
            // "Golden Match" is expected to become match_format.golden on the created match.
            page.FindByName<Picker>("txt3SetMatch").SelectedItem = "Golden Match";
            ((TitleMenuOKCancelContentPage)page.Children[2]).Create_Command.Execute(null);
            // Creating can raise an alert or write a file later on the loop, so pending work is
            // run first.
            AppFixture.Loop.RunPending();
        }

        PlatformDialog Dialog()
        {
            // RunUntil returns false after five seconds without an alert, which fails the test
            // instead of hanging it.
            Assert.True(AppFixture.Loop.RunUntil(() => AndroidHost.PendingDialogs.Count > 0, TimeSpan.FromSeconds(5)));
            return AndroidHost.PendingDialogs[0];
        }

        [Fact]
        public void Create_then_load_from_the_local_tab()
        {
            Create(Open(), "C/100", "12");
            // The match number "C/100" is expected to be saved under the name "C-100".
            Assert.True(File.Exists(Variables.gm.SavePath("C-100")));

            // Replacing the current match first means the check below can only pass if the picker
            // loaded the file.
            Variables.gm.current_match = new MatchModel();
            var page = Open();
            var entry = ((MatchLoadInterfaceModelv2)page.BindingContext).local_match_list.Single(f => f.match_no == "C/100");
            // Setting the local picker's selection is what loads the saved match into
            // Variables.gm.current_match.
            page.FindByName<Picker>("cboLocalMatchList").SelectedItem = entry;

            MatchModel mm = Variables.gm.current_match;
            Assert.Equal(new object[] { "C/100", "Heren 1", "Home VC", "Away VC", 12, match_format.golden },
                new object[] { mm.match_no, mm.series, mm.home_team.name, mm.away_team.name, mm.home_allowed_players, mm.match_format });
        }

        [Fact]
        public void Create_rejects_an_empty_field_and_asks_before_overwriting()
        {
            var page = Open();
            // An empty home players field must stop creation with an alert naming that field.
            Create(page, "C/200", "");
            var d = Dialog();
            Assert.Equal("Error", d.Title);
            Assert.Contains("Home Team Players", d.Alert.Message);
            d.Alert.SetResult(true);
            Assert.False(File.Exists(Variables.gm.SavePath("C-200")));

            // The second Create with the same number must ask before it overwrites. No keeps the
            // first file, so the check expects 10 players.
            Create(page, "C/200", "10");
            Create(page, "C/200", "11");
            d = Dialog();
            Assert.Equal("Confirmation", d.Title);
            d.Alert.SetResult(false);
            AppFixture.Loop.RunPending();
            Assert.Equal(10, GameManager.QuickLoad(Variables.gm.SavePath("C-200")).home_allowed_players);
        }

        /// <summary>The match as JSON, an empty list written as null (a list left null loads back empty).</summary>
        static string Json(MatchModel mm)
        {
            JToken t = JToken.FromObject(mm);
            // "$..*" visits every descendant token. ToList takes a snapshot, because replacing
            // arrays while SelectTokens is still enumerating would change the tree under it.
            foreach (JArray a in t.SelectTokens("$..*").OfType<JArray>().Where(a => !a.HasValues).ToList())
                a.Replace(JValue.CreateNull());
            return t.ToString();
        }

        [Fact]
        public void Save_and_load_keep_what_the_match_holds()
        {
            Variables.gm.Build_Customn_Match("R/1", "Dames 2", new DateTime(2026, 3, 4, 20, 30, 0), "Hall", "", "A", 12, 2, "B", 11, 1, 3, match_format.reserves);
            MatchModel mm = Variables.gm.current_match;
            var p = new PlayerModel { id = "7", first_name = "An", last_name = "Peeters", license = "L7", shirt_number = 7, side = Home_Away.Home, available = true, captain = true, liberals = true };
            // Index 1 of start_position and player_swapped_with_id is the second set, so per-set
            // values are checked for more than the first set.
            p.start_position[1] = 4;
            p.player_swapped_with_id[1] = "9";
            mm.home_team.players.Add(p);
            mm.away_team.officials.Add(new OfficialModel("o1", "L1", "Coach", "Jo", "Smet") { available = true, position = "1" });
            mm.officials.Add(new OfficialModel("r1", "", "Referee 1", "Ria", "Claes"));
            mm.current_set_id = 1;
            mm.current_set.home_team_score = 25;
            mm.match_stared = true;
            mm.home_team_captain_sig_validated = true;
            mm.Save();

            // Read_Match_Data must succeed and put a new instance in current_match. The NotSame
            // check proves the comparison is against data read from disk.
            Assert.True(GameManager.Read_Match_Data("R/1"));
            Assert.NotSame(mm, Variables.gm.current_match);
            Assert.Equal(Json(mm), Json(Variables.gm.current_match));
        }
    }
}
