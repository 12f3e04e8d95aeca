using System;
using System.Linq;

namespace TelviRa.Helper
{
    public static class Translate
    {
        /// <summary>
        /// Role names as the role pickers (AddOfficial) and Allowed_Signoff spell them.
        /// </summary>
        static readonly string[] roles = {
            "Referee", "Referee 1", "Referee 2", "Referee 3", "Commissioner",
            "Linesman", "Linesman 1", "Linesman 2", "Linesman 3", "Linesman 4", "Observer",
            "Coach", "Assistant Coach", "Medic", "Doctor", "Score Keeper", "Score Keeper 1", "Score Keeper 2",
            "Physiotherapist", "Field Deputy", "Captain", "Home Captain", "Away Captain"
        };

        /// <summary>
        /// Gives a role read from the server in the app's spelling; a role the app does not know is
        /// kept as it came, and no role gives "".
        /// </summary>
        public static string Trans_Role(string role)
        {
            if (string.IsNullOrWhiteSpace(role))
                return "";
            string known = roles.FirstOrDefault(r => string.Equals(r, role.Trim(), StringComparison.OrdinalIgnoreCase));
            return known ?? role.Trim();
        }
    }
}
