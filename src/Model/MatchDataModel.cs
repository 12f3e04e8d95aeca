/*
 * Holds one parsed match record: its id and season, plus phase and team collections. Both
 * collections are created empty in the constructor, so a reader can add to them straight away.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace TelviRa.Model
{
    public class MatchDataModel
    {
        // Information About a match

        public string id { get; set; }
        public string season { get; set; }
        [TypeConverter(typeof(ExpandableObjectConverter))] public Collection<PhaseModel> phases { get; set; }
        [TypeConverter(typeof(ExpandableObjectConverter))] public Collection<TeamModel> teams { get; set; }

        public MatchDataModel()
        {
            phases = new Collection<PhaseModel>();
            teams = new Collection<TeamModel>();
        }
    }
}
