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
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace TelviRa.Model
{
    /// <summary>
    /// A player of a team: squad flags set in the match set-up, the court state of the current set,
    /// and per-set records indexed by set id (five sets at most).
    /// </summary>
    public class PlayerModel : PersonModel
    {
        private bool _available;
        /// <summary>
        /// Picked for the match squad; raises a change so the set-up lists follow, as
        /// OfficialModel.available does.
        /// </summary>
        public bool available
        {
            get { return _available; }
            set
            {
                _available = value;
                OnPropertyChanged("available");
            }
        }
        public bool banned_First_Libero { get; set; }
        public bool can_be_swapped { get; set; }
        public bool captain { get; set; }
        public int current_position { get; set; }
        public string end_signoff { get; set; }
        public bool field_captain { get; set; }
        public bool First_Libero { get; set; }
        public bool injured { get; set; }
        public bool injured_First_Libero { get; set; }
        public bool injured_player_on_field { get; set; }
        public bool IsDirty { get; set; }
        public bool liberal_played { get; set; }
        public bool liberals { get; set; }
        public bool libero_keep_on_field { get; set; }
        public bool libero_on_court { get; set; }
        public DateTime license_end { get; set; }
        public DateTime license_start { get; set; }
        /// <summary>
        /// Marks the player changed, so a VolleyButton showing it draws it again.
        /// </summary>
        public void MakeDirty()
        {
            IsDirty = true;
        }
        public void MakeMeClean()
        {
            IsDirty = false;
        }
        public bool match_ban { get; set; }
        public int old_position { get; set; }
        [XmlIgnore, JsonIgnore]
        public ImageSource picture_img { get; set; }
        public SanctionModel player_sanction { get; set; }
        public string[] player_swapped_with_id { get; set; } = new string[5];
        public int[] player_swapped_with_shirt_no { get; set; } = new int[5];
        public int position { get; set; }
        public bool released { get; set; }
        public string role { get; set; }
        public int role_index { get; set; }
        public bool selected { get; set; }
        public bool serving { get; set; }
        public bool set_ban { get; set; }
        private int _shirt_number;
        /// <summary>
        /// Raises a change of player_info, the player's line in the lists, which shows it.
        /// </summary>
        public int shirt_number
        {
            get { return _shirt_number; }
            set
            {
                _shirt_number = value;
                OnPropertyChanged("player_info");
            }
        }
        public int[] start_position { get; set; } = new int[5];
        public bool swap_count_exceeded { get; set; }
        /// <summary>
        /// The team of the player's side in the current match; not saved, as the team holds its
        /// players.
        /// </summary>
        [XmlIgnore, JsonIgnore]
        public TeamModel team { get { return Variables.gm.current_match?.Side(side); } }
        /// <summary>
        /// The player's line in the player lists (PlayerSelect).
        /// </summary>
        public string player_info
        {
            get { return shirt_number + " " + last_name + " " + first_name; }
        }

        /// <summary>
        /// Error entries under the names AddPlayer binds; made on the first Validate, as a player
        /// read back from a saved match has none.
        /// </summary>
        void Config()
        {
            Hashtable h = new Hashtable();

            h.Add("first_name", new Error(false, ""));
            h.Add("last_name", new Error(false, ""));
            h.Add("shirt_number", new Error(false, ""));

            errors = h;
        }

        /// <summary>
        /// Checks all three fields before returning, as OfficialModel does, so every message is
        /// refreshed in one pass.
        /// </summary>
        public override bool Validate()
        {
            bool v_pass = true;
            if (errors == null || !errors.ContainsKey("shirt_number"))
                Config();

            if (shirt_number < 1)
            {
                ((Error)errors["shirt_number"]).message = "Missing Shirt Number";
                v_pass = false;
            }
            else
            {
                ((Error)errors["shirt_number"]).message = "";
            }

            if (string.IsNullOrWhiteSpace(first_name))
            {
                ((Error)errors["first_name"]).message = "Missing First Name";
                v_pass = false;
            }
            else
            {
                ((Error)errors["first_name"]).message = "";
            }

            if (string.IsNullOrWhiteSpace(last_name))
            {
                ((Error)errors["last_name"]).message = "Missing Last Name";
                v_pass = false;
            }
            else
            {
                ((Error)errors["last_name"]).message = "";
            }

            OnPropertyChanged("errors");

            return v_pass;
        }
    }
}
