/*
 * Carries out home-official actions on a match and records them in the Action passed through.
 * Adding builds an official from input, appends it to the team, and stores its tagged values in
 * original. Editing snapshots the found official into original, applies input, then fills input
 * from the result. Deleting records the official's values and list position in original. mm with a
 * home team must be set before any call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelviRa.Model;
using TelviRa.Model.Enums;

namespace TelviRa.Experimental
{
    public class OfficialActions
    {
        public MatchModel mm { get; set; }

        #region Action Function

        public Action Add_Home_Officail(Action a)
        {
            OfficialModel o = new OfficialModel();
            // A property whose key is missing from input is skipped and keeps its OfficialModel
            // default.
            o = (OfficialModel)MapToObject(o, a, true);
            mm.home_team.officials.Add(o);
            // original receives the official as stored, so a later step can see exactly what was
            // added.
            a = this.MapToAction(o, a, false);
            return a;
        }

        public Action Edit_Home_Officail(Action a)
        {
            // FirstOrDefault yields null when no official has the id; nothing is edited then and,
            // as for an action that is not handled, null is returned.
            OfficialModel o = mm.home_team.officials.Cast<OfficialModel>().Where(n => n.id == a.input.id).FirstOrDefault();
            if (o == null)
                return null;
            // save current state
            a = this.MapToAction(o, a, false);

            //perform action
            this.MapToObject(o, a, true);
            // Keys already in input make Add throw and are swallowed, so only absent ones are
            // added; for example, input {id, role} gains first_name and the other tagged
            // properties with the official's current values, while id and role stay as given.
            a = this.MapToAction(o, a, true);

            return a;
        }

        public Action Delete_Home_Officail(Action a)
        {
            // An official with the input id must exist; a null o makes o.GetType() in MapToAction
            // throw outside its try.
            OfficialModel o = mm.home_team.officials.Cast<OfficialModel>().Where(n => n.id == a.input.id).FirstOrDefault();
            a = this.MapToAction(o, a, false);

            int index = mm.home_team.officials.IndexOf(o);
            // The dynamic assignment adds an indexof key to original that holds the official's
            // zero-based position in the list.
            a.original.indexof = index;

            return a;
        }

        #endregion

        #region Helper

        /// <summary>
        /// Copies each ActionData-tagged property of o into input or original; a key already
        /// present makes Add throw, and that is swallowed, so the first value stored wins.
        /// </summary>
        private Action MapToAction(object o, Action a, bool isinput)
        {
            IDictionary<string, object> v;

            if (isinput)
                v = (IDictionary<string, object>)a.input;
            else
                v = (IDictionary<string, object>)a.original;

            var properties = o.GetType().GetProperties();
            foreach (var p in properties)
            {
                //sensing for the decorator
                try
                {
                    var customAttributes = p.GetCustomAttributes(true);
                    foreach (var listAttribute in customAttributes)
                    {
                        var customAttribute = listAttribute as ActionData;
                        if (customAttribute != null)
                        {
                            v.Add(p.Name, p.GetValue(o, null));
                        }
                    }
                }
                catch
                {
                    //gonna eat it
                }
            }
            return a;
        }

        /// <summary>
        /// Reverse of MapToAction: it writes bag values back onto o's tagged properties and skips
        /// any property whose key is missing or whose value does not fit its type.
        /// </summary>
        private object MapToObject(object o, Action a, bool isinput)
        {
            IDictionary<string, object> v;

            if (isinput)
                v = (IDictionary<string, object>)a.input;
            else
                v = (IDictionary<string, object>)a.original;

            var properties = o.GetType().GetProperties();
            foreach (var p in properties)
            {
                //sensing for the decorator
                try
                {
                    var customAttributes = p.GetCustomAttributes(true);
                    foreach (var listAttribute in customAttributes)
                    {
                        var customAttribute = listAttribute as ActionData;
                        if (customAttribute != null)
                        {
                            p.SetValue(o, v[p.Name]);
                        }
                    }
                }
                catch (Exception e)
                {
                    string m = e.Message;
                }
            }

            return o;
        }


        #endregion
    }
}
