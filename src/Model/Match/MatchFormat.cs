/*
 * Each concrete format class reports its fixed match_format enum value through the abstract format
 * property, so code holding a MatchFormat can read its format without type checks.
 */
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Model.Match
{
    /// <summary>
    /// The rules object of a match format (MatchModel.instance_match), picked by
    /// GameManager.final_operation_match.
    /// </summary>
    public abstract class MatchFormat
    {
        /// <summary>
        /// Getter only, so the value depends on which subclass was created and cannot be changed
        /// afterwards.
        /// </summary>
        public abstract match_format format { get; }
    }

    public class Normal : MatchFormat
    {
        public override match_format format { get { return match_format.normal; } }
    }

    public class Reserves : MatchFormat
    {
        public override match_format format { get { return match_format.reserves; } }
    }

    public class MiniCompetition : MatchFormat
    {
        public override match_format format { get { return match_format.mini; } }
    }

    public class GoldenMatch : MatchFormat
    {
        public override match_format format { get { return match_format.golden; } }
    }
}
