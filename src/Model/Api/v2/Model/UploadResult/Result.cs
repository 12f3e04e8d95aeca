/*
 * Response model for an upload, with status, the uploaded file's details, the match number and the
 * user's clubs. Its clubs class is a separate type from the Match namespace clubs of the same
 * name.
 */
using System.Collections.Generic;

namespace TelviRa.Model.Api.v2.Model.UploadResult
{
    public class Result
    {
        
        public string result { get; set; }
        public string message { get; set; }
        public string action { get; set; }
        public string username { get; set; }
        public string id { get; set; }
        public string userid { get; set; }
        public string team_id { get; set; }
        public string uploadtype { get; set; }
        public string filename { get; set; }
        public string uploaded_datetime { get; set; }
        public string match_no { get; set; }
        public List<clubs> clubs { get; set; }


    }
    /// <summary>
    /// Has the same club fields as the Match clubs class but no match list and no helper methods.
    /// </summary>
    public class clubs
    {
        public string club_id { get; set; }
        public string club_number { get; set; }
        public string club_name { get; set; }
        public string club_myfunction { get; set; }

    }
}
