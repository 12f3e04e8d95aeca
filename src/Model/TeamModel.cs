/*
 * Holds one team's roster of players and officials and checks that the selection is legal before a
 * match. Both lists are observable collections that the constructor creates empty. The count
 * properties and Available_team_players recompute from these lists on every read and cache
 * nothing. The two validators build a ValidationResults from those counts, taking limits from
 * Variables and the lite flag from Variables.gm.current_match. Each validator runs all of its
 * checks and adds one ValidationItem per failed rule, tagged MatchSetup plus team_players or
 * team_officials, so the caller receives every problem at once.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.ObjectModel;
using TelviRa.Validation;
using Xamarin.Forms;
using static TelviRa.Model.Enums.enums;
using System.Xml.Serialization;

namespace TelviRa.Model
{
    public class TeamModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public string id { get; set; }
        public string club_id { get; set; }
        public string number { get; set; }
        public string name { get; set; }
        public string residence { get; set; }

        SanctionModel team_sanction { get; set; }

        [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
        public ObservableCollection<PlayerModel> players { get; set; }

        [System.ComponentModel.TypeConverter(typeof(ExpandableObjectConverter))]
        public ObservableCollection<OfficialModel> officials { get; set; }
        public int rank { get; set; }

        public int matches { get; set; }
        public int points { get; set; }
        public int sets_won { get; set; }
        public int sets_lost { get; set; }
        public int point_won { get; set; }
        public int point_lost { get; set; }
        public string functions { get; set; }
        public Home_Away side { get; set; }




        /// <summary>
        /// These counts enumerate the collections on every access. Assigning null to players or
        /// officials through the public setters makes them throw.
        /// </summary>
        public int AvailableCaptainCount { get { return players.Where(n => n.captain && n.available).Count(); } }
        /// <summary>
        /// Counts liberos that are not injured, whether or not they are marked available.
        /// </summary>
        public int LibroCount { get { return players.Where(n => n.liberals == true && n.injured == false).Count(); } }
        public int AvailablePlayerCount { get { return players.Where(n => n.available == true).Count(); } }

        public int AvailableOfficialCount { get { return officials.Where(n => n.available == true).Count(); } }

        /// <summary>
        /// Coach needs an exact role match, while the roles below match by substring. For example,
        /// "Assistant Coach" adds to the assistant count only, and "Head Coach" adds to neither. An
        /// available official whose role is null throws here.
        /// </summary>
        public int AvailableCoachCount { get { return officials.Where(n => n.available == true && n.role.Equals("Coach")).Count(); } }
        public int AvailableAssistantCoachCount { get { return officials.Where(n => n.available == true && n.role.Contains("Assistant Coach")).Count(); } }
        public int AvailableMedicCount { get { return officials.Where(n => n.available == true && n.role.Contains("Medic")).Count(); } }
        public int AvailableDoctorCount { get { return officials.Where(n => n.available == true && n.role.Contains("Doctor")).Count(); } }
        public int AvailableScoreKeeperCount { get { return officials.Where(n => n.available == true && n.role.Contains("Score Keeper")).Count(); } }
        public int AvailablePhysioCount { get { return officials.Where(n => n.available == true && n.role.Contains("Physiotherapist")).Count(); } }
        public int AvailableFieldDeputyCount { get { return officials.Where(n => n.available == true && n.role.Contains("Field Deputy")).Count(); } }


        /// <summary>
        /// Builds a new collection on each read, so adding to it leaves players unchanged. It
        /// includes liberos even when they are not available. XmlIgnore keeps it out of XML
        /// serialization.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<PlayerModel> Available_team_players { get { return new ObservableCollection<PlayerModel>(players.Where(n => n.available == true || n.liberals == true)); } }

        public TeamModel()
        {
            players = new ObservableCollection<PlayerModel>();
            officials = new ObservableCollection<OfficialModel>();
        }

        // Create the OnPropertyChanged method to raise the event
        internal virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Requires Variables.gm.current_match to be set before it is called.
        /// </summary>
        public ValidationResults Validate_Players()
        {
            ValidationResults results = new ValidationResults();
            MatchModel match = Variables.gm.current_match;

            // && binds tighter than ||, so a full match is held to MIN_PLAYERS and a lite match to
            // MIN_LITE_PLAYERS.
            if (match.IsLite == false && AvailablePlayerCount < Variables.MIN_PLAYERS || match.IsLite == true && AvailablePlayerCount < Variables.MIN_LITE_PLAYERS)
            {
                results.errors.Add(new ValidationItem("Not enough players selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }

            if (LibroCount > Variables.MAX_LIBEROS)
            {
                results.errors.Add(new ValidationItem("Too many libero players selected", "ic_action_delete.png", "ic_action_lib.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }

            if (AvailableCaptainCount > Variables.MAX_CAPTAIN)
            {
                results.errors.Add(new ValidationItem("Too many captains selected", "ic_action_delete.png", "ic_action_lib.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }

            // This limit of 12 is fixed here rather than read from Variables.
            if (AvailablePlayerCount > 12)
            {
                results.errors.Add(new ValidationItem("Too Many Players", "ic_action_delete.png", "ic_action_lib.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }

            // Exactly 12 available players with a single active libero fails. For example, 12
            // players with two liberos passes, and 11 players with one libero passes.
            if (AvailablePlayerCount == 12 && LibroCount == 1)
            {
                results.errors.Add(new ValidationItem("to many players / not enough libero", "ic_action_delete.png", "ic_action_lib.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }



            // Together with the MAX_CAPTAIN check above, this requires between 1 and MAX_CAPTAIN
            // available captains.
            if (AvailableCaptainCount == 0)
            {
                results.errors.Add(new ValidationItem("No Captain Selected", "ic_action_delete.png", "ic_action_cap_blue.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }

            // Checks the same wider set as Available_team_players, so an unavailable libero's
            // number also counts. Two players both with shirt number 0 trip this check and the
            // next one together.
            bool unique_numbers = Available_team_players.GroupBy(x => x.shirt_number).All(g => g.Count() == 1);
            if (!unique_numbers)
            {
                results.errors.Add(new ValidationItem("You have duplicate shirt numbers", "ic_action_delete.png", "ic_action_score_blue.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }


            // A shirt number of 0 is treated as unset. The count goes into the message, giving for
            // example "You have 2 players with no shirt number".
            int no_shirt_number = Available_team_players.Cast<PlayerModel>().Where(n => n.shirt_number == 0).Count();
            if (no_shirt_number > 0)
            {
                results.errors.Add(new ValidationItem("You have " + no_shirt_number + " players with no shirt number", "ic_action_delete.png", "ic_action_score_blue.png", "MatchSetup", "team_players"));
                results.has_errors = true;
            }



            return results;
        }



        /// <summary>
        /// In a lite match every check is skipped, and the result holds no errors.
        /// </summary>
        public ValidationResults ValidateOfficials()
        {

            ValidationResults results = new ValidationResults();
            MatchModel match = Variables.gm.current_match;


            // Together with the next check, this keeps the coach count between MIN_COACH and
            // MAX_COACH.
            if (match.IsLite == false && AvailableCoachCount < Variables.MIN_COACH)
            {
                results.errors.Add(new ValidationItem("Not enough coaches selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            if (match.IsLite == false && AvailableCoachCount > Variables.MAX_COACH)
            {
                results.errors.Add(new ValidationItem("Too many coaches selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }


            if (match.IsLite == false && AvailableCoachCount == 0 && AvailableAssistantCoachCount > 0)
            {
                results.errors.Add(new ValidationItem("No Assistant Coaches allowed without a coach", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            // The field deputy and score keeper minimums apply only to the Home side, which is
            // also the default side. With the upper limit checked below, a home team needs exactly
            // one field deputy, while an away team may have none or one.
            if (match.IsLite == false && AvailableFieldDeputyCount < 1 && side == Home_Away.Home)
            {
                results.errors.Add(new ValidationItem("Missing Field Deputy", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            // A home team needs one or two score keepers; an away team may have up to two.
            if (match.IsLite == false && AvailableScoreKeeperCount < 1 && side == Home_Away.Home)
            {
                results.errors.Add(new ValidationItem("Missing Score Keeper", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            if (match.IsLite == false && AvailableAssistantCoachCount > 2)
            {
                results.errors.Add(new ValidationItem("Too many assistant coaches selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            if (match.IsLite == false && AvailableDoctorCount > 1)
            {
                results.errors.Add(new ValidationItem("Too many doctors selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            if (match.IsLite == false && AvailableFieldDeputyCount > 1)
            {
                results.errors.Add(new ValidationItem("Too many field deputy selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            if (match.IsLite == false && AvailablePhysioCount > 1)
            {
                results.errors.Add(new ValidationItem("Too many field physiotherapist selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            if (match.IsLite == false && AvailableScoreKeeperCount > 2)
            {
                results.errors.Add(new ValidationItem("Too many Score Keepers selected", "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                results.has_errors = true;
            }

            // Only available officials whose role is an empty string reach the inner test. The
            // error names the official through official_info.ToString().
            if (match.IsLite == false)
            {
                foreach (OfficialModel o in officials)
                {
                    if (o.role == "" && o.available == true)
                    {
                        if (Helper.Translate.Trans_Role(o.role) == "")
                        {

                            results.errors.Add(new ValidationItem("Missing Role for Official " + o.official_info.ToString(), "ic_action_delete.png", "ic_action_tick.png", "MatchSetup", "team_officials"));
                            results.has_errors = true;
                        }
                    }


                }
            }


            // has_errors is set alongside every error added above, so callers can test it instead
            // of counting the errors.
            return results;

        }


    }
}
