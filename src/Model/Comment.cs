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
        public Comment(string message, Home_Away side, int set, int home_score, int away_score, bool is_set_comment = false, bool b2 = false, bool b3 = false)
        {
            // A note of the scoresheet: its text, the team it concerns, the set and the score when
            // it was made, and whether it is a note of the set.
            comment_ecaspe = message;
            this.side = side;
            this.set = set;
            this.home_score = home_score;
            this.away_score = away_score;
            this.is_set_comment = is_set_comment;
            time = DateTime.Now;
        }
        public int away_score { get; set; }
        public string comment_ecaspe { get; set; }
        /// <summary>
        /// The set's number (set + 1).
        /// </summary>
        public string getset { get { return (set + 1).ToString(); } }
        public string gettime { get { return time.ToString("dd/MM/yyyy HH:mm"); } }
        public int home_score { get; set; }
        /// <summary>
        /// "home:away"; empty when no score was given (CommentBox passes -1).
        /// </summary>
        public string score { get { return home_score < 0 ? "" : home_score + ":" + away_score; } }
        public Home_Away side { get; set; }
        /// <summary>
        /// Index of the set (0 for the first set).
        /// </summary>
        public int set { get; set; }
        public bool is_set_comment { get; set; }
        public DateTime time { get; set; }
    }
}
