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
    /// <summary>
    /// A note of the scoresheet: its text, the team it concerns, the set and the score when it
    /// was made. Kept in MatchModel.comments (match notes) and SetModel.comments (set notes).
    /// </summary>
    public class Comment
    {
        public Comment()
        {
        }
        public Comment(string message, Home_Away side, int set, int home_score, int away_score, bool is_set_comment = false, bool b2 = false, bool b3 = false)
        {
            comment_ecaspe = message;
            this.side = side;
            this.set = set;
            this.home_score = home_score;
            this.away_score = away_score;
            this.is_set_comment = is_set_comment;
            time = DateTime.Now;
        }
        public string comment_ecaspe { get; set; }
        public Home_Away side { get; set; }
        /// <summary>
        /// Index of the set (0 for the first set).
        /// </summary>
        public int set { get; set; }
        public int home_score { get; set; }
        public int away_score { get; set; }
        public bool is_set_comment { get; set; }
        public DateTime time { get; set; }
        public string gettime { get { return time.ToString("dd/MM/yyyy HH:mm"); } }
        public string getset { get { return (set + 1).ToString(); } }
        /// <summary>
        /// "home:away"; empty when no score was given (CommentBox passes -1).
        /// </summary>
        public string score { get { return home_score < 0 ? "" : home_score + ":" + away_score; } }
    }
}
