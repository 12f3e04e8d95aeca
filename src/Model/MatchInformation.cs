/*
 * Describes a single match with its identifiers, division and series, home and away team names,
 * competition, city, country, venue, match number and date and time. It also carries six
 * enum-typed classifications: nature of match, match type, league or series, age range, gender and
 * category.
 */
using System;

namespace TelviRa.Model
{
    public class MatchInformation
    {
        // Match Data
        public string match_id { get; set; }
        public string match_province_id { get; set; }

        public string division_name { get; set; }
        public string series { get; set; }
        public string series_id { get; set; }

        public string home_team { get; set; }
        public string away_team { get; set; }

        public string Name_Of_Competition { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string Location_Name { get; set; }

        public string Match_Number { get; set; } // Match Number split by "/"
        public string File_Match_Number // Match Number split by "-" 
        {
            get
            {
                // Computed on every read, and each slash is replaced. For example, Match_Number
                // "12/345" gives "12-345".
                return Match_Number.Replace("/", "-");
            }
        }

        public DateTime Match_Date_Time { get; set; }
             
        // For a specific nature_of_match
        public enum enum_nature_of_match
        {
            Head, Reserve, Cup
        }

        // For a specific match_type
        public enum enum_match_type
        {
            International, National, Rural, Provincial, Regional
        }

        // For a specific league_series
        public enum enum_league_series
        {
            League, Series 
        }

        // For a specific age_range
        public enum enum_age_range
        {
            Seniors,U19, U17, U15, U13, U11
        }

        // For Gender
        public enum enum_gender
        {
            Male, Female
        }

        // For Category
        public enum enum_category
        {
            Senior, Junior, Youth
        }




        // Values
        public enum_nature_of_match Nature_of_match { get; set; }
        public enum_match_type Match_Type { get; set; }
        public enum_league_series League_Series { get; set; }
        public enum_age_range Age_Range { get; set; }
        public enum_gender Gender { get; set; }
        public enum_category Category { get; set; }
    }
}
