/*
 * Holds one scheduled match: number, date and time, venue, home and guest team names, and three
 * official lists. The lists are observable collections, so bound views are notified as items are
 * added or removed.
 */
using System;
using System.Collections.ObjectModel;

namespace TelviRa.Model
{
    public class MatchItemModel
    {
        public int id { get; set; }
        public DateTime date_time { get; set; }
        public string location_name { get; set; }
        public string localtion_city { get; set; }
        public string number { get; set; }
        public string team_home { get; set; }   
        public string team_guest { get; set; }
        public ObservableCollection<OfficialModel> officials { get; set; }
        public ObservableCollection<OfficialModel> home_team_officials { get; set; }
        public ObservableCollection<OfficialModel> away_team_officials { get; set; }

        /// <summary>
        /// All three lists are created here, so callers can add to them without null checks.
        /// </summary>
        public MatchItemModel()
        {
            officials = new ObservableCollection<OfficialModel>();
            home_team_officials = new ObservableCollection<OfficialModel>();
            away_team_officials = new ObservableCollection<OfficialModel>();
        }
    }
}
