namespace TelviRa.Helper
{
    /// <summary>
    /// Data-format version of the match files: stamped on uploads and read back when a match is loaded.
    /// </summary>
    public static class AppModeManager
    {
        public static string ApiVersion()
        {
            return "v2";
        }

        public static bool IsClassicMode()
        {
            return Variables.classicMode;
        }

        /// <summary>
        /// Anything but "v2" is read as the first format.
        /// </summary>
        public static string DetermineAPIVersion(string apiversion)
        {
            return apiversion == "v2" ? "v2" : "v1";
        }
    }
}
