/*
 * Builds Action records for the executer to run. Every record starts from a fixed base of scores
 * and the current time. Values either arrive as named arguments assigned to the dynamic input bag,
 * or are taken by reflection from each ActionData-tagged property of an OfficialModel. The action
 * kind is set last, and the record is returned without being run.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using TelviRa.Model;
using TelviRa.Model.Enums;

namespace TelviRa.Experimental
{
    public class ActionConverter
    {
        /// <summary>
        /// Each action starts with home_score 1, away_score 0 and the local time of creation.
        /// </summary>
        private Action GetBaseAction()
        {
            Action a = new Action();
            a.home_score = 1;
            a.away_score = 0;
            a.date_time = DateTime.Now;

            return a;
        }

        //administrate off the action
        public Action Administrator_Add_Officail(string first_name, string last_name, string role, string license)
        {
            // Assigning through the dynamic ExpandoObject adds a key of each name to input; the
            // kind is always add_home_official, whatever role is passed.
            Action a = this.GetBaseAction();
            a.input.first_name = first_name;
            a.input.last_name = last_name;
            a.input.role = role;
            a.input.license = license;
            a.action = enums.enum_action.add_home_official;
            return a;
        }

        public Action Build_official(OfficialModel off, enums.enum_action ea)
        {
            return this.Create_Map(off, ea);
        }

        public Action Create_Map(object o, enums.enum_action ea)
        {
            Action a = this.GetBaseAction();
            // v and a.input are the same dictionary, so each Add through v shows up as a field of
            // input.
            a.input = new ExpandoObject();
            IDictionary<string, object> v = (IDictionary<string, object>)a.input;

            try
            {
                // Properties come from OfficialModel, not from o's runtime type, so o must be an
                // OfficialModel; otherwise GetValue throws.
                var properties = typeof(OfficialModel).GetProperties();
                foreach (var p in properties)
                {
                    //sensing for the decorator
                    var customAttributes = p.GetCustomAttributes(true);
                    foreach (var listAttribute in customAttributes)
                    {
                        var customAttribute = listAttribute as ActionData;
                        if (customAttribute != null)
                        {
                            // The try wraps the whole loop, so the first exception ends the copy,
                            // and the action is still returned with the keys added so far.
                            v.Add(p.Name, p.GetValue(o, null));
                        }
                    }
                }
            }
            catch(Exception e)
            {
                string m = e.Message;
            }
            
            a.action = ea;
            return a;
        }

    }
}
