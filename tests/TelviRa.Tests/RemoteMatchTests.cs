/*
 * Tests logging on, downloading an assigned match and requesting an account against a stub server.
 * ServerFixture is shared by this class, and the constructor points the app at the stub and starts
 * each test signed out from the home page. Open pushes a page modally. Answer waits for an alert,
 * resolves it and returns "Title: Message" for exact comparison. Pick sets a picker's selection
 * and runs the work it starts, such as loading the next list.
 */
using System;
using System.IO;
using System.Linq;
using TelviRa.Model;
using TelviRa.Model.Api.v2.Model.Match;
using TelviRa.Model.Interface;
using TelviRa.Views;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TelviRa.Tests
{
    /// <summary>Log on, download an assigned match, request an account, against stubs/Server.</summary>
    [Collection("App")]
    public class RemoteMatchTests : IClassFixture<ServerFixture>
    {
        readonly AppFixture app;

        public RemoteMatchTests(AppFixture app, ServerFixture server)
        {
            this.app = app;
            app.Home();
            server.Point();
            Variables.BUTTON_WAIT = 0;
            // Variables.signed_in is static, so it is cleared so one test's log-on cannot carry
            // into the next.
            Variables.signed_in = false;
        }

        T Open<T>(T page) where T : Page
        {
            app.Run(() => app.App.MainPage.Navigation.PushModalAsync(page));
            return page;
        }

        /// <summary>Waits for the next alert, answers it and returns its title and message.</summary>
        static string Answer(bool accept)
        {
            // Network calls answer on the loop, so the wait allows up to twenty seconds before
            // failing.
            Assert.True(AppFixture.Loop.RunUntil(() => AndroidHost.PendingDialogs.Count > 0, TimeSpan.FromSeconds(20)));
            var d = AndroidHost.PendingDialogs[0];
            d.Alert.SetResult(accept);
            AppFixture.Loop.RunPending();
            // Title and message are joined with ": ", the form the assertions compare against.
            return d.Title + ": " + d.Alert.Message;
        }

        string LogOn(string user, string pin)
        {
            var page = Open(new LogonV2());
            page.FindByName<Entry>("txtEmail").Text = user;
            page.FindByName<Entry>("txtPassword").Text = pin;
            page.OK_Command.Execute(null);
            return Answer(true);
        }

        [Fact]
        public void Log_on_with_good_and_wrong_PIN()
        {
            // A wrong PIN must bring the "Failed" alert and leave the user signed out.
            Assert.Equal("Failed: Log on failed", LogOn("clubsec", "9999"));
            Assert.False(Variables.signed_in);
            Assert.Equal("OK: Logged on", LogOn("clubsec", "1234"));
            Assert.True(Variables.signed_in);
            // A good log-on keeps the user name in Variables.email.
            Assert.Equal("clubsec", Variables.email);
        }

        [Fact]
        public void Download_an_assigned_match_and_ask_before_replacing_it()
        {
            Variables.email = "clubsec";
            Variables.password = "1234";
            // The credentials are set directly, so this test does not depend on the log-on page.
            Variables.signed_in = true;
            var page = Open(new DownloadManager3());
            var mlim = (MatchLoadInterfaceModelv2)page.BindingContext;
            // The club list arrives asynchronously and stays null until it has loaded.
            Assert.True(AppFixture.Loop.RunUntil(() => mlim.remote_club_list != null, TimeSpan.FromSeconds(20)));
            // Another club after a series was picked clears the lists below (it threw before).
            Pick(page, "cboClubList", mlim.remote_club_list.Single(c => c.name == "L-0102"));
            // Picking a series and then a different club must clear the lists that depend on the
            // first club.
            Pick(page, "cboSeriesList", mlim.remote_series_list[0]);
            Pick(page, "cboClubList", mlim.remote_club_list.Single(c => c.name == "L-0101"));
            Pick(page, "cboSeriesList", mlim.remote_series_list.Single(s => s.name == "Heren Promotie A"));
            Pick(page, "cboMatchList", mlim.remote_match_list.Single(m => m.match_number == "HPA-001"));
            // The download ends by saving the match under its number, so the test waits for that
            // file.
            Assert.True(AppFixture.Loop.RunUntil(() => File.Exists(Variables.gm.SavePath("HPA-001")), TimeSpan.FromSeconds(20)));

            MatchModel mm = Variables.gm.current_match;
            // The player is found by licence, so the check does not depend on the order of the
            // list.
            PlayerModel p = mm.home_team.players.Single(n => n.license == "VV118222");
            // The teams and series are named as the match list names them, not after the clubs.
            Assert.Equal(new object[] { "HPA-001", "VC Noordstar H1", "Volley Zuidrand H1", "Heren Promotie A", 16, "Karel", "Referee 1" },
                new object[] { mm.match_no, mm.home_team.name, mm.away_team.name, mm.series, p.shirt_number, p.first_name, mm.officials[0].role });

            // The saved match has moved on; a second download of it asks, and No keeps the phone's.
            mm.match_stared = true;
            mm.Save();
            // Clearing the selection first means choosing the same match again counts as a change.
            Pick(page, "cboMatchList", null);
            Pick(page, "cboMatchList", mlim.remote_match_list.Single(m => m.match_number == "HPA-001"));
            // No to the confirmation must keep both the model in memory and the file on disk as
            // started.
            Assert.StartsWith("Confirmation", Answer(false));
            Assert.True(Variables.gm.current_match.match_stared);
            Assert.True(GameManager.QuickLoad(Variables.gm.SavePath("HPA-001")).match_stared);
        }

        [Fact]
        public void Referee_province_lists_the_matches_of_all_its_referees()
        {
            // The match data of a user with three referee records in one province, the first with
            // no match list; the other two share a match.
            var data = Newtonsoft.Json.JsonConvert.DeserializeObject<response>(@"{ ""result"": ""Success"", ""referees"": [
                { ""referee_id"": ""505"", ""referee_province_name"": ""Antwerpen"", ""referee_matches"": null },
                { ""referee_id"": ""501"", ""referee_province_name"": ""Antwerpen"", ""referee_matches"": [
                    { ""match_id"": ""5001"", ""match_number"": ""HPA-001"", ""match_seriename"": ""Heren Promotie A"" } ] },
                { ""referee_id"": ""502"", ""referee_province_name"": ""Antwerpen"", ""referee_matches"": [
                    { ""match_id"": ""5001"", ""match_number"": ""HPA-001"", ""match_seriename"": ""Heren Promotie A"" },
                    { ""match_id"": ""5102"", ""match_number"": ""DPA-002"", ""match_seriename"": ""Dames Promotie A"" } ] } ] }");
            // The three referee records share one province, so Assert.Single expects them merged
            // into one entry. The record with a null match list must not break that.
            var province = Assert.Single(data.BuildMatchData());
            // Match HPA-001 appears for two referees but must be listed only once. The series come
            // in the order shown.
            Assert.Equal(new[] { "Dames Promotie A DPA-002", "Heren Promotie A HPA-001" },
                province.series.SelectMany(s => s.matches.Select(m => s.name + " " + m.match_number)));
        }

        static void Pick(Page page, string name, object item)
        {
            page.FindByName<Picker>(name).SelectedItem = item;
            // Running pending work lets the selection's follow-up, such as loading the next list,
            // finish before the next Pick.
            AppFixture.Loop.RunPending();
        }

        [Fact]
        public void Request_an_account()
        {
            var page = Open(new RequestAccount());
            var auth = (AuthInterfaceModel)page.BindingContext;
            // The team picker is filled from the server, so the test waits for the team list.
            Assert.True(AppFixture.Loop.RunUntil(() => auth.team_List != null, TimeSpan.FromSeconds(20)));
            auth.first_name = "els";
            auth.last_name = "Maes";
            auth.email = "els.maes";
            auth.password = auth.password_veryfy = "weakpass";
            // Validatea fails and sets the error fields, and it is also expected to capitalise the
            // first letter of the first name.
            Assert.False(auth.Validatea());
            // The verify error stays empty because both password fields hold the same text.
            Assert.Equal(new[] { "Els", "Invalid email address", "Select a team", "The password needs 8 to 15 characters with an upper case letter, a lower case letter and a digit", "" },
                new[] { auth.first_name, auth.error_email, auth.error_team_id, auth.error_password, auth.error_password_veryfy });

            // Choosing the first team clears the "Select a team" error.
            page.FindByName<Picker>("cboTeam").SelectedIndex = 0;
            auth.email = "els.maes@club.test";
            auth.password = auth.password_veryfy = "Sterk2026";
            page.OK_Command.Execute(null);
            Assert.Equal("Alert: Data Submitted - your account request has gone to your club admins for activation", Answer(true));
            page.OK_Command.Execute(null);
            // Sending the same request again must be refused, because the email address now has an
            // account.
            Assert.Equal("Alert: A user with this email address already exists - click forgot password to reset it", Answer(true));
        }
    }
}
