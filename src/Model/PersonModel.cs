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
    public class PersonModel
    {
        public object Clone()
        {
            throw new NotImplementedException();
        }
        public Hashtable errors { get; set; }
        public string first_name { get; set; }
        public string id { get; set; }
        public string last_name { get; set; }
        public string license { get; set; }
        public bool manually_added { get; set; }
        public void OnPropertyChanged(string name)
        {
            throw new NotImplementedException();
        }
        public Home_Away side { get; set; }
        public virtual bool Validate()
        {
            throw new NotImplementedException();
        }
    }
}
