/*
 * Plain containers for validation output. Messages are grouped into general errors and per-team
 * lists, and each item carries text, a warning/error tag, an icon and, optionally, the page and
 * section it belongs to.
 */
using System.Collections.Generic;

namespace TelviRa.Validation
{
    public class ValidationResults
    {
        public List<ValidationItem> errors { get; set; }
        public List<ValidationItem> home_team { get; set; }
        public List<ValidationItem> away_team { get; set; }
        public bool has_errors { get; set; }

        /// <summary>
        /// The lists start empty so items can be added straight away; has_errors is set separately
        /// and is not derived from them.
        /// </summary>
        public ValidationResults()
        {
            home_team = new List<ValidationItem>();
            away_team = new List<ValidationItem>();
            errors = new List<ValidationItem>();
        }
    }

    public class ValidationItem
    {
        public string message { get; set; }
        public string warning_error { get; set; }
        public string icon { get; set; }
        public string page { get; set; }
        public string section { get; set; }

        public ValidationItem(string message, string we, string icon, string page, string section)
        {
            this.message = message;
            this.warning_error = we;
            this.icon = icon;
            this.page = page;
            this.section = section;
        }

        /// <summary>
        /// Leaves page and section null.
        /// </summary>
        public ValidationItem(string message, string we, string icon)
        {
            this.message = message;
            this.warning_error = we;
            this.icon = icon;
        }

        /// <summary>
        /// All fields stay null.
        /// </summary>
        public ValidationItem() { }
    }
}
