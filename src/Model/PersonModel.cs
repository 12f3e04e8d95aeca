using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Validation;
using Xamarin.Forms;

namespace TelviRa.Model
{
    public class PersonModel : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A shallow copy, without the listeners of the original: an edit page can work on it and
        /// leave the listed person untouched.
        /// </summary>
        public object Clone()
        {
            PersonModel copy = (PersonModel)MemberwiseClone();
            copy.PropertyChanged = null;
            return copy;
        }
        /// <summary>
        /// Validation.Error per field name, as the edit pages bind them (errors[first_name] ...);
        /// rebuilt by each model, so not saved with the match.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore, Newtonsoft.Json.JsonIgnore]
        public Hashtable errors { get; set; }
        public string first_name { get; set; }
        public string id { get; set; }
        public string last_name { get; set; }
        public string license { get; set; }
        public bool manually_added { get; set; }
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        public Home_Away side { get; set; }
        public virtual bool Validate()
        {
            return true;
        }
    }
}
