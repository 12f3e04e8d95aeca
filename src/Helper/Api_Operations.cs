/*
 * Builds a new match from the v2 API's match data, with the series and team names taken from the
 * club's match-list entry. Get_Match fetches the match, copies its header and parses its start
 * time. Build_Team then makes each team, joining the match's players to the club's player list by
 * member id, and the match officials are added last. The banner, interface-field and upload calls
 * throw NotSupportedException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Exceptions;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Model;
using TelviRa.Model.Api.v2;
using TelviRa.Model.Api.v2.Model.Match;
using TelviRa.Model.Api.v2.Model.MatchData;

namespace TelviRa.Helper
{
    /// <summary>
    /// Blocking match operations against the servers, run by GameManager inside tasks. The match
    /// comes from the v2 API (match/{id}); the cloud store of banners and MatchLite uploads is not
    /// known, so those calls are not supported.
    /// </summary>
    public class Api_Operations
    {
        public class Interface_Fields
        {
            public string uploadedby { get; set; }
            public string app_build_version { get; set; }
            public string cloud_build_version { get; set; }
        }

        public static bool DownloadBanner(MatchModel match)
        {
            throw new NotSupportedException("The banner store of the cloud API is not known");
        }
        public static Interface_Fields Get_Interface_Fields()
        {
            throw new NotSupportedException("The cloud API is not known");
        }

        /// <summary>
        /// The match of that list entry from the v2 API with the signed-in credentials, as a new
        /// match: its header with the entry's team and series names, both teams with their players
        /// (names and licence from the club's player list) and staff, and the match officials. Null
        /// when the request fails; NoMatchDataException when the server answers without the match.
        /// </summary>
        public static MatchModel Get_Match(club_matches club_matches)
        {
            string uuid = club_matches.match_id;
            APIMatchData api = new APIMatchData(Variables.api_v2_url, Variables.email, Variables.password);
            // .Result blocks the calling thread until the request finishes; an exception inside
            // the task comes out wrapped in an AggregateException.
            match data = api.GetMatchData(uuid, Variables.Live_Test).Result;
            // No answer at all gives null, while an answer without a usable match throws below, so
            // callers can tell the two cases apart.
            if (data == null)
                return null;
            // Both teams are required because the Build_Team calls below read their fields without
            // null checks.
            if (data.result != "Success" || data.home_team == null || data.visitors_team == null)
                throw new NoMatchDataException(string.IsNullOrEmpty(data.message) ? "No match data for " + uuid : data.message);

            MatchModel mm = new MatchModel();
            mm.match_information.match_id = data.match_id;
            mm.match_information.match_province_id = data.match_province_id;
            mm.match_information.series_id = data.serie_id;
            // The series name comes from the list entry, not from the server's match data.
            mm.series = club_matches.match_seriename;
            mm.match_no = data.match_number;
            DateTime date;
            // The date and time strings are joined with a space and parsed with the invariant
            // culture; when parsing fails, match_date is left unchanged.
            if (DateTime.TryParse(data.match_date + " " + data.match_time, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                mm.match_date = date;
            mm.sports_hall = data.match_sporthall;
            mm.IsLite = data.match_lite;
            mm.home_team = Build_Team(Home_Away.Home, data.home_team.team_id, data.home_team.team_club_id, club_matches.match_home_team,
                data.home_team.players, data.home_club?.club_players, data.home_team.functions);
            mm.away_team = Build_Team(Home_Away.Away, data.visitors_team.team_id, data.visitors_team.team_club_id, club_matches.match_visitors_team,
                data.visitors_team.players, data.visitors_club?.club_players, data.visitors_team.functions);
            // The header's team names are copied from the built teams, so they are the list
            // entry's names.
            mm.match_information.home_team = mm.home_team.name;
            mm.match_information.away_team = mm.away_team.name;
            // A null officials list is treated as empty, so the match then has no officials.
            foreach (officials o in data.officials ?? new List<officials>())
            {
                OfficialModel off = new OfficialModel(o.id, null, Translate.Trans_Role(o.role), o.firstname, o.lastname);
                off.position = o.position.ToString();
                // Match officials belong to neither team, unlike team staff, which take the side
                // of their team.
                off.side = Home_Away.None;
                mm.officials.Add(off);
            }
            return mm;
        }

        static TeamModel Build_Team(Home_Away side, string team_id, string club_id, string name, List<players> players,
            List<club_players> club_players, List<functions> functions)
        {
            TeamModel team = new TeamModel { id = team_id, club_id = club_id, name = name, side = side };
            foreach (players p in players ?? new List<players>())
            {
                // The first club player with the same member id supplies the licence and names;
                // with no match these stay unset.
                club_players person = club_players?.FirstOrDefault(n => n.member_id == p.member_id);
                PlayerModel player = new PlayerModel();
                player.id = p.member_id;
                player.side = side;
                player.shirt_number = Tools.ToInt(p.shirtnumber);
                if (person != null)
                {
                    player.license = person.member_number;
                    player.first_name = person.firstname;
                    player.last_name = person.lastname;
                }
                team.players.Add(player);
            }
            foreach (functions f in functions ?? new List<functions>())
            {
                // Team staff keep their member number as licence, while match officials are built
                // with null there.
                OfficialModel off = new OfficialModel(f.member_id, f.member_number, Translate.Trans_Role(f.role), f.firstname, f.lastname);
                off.position = f.position;
                off.side = side;
                team.officials.Add(off);
            }
            return team;
        }

        public static MatchLite Upload_Match(MatchModel match)
        {
            throw new NotSupportedException("The cloud API is not known");
        }
    }
}
