/*
 * Models a match-list response that holds clubs and referees, each with their matches, and turns
 * it into a grouped list. BuildMatchData makes one club_list_item per distinct club number, then
 * one per distinct referee province name, and fills each with series_list_item groups of
 * club_matches. clubs and referees both offer GetSeries and GetMatchNumbers. Only GetSeries
 * replaces a null match list with an empty one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace TelviRa.Model.Api.v2.Model.Match
{
    public class clubs
    {
        public string club_id { get; set; }
        public string club_number { get; set; }
        public string club_name { get; set; }
        public string club_myfunction { get; set; }
        public List<club_matches> club_matches { get; set; }
        /// <summary>
        /// Returns sorted distinct series names; a null club_matches is replaced by an empty list
        /// here, so this call changes the object.
        /// </summary>
        public ObservableCollection<string> GetSeries()
        {
            if (club_matches == null)
                club_matches = new List<club_matches>();

            // Sorting before Distinct keeps the order, because Distinct keeps the first occurrence
            // of each name in sequence.
            var series = club_matches.OrderBy(n => n.match_seriename).Select(n => n.match_seriename).Distinct();
            return new ObservableCollection<string>(series);
        }
        public ObservableCollection<string> GetMatchNumbers(string seriename)
        {
            // Labels are Match_Number_Date values ordered by match_number compared as text, so
            // "10" comes before "9"; equal labels appear once.
            var numbers = club_matches.Where(n => n.match_seriename == seriename).OrderBy(n => n.match_number).Select(n => n.Match_Number_Date).Distinct();
            return new ObservableCollection<string>(numbers);
        }
    }
    /// <summary>
    /// One top-level entry: when is_ref is false, name is a club number; when true, it is a referee
    /// province name. series starts empty and BuildMatchData fills it.
    /// </summary>
    public class club_list_item
    {
        private bool _is_ref;
        private string _name;
        public ObservableCollection<series_list_item> series { get; set; } = new ObservableCollection<series_list_item>();
        public club_list_item(bool is_ref, string name)
        {
            this.is_ref = is_ref;
            this.name = name;
        }
        public bool is_ref
        {
            get
            {
                return _is_ref;

            }
            set
            {
               
                _is_ref = value;

            }
        }

        public string name
        {
            get
            {
                return _name;
            }
            set
            {
               
                _name = value;
            }
        }
    }
    public class series_list_item
    {
        public series_list_item(string name)
        {
            this.name = name;
        }
        public ObservableCollection<club_matches> matches { get; set; }
        private string _name;
        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                
                _name = value;
            }
        }

    }
    /// <summary>
    /// One match row, used by both clubs and referees; every field is kept as a string.
    /// </summary>
    public class club_matches
    {
        public string match_id { get; set; }
        public string match_number { get; set; }
        public string match_seriename { get; set; }
        public string serie_id { get; set; }
        public string match_date { get; set; }
        public string match_time { get; set; }
        public string match_home_team { get; set; }
        public string match_visitors_team { get; set; }
        /// <summary>
        /// Excluded from JSON. Appends match_date as dd/MM/yyyy to the number; a null date converts
        /// to DateTime.MinValue, so number "7" gives "7 01/01/0001".
        /// </summary>
        [Newtonsoft.Json.JsonIgnore]
        public string Match_Number_Date
        {
            get
            {
                // A date that Convert.ToDateTime cannot parse under the current culture throws,
                // and then only the number is returned.
                try
                {
                    DateTime mydate = Convert.ToDateTime(match_date);
                    return match_number + " " + mydate.ToString("dd/MM/yyyy");
                }
                catch
                {
                    return match_number;
                }
            }
        }
    }

    public class referees
    {
        public string referee_id { get; set; }
        public string referee_name { get; set; }
        public string referee_province_id { get; set; }
        public string referee_province_name { get; set; }
        public List<club_matches> referee_matches { get; set; }

        public ObservableCollection<string> GetSeries()
        {
            if (referee_matches == null)
                referee_matches = new List<club_matches>();

            var series = referee_matches.OrderBy(n => n.match_seriename).Select(n => n.match_seriename).Distinct();
            return new ObservableCollection<string>(series);

        }
        public ObservableCollection<string> GetMatchNumbers(string seriename)
        {
            // Unlike the club version, this returns bare match numbers without dates.
            var numbers = referee_matches.Where(n => n.match_seriename == seriename).OrderBy(n => n.match_number).Select(n => n.match_number).Distinct();
            return new ObservableCollection<string>(numbers);

        }
    }
    public class response
    {
        public string result { get; set; }
        public string message { get; set; }
        public string username { get; set; }
        public List<clubs> clubs { get; set; }
        public List<referees> referees { get; set; }

        /// <summary>
        /// True whenever referees is non-null, even when the list is empty.
        /// </summary>
        public bool is_referee_data
        {
            get
            {
                if (referees == null)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// Builds the display tree: club entries first, then province entries, each sorted by name;
        /// inside each entry the series are sorted by name.
        /// </summary>
        public ObservableCollection<club_list_item> BuildMatchData()
        {
            ObservableCollection<club_list_item> col = new ObservableCollection<club_list_item>();
            if (clubs != null)
            {
                // Clubs that share a number merge into one entry.
                var Club_Numbers = clubs.OrderBy(n => n.club_number).Select(n => n.club_number).Distinct();
                // build the main list
                foreach (var item in Club_Numbers)
                {
                    club_list_item matchlist = new club_list_item(false, item);
                    col.Add(matchlist);
                }
            }
            
            if (referees != null)
            {
                var Province_Names = referees.OrderBy(n => n.referee_province_name).Select(n => n.referee_province_name).Distinct();
                // build the main list
                foreach (var item in Province_Names)
                {
                    club_list_item matchlist = new club_list_item(true, item);
                    col.Add(matchlist);
                }
            }
            // now build the series
            // now build the match
            foreach (club_list_item q in col)
            {
                if (q.is_ref == false)
                {
                    // Only the first club with this number supplies matches.
                    var club = clubs.Where(n => n.club_number == q.name)?.FirstOrDefault();
                    if (club != null)
                    {
                        var series = club.GetSeries();
                        foreach (string ser in series)
                        {
                            var ser_listitem = new series_list_item(ser);
                            // club_matches is non-null here because GetSeries has just replaced a
                            // null list; club matches are ordered by match_number.
                            var matches = club.club_matches.Where(n => n.match_seriename == ser).OrderBy(n => n.match_number);

                            ser_listitem.matches = new ObservableCollection<club_matches>(matches.ToList());
                            q.series.Add(ser_listitem);
                        }
                    }
                }
                else if (q.is_ref == true)
                {
                    // The province entry holds the matches of all its referees, each match once.
                    var referee = new referees { referee_matches = referees.Where(n => n.referee_province_name == q.name)
                        .SelectMany(n => n.referee_matches ?? new List<club_matches>()).GroupBy(n => n.match_id).Select(n => n.First()).ToList() };
                    // The pooled list joins all referees of the province, counts a null
                    // referee_matches as empty and keeps one match per match_id.
                    if (referee != null)
                    {
                        // The temporary referees object exists to reuse GetSeries on the pooled
                        // matches.
                        var series = referee.GetSeries();
                        foreach (string ser in series)
                        {
                            var ser_listitem = new series_list_item(ser);
                            // Referee matches inside a series are ordered by match_date compared
                            // as text, not by number.
                            var matches = referee.referee_matches.Where(n => n.match_seriename == ser).OrderBy(n => n.match_date);

                            ser_listitem.matches = new ObservableCollection<club_matches>(matches.ToList());
                            q.series.Add(ser_listitem);
                        }
                    }
                }

            }
            return col;
        }

        // Returns the club by Number
        public clubs GetClub(string club_number)
        {
            // Returns the first club whose number is equal, or null when clubs is null or no
            // number matches.
            if (clubs != null)
            {
                foreach (var club in clubs)
                {
                    if (club.club_number == club_number)
                    {
                        return club;
                    }
                }
            }
            return null;
        }


    }
}
