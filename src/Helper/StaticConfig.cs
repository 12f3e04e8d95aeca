namespace TelviRa.Helper
{
    /// <summary>
    /// Fixed names shared by the match storage code.
    /// </summary>
    public static class StaticConfig
    {
        /// <summary>
        /// GameManager.matchLocalFilePath of a match built on the phone (Build_Customn_Match).
        /// </summary>
        public const string Customn_Match = "Customn_Match";
    }
}
