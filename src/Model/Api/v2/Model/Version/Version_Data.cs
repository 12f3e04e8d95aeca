/*
 * One app version entry, as read by GetVersion, with an int beta value.
 */
using System;

namespace TelviRa.Model.Api.v2.Model.Version
{
    public class Version_Data
    {
        public int beta { get; set; }
        public string Version { get; set; }
        public string Url { get; set; }
    }
}
