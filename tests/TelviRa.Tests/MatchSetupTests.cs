using System.Linq;
using TelviRa;
using TelviRa.Model;
using TelviRa.Validation;
using Xunit;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Tests
{
    public class MatchSetupTests
    {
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
            Assert.False(Team(6).Validate_Players().has_errors);
            Assert.Contains("Not enough players selected", Messages(Team(5).Validate_Players()));
            Assert.Contains("Too Many Players", Messages(Team(13).Validate_Players()));

            var t = Team(12);
            t.players[11].liberals = true;
            Assert.Contains("to many players / not enough libero", Messages(t.Validate_Players()));
            t.players[10].liberals = t.players[9].liberals = true;
            Assert.Contains("Too many libero players selected", Messages(t.Validate_Players()));

            t = Team(6);
            t.players[1].captain = true;
            t.players[2].shirt_number = 1;
            t.players[3].shirt_number = 0;
            var msgs = Messages(t.Validate_Players());
            Assert.Contains("Too many captains selected", msgs);
            Assert.Contains("You have duplicate shirt numbers", msgs);
            Assert.Contains("You have 1 players with no shirt number", msgs);
            t.players[0].captain = t.players[1].captain = false;
            Assert.Contains("No Captain Selected", Messages(t.Validate_Players()));

            Variables.gm.current_match.IsLite = true;
            Assert.False(Team(5).Validate_Players().has_errors);

            // AddPlayer's rule: shirt number, first and last name
            var p = new PlayerModel { first_name = " " };
            Assert.False(p.Validate());
            Assert.Equal(new[] { "Missing Shirt Number", "Missing First Name", "Missing Last Name" },
                new[] { "shirt_number", "first_name", "last_name" }.Select(k => ((Error)p.errors[k]).message));
            p.first_name = "A"; p.last_name = "B"; p.shirt_number = 7;
            Assert.True(p.Validate());
            Assert.False(((Error)p.errors["shirt_number"]).has_error);
        }

        [Fact]
        public void Official_rules_count_roles_for_teams_and_match()
        {
            var mm = Variables.gm.current_match = new MatchModel();
            var home = mm.home_team;
            Assert.Equal(new[] { "Missing Field Deputy", "Missing Score Keeper" }, Messages(home.ValidateOfficials()));
            Assert.False(mm.away_team.ValidateOfficials().has_errors);
            foreach (var role in new[] { "Field Deputy", "Score Keeper 1", "Assistant Coach", "Doctor", "Doctor", "Coach", "Coach" })
                home.officials.Add(new OfficialModel("", role, "F", "L") { available = true });
            Assert.Equal(new[] { "Too many coaches selected", "Too many doctors selected" }, Messages(home.ValidateOfficials()));
            foreach (var o in home.officials.Where(n => n.role == "Coach"))
                o.available = false;
            Assert.Contains("No Assistant Coaches allowed without a coach", Messages(home.ValidateOfficials()));

            Assert.Equal(new[] { "Not enough referees selected" }, Messages(mm.ValidateOfficials()));
            foreach (var role in new[] { "Referee 1", "Referee 2", "Referee 3", "Referee", "Observer", "Observer", "" })
                mm.officials.Add(new OfficialModel("", role, "F", "L") { available = true });
            for (int i = 1; i <= 5; i++)
                mm.officials.Add(new OfficialModel("", "Linesman " + i, "F", "L") { available = true });
            Assert.Equal(new[] { 4, 5, 2, 12 }, new[] { mm.AvailableRefereeCount, mm.AvailableLinesmanCount, mm.AvailableObserverCount, mm.AvailableOfficialCount });
            var msgs = Messages(mm.ValidateOfficials());
            Assert.Equal(new[] { "Too many referees selected", "Too many linesmen selected", "Too many observers selected" }, msgs.Take(3));
            Assert.StartsWith("Missing Role for Official", msgs[3]);
            mm.IsLite = true;
            Assert.False(mm.ValidateOfficials().has_errors);

            // AddOfficial's rule: an official without a name or role is refused
            var off = new OfficialModel();
            Assert.False(off.Validate());
            Assert.Equal("Missing First Name", ((Error)off.errors["first_name"]).message);
        }
    }
}
