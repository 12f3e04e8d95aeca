namespace TelviRa.Const
{
    /// <summary>
    /// Settings keys (CrossSettings) of the user's current navigation, sent by FullTeamSelect's Cancel.
    /// </summary>
    public static class APPFIELDS
    {
        public const string NAVIGATE_USER_ACTION = "NAVIGATE_USER_ACTION";
        public const string NAVIGATE_USER_ID_MATCH = "NAVIGATE_USER_ID_MATCH";
        public const string NAVIGATE_USER_ID = "NAVIGATE_USER_ID";
    }
}
