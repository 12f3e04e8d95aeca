/*
 * Declares an empty internal match setup menu class with no members.
 */
namespace TelviRa.Model.Interface.Match
{
    class MatchSetupMenu
    {
    }
}
