/*
 * Dispatches an Action to the OfficialActions handler for its kind and owns the match state those
 * handlers change. The constructor builds an empty match with a home team, because the handlers
 * work on mm.home_team directly. Run returns the handler's updated Action, or null for kinds it
 * does not route. Its two mapping methods copy ActionData-tagged properties between an object and
 * the input or original bag of an Action.
 */
using System;
using System.Collections.Generic;
using TelviRa.Model.Enums;

namespace TelviRa.Experimental
{
    public class ActionExecuter
    {
        public OfficialActions action { get; set; }

        public ActionExecuter()
        {
            // Handlers read action.mm.home_team directly, so the match and team must exist before
            // Run is called.
            action = new OfficialActions();
            action.mm = new Model.MatchModel();
            action.mm.home_team = new Model.TeamModel();
        }

        //this needs to return a action to pass on
        public Action Run(Action a)
        {
            // Only the add and edit home-official kinds are routed; every other kind prints a line
            // and gives null.
            switch (a.action)
            {
                case enums.enum_action.add_home_official:
                    return action.Add_Home_Officail(a);

                case enums.enum_action.edit_home_official:
                    return action.Edit_Home_Officail(a);

                default:
                    Console.WriteLine("Default case");
                    return null;
            }
        }

        public Action MapToAction(object o, Action a, bool isinput)
        {
            IDictionary<string, object> v;

            // true reads or writes the input bag of requested values; false uses original, the
            // values before the action.
            if (isinput)
                v = (IDictionary<string, object>)a.input;
            else
                v = (IDictionary<string, object>)a.original;

            // Uses the object's runtime type, so any class with ActionData-tagged properties can
            // be mapped.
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
                            // Add throws if the bag already has this key; the per-property catch
                            // swallows it, so the existing entry keeps its value and later
                            // properties are still copied.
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
                            // v[p.Name] throws when the bag lacks the key, and SetValue throws on
                            // a type mismatch; either way this property keeps its value and the
                            // loop moves on.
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
    }
}
