/*
 * Groups one competition phase's id, round, name and abbreviation with its matches. The matches
 * collection is created empty, so items can be added immediately.
 */
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace TelviRa.Model
{
    public class PhaseModel
    {
        public int id { get; set; }
        public int round { get; set; }
        public string name { get; set; }
        public string abbreviation { get; set; }
        [TypeConverter(typeof(ExpandableObjectConverter))] public Collection<MatchItemModel> matches { get; set; }

        public PhaseModel()
        {
            matches = new Collection<MatchItemModel>();
        }
    }
}
