using System;
using System.Collections;
using System.ComponentModel;
using System.Xml.Serialization;
using Newtonsoft.Json;
using static TelviRa.Model.Enums.enums;
using TelviRa.Validation;

namespace TelviRa.Model
{
    /// <summary>
    /// What a player and an official share: identity, licence, side, and the per-field errors that
    /// Validate fills for the add/edit forms.
    /// </summary>
    public class PersonModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Form state (field name → Validation.Error), not match data: kept out of the saved match.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public Hashtable errors { get; set; } = new Hashtable();
        public string first_name { get; set; }
        public string id { get; set; }
        public string last_name { get; set; }
        public string license { get; set; }
        public bool manually_added { get; set; }
        public Home_Away side { get; set; }

        /// <summary>
        /// A person has nothing to check by default; players and officials override with their rules.
        /// </summary>
        public virtual bool Validate()
        {
            return true;
        }

        /// <summary>
        /// A copy for an edit form: changing or validating it leaves the original and its listeners
        /// untouched.
        /// </summary>
        public object Clone()
        {
            PersonModel copy = (PersonModel)MemberwiseClone();
            copy.PropertyChanged = null;
            copy.errors = new Hashtable();
            foreach (DictionaryEntry e in errors)
            {
                Error err = e.Value as Error;
                copy.errors.Add(e.Key, err == null ? e.Value : new Error(err.has_error, err.message));
            }
            return copy;
        }
    }
}
