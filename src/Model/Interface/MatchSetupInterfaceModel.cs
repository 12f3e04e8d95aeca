/*
 * Wraps a MatchModel for the match setup screen. It exposes the model's player and official
 * collections as pass-through properties, flips the model's setup-completion flags, bulk-toggles
 * availability and saves the match. No state is copied: every member reads or writes through mm,
 * so edits made through the exposed collections land directly in the model. The model must be
 * supplied at construction, and once Dispose has cleared it, any property or action access throws.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using TelviRa.Model.Enums;

namespace TelviRa.Model.Interface
{
    public class MatchSetupInterfaceModel : INotifyPropertyChanged, IDisposable
    {

        /// <summary>
        /// The wrapped match that every property and action goes through; it is set by the
        /// constructor and is null after Dispose.
        /// </summary>
        public MatchModel mm { get; set; } = null;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged for the given property name and does nothing when no handler is
        /// attached.
        /// </summary>
        internal virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Signature for listeners that receive a validation message as plain text.
        /// </summary>
        public delegate void Selection_Validation_Error_EventHandler(string message);

        public event Selection_Validation_Error_EventHandler selection_validation_error_event;
        /// <summary>
        /// Invokes selection_validation_error_event with the message only when at least one
        /// listener is attached.
        /// </summary>
        private void on_Selection_Validation_Error_EventHandler(string message)
        {
            if (selection_validation_error_event != null)
            {
                selection_validation_error_event(message);
            }
        }

        // object properties

        public ObservableCollection<PlayerModel> home_team_players { get => mm.home_team_players; }
        /// <summary>
        /// These getters return the model's own collection objects, so additions, removals and item
        /// edits made by a bound view go straight into the MatchModel.
        /// </summary>
        public ObservableCollection<PlayerModel> home_team_players_Available { get => mm.home_team_players_Available; }
        public ObservableCollection<PlayerModel> away_team_players_Available { get => mm.away_team_players_Available; }

        /// <summary>
        /// Team officials come from mm.home_team and mm.away_team, while the match officials list
        /// below comes from mm itself.
        /// </summary>
        public ObservableCollection<OfficialModel> home_team_officials { get => mm.home_team.officials; }

        public ObservableCollection<PlayerModel> away_team_players { get => mm.away_team_players; }
        public ObservableCollection<OfficialModel> away_team_officials { get => mm.away_team.officials; }

        public ObservableCollection<OfficialModel> officials { get => mm.officials; }

        /// <summary>
        /// Stores the model reference; a null here makes every later member access throw.
        /// </summary>
        public MatchSetupInterfaceModel(MatchModel mm) {
            this.mm = mm;

            
        }

        /// <summary>
        /// Runs the same save as Save on a thread-pool thread; the returned task completes when
        /// mm.Save returns and carries any exception it throws.
        /// </summary>
        public Task SaveAsync(string path) {
            return Task.Run(() =>
            {
                mm.Save(path, true, "", null, true);
            });
        }

        /// <summary>
        /// Synchronous counterpart of SaveAsync, passing the same fixed arguments to mm.Save.
        /// </summary>
        public void Save(string path) {
            mm.Save(path, true, "", null, true);
        }

        /// <summary>
        /// Each Complete / Not_Complete method only sets one completion flag on the model and does
        /// no checking of the lists themselves.
        /// </summary>
        public void Action_Match_Setup_Complete() {
            mm.match_setup_complete = true;
        }

        public void Action_Match_Setup_Not_Complete() {
            mm.match_setup_complete = false;
        }

        public void Action_Home_Official_Setup_Complete() {
            mm.match_home_team_officials_setup_complete = true;
        }

        public void Action_Away_Official_Setup_Complete() {
            mm.match_away_team_officials_setup_complete = true;
        }

        public void Action_Home_Official_Setup_Not_Complete() {
            mm.match_home_team_officials_setup_complete = false;
        }

        public void Action_Away_Official_Setup_Not_Complete() {
            mm.match_away_team_officials_setup_complete = false;
        }

        public void Action_Official_Setup_Complete()
        {
            mm.match_officials_setup_complete = true;
        }

        public void Action_Official_Setup_Not_Complete()
        {
            mm.match_officials_setup_complete = false;
        }

        public void Action_Home_Setup_Complete() {
            mm.match_home_team_setup_complete = true;
        }

        public void Action_Home_Setup_Not_Complete() {
            mm.match_home_team_setup_complete = false;
        }

        public void Action_Away_Setup_Complete() {
            mm.match_away_team_setup_complete = true;
        }

        public void Action_Away_Setup_Not_Complete() {
            mm.match_away_team_setup_complete = false;
        }

        /// <summary>
        /// Marks officials available: None targets the match officials list, while Home or Away
        /// targets that team's officials through mm.Side.
        /// </summary>
        public void Action_Select_All_Officials(enums.Home_Away side) {
            if (side == enums.Home_Away.None)
            {
                foreach (var o in officials)
                {
                    o.available = true;
                }
            }
            else 
            {
                foreach (var o in mm.Side(side).officials)
                {
                    o.available = true;
                }
            }
        }

        /// <summary>
        /// Mirror of Action_Select_All_Officials that clears availability, using the same
        /// None/Home/Away routing.
        /// </summary>
        public void Action_Select_None_Officials(enums.Home_Away side) {
            if (side == enums.Home_Away.None)
            {
                foreach (var o in officials)
                {
                    o.available = false;
                }
            }
            else
            {
                foreach (var o in mm.Side(side).officials)
                {
                    o.available = false;
                }
            }
        }

        /// <summary>
        /// Any side other than Home, including None, falls to the away branch.
        /// </summary>
        public void Action_Select_All_Team_Players(enums.Home_Away side) {
            if (side == enums.Home_Away.Home)
            {
                foreach (var p in home_team_players)
                {
                    p.available = true;
                }
            }
            else 
            {
                foreach (var p in away_team_players)
                {
                    p.available = true;
                }
            }
        }

        /// <summary>
        /// Deselecting also clears captain and liberals, so an unavailable player keeps neither
        /// role; Action_Select_All_Team_Players does not restore them.
        /// </summary>
        public void Action_Select_None_Team_Players(enums.Home_Away side) {
            if (side == enums.Home_Away.Home)
            {
                foreach (var p in home_team_players)
                {
                    p.available = false;
                    p.captain = false;
                    p.liberals = false;
                }
            }
            else
            {
                foreach (var p in away_team_players)
                {
                    p.available = false;
                    p.captain = false;
                    p.liberals = false;
                }
            }
        }

        /// <summary>
        /// Drops the model reference only; it neither detaches event listeners nor disposes the
        /// model.
        /// </summary>
        public void Dispose()
        {
            mm = null;
        }
    }
}
