/*
 * Holds the status of one saved match file: its name, location, match number and date, whether it
 * has an error, and whether the match was started, completed, signed off or uploaded.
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
    public class MatchModelFileInfo
    {
        public string file { get; set; }
        public bool has_error { get; set; }
        public bool match_complete { get; set; }
        public string match_no { get; set; }
        public DateTime match_date { get; set; }
        public bool match_signoff { get; set; }
        public bool match_started { get; set; }
        public bool match_uploaded { get; set; }
        public string path { get; set; }
    }
}
