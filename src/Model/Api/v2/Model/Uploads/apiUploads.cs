/*
 * Json.NET shapes for upload listings: item is one upload with every field as a string, and
 * responce wraps a list of items.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TelviRa.Model.Api.v2.Model.Uploads
{
    public class item
    {
        public string id { get; set; }
        public string filename { get; set; }
        public string uploadtype { get; set; }
        public string uploaded_datetime { get; set; }
        public string match_no { get; set; }

    }

    public class responce
    {
        public List<item> items { get; set; }
    }
}
