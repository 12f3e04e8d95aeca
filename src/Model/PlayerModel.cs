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
    public class PlayerModel : PersonModel
    {
        public bool available { get; set; }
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
        public void MakeDirty()
        {
            throw new NotImplementedException();
        }
        public void MakeMeClean()
        {
            throw new NotImplementedException();
        }
        public bool match_ban { get; set; }
        public int old_position { get; set; }
        public ImageSource picture_img { get; set; }
        public SanctionModel player_sanction { get; set; }
        public string[] player_swapped_with_id { get; set; }
        public int[] player_swapped_with_shirt_no { get; set; }
        public int position { get; set; }
        public bool released { get; set; }
        public string role { get; set; }
        public int role_index { get; set; }
        public bool selected { get; set; }
        public bool serving { get; set; }
        public bool set_ban { get; set; }
        public int shirt_number { get; set; }
        public int[] start_position { get; set; }
        public bool swap_count_exceeded { get; set; }
        public TeamModel team { get; set; }
    }
}
