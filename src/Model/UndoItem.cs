/*
 * Holds one undo entry as plain settable properties: both teams' scores, an id, a name and a side,
 * with no behaviour of its own.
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
    public class UndoItem
    {
        public int away_score { get; set; }
        public int home_score { get; set; }
        public string id { get; set; }
        public string name { get; set; }
        public Home_Away side { get; set; }
    }
}
