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
    public class Comment
    {
        /// <summary>
        /// For the XML and JSON serialisers of the saved match.
        /// </summary>
        public Comment()
        {
        }
        public Comment(string message, Home_Away side, int set, int home_score, int away_score, bool b1 = false, bool b2 = false, bool b3 = false)
        {
        }
        public int away_score { get; set; }
        public string comment_ecaspe { get; set; }
        public string getset { get; set; }
        public string gettime { get; set; }
        public int home_score { get; set; }
        public string score { get; set; }
    }
}
