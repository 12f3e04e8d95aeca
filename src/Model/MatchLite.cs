/*
 * Plain property bag for one match: teams, name, date, time, series, object id and a Json.NET
 * JObject, with no logic.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model
{
    public class MatchLite
    {
        public string away_team { get; set; }
        public JObject big_object { get; set; }
        public string home_team { get; set; }
        public DateTime match_date { get; set; }
        public string match_name { get; set; }
        /// <summary>
        /// A separate string; nothing here keeps it in step with match_date.
        /// </summary>
        public string match_time { get; set; }
        public string object_id { get; set; }
        public string series { get; set; }
    }
}
