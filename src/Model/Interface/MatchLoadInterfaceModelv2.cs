using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Model.Api.v2.Model.Match;

namespace TelviRa.Model.Interface
{
    public class MatchLoadInterfaceModelv2 : IDisposable
    {
        public delegate void Error_EventHandler(object sender, string message);
        public delegate void Overwrite_File_EventHandler(object sender, string match_name);

        public MatchLoadInterfaceModelv2(GameManager gm)
        {
        }
        public void Action_Get_Local_Match_List(bool b)
        {
            throw new NotImplementedException();
        }
        public void Action_Get_Remote_Match_Data()
        {
            throw new NotImplementedException();
        }
        public bool Action_Load_Local_Match(object match)
        {
            throw new NotImplementedException();
        }
        public void Action_Load_Remote_Match(string match_name, bool overwrite)
        {
            throw new NotImplementedException();
        }
        public bool Check_Match_Exists(string match_no)
        {
            throw new NotImplementedException();
        }
        public void Dispose()
        {
            throw new NotImplementedException();
        }
        public event Error_EventHandler error_event;
        public bool is_busy { get; set; }
        public event Overwrite_File_EventHandler overwrite_file_event;
        public ObservableCollection<club_matches> remote_match_list { get; set; }
        public ObservableCollection<series_list_item> remote_series_list { get; set; }
        public void Reset()
        {
            throw new NotImplementedException();
        }
        public void Save()
        {
            throw new NotImplementedException();
        }
        public bool Validate(string match_no, string series, DateTime date, string hall, string home, string home_players, string home_officials, string away, string away_players, string away_officials, string officials, string match_format)
        {
            throw new NotImplementedException();
        }
    }
}
