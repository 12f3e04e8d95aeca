/*
 * Data classes for a single match payload. match holds the score and other match fields, plus home
 * and visitors clubs, home and visitors teams, and the officials list. Each club lists
 * club_players with personal and suspension fields, while each team lists players, who carry only
 * member_id, shirtnumber and picture, and functions, which describe team staff with role and
 * position. The home and visitors types have the same shape but are separate classes.
 */
using System.Collections.Generic;

namespace TelviRa.Model.Api.v2.Model.MatchData
{
    public class club_players
    {
        public string member_id { get; set; }
        public string member_number { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string gender { get; set; }
        public string birthdate { get; set; }
        public string nationality { get; set; }
        /// <summary>
        /// Suspension state and its from and until bounds are kept as strings, not as bool or
        /// dates.
        /// </summary>
        public string suspended { get; set; }
        public string suspended_reason { get; set; }
        public string suspended_from { get; set; }
        public string suspended_until { get; set; }
        public string picture { get; set; }
    }
    public class functions
    {
        public string member_id { get; set; }
        public string member_number { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string gender { get; set; }
        public string birthdate { get; set; }
        public string nationality { get; set; }
        public string role { get; set; }
        public string position { get; set; }
    }
    /// <summary>
    /// Club-level roster: unlike home_team, it carries full player details in club_players.
    /// </summary>
    public class home_club
    {
        public string club_id { get; set; }
        public string club_name { get; set; }
        public List<club_players> club_players { get; set; }
    }
    /// <summary>
    /// Team-level selection, linked to its club through team_club_id.
    /// </summary>
    public class home_team
    {
        public string team_id { get; set; }
        public string team_club_id { get; set; }
        public List<players> players { get; set; }
        public List<functions> functions { get; set; }
    }
    public class match
    {
        public string result { get; set; }
        public string message { get; set; }
        public string action { get; set; }
        public string username { get; set; }
        public string match_id { get; set; }
        public string serie_id { get; set; }
        public string match_province_id { get; set; }
        public string match_number { get; set; }
        public string match_category { get; set; }
        /// <summary>
        /// The only bool among the match fields; the rest, including score and sets, are strings.
        /// </summary>
        public bool match_lite { get; set; }
        public string match_date { get; set; }
        public string match_time { get; set; }
        public string match_sporthall { get; set; }
        public string match_score { get; set; }
        public string match_sets { get; set; }
        public string match_rscore { get; set; }
        public string match_rsets { get; set; }
        public string match_comments { get; set; }
        public home_club home_club { get; set; }
        public visitors_club visitors_club { get; set; }
        public home_team home_team { get; set; }
        public visitors_team visitors_team { get; set; }

        
        public List<officials> officials { get; set; }
    }

    /// <summary>
    /// Unlike functions, role_id and position are ints here, and the identifier is id rather than
    /// member_id.
    /// </summary>
    public class officials
    {
        public string id { get; set; }
        public string firstname { get; set; }
        public string lastname { get; set; }
        public string gender { get; set; }
        public string birthdate { get; set; }
        public string nationality { get; set; }
        public int role_id { get; set; }
        public string role { get; set; }
        public int position { get; set; }
    }
    /// <summary>
    /// A team entry holding only member_id, shirt number and picture; names and birthdates sit on
    /// club_players and functions, which also have a member_id.
    /// </summary>
    public class players
    {
        public string member_id { get; set; }
        public string shirtnumber { get; set; }
        public string picture { get; set; }
    }
    public class visitors_club
    {
        public string club_id { get; set; }
        public string club_name { get; set; }
        public List<club_players> club_players { get; set; }
    }
    public class visitors_team
    {
        public string team_id { get; set; }
        public string team_club_id { get; set; }
        public List<players> players { get; set; }
        public List<functions> functions { get; set; }
    }
}
