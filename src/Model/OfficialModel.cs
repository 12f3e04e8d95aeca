/*
 * Models an official built on PersonModel, with role and position, an availability flag that
 * raises change notifications, an optional sanction and an end-set signoff string. Whether the
 * official may sign off is derived from the role text. Every constructor ends by calling Config,
 * which installs the errors table. Validate later writes first-name, last-name and role messages
 * into that table and then raises one "errors" change notification.
 */
using System.Collections.Generic;
using TelviRa.Validation;
using System.Runtime.CompilerServices;
using TelviRa.Experimental;
using System.Collections;
using TelviRa.Helper;

namespace TelviRa.Model
{
    public class OfficialModel : PersonModel
    {
        ////////////////////////////////////////////////////
        //
        // INOTIFYPROPERTYCHANGED - Oneway binding 
        //
        // Here we call OnPropertyChanged
        // In this Model we want to know if the
        // value is mark as available - check in List
        ////////////////////////////////////////////////////
        private bool _available;
        /// <summary>
        /// The setter raises the "available" notification on every assignment, even when the value
        /// does not change.
        /// </summary>
        public bool available
        {
            get
            {
                return _available;
            }
            set
            {
                _available = value;
                OnPropertyChanged("available"); // Inform about Changes
            }
        }


      
        // Role (is special if it is beeing changed on the officials tab)
        private string _role = "";
        /// <summary>
        /// The getter maps a null backing value to an empty string, so Allowed_Signoff, Validate
        /// and the text properties see "" rather than null for an unset role.
        /// </summary>
        [ActionData]
        public string role
        {
            get {
                if (string.IsNullOrEmpty(_role))
                    return "";
                else
                    return _role;
            }
            set
            {
                _role = value;
            }
        }


        public string position { get; set; } = "";


        public int role_index { get; set; }   // 0 to 2 for Teams

        // For Team Officials
        public bool swap_count_exceeded { get; set; }

        // Official Sanction Details
        private SanctionModel _official_sanction;
        public SanctionModel official_sanction
        {
            get { return _official_sanction; }
            set { _official_sanction = value; }
        }

        // Sring to store end set signoff
        private string _end_signoff;
        public string end_signoff
        {
            get { return _end_signoff; }
            set { _end_signoff = value; }
        }

        // This funtcion determines if the user can sign off
        public bool Allowed_Signoff
        {
            get
            {
                // Matching is exact and case-sensitive. For example, "Referee 2" and "Away
                // Captain" give true, "Assistant Coach" gives false, and "referee", any unlisted
                // role or an empty role falls through to the final false.
                if (role != null)
                {
                    switch (role)
                    {
                        case "Linesman":
                            return false;
                        case "Field Deputy":
                            return false;
                        case "Referee":
                            return true;
                        case "Referee 1":
                            return true;
                        case "Referee 2":
                            return true;
                        case "Referee 3":
                            return true;
                        case "Coach":
                            return false;
                        case "Home Captain":
                            return true;
                        case "Captain":
                            return true;
                        case "Assistant Coach":
                            return false;
                        case "Score Keeper":
                            return true;
                        case "Score Keeper 1":
                            return true;
                        case "Score Keeper 2":
                            return true;
                        case "Away Captain":
                            return true;
                    }
                }

                return false;
            }
        }

        // Official Constructors
        public OfficialModel(string id, string license, string role, string first_name, string last_name, bool manually_added = false)
        {
            // Properties are assigned first and Config runs last. This is the only constructor
            // that sets manually_added.
            this.id = id;
            this.license = license;
            this.role = role;
            this.manually_added = manually_added;
            this.first_name = first_name;
            this.last_name = last_name;

            Config();
        }

        public OfficialModel(string license, string role, string first_name, string last_name)
        {
            // When no id is passed, one is taken from Tools.Creat_GUID; the (license, role)
            // overload does the same.
            this.id = Tools.Creat_GUID();
            this.license = license;
            this.role = role;
            this.first_name = first_name;
            this.last_name = last_name;


            Config();
        }

        public OfficialModel(string license, string role)
        {
            this.id = Tools.Creat_GUID();
            this.license = license;
            this.role = role;

            Config();
        }

        public OfficialModel(string id, string license, string role)
        {
            this.id = id;
            this.license = license;
            this.role = role;

            Config();
        }

        public OfficialModel()
        {
            Config();
        }

        /// <summary>
        /// Builds a fresh table with exactly the three keys that Validate casts and writes to,
        /// replacing any table assigned earlier. Validate depends on these keys being present.
        /// </summary>
        void Config()
        {
            Hashtable h = new Hashtable();

            h.Add("first_name", new Error(false, ""));
            h.Add("last_name", new Error(false, ""));
            h.Add("role", new Error(false, ""));

            errors = h;
        }

        public string official_info
        {
            get
            {
                // There is no space before the parenthesis or before the license. For example,
                // last_name "B", first_name "A", role "Coach", position "1" and license "L9" give
                // "B A(Coach 1)L9".
                return last_name + " " + first_name + "(" + role + " " + position + ")" + license;
            }
        }

        public override string ToString()
        {
            // Same text as official_info but without the license.
            return last_name + " " + first_name + "(" + role + " " + position + ")";
        }

        public override bool Validate()
        {
            // All three checks run even after one fails, so every field's message is refreshed on
            // each call.
            bool v_pass = true;
        
            // 
            // Validate First Name
            //
            if (string.IsNullOrWhiteSpace(first_name))
            {
                ((Error)errors["first_name"]).message = "Missing First Name";
                // A name that is null, empty or only whitespace fails. A passing name has its
                // message reset to an empty string.
                v_pass = false;

            }
            else
            {
                ((Error)errors["first_name"]).message = "";
                
            }

            ///
            /// Validate Last Name
            ///
            if (string.IsNullOrWhiteSpace(last_name))
            {
                ((Error)errors["last_name"]).message = "Missing Last Name";
                v_pass = false;
            }
            else
            {
                ((Error)errors["last_name"]).message = "";
            }


            ///
            /// Validate Role
            ///
            if (role == "")
            {
                ((Error)errors["role"]).message = "Missing Role";
                // Role fails only when it is exactly empty, which includes an unset role because
                // the getter returns "". A role made only of spaces passes.
                v_pass = false;

            }
            else
            {
                ((Error)errors["role"]).message = "";
            }

            // Inform any change about the validation
            OnPropertyChanged("errors");


            // True only when first name, last name and role all passed.
            return v_pass;
        }
    }
}
