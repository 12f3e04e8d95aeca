/*
 * Holds one recorded action: its kind, the scores, a timestamp, and two ExpandoObject bags, with
 * input for the requested values and original for prior values.
 */
using System;
using TelviRa.Model.Enums;

namespace TelviRa.Experimental
{
    public class Action
    {
        public dynamic input { get; set; } = new System.Dynamic.ExpandoObject();
        public dynamic original { get; set; } = new System.Dynamic.ExpandoObject();
        public enums.enum_action action { get; set; }
        public int home_score { get; set; }
        public int away_score { get; set; }
        public DateTime date_time { get; set; }
    }

    /// <summary>
    /// Marker attribute with no data; the mappers copy only the properties that carry it.
    /// </summary>
    public class ActionData : Attribute
    {
        public ActionData()
        {
        }
    }

}
