namespace TelviRa.Views
{
    /// <summary>
    /// Popup confirming the official of a FullTeamSelect button (FullPlayerSelect's popup).
    /// </summary>
    public class FullOfficialSelect : FullPlayerSelect
    {
        public FullOfficialSelect(string current) : base("Official: ", current)
        {
        }
    }
}
