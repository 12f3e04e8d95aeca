using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Validation;
using Xamarin.Forms;

namespace TelviRa.Model
{
    /// <summary>
    /// What a player and an official share: who they are, their side, and the field errors of
    /// their last Validate.
    /// </summary>
    public class PersonModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A copy to edit (the edit page works on it and the original stays as it was): validating
        /// it or raising its changes leaves the original's errors and listeners untouched.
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
        [XmlIgnore, JsonIgnore]
        public Hashtable errors { get; set; } = new Hashtable();
        public string first_name { get; set; }
        public string id { get; set; }
        public string last_name { get; set; }
        public string license { get; set; }
        public bool manually_added { get; set; }
        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        public Home_Away side { get; set; }
        public virtual bool Validate()
        {
            return true;
        }
    }
}
