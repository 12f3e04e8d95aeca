using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json.Linq;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;
using TelviRa.Model;

namespace TelviRa.Helper
{
    public class Api_Operations
    {
        public class Interface_Fields
        {
            public string uploadedby { get; set; }
            public string app_build_version { get; set; }
            public string cloud_build_version { get; set; }
        }

        public static bool DownloadBanner(MatchModel match)
        {
            throw new NotImplementedException();
        }
        public static Interface_Fields Get_Interface_Fields()
        {
            throw new NotImplementedException();
        }
        public static MatchModel Get_Match(string uuid)
        {
            throw new NotImplementedException();
        }
        public static MatchLite Upload_Match(MatchModel match)
        {
            throw new NotImplementedException();
        }
    }
}
